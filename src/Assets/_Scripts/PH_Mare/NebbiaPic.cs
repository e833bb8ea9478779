/*
 * Handles taps on a picture tied to a Nebbia_Hotspot, accepted only while that hotspot is active,
 * the camera is zoomed and no UI element is under the pointer. Each character gets a coroutine
 * that plays its action and then asks the hotspot for that character's Tempus line through
 * MessagePlayerWithTempus; Fulmine also calls FulmineFaro. Vento instead triggers this object's
 * "vento" animation and keeps CR_Action set until UnlockTapAction, which also fires the panel's
 * "conteggia" trigger.
 */
using UnityEngine;
using System.Collections;

public class NebbiaPic : ActivableSpot {
	private bool CR_Action;
	public Animator PannelloNebbia;
	public Nebbia_Hotspot nebbia;

	void Awake(){
		spotName = gameObject.name;
	}

	void Start () {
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

		// Nothing happens until the hotspot is active, and a pointer over a UI element then keeps
		// the tap from reaching the world.
		if (!isAnimating && nebbia.ObjectIsActive){

			if (MainSceneLevelManager.Brain.eventSystem.IsPointerOverGameObject())
				return;

			// Needs the player standing still and not blocked by a hotspot, the camera zoomed, and
			// no GUI open.
			if (Input.GetButton ("Fire1") && !activePlayer.IsMoving && !activePlayer.isBlockedByHotspot && MainSceneLevelManager.Brain.mainCamera.isZoomed && !MainSceneLevelManager.Brain.GUIOpen) {
				touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);
				Collider2D Hit = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));
				if (Hit && Hit.tag == "Spot" && Hit.name == spotName && !activePlayer.IsTappingSpot) {
					activePlayer.IsTappingSpot = true;
					SelectCorrectActionToShow(touchPosition);
				}
			}
		}
	}

	/// <summary>
	/// Besides clearing the locks, this fires PannelloNebbia's "conteggia" trigger. It is the only
	/// release for a Vento tap.
	/// </summary>
	public void UnlockTapAction(){
		PannelloNebbia.SetTrigger ("conteggia");
		isAnimating = false;
		CR_Action = false;
		activePlayer.IsTappingSpot = false;
	}

	protected override void SelectCorrectActionToShow(Vector3 touch){

		if (MainSceneLevelManager.Brain.eventSystem.IsPointerOverGameObject())
			return;

		// Rechecks the hotspot, hero-change and GUI state at the moment of the tap.
		if (nebbia.ObjectIsActive && !MainSceneLevelManager.Brain.isChangingHero  && !MainSceneLevelManager.Brain.GUIOpen)
		{
			touchPosition = touch;
			activePlayer.IsTappingSpot = true;

			switch (activePlayer.CharacterName) 
			{
			case GameCommonVariables.Vento_Name: 
				// Vento alone sets CR_Action here; the other coroutines set it as their first
				// statement, which runs before StartCoroutine returns.
				if (!CR_Action) 
				{
					CR_Action = true;
					StartCoroutine (ActionVento ());
				}
				break;
			case GameCommonVariables.Fulmine_Name: 
				if (!CR_Action) 
				{
					StartCoroutine (ActionFulmine ());
				}
				break;
			case GameCommonVariables.Pioggia_Name: 
				if (!CR_Action) 
				{
					StartCoroutine (ActionPioggia ());
				}
				break;
			case GameCommonVariables.Neve_Name: 
				if (!CR_Action) 
				{
					StartCoroutine (ActionNeve ());
				}
				break;
			case GameCommonVariables.Nuvola_Name: 
				if (!CR_Action) 
				{
					StartCoroutine (ActionNuvola ());
				}
				break;
			case GameCommonVariables.Termo_Name: 
				if (!CR_Action) 
				{
					StartCoroutine (ActionTermo ());
				}
				break;
		
			default:
				break;
			}
		}
		else
			activePlayer.IsTappingSpot = false;
	}

	protected override IEnumerator ActionVento(){


		// Re-enables the player's main action before triggering it.
		activePlayer.mainAction = true;
		if (!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds (1.2f);
		}

		TriggerAnimator ("vento");

		// A released Fire1 ends the action with esitoBase; a held one leaves it running.
		if (!Input.GetButton("Fire1")){
			activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
		}

	}

	protected override IEnumerator ActionNeve(){
		
		CR_Action = true;

		// Neve plays the player's animator triggers directly instead of the spot action pair, with
		// the two triggers two seconds apart.
		activePlayer.TriggerAnimator (GameCommonVariables.Neve_action);



		yield return new WaitForSeconds (2f);

		activePlayer.TriggerAnimator (GameCommonVariables.Neve_deluso);
		nebbia.MessagePlayerWithTempus ();

		CR_Action = false;
		activePlayer.IsTappingSpot = false;
	}
	protected override IEnumerator ActionPioggia(){
		
		CR_Action = true;

		if (!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds (2.5f);
		}
		activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoDeluso);
		nebbia.MessagePlayerWithTempus ();

		CR_Action = false;
		activePlayer.IsTappingSpot = false;

	}

	protected override IEnumerator ActionFulmine(){
		
		CR_Action = true;

		// Fulmine passes esitoDeluso, and after 0.5 s fires the hotspot animator's "fulmine"
		// trigger before the message.
		activePlayer.TriggerMainActionFromSpot_Fulmine(touchPosition,EsitoHotspot.esitoDeluso);

		yield return new WaitForSeconds(0.5f);

		nebbia.FulmineFaro ();
		nebbia.MessagePlayerWithTempus ();
		CR_Action = false;
		activePlayer.IsTappingSpot = false;
	}

	protected override IEnumerator ActionTermo(){
		
		CR_Action = true;

		activePlayer.isCold = false;

		// Waits 3 s plus 1 s when the player was idle, and only 1 s when it was already animating.
		if (!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot (touchPosition);
			yield return new WaitForSeconds (3f);
		}
		yield return new WaitForSeconds (1f);
		activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoDeluso);
		nebbia.MessagePlayerWithTempus ();
		CR_Action = false;
		activePlayer.IsTappingSpot = false;
	}

	protected override IEnumerator ActionNuvola(){
		
		CR_Action = true;

		activePlayer.TriggerMainActionFromSpot_Nuvola (touchPosition,EsitoHotspot.esitoDeluso);

		yield return new WaitForSeconds (2.5f);

		nebbia.MessagePlayerWithTempus ();
		CR_Action = false;
		activePlayer.IsTappingSpot = false;
	}
}
