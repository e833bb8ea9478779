/*
 * Handles taps on a log spot in the cave hotspot. Update forwards a hit whenever the button is
 * held, the player is free, the snow camera flag is on and no GUI is open.
 * SelectCorrectActionToShow then requires an active grotta object and no hero change, and starts
 * one coroutine per character behind CR_Action. Neve plays for 3 seconds and stops with the base
 * outcome. The others stop disappointed, or with the drago outcome for Nuvola, and get a message
 * from the grotta controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TroncoHandler : ActivableSpot
{
	bool CR_Action = false;

	public GrottaHotspotController grotta;

	void Awake()
	{
		spotName = gameObject.name;
	}

	void Start ()
	{
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;

	}
    private void OnEnable()
    {
		MainSceneLevelManager.onChangeCharacter += onChangeCharacter;
	}

    private void OnDisable()
    {
		MainSceneLevelManager.onChangeCharacter -= onChangeCharacter;
	}

	void onChangeCharacter()
    {
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;

	}

	void Update()
	{
		// There is no isAnimating check here, so a held button is kept out only by CR_Action
		// inside SelectCorrectActionToShow.
		if ((Input.GetButton("Fire1"))&&(!activePlayer.isMoving)&&(!activePlayer.isBlockedByHotspot) && (MainSceneLevelManager.Brain.mainCamera.neveHotspot) && (!MainSceneLevelManager.Brain.GUIOpen)) 
		{
			Vector3 point = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);

			Collider2D hit = Physics2D.OverlapPoint(new Vector2(point.x, point.y));

			if ((hit) && (hit.tag == "Spot") && (hit.name == spotName))
			{
                MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = true;
                SelectCorrectActionToShow(point);
			}

		}
	}

	protected override void SelectCorrectActionToShow(Vector3 touch)
	{
		// If the cave is inactive, a hero change is under way or a GUI is open, the tap flag is
		// released at once.
		if ((grotta.ObjectIsActive)&&(!MainSceneLevelManager.Brain.isChangingHero)&&(!MainSceneLevelManager.Brain.GUIOpen))
		{
			touchPosition = touch;
			activePlayer.IsTappingSpot = true;
            switch(activePlayer.CharacterName)
			{
			case GameCommonVariables.Neve_Name:
				if (!CR_Action)
				{
					StartCoroutine(ActionNeve());
				}
				break;

			case GameCommonVariables.Termo_Name:
				if (!CR_Action)
				{
					StartCoroutine(ActionTermo());
				}
				break;

			case GameCommonVariables.Fulmine_Name:
				if (!CR_Action)
				{
					StartCoroutine(ActionFulmine());
				}
				break;

			case GameCommonVariables.Pioggia_Name:
				if (!CR_Action)
				{
					StartCoroutine(ActionPioggia());
				}
				break;

			case GameCommonVariables.Nuvola_Name:
				if (!CR_Action)
				{
					StartCoroutine(ActionNuvola());
				}
				break;

			case GameCommonVariables.Vento_Name:
				if (!CR_Action)
				{
					StartCoroutine(ActionVento());
				}
				break;
			}
		}
		else
			MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
	}
				

	protected override IEnumerator ActionNeve()
	{
		CR_Action = true;
		// Unlike the other characters, Neve's action starts even when the player is already
		// animating.
		activePlayer.TriggerMainActionFromSpot(touchPosition);
		yield return new WaitForSeconds(3);
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
		activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
		CR_Action = false;
	}

	protected override IEnumerator ActionPioggia()
	{
		CR_Action = true;

		if(!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(2.5f);
		}

		activePlayer.IsTappingSpot = false;
		activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoDeluso);
		grotta.MessagePlayerWithTempus();
		CR_Action = false;
	}
	protected override IEnumerator ActionFulmine()
	{
		CR_Action = true;

		activePlayer.TriggerMainActionFromSpot_Fulmine(touchPosition, EsitoHotspot.esitoDeluso);
		yield return new WaitForSeconds(.5f);
		activePlayer.IsTappingSpot = false;

		grotta.MessagePlayerWithTempus();
		CR_Action = false;
	}
	protected override IEnumerator ActionTermo()
	{
		CR_Action = true;

		// Termo clears the player's cold state before its action.
		activePlayer.isCold = false;
			
		if(!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(3);
		}

		// The tap is released before the one-second wait, so the disappointed stop comes 4 seconds
		// after the tap when the player was idle.
		activePlayer.IsTappingSpot = false;
		yield return new WaitForSeconds(1);
		activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoDeluso);
		grotta.MessagePlayerWithTempus();
		CR_Action = false;

	}
	protected override IEnumerator ActionVento()
    {
		CR_Action = true;

		if (!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(2.5f);
		}
		activePlayer.IsTappingSpot = false;
		activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoDeluso);
		grotta.MessagePlayerWithTempus();
		CR_Action = false;
	}
	protected override IEnumerator ActionNuvola()
	{
		CR_Action = true;

		// Only the cloud on the log passes the drago outcome; everything else here ends
		// disappointed or with the base outcome.
		activePlayer.TriggerMainActionFromSpot_Nuvola(touchPosition, EsitoHotspot.drago);
		yield return new WaitForSeconds(2.5f);
		
		activePlayer.IsTappingSpot = false;
		grotta.MessagePlayerWithTempus();
		CR_Action = false;
		isAnimating = false;
		activePlayer.IsTappingSpot = false;
	}
}
