/*
 * Plays this spot's "tap" animation when the player presses its own 2D collider and is not moving.
 * On that press it refreshes the card count, and when MissingCards is 0 it asks Tempus for the
 * "tuttecardG" entry for 8 seconds. activePlayer starts as the current player and follows later
 * changes through the onChangeCharacter event. UnlockTapAction, DisattivaGameObject and the two
 * sound methods are not called from this class.
 */
using UnityEngine;

public class CardBigScript : ActivableSpot {

	public GameObject ObjCardsView;
	
	private void Awake ()
	{
		spotName = gameObject.name;
	}

	void Start()
	{
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}

	void OnEnable()
	{
		MainSceneLevelManager.onChangeCharacter += onChangeCharacter;
	}
	
	void OnDisable()
	{
		MainSceneLevelManager.onChangeCharacter -= onChangeCharacter;
	}
	
	void onChangeCharacter()
	{
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}
	
	void Update () {
		// Presses are ignored while isAnimating is set; UnlockTapAction clears it and also
		// releases the player's IsTappingSpot.
		if (!isAnimating)
		{
			if (Input.GetButton ("Fire1"))
			{
				if(!activePlayer.isMoving)
				{
					touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);
					Collider2D colliderSpot = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));

					// Both the "Spot" tag and a name equal to spotName (set in Awake) must match,
					// so a press on another spot's collider does nothing here.
					if(colliderSpot != null)
						if(colliderSpot.tag == "Spot" && colliderSpot.name == spotName)
						{
							SelectCorrectActionToShow(touchPosition);
						}
				}
			}
		}
	}
	
	public void UnlockTapAction()
	{
		isAnimating = false;
		activePlayer.IsTappingSpot = false;
	}

	public void DisattivaGameObject(){
		ObjCardsView.SetActive (false);
	}
	
	protected override void SelectCorrectActionToShow(Vector3 touch){
		touchPosition = touch;
		TriggerAnimator("tap");
		MainSceneLevelManager.Brain.RefreshCardsCount ();
		if (MainSceneLevelManager.Brain.MissingCards == 0) {
			TempusHandler.Tempus.callByDictionary (PlayerPrefs.GetString ("Lingua"), "tuttecardG", true, 8.0f);
		}
		// Clears the shared GUIOpen flag, which CardScript sets to true when it opens the card
		// view.
		MainSceneLevelManager.Brain.GUIOpen = false;
	}
	
	public void PlayInSound()
	{
		AudioManager.Main.PlayNewSound ("Sounds/Carta_zoom in", false, false, null);
	}

	public void PlayOutSound(){
		AudioManager.Main.PlayNewSound ("Sounds/Carta_zoom out", false, false, null);
	}
}
