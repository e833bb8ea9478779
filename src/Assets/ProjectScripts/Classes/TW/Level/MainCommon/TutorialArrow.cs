using UnityEngine;

/// <summary>
/// Tap target that advances the tutorial by one page.
/// </summary>
public class TutorialArrow : ActivableSpot {
	public TutorialScript tutorial;
	
	public TutorialArrow ()
	{
	}
	
	// Use this for initialization
	void Awake () {
		spotName = gameObject.name;
	}
	
	// Update is called once per frame
	void Update () {
		// GetButtonDown fires only on the press frame, so holding the button advances one page,
		// not one per frame.
		if (Input.GetButtonDown("Fire1")) {
			touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, gameObject.transform.position.z);
			Collider2D hit = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));

			//We hit an object!
			if (hit && hit.tag == "Spot" && hit.name == spotName)
            {
                AudioManager.Main.PlayNewSound("Sounds/Schede/Pulsante", false, false, null);
                tutorial.nextTutorialPage();
			}			
		}
	}
}
