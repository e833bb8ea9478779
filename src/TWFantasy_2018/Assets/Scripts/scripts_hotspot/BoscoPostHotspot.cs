/*
 * Handles taps on a spot. Update hit-tests a held Fire1 press against this object's collider and
 * hands it to SelectCorrectActionToShow, which starts one coroutine chosen by the current
 * character. The Nuvola action plays the rainbow, rain-stop, cloud and ray animations and leaves
 * the spot locked. The other actions play a failed main action and release the tap. CR_Action
 * prevents a new action from starting while one is running.
 */
using UnityEngine;
using System.Collections;

public class BoscoPostHotspot : ActivableSpot
{
	/// <summary>
	/// True while an action coroutine owns the spot; ActionNuvola leaves it set until
	/// UnlockTapAction clears it.
	/// </summary>
	bool CR_Action = false;
	public Animator controllerRainbow;
	public Animator controllerPioggia;
	public Animator controllerNuvole;
	public Animator controllerRaggi;

	public CardScript card;

	#region unityFunctions


	void Awake()
	{
		// This cached name is compared with the hit collider's name to tell this spot apart from
		// other colliders tagged Spot.
		spotName = gameObject.name;
	}

	void Start()
	{
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}

	void OnEnable()
	{
		// Subscribed only while enabled, so a disabled spot keeps no handler on the static event.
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

	// Update is called once per frame
	void Update ()
	{
		// Taps are ignored while animating, without Fire1 held, while the player moves, or during
		// the tutorial.
		if (isAnimating || !Input.GetButton ("Fire1") || MainSceneLevelManager.Brain.currentPlayer.IsMoving || MainSceneLevelManager.Brain.tutorialOn )
		{
			return;
		}

		// The screen point is projected onto this object's z plane before the 2D overlap test.
		touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);
		
		Collider2D col = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));

		// IsTappingSpot is set before dispatch, so holding the button does not dispatch again on
		// the following frames.
		if (col && col.tag == "Spot" && col.name == spotName && !MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot) {
			MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = true;
			SelectCorrectActionToShow(touchPosition);
		}
	}

	/// <summary>
	/// Clears every tap lock, including the ones ActionNuvola leaves set.
	/// </summary>
	public void UnlockTapAction()
	{
		isAnimating = false;
		CR_Action = false;
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
	}
	#endregion


	#region actionFunctions
	protected override void SelectCorrectActionToShow(Vector3 touch)
	{
		// Each case starts its action only when none is running; for a character not listed
		// nothing starts and IsTappingSpot stays set.
		switch (MainSceneLevelManager.Brain.currentPlayer.CharacterName) 
		{
		case "Termo":
			if (!CR_Action) {

				StartCoroutine (ActionTermo ());
			}
			break;

		case "Fulmine":
			if (!CR_Action) {

				StartCoroutine (ActionFulmine ());
			}
			break;

		case "Pioggia":
			if (!CR_Action) {
			
				StartCoroutine (ActionPioggia ());
			}
			break;

		case "Neve":
			if (!CR_Action) {
			
				StartCoroutine (ActionNeve ());
			}
			break;

		case "Nuvola":
			if (!CR_Action) {
			
				StartCoroutine (ActionNuvola ());
			}
			break;

		case "Vento":
			if (!CR_Action) {
			
				StartCoroutine (ActionVento ());
			}
			break;
		}
	}
	//Arcobaleno + nuvole
	protected override IEnumerator ActionNuvola()
	{
		// Success path: no flag is cleared here, so the spot stays locked until UnlockTapAction
		// runs.
		CR_Action = true;

		controllerRainbow.SetTrigger ("rainbow");
		controllerPioggia.SetTrigger ("pioggia_stop");
		controllerNuvole.SetTrigger ("Nuvola");
		controllerRaggi.SetTrigger ("raggi");
		activePlayer.TriggerAnimator (GameCommonVariables.Nuvola_yeah);


		// The card tap animation plays only if this card's key is not stored yet.
		if(!PlayerPrefs.HasKey(GameCommonVariables.CardPHnuvola))
		{
			card.animator.SetTrigger ("tap");
		}




		yield return null;
	}

	protected override IEnumerator ActionTermo()
	{
		CR_Action = true;
		
		// Clears isCold, waits 3 s when it started the action itself, then 1 s more before the
		// embarrassed outcome.
		activePlayer.isCold = false;
		if (!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds (3f);
			
		}
		yield return new WaitForSeconds (1f);
		activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoImbarazzato);

		isAnimating = false;
		CR_Action = false;
			activePlayer.IsTappingSpot = false;
	}

	protected override IEnumerator ActionNeve()
	{
		CR_Action = true;
		// Waits 2.5 s only when it started the action itself; a player who is already animating
		// gets the disappointed outcome at once.
		if (!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds (2.5f);
		}
		activePlayer.IsTappingSpot = false;
		activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoDeluso);

		CR_Action = false;
		isAnimating = false;

		yield return null;
	}

	protected override IEnumerator ActionPioggia()
	{
		CR_Action = true;

		// Same timing and outcome as ActionNeve.
		if (!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds (2.5f);

		}
		activePlayer.IsTappingSpot = false;
		activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoDeluso);

		CR_Action = false;
		isAnimating = false;
	}

	protected override IEnumerator ActionFulmine()
	{
		CR_Action = true;
		// Lightning receives its outcome directly, and the spot unlocks after 0.5 s.
		activePlayer.TriggerMainActionFromSpot_Fulmine(touchPosition, EsitoHotspot.esitoDeluso);
		yield return new WaitForSeconds (0.5f);
		CR_Action = false;
		isAnimating = false;
		activePlayer.IsTappingSpot = false;
	}

	protected override IEnumerator ActionVento()
	{
		CR_Action = true;
		// Same timing as ActionPioggia; the tap lock is released last.
		if (!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds (2.5f);

		}
		activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoDeluso);

		CR_Action = false;
		isAnimating = false;
		activePlayer.IsTappingSpot = false;
	}
	#endregion
}
