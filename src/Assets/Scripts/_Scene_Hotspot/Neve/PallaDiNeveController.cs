/*
 * Runs a snowball spot inside the cave hotspot. Update forwards a hit only while the spot is
 * activated, the grotta object is active, the snow camera flag is on and no GUI is open.
 * SelectCorrectActionToShow checks the grotta and hero-change state again and starts the current
 * character's coroutine, with CR_Action as the guard. The Neve coroutine counts down tapToFall and
 * reports each step to the grotta controller. Every other character ends with the disappointed
 * outcome and a message from the grotta controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PallaDiNeveController : ActivableSpot
{
	bool CR_Action = false;

	public GrottaHotspotController grotta;

	public bool isFallen = false;

	/// <summary>
	/// The number of Neve taps needed before the ball can fall. With 3, the first three taps play
	/// "tap" and the fourth plays "swipe".
	/// </summary>
	public int tapToFall = 3;

	Vector3 _firstClickPos;
	Vector3 _secondClickPos;

	Vector2 _currentSwipe;

	float startPressTime;

	/// <summary>
	/// While this is false, Update ignores taps. RemoveBlackBar clears it when the player leaves
	/// the hotspot.
	/// </summary>
	public bool activated;

	public  bool draggingMode;

	RaycastHit hit; 
	Touch touch;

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
		if ((activated)&&(!isAnimating)&&(grotta.ObjectIsActive)&&(Input.GetButton("Fire1"))&&(!activePlayer.isMoving)&&(!activePlayer.isBlockedByHotspot) && (MainSceneLevelManager.Brain.mainCamera.neveHotspot) && (!MainSceneLevelManager.Brain.GUIOpen)) 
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

	public void UnlockTapAction()
	{
		isAnimating = false;
		CR_Action = false;

		activePlayer.IsTappingSpot = false;
		activePlayer.isTappingSwipeHotspot = false;

        // Only for the Neve character, the main action stops if the button is released and stays
        // on if it is held.
        if (activePlayer.CharacterName == GameCommonVariables.Neve)
        {
            if (!Input.GetButton("Fire1"))
            {
                activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
            }
            else
            {
                activePlayer.mainAction = true;
            }
        }

	}


	protected override void SelectCorrectActionToShow(Vector3 touch)
	{
		// When the cave is inactive, a hero change is under way or a GUI is open, the tap flag set
		// by Update is released instead.
		if ((grotta.ObjectIsActive)&&(!MainSceneLevelManager.Brain.isChangingHero)&&(!MainSceneLevelManager.Brain.GUIOpen)&&!isAnimating)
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
		// Each coroutine sets CR_Action itself rather than the caller. This one never clears it,
		// so it stays set until UnlockTapAction runs.
		CR_Action = true;

		if(tapToFall > 0)
		{
			if(isAnimating)
			{
				yield break;
			}

            // Every action in this class sets the touch depth to 4 before passing the touch to the
            // player.
            touchPosition.z = 4;
			if(!activePlayer.isAnimating && tapToFall > 0)
			{
				activePlayer.TriggerMainActionFromSpot(touchPosition);
				yield return new WaitForSeconds(3);
			}
			// The count drops after the player's animation. With tapToFall at 1, this tap reaches
			// 0 and stops the main action with the base outcome.
			tapToFall--;
			TriggerAnimator("tap");
			yield return new WaitForSeconds(1.5f);
			if(tapToFall == 0)
			{
				activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
			}
			grotta.CheckCompletion();
		}
		else
		{
			// Reached only once tapToFall is already 0. The public isFallen flag is set before
			// CheckCompletion runs.
			isFallen = true;
			TriggerAnimator("swipe");
			grotta.CheckCompletion();
		}
		
	}

	protected override IEnumerator ActionPioggia()
	{
		CR_Action = true;

		touchPosition.z = 4;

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

		touchPosition.z = 4;

		// Lightning uses its own trigger, which takes the outcome directly, and it waits only half
		// a second.
		activePlayer.TriggerMainActionFromSpot_Fulmine(touchPosition, EsitoHotspot.esitoDeluso);
		yield return new WaitForSeconds(.5f);
		activePlayer.IsTappingSpot = false;


		grotta.MessagePlayerWithTempus();
		CR_Action = false;
	}
	protected override IEnumerator ActionTermo()
	{
		CR_Action = true;

		touchPosition.z = 4;

		// Termo clears the player's cold state before anything else.
		activePlayer.isCold = false;
			
		if(!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(3);
		}

		activePlayer.IsTappingSpot = false;
		yield return new WaitForSeconds(1);
		activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoDeluso);
		grotta.MessagePlayerWithTempus();
		CR_Action = false;

	}
	protected override IEnumerator ActionVento()
	{

		CR_Action = true;

		touchPosition.z = 4;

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
	protected override IEnumerator ActionNuvola()
	{
		
		CR_Action = true;

		touchPosition.z = 4;

	
		// The cloud action also passes its outcome directly and runs whether or not the player is
		// animating.
		activePlayer.TriggerMainActionFromSpot_Nuvola(touchPosition, EsitoHotspot.esitoDeluso);
		yield return new WaitForSeconds(2.5f);

		
		activePlayer.IsTappingSpot = false;
		grotta.MessagePlayerWithTempus();
		CR_Action = false;
		isAnimating = false;
		activePlayer.IsTappingSpot = false;
	
	}
	/// <summary>
	/// Clears the swipe-tap flag one second after it is started.
	/// </summary>
	IEnumerator ReleaseTap()
	{
		yield return new WaitForSeconds(1);
		activePlayer.isTappingSwipeHotspot = false;
	}
}
