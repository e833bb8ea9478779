/*
 * Handles presses on a penguin spot with the same collider test as the other spots, but it also
 * requires activePlayer.mainAction. Termo and Pioggia run coroutines that animate the penguin.
 * When they finish, they either stop the player's action or, if "Fire1" is still held, set
 * mainAction true again. Every other character only triggers "tap". CR_Running is set when an
 * action is dispatched, and only the Pioggia miss path and UnlockTapAction clear it. After any
 * other action the spot ignores presses until UnlockTapAction runs.
 */
using System.Collections;
using UnityEngine;

public class PinguinoController : ActivableSpot
{
	
	/// <summary>
	/// Set in SelectCorrectActionToShow before each coroutine starts; this blocks a second
	/// dispatch.
	/// </summary>
	private bool CR_Running;
	
	void Awake ()
	{
		spotName = gameObject.name;
	}
	
	void Start ()
	{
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
		
		// Requiring mainAction means a press counts only while the player's main action is on.
		if ( !isAnimating && Input.GetButton ("Fire1") && !activePlayer.isMoving && activePlayer.mainAction && !MainSceneLevelManager.Brain.tutorialOn) {
			
			touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);
			
			Collider2D collider = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));
			
			if (collider && collider.tag == "Spot" && collider.name == spotName && !activePlayer.IsTappingSpot) {
				
				activePlayer.IsTappingSpot = true;
				
				SelectCorrectActionToShow(touchPosition);
			}
		}
	}

	/// <summary>
	/// Resets the spot's isAnimating, CR_Running and the player's IsTappingSpot; this is the only
	/// path that unlocks this spot after Termo or the default action.
	/// </summary>
	public void UnlockTapAction(){
	
		isAnimating = false;
		CR_Running = false;
		activePlayer.IsTappingSpot = false;

	}
	
	protected override void SelectCorrectActionToShow(Vector3 touch){		
		
		touchPosition = touch;
		
		activePlayer.IsTappingSpot = true;
		
		switch (activePlayer.CharacterName) {
		case "Termo":
			if (!CR_Running) {								
				CR_Running = true;
				StartCoroutine (ActionTermo ());	
			}
			break;
		case "Pioggia":				
				if (!CR_Running) {
					CR_Running = true;
					StartCoroutine (ActionPioggia ());
				} 								
			break;	
		default:
			if (!CR_Running) {
				CR_Running = true;
				StartCoroutine (ActionCommon ());
			}
			
			break;
		}
		
	}
	
	/// <summary>
	/// When the player is already animating, the trigger is sent again at once without the 3 s
	/// wait, and then the "termo" animation plays.
	/// </summary>
	override protected IEnumerator ActionTermo ()
	{	
		activePlayer.isCold = false;
		
		if (!activePlayer.isAnimating) {

			activePlayer.TriggerMainActionFromSpot (touchPosition);

			yield return new WaitForSeconds (3.0f);
		} else
			activePlayer.TriggerMainActionFromSpot (touchPosition);
		
		TriggerAnimator ("termo");
		
		yield return new WaitForSeconds(1f);
		
		// A released button ends the player's action with esitoBase. A held button sets mainAction
		// true again, so Update's mainAction condition still passes.
		if (!Input.GetButton("Fire1"))
			activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
		else
			activePlayer.mainAction = true;
		
	}
	
	override protected IEnumerator ActionPioggia ()
	{	
		
		if (!activePlayer.isAnimating) {
			
			activePlayer.TriggerMainActionFromSpot (touchPosition);
			
			yield return new WaitForSeconds (2.5f);
		}
		
		// Rain counts only if its x lies strictly within 2 units of the spot and it is playing.
		// For a spot at x = 5, rain at 3.5 or 6.9 counts, but rain at 3.0 or 7.0 does not.
		if (WeatherSystem.Weather.CurrentRain.transform.position.x < transform.position.x + 2.0f) {
			if (WeatherSystem.Weather.CurrentRain.transform.position.x > transform.position.x - 2.0f && WeatherSystem.Weather.Rain.isPlaying) {

				TriggerAnimator ("pioggia");
				if (!Input.GetButton("Fire1"))
					activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
				else
					activePlayer.mainAction = true;

				// The hit path exits with CR_Running and IsTappingSpot still set.
				yield break;
			}
		}
		
		// On a miss, both locks are released without animating the penguin.
		CR_Running = false;
		activePlayer.IsTappingSpot = false;
	}
	
	/// <summary>
	/// Waits 1.7 s after the "tap" trigger and then ends; nothing here clears CR_Running.
	/// </summary>
	override protected IEnumerator ActionCommon ()
	{
		
		TriggerAnimator ("tap");
		yield return new WaitForSeconds (1.7f);
		
	}


	//SOUND
	private void IsNotPlaying()
	{
	}
	
	/// <summary>
	/// There is no guard here, so each call starts a new clip even if an earlier one is still
	/// playing.
	/// </summary>
	public void PlayTapSound()
	{
		AudioManager.Main.PlayNewSound ("Sounds/SPOT/Pinguino_versetto-01", false, false,(Sound s) => {
			IsNotPlaying();
		});
	}

	
	public void PlayPioggiaSound()
	{
		AudioManager.Main.PlayNewSound ("Sounds/SPOT/Pinguino_pioggia-01", false, false,(Sound s) => {
			IsNotPlaying();				
		});
	}

	public void PlayTermoSound()
	{
		AudioManager.Main.PlayNewSound ("Sounds/SPOT/Pinguino_termo-01", false, false,(Sound s) => {
			IsNotPlaying();				
		});
	}
}
