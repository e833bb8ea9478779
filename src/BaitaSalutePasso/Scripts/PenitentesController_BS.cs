/*
 * Runs a timed reaction when this spot's collider is pressed, and picks the reaction from the
 * current character's name. Update polls "Fire1" and projects the pointer onto the spot's plane.
 * It accepts the press only if the collider under it has the "Spot" tag and this object's name,
 * then hands the point to SelectCorrectActionToShow. activePlayer is re-read on every
 * onChangeCharacter event while the spot is enabled. CR_Action and the player's IsTappingSpot flag
 * act as locks, and each coroutine, or UnlockTapAction, releases them. Only the snow reaction
 * animates the spot itself and may later tap the linked card.
 */
using System.Collections;
using UnityEngine;

public class PenitentesController : ActivableSpot
{
	
	/// <summary>
	/// True while an action coroutine runs; SelectCorrectActionToShow starts no new coroutine while
	/// it is set.
	/// </summary>
	private bool CR_Action;
	public CardScript card;
	/// <summary>
	/// Stops PlayNeveSound from starting a second clip; the clip's completion callback clears it.
	/// </summary>
	private bool isPlayingSound;
	
	void Awake ()
	{
		// Cached once so that Update can match the pressed collider's name against this object.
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
		// Removes the handler added in OnEnable, so a disabled spot no longer follows character
		// changes.
		MainSceneLevelManager.onChangeCharacter -= onChangeCharacter;
	}
	
	private void onChangeCharacter()
	{
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}
	
	void Update ()
	{		
		// GetButton stays true on every frame the button is held, so the IsTappingSpot check below
		// is what keeps one long press from dispatching again each frame.
		if ( !isAnimating && Input.GetButton ("Fire1") && !activePlayer.IsMoving && !MainSceneLevelManager.Brain.tutorialOn) {
			
			touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);
			
			Collider2D collider = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));
			
			if (collider && collider.tag == "Spot" && collider.name == spotName && !activePlayer.IsTappingSpot) {
				
				activePlayer.IsTappingSpot = true;
				
				SelectCorrectActionToShow(touchPosition);
			}
		}
	}

	/// <summary>
	/// Clears the spot's isAnimating, CR_Action and the player's IsTappingSpot, so the next press
	/// can be accepted.
	/// </summary>
	public void UnlockTapAction(){

		isAnimating = false;
		CR_Action = false;
		activePlayer.IsTappingSpot = false;

	}
	
	protected override void SelectCorrectActionToShow(Vector3 touch){		
		
		touchPosition = touch;
		
		activePlayer.IsTappingSpot = true;
		
		// For a name not listed, nothing starts, and IsTappingSpot stays true until
		// UnlockTapAction clears it.
		switch (activePlayer.CharacterName) {

		case "Termo":
			if (!CR_Action) {	
				StartCoroutine (ActionTermo ());
			}
			break;
		case "Fulmine":
			if (!CR_Action) {
				StartCoroutine (ActionFulmine());
			}
			break;
		case "Pioggia":
			if (!CR_Action) {
				StartCoroutine (ActionPioggia());
			}				
			break;	
		case "Neve":
			if (!CR_Action) {
				StartCoroutine (ActionNeve());
			}
			break;
		case "Nuvola":
			if (!CR_Action) {
				StartCoroutine (ActionNuvola());
			}
			
			break;
		case "Vento":
			if(!CR_Action){
				StartCoroutine(ActionVento());
			}
			
			break;
			
		default:
			break;

		}
	}

	/// <summary>
	/// If the player is already animating, the trigger and the 4 s wait are skipped and the stop
	/// runs at once. CR_Action is cleared before the 8 s wait, so a new press can start another
	/// action while this coroutine is still waiting.
	/// </summary>
	override protected IEnumerator ActionNeve(){
		CR_Action = true;
		
		if (!activePlayer.isAnimating) {
			
			activePlayer.TriggerMainActionFromSpot (touchPosition);
			
			yield return new WaitForSeconds (4.0f);
		}
		
		activePlayer.IsTappingSpot = false;
		activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
		
		TriggerAnimator ("penitentes");
		activePlayer.TriggerAnimator(GameCommonVariables.Neve_yeah);

		CR_Action = false;
		
		yield return new WaitForSeconds (8.0f);

		// The card is tapped only when no CardPHneve key is stored, and only after the 8 s wait.
		if (!PlayerPrefs.HasKey (GameCommonVariables.CardPHneve))
			card.animator.SetTrigger ("tap");

	}
								
	/// <summary>
	/// If the player is idle, the stop comes 4 s after the press (3 s + 1 s); if the player is
	/// already animating, it comes after 1 s.
	/// </summary>
	override protected IEnumerator ActionTermo() {
		
		CR_Action = true;

		activePlayer.isCold = false;

		if (!activePlayer.isAnimating) {
			activePlayer.TriggerMainActionFromSpot (touchPosition);

			yield return new WaitForSeconds (3.0f);
		}

		yield return new WaitForSeconds(1f);
		
		activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoImbarazzato);

		isAnimating = false;
		CR_Action = false;
		
		activePlayer.IsTappingSpot = false;
		
	}
	
	override protected IEnumerator ActionPioggia() {
		
		CR_Action = true;
		
		if (!activePlayer.isAnimating) {
			
			activePlayer.TriggerMainActionFromSpot (touchPosition);
			
			yield return new WaitForSeconds (2.5f);
		}

		activePlayer.IsTappingSpot = false;

		activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoDeluso);
				
		CR_Action = false;
		isAnimating = false;

	}
	
	/// <summary>
	/// Unlike the other branches, this one triggers the player without checking isAnimating, and it
	/// releases both locks after 0.5 s.
	/// </summary>
	override protected IEnumerator ActionFulmine ()
	{
		
		CR_Action = true;
		
		activePlayer.TriggerMainActionFromSpot_Fulmine (touchPosition, EsitoHotspot.esitoDeluso);
		
		yield return new WaitForSeconds (0.5f);
		
		CR_Action = false;
		isAnimating = false;
		
		activePlayer.IsTappingSpot = false;
	}

	override protected IEnumerator ActionVento()
	{		
		CR_Action = true;

		if (!activePlayer.isAnimating) {
			
			activePlayer.TriggerMainActionFromSpot (touchPosition);
			
			yield return new WaitForSeconds (2.5f);
		}
			
		activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoDeluso);

		CR_Action = false;
		isAnimating = false;

		activePlayer.IsTappingSpot = false;
	}
	
	override protected IEnumerator ActionNuvola()
	{		
		CR_Action = true;

		activePlayer.TriggerMainActionFromSpot_Nuvola (touchPosition, EsitoHotspot.esitoDeluso);

		yield return new WaitForSeconds (2.5f);

		CR_Action = false;
		isAnimating = false;
		
		activePlayer.IsTappingSpot = false;

	}

	private void IsNotPlaying()
	{
		
		isPlayingSound = false;
	}
	
	/// <summary>
	/// Presses that arrive while the clip is playing are ignored; IsNotPlaying runs from the
	/// sound's callback and re-arms the method.
	/// </summary>
	public void PlayNeveSound()
	{
		if (!isPlayingSound) {
			isPlayingSound = true;
			
			AudioManager.Main.PlayNewSound ("Sounds/SPOT/Penitentes", false, false,(Sound s) => {
				IsNotPlaying();
			});
		}
	}
}
