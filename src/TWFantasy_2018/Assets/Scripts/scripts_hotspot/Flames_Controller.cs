/*
 * Drives one flame of the forest hotspot. A held Fire1 tap on this flame starts a
 * character-specific coroutine, provided the owning BoscoHotspotController is active, the camera
 * is zoomed, no GUI is open and the player is unblocked. Only ActionPioggia, with rain within 2
 * units of the flame, plays SpegniFiamma. RemoveFlame deactivates the flame, may bring in a
 * reserve flame and reports to the hotspot through CheckCompletion. Other characters make the
 * flame flare up or fail, and each of them triggers a Tempus hint through MessagePlayerWithTempus.
 */
using UnityEngine;
using System.Collections;

public class Flames_Controller : ActivableSpot
{
	public BoscoHotspotController hotspot_Bosco;
	/// <summary>
	/// Set while an action coroutine runs; it blocks new actions and keeps Update from resetting
	/// isAnimating.
	/// </summary>
	bool CR_Action = false;
	bool CR_Zero = false;


	#region unityFunctions

	void Awake()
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

	void UnlockTapAction()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		// The player must not be blocked by the hotspot. BoscoHotspotController blocks within 8
		// units of its current flame and releases the player in CheckCompletion or beyond 9 units.
		if (!isAnimating && hotspot_Bosco.ObjectIsActive) {
			if (Input.GetButton ("Fire1") && !activePlayer.IsMoving && !activePlayer.isBlockedByHotspot && 
				MainSceneLevelManager.Brain.mainCamera.isZoomed && !MainSceneLevelManager.Brain.GUIOpen) {

				touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);

				Collider2D col = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));

				if (col && col.tag == "Spot" && col.name == spotName && !MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot) {
					MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = true;
					SelectCorrectActionToShow(touchPosition);
				}
			}
		} else if (!CR_Action) {
			// When the hotspot is inactive or the spot is animating, and no action is running,
			// isAnimating is cleared.
			isAnimating = false;
		}
	}
	#endregion


	#region actionFunctions
	protected override void SelectCorrectActionToShow(Vector3 touch)
	{
		// Re-checks the hotspot and adds the hero-change test; if any check fails, only the tap
		// lock is released.
		if (hotspot_Bosco.ObjectIsActive && !MainSceneLevelManager.Brain.isChangingHero && !MainSceneLevelManager.Brain.GUIOpen)
		{
			switch (activePlayer.CharacterName) 
			{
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

			case "Termo":
				if (!CR_Action) {
					StartCoroutine (ActionTermo ());
				}
				break;
			}
		}
		else
			MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
	}

	protected override IEnumerator ActionPioggia()
	{
		CR_Action = true;

		// Waits until the player has stopped before acting.
		while (activePlayer.IsMoving)
		{
			yield return null;
		}

		// With more than one flame left the rain must also be playing; the last flame needs only
		// the position check.
		if (hotspot_Bosco.flamesLeft > 1)
		{
			if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating)
			{
				activePlayer.TriggerMainActionFromSpot(touchPosition);
				yield return new WaitForSeconds (2.5f);
			}

			// Rain counts only within 2 units on either side: for a flame at x=10 the rain's x
			// must be strictly between 8 and 12, so 11.5 passes and 12 fails.
			if (WeatherSystem.Weather.CurrentRain.transform.position.x < transform.position.x + 2f &&
				WeatherSystem.Weather.CurrentRain.transform.position.x > transform.position.x - 2f &&
				WeatherSystem.Weather.Rain.isPlaying)
			{
				TriggerAnimator("SpegniFiamma");
				yield return new WaitForSeconds (1.2f);

				// A released button ends the main action; a held button keeps it going for the
				// next flame.
				if (!Input.GetButton("Fire1"))
				{
					MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
				}
				else
				{
					MainSceneLevelManager.Brain.currentPlayer.mainAction = true;
				}
			}
		}
		else if (hotspot_Bosco.flamesLeft == 1)
		{
			if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating)
			{
				activePlayer.TriggerMainActionFromSpot(touchPosition);
				yield return new WaitForSeconds (2.5f);
			}

			if (WeatherSystem.Weather.CurrentRain.transform.position.x < transform.position.x + 2f &&
				WeatherSystem.Weather.CurrentRain.transform.position.x > transform.position.x - 2f)
			{
				TriggerAnimator("SpegniFiamma");
				yield return new WaitForSeconds (1.2f);

				if (!Input.GetButton("Fire1"))
				{
					activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
				}
				else
				{
					MainSceneLevelManager.Brain.currentPlayer.mainAction = true;
				}
			}
		}

		// Skipped if StopAllCoroutines in RemoveFlame ends this coroutine before it gets here.
		CR_Action = false;
		isAnimating = false;
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
	}

	/// <summary>
	/// Ends the player's action as ActionPioggia does and stops this flame's coroutines. It
	/// deactivates the flame before CheckCompletion, so the hotspot's leftmost-active scan ignores
	/// it.
	/// </summary>
	public void RemoveFlame()
	{
		if (!Input.GetButton("Fire1"))
		{
			MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
		}
		else
		{
			MainSceneLevelManager.Brain.currentPlayer.mainAction = true;
		}

		isAnimating = false;
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
		StopAllCoroutines();

		// Each of these three flames brings one reserve flame into play through AddNewFlames,
		// which leaves flamesLeft unchanged.
		if (gameObject.name == "FIAMME_02" || gameObject.name == "FIAMME_03" || gameObject.name == "FIAMME_06")
		{
			hotspot_Bosco.AddNewFlames();
		}

		gameObject.SetActive(false);
		// SendMessage calls CheckCompletion by name on the hotspot's GameObject.
		hotspot_Bosco.SendMessage("CheckCompletion");
	}

	protected override IEnumerator ActionFulmine()
	{
		CR_Action = true;
		// Lightning fails with the embarrassed outcome, and the flame flares up after 0.5 s.
		MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot_Fulmine(touchPosition, EsitoHotspot.esitoImbarazzato);
		yield return new WaitForSeconds (0.5f);
		TriggerAnimator("AlzaFiamma");
		hotspot_Bosco.MessagePlayerWithTempus();
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
		CR_Action = false;
	}

	protected override IEnumerator ActionNeve()
	{
		CR_Action = true;
		// Snow gets the disappointed outcome without any flame animation.
		if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds (2.5f);
		}
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
		activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoDeluso);
		hotspot_Bosco.MessagePlayerWithTempus();
		CR_Action = false;
	}

	protected override IEnumerator ActionNuvola()
	{
		CR_Action = true;
		if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating)
		{
			// Unlike the other actions, this one waits 2.5 s even when the player was already
			// animating.
			activePlayer.TriggerMainActionFromSpot_Nuvola(touchPosition, EsitoHotspot.esitoDeluso);
		}
		yield return new WaitForSeconds (2.5f);
		hotspot_Bosco.MessagePlayerWithTempus();
		CR_Action = false;
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
	}

	protected override IEnumerator ActionTermo()
	{
		CR_Action = true;
		// Heat clears isCold and makes the flame flare up.
		MainSceneLevelManager.Brain.currentPlayer.isCold = false;
		if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating)
		{
			MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds (3f);
		}
		TriggerAnimator("AlzaFiamma");
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
		MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoImbarazzato);
		hotspot_Bosco.MessagePlayerWithTempus();
		CR_Action = false;
	}

	protected override IEnumerator ActionVento()
	{
		CR_Action = true;
		if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds (2.5f);
		}
		// Wind also makes the flame flare up and ends with the embarrassed outcome.
		TriggerAnimator("AlzaFiamma");
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
		activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoImbarazzato);
		hotspot_Bosco.MessagePlayerWithTempus();
		CR_Action = false;
	}
	#endregion
}
