/*
 * Drives a plant spot whose stage is held in four animator bools, step_1 to step_4. The first
 * accepted press sets step_1 if none is set. In step_1, any character other than Termo or Fulmine
 * plays "jollytap" and moves the spot to step_2. From step_2, Termo moves it to step_3, and from
 * step_3 a second Termo moves it to step_4, where no branch acts anymore. Each Termo action flips
 * whether the spot is frozen, and Fulmine acts only in step_2. CR_Running is set on dispatch and
 * is cleared only by UnlockTapAction.
 */
using System.Collections;
using UnityEngine;

public class StellalpinaController : ActivableSpot
{
	
	private bool CR_Running;
	/// <summary>
	/// Whether the spot is frozen. Each ActionTermo flips it and copies the new value into the
	/// player's isCold: the first Termo sets both to true, and the second sets both to false.
	/// </summary>
	private bool congelato;
	/// <summary>
	/// Guards PlayFulmineSound and PlayTapSound; IsNotPlaying clears it when the clip ends.
	/// </summary>
	private bool isPlayingSound;
	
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
	/// Resets the spot's isAnimating, CR_Running and the player's IsTappingSpot; no coroutine in
	/// this class clears CR_Running itself.
	/// </summary>
	public void UnlockTapAction(){
	
		isAnimating = false;
		CR_Running = false;
		activePlayer.IsTappingSpot = false;
	}
	
	protected override void SelectCorrectActionToShow(Vector3 touch){		
		
		touchPosition = touch;
		
		activePlayer.IsTappingSpot = true;
		
		// Seeds the first stage only when no stage bool is set. With step_4 set, this no longer
		// fires, so the spot stays in its last stage.
		if (!animator.GetBool ("step_1") && !animator.GetBool ("step_2") && !animator.GetBool ("step_3") && !animator.GetBool ("step_4"))
			animator.SetBool ("step_1",true);
		
		switch (activePlayer.CharacterName) {
		case "Termo":
			if (!CR_Running) {		
				// The bools are set right after StartCoroutine, while the coroutine is already
				// waiting at its first yield. In step_1, Termo matches neither branch, so nothing
				// starts and CR_Running stays false.
				if (animator.GetBool ("step_2")) {
					CR_Running = true;
					StartCoroutine (ActionTermo ());
					
					animator.SetBool ("step_3",true);
					animator.SetBool ("step_2",false);
					animator.SetBool ("step_4",false);
				} else if (animator.GetBool ("step_3")) {
					
					CR_Running = true;
					StartCoroutine (ActionTermo ());

					animator.SetBool ("step_3",false);
					animator.SetBool ("step_4",true);
				}
			}
			break;
		case "Fulmine":
			if (!CR_Running && animator.GetBool ("step_2")) {
				CR_Running = true;
				StartCoroutine (ActionFulmine());
			}
			break;			
		default:
			
			// Example: on a fresh spot Pioggia presses, step_1 is seeded above, and this branch
			// plays "jollytap" and moves the spot to step_2.
			if (animator.GetBool ("step_1")) {
				if (!CR_Running) {
					CR_Running = true;
					
					TriggerAnimator ("jollytap");
					animator.SetBool ("step_1",false);
					animator.SetBool ("step_2",true);
				}
				
			} else if (animator.GetBool ("step_3")) {
				// In step_3, this path sets CR_Running and plays "jollytap" without checking
				// CR_Running first, and it changes no stage.
				CR_Running = true;
				
				TriggerAnimator ("jollytap");
			}
			
			break;
		}
	}
	
	override protected IEnumerator ActionTermo ()
	{			
		
		if (congelato) {
			
			activePlayer.isCold = false;
			congelato = false;
		} else {
			
			activePlayer.isCold = true;
			congelato = true;
		}

		
		if (!activePlayer.isAnimating) {
			
			activePlayer.TriggerMainActionFromSpot (touchPosition);

			yield return new WaitForSeconds (3.0f);
		} else
			activePlayer.TriggerMainActionFromSpot (touchPosition);
		
		TriggerAnimator ("termo");
		
		yield return new WaitForSeconds(1f);
		
		// A released button ends the player's action with esitoBase, and a held button keeps
		// mainAction on for the next press.
		if (!Input.GetButton("Fire1"))
			activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
		else
			activePlayer.mainAction = true;
		
	}
	
	/// <summary>
	/// Waits 0.5 s after the player's lightning before animating the spot; the locks stay set.
	/// </summary>
	override protected IEnumerator ActionFulmine ()
	{
		activePlayer.TriggerMainActionFromSpot_Fulmine (touchPosition, EsitoHotspot.esitoBase);
		
		yield return new WaitForSeconds (0.5f);
		
		TriggerAnimator ("fulmine");
		
	}

	override protected IEnumerator ActionCommon ()
	{
		
		TriggerAnimator ("tap");
		yield return null;
		
	}

	//SOUND
	private void IsNotPlaying()
	{
		isPlayingSound = false;
	}
	
	public void PlayFulmineSound()
	{
		if (!isPlayingSound) {			
			isPlayingSound = true;			
			AudioManager.Main.PlayNewSound ("Sounds/SPOT/Stelle Alpine_Fulmine-01", false, false,(Sound s) => {
				IsNotPlaying();
			});
		}		
	}
	
	public void PlayGhiacciaSound()
	{
			// Sets the flag without checking it, so this clip always plays, and Fulmine and tap
			// sounds stay blocked until its callback fires.
			isPlayingSound = true;		

			AudioManager.Main.PlayNewSound ("Sounds/SPOT/Stelle Alpine_Termo-02", false, false,(Sound s) => {
				IsNotPlaying();
			});
	}

	public void PlayScioglieSound()
	{
			isPlayingSound = true;		
			AudioManager.Main.PlayNewSound ("Sounds/SPOT/Stelle Alpine_Termo-01", false, false,(Sound s) => {
				IsNotPlaying();
			});
	}
	
	public void PlayTapSound()
	{
		// Plays only when no guarded clip is running; a press during another clip gets no sound.
		if (!isPlayingSound) {			
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound ("Sounds/SPOT/Stelle Alpine_Pioggia-01", false, false,(Sound s) => {
				IsNotPlaying();				
			});
		}	
	}
}
