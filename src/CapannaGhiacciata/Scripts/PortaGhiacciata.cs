/*
 * Drives an ice door that responds only while artico.ObjectIsActive is true, the main camera is
 * zoomed and the player is not blocked by a hotspot. For Termo, it plays the player's action and
 * the "termo" animation, releases the locks, calls artico.CheckCompletion and then deactivates
 * itself. Every other listed character gets its own outcome on the player, then a call to
 * artico.MessagePlayerWithTempus, and the door stays. Several branches address
 * MainSceneLevelManager.Brain.currentPlayer directly, which matches activePlayer as long as
 * onChangeCharacter keeps it updated.
 */
using System.Collections;
using UnityEngine;

public class PortaGhiacciata : ActivableSpot
{

	private bool CR_Action;
	/// <summary>
	/// Must be assigned, because Update reads artico.ObjectIsActive on every frame.
	/// </summary>
	public ArticoHotspotController artico;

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

		// Unlike the other spots, this one ignores tutorialOn and instead requires a zoomed camera
		// and no hotspot block.
		if (artico.ObjectIsActive &&!isAnimating && Input.GetButton ("Fire1") && !activePlayer.IsMoving && !activePlayer.isBlockedByHotspot && MainSceneLevelManager.Brain.mainCamera.isZoomed) {

			touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);

			Collider2D collider = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));

			if (collider && collider.tag == "Spot" && collider.name == spotName && !activePlayer.IsTappingSpot) {

				activePlayer.IsTappingSpot = true;				

				SelectCorrectActionToShow(touchPosition);
			}
		}
	}

	/// <summary>
	/// Here it only disables the first SpriteRenderer found on this object or its children; it does
	/// not release any lock.
	/// </summary>
	public void UnlockTapAction(){
		this.gameObject.GetComponentInChildren<SpriteRenderer> ().enabled = false;
	}

	public void GhiaccioEliminato()
	{
		SetAnimatorBool ("eliminato", true);
	}	

	protected override void SelectCorrectActionToShow(Vector3 touch){		
				
		// Checked again, so a call made while artico is inactive does nothing and leaves
		// IsTappingSpot as the caller set it.
		if (artico.ObjectIsActive) {

			touchPosition = touch;			

			activePlayer.IsTappingSpot = true;

			// Only Termo sets CR_Action before starting its coroutine. The others set it in the
			// coroutine's first step, which StartCoroutine runs right away, before the first
			// yield.
			switch (activePlayer.CharacterName) {
				case "Termo":
					if (!CR_Action) {								
						CR_Action = true;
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
	}

	override protected IEnumerator ActionTermo ()
	{	
		activePlayer.isCold = false;
		
		// The trigger and the 3 s wait are skipped only when the player is animating, mainAction
		// is on and isTappingSpot is set, all three at once.
		if (!activePlayer.isAnimating || !activePlayer.mainAction || !activePlayer.isTappingSpot) {
			activePlayer.TriggerMainActionFromSpot (touchPosition);

			yield return new WaitForSeconds (3.0f);
		}
		
		TriggerAnimator ("termo");
		
		yield return new WaitForSeconds(1f);

		if (!Input.GetButton("Fire1"))
			activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
		else
			activePlayer.mainAction = true;

		isAnimating = false;
		CR_Action = false;
		activePlayer.IsTappingSpot = false;

		// The call to CheckCompletion comes before deactivation. SetActive(false) then runs
		// OnDisable, which unsubscribes from onChangeCharacter.
		artico.CheckCompletion();
		
		gameObject.SetActive(false);
				
	}	

	/// <summary>
	/// When the player is already animating, the whole body is skipped, so CR_Action stays false
	/// and IsTappingSpot stays as the caller set it.
	/// </summary>
	override protected IEnumerator ActionNeve(){

		if (!activePlayer.isAnimating) {
			CR_Action = true;
			
			activePlayer.TriggerAnimator(GameCommonVariables.Neve_sotterrata);

			artico.MessagePlayerWithTempus ();
			CR_Action = false;
			isAnimating = false;
			activePlayer.IsTappingSpot = false;
			yield return null;
		}
	}

	override protected IEnumerator ActionPioggia()
	{	
		CR_Action = true;

		// This branch triggers the player at its own position, not at the touched point.
		if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating) {

			MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot (MainSceneLevelManager.Brain.currentPlayer.transform.position);

		yield return new WaitForSeconds (2.5f);
		}
		
		AudioManager.Main.PlayNewSound ("Sounds/Heroes/Pioggia/Pioggia_si ghiaccia", false, false, null);
		
		yield return new WaitForSeconds(1.75f);
		
		MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot(EsitoHotspot.ghiaccio);
		// Stops the rain audio and every coroutine started on the WeatherSystem.Weather component.
		WeatherSystem.Weather.StopAudioPioggia();
		WeatherSystem.Weather.StopAllCoroutines();

		artico.MessagePlayerWithTempus ();

		CR_Action = false;

		isAnimating = false;
		activePlayer.IsTappingSpot = false;
	}		
	
	override protected IEnumerator ActionFulmine ()
	{	

		CR_Action = true;			
		
		// Fires at the player's own position with the fulminato outcome, and returns control after
		// 0.5 s.
		MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot_Fulmine(MainSceneLevelManager.Brain.currentPlayer.transform.position, EsitoHotspot.fulminato);
		
		yield return new WaitForSeconds(0.5f);				

		artico.MessagePlayerWithTempus ();

		CR_Action = false;

		isAnimating = false;
		activePlayer.IsTappingSpot = false;

	}

	override protected IEnumerator ActionVento()
	{	

		CR_Action = true;

		if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating) {

			MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot (touchPosition);
			yield return new WaitForSeconds (2.5f);

		}

		MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot (EsitoHotspot.scoreggia);
		
		artico.MessagePlayerWithTempus ();

		CR_Action = false;
		
		isAnimating = false;
		activePlayer.IsTappingSpot = false;
	}

	override protected IEnumerator ActionNuvola()
	{		

		CR_Action = true;

		// Uses the touched point with the drago outcome, then waits 2.5 s before messaging artico.
		activePlayer.TriggerMainActionFromSpot_Nuvola (touchPosition, EsitoHotspot.drago);
		
		yield return new WaitForSeconds(2.5f);

		artico.MessagePlayerWithTempus ();

		CR_Action = false;

		isAnimating = false;

		activePlayer.IsTappingSpot = false;
	}

}
