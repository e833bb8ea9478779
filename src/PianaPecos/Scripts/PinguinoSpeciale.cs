/*
 * Shows a one-time penguin. Any character's accepted press triggers "tap" and saves the
 * "PinguinoSpeciale" key as 1. In later loads, Start hides the object when that key is 1.
 * UnlockTapAction releases the player's IsTappingSpot and destroys the object, and the sound
 * methods only play clips.
 */
using System.Collections;
using UnityEngine;

public class PinguinoSpeciale : ActivableSpot
{
	
	/// <summary>
	/// Set on the first dispatch and never cleared, so one object runs its action at most once.
	/// </summary>
	private bool CR_Running;
	
	void Awake ()
	{
		spotName = gameObject.name;
	}
	
	void Start ()
	{
		// Checks HasKey before GetInt. Any stored value other than 1 leaves the penguin active.
		if (PlayerPrefs.HasKey ("PinguinoSpeciale")) {
			var saved = PlayerPrefs.GetInt ("PinguinoSpeciale");
			if (saved == 1)
				gameObject.SetActive (false);
			
		}
		
		// Deactivating the object in Start does not end the method, so activePlayer is still
		// assigned.
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}
	
	void OnEnable ()
	{
		MainSceneLevelManager.onChangeCharacter += onChangeCharacter;
	}
	
	void OnDisable ()
	{
		MainSceneLevelManager.onChangeCharacter -= onChangeCharacter;
	}
	
	private void onChangeCharacter()
	{
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}
	
	void Update ()
	{
		
		if ( !isAnimating && Input.GetButton ("Fire1") && !activePlayer.IsMoving && !MainSceneLevelManager.Brain.tutorialOn) {
			
			touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);
			
			Collider2D collider = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));
			
			if (collider && collider.tag == "Spot" && collider.name == spotName && !activePlayer.IsTappingSpot) {
				
				activePlayer.IsTappingSpot = true;
				
				SelectCorrectActionToShow(touchPosition);
			}
		}
	}

	public void UnlockTapAction(){


		// The player's lock is released before Destroy, so other spots can take presses once this
		// object is gone.
		activePlayer.IsTappingSpot = false;
		Destroy (gameObject);		

	}
	
	protected override void SelectCorrectActionToShow(Vector3 touch){		
		
		touchPosition = touch;
		
		activePlayer.IsTappingSpot = true;
		
		// Only a default case exists, so every character takes the same action.
		switch (activePlayer.CharacterName) {				
			
			
		default:
			if (!CR_Running) {
				CR_Running = true;
				StartCoroutine (ActionCommon ());
			}
			
			break;
		}
		
	}

	override protected IEnumerator ActionCommon ()
	{
		
		TriggerAnimator ("tap");
		// Save writes the flag to disk at once, so the penguin stays hidden even if the game ends
		// before a normal save.
		PlayerPrefs.SetInt ("PinguinoSpeciale", 1);
		PlayerPrefs.Save ();
		yield return null;
		
	}

	//SOUND
	private void IsNotPlaying()
	{
	}
	
	public void PlayTapSound()
	{
		AudioManager.Main.PlayNewSound ("Sounds/SPOT/PinguinoSpeciale", false, false,(Sound s) => {
			IsNotPlaying();
		});
	}

	
	public void PlayTeletrasportoSound()
	{
		AudioManager.Main.PlayNewSound ("Sounds/SPOT/PinguinoSpecialeTeletrasp", false, false,(Sound s) => {
			IsNotPlaying();
		});
	}
}
