/*
 * Bird spot that plays the "guarda" animation when its collider is pressed, while the player is
 * neither moving nor animating and no tutorial runs. UnlockTapAction clears isAnimating, and
 * UccellinoUtility forwards its callback to it.
 */
using UnityEngine;

public class UccellinoController : ActivableSpot
{
	void Awake ()
	{
		spotName = gameObject.name;
	}

	void Update () {
		if (!isAnimating)
		{
			if (Input.GetButton ("Fire1"))
			{
				if(!MainSceneLevelManager.Brain.currentPlayer.IsMoving
				   && !MainSceneLevelManager.Brain.currentPlayer.isAnimating
				   && !MainSceneLevelManager.Brain.tutorialOn)
				{
					touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);
					Collider2D colliderSpot = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));

					if(colliderSpot != null)
						if(colliderSpot.tag == "Spot" && colliderSpot.name == spotName)
						{
							SelectCorrectActionToShow(touchPosition);
						}
				}
			}
		}
	}

	protected override void SelectCorrectActionToShow(Vector3 touch){
		// The switch has only a default branch, so every character gets the same bird action.
		switch (MainSceneLevelManager.Brain.currentPlayer.CharacterName){
		default:
			birdAction();
			break;
		}
	}

	public void UnlockTapAction()
	{
		isAnimating = false;
	}

	private void birdAction(){
		TriggerAnimator("guarda");
	}
}
