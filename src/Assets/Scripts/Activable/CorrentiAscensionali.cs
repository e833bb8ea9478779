/*
 * Makes a tappable spot that responds only once the bramble hotspot is saved as resolved. It then
 * reacts to a press on its own collider by running a coroutine chosen for the current hero. Update
 * turns the pointer into a world point and checks the collider under it by tag and name. It then
 * marks the current player as tapping and hands off to SelectCorrectActionToShow, which picks the
 * coroutine by the hero's name. CR_Action is shared by all the coroutines so that only one runs at
 * a time, and activePlayer is refreshed on the level manager's character-change event. Termo is
 * the only hero that sets off the crow and the card; every other hero ends with a disappointed
 * outcome.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CorrentiAscensionali : ActivableSpot
{

    /// <summary>
    /// True while one of the action coroutines runs; each coroutine sets it on entry and clears it
    /// at its end, and SelectCorrectActionToShow starts nothing while it is set.
    /// </summary>
    bool CR_Action = false;
    public Animator Corvo;
    public CardScript card;

    void Awake()
    {
        // Kept so Update can tell its own collider apart, by GameObject name, from every other
        // collider tagged "Spot".
        spotName = this.gameObject.name;
    }

	void Start ()
    {
        activePlayer = MainSceneLevelManager.Brain.currentPlayer;
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable so that a disabled spot stops following hero
        // changes.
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

    void Update()
    {
        // Taps are ignored until the saved HotspotRovi value equals HotspotState.resolved, which
        // SteppaHotspotController writes when the last bramble is cleared. Fire1 passes on every
        // frame it is held, so the IsTappingSpot check below keeps one press from starting
        // repeated actions.
        if ((PlayerPrefs.HasKey(GameCommonVariables.HotspotRovi) && PlayerPrefs.GetInt(GameCommonVariables.HotspotRovi) == HotspotState.resolved) && !isAnimating && Input.GetButton ("Fire1") && !MainSceneLevelManager.Brain.currentPlayer.IsMoving) {
			touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);

            Collider2D _touchedCollider = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));

			if (_touchedCollider) {
				if (_touchedCollider.tag == "Spot" && _touchedCollider.name == spotName) {
					if (!MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot) {
						MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = true;

						SelectCorrectActionToShow (touchPosition);
					}
				}
			}
		}
	}

    /// <summary>
    /// Clears both the spot's lock and the player's tap lock. ActionTermo does not clear them
    /// itself, so after a Termo action the spot stays locked until this runs.
    /// </summary>
    public void UnlockTapAction()
    {
        isAnimating = false;
        MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
    }

    protected override void SelectCorrectActionToShow(Vector3 touch)
    {
        touchPosition = touch;
        MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = true;

		// Names are matched exactly; an unknown name starts nothing and leaves IsTappingSpot true.
		switch (MainSceneLevelManager.Brain.currentPlayer.CharacterName) {
		case "Termo":
			if (!CR_Action) {
				StartCoroutine (ActionTermo ());
			}
			break;
		case "Fulmine":			
			if (!CR_Action)
            {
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
		default:
            
            break;
		}
	}

    /// <summary>
    /// Timing for an idle player: the action starts at 0 s, a 3 s wait follows, then the crow and
    /// spot animations, a 1 s wait, and finally the base outcome with the yeah animation, about 4 s
    /// in all. If the player is already animating, the 3 s wait is skipped.
    /// </summary>
    protected override IEnumerator ActionTermo()
    {
        CR_Action = true;

        MainSceneLevelManager.Brain.currentPlayer.isCold = false;

        if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating)
        {
            MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot(touchPosition);

            yield return new WaitForSeconds(3.0f);
        }
        else
        {
            MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot(touchPosition);
        }
		TriggerAnimator ("termo");
		// Once "vola" is true, later taps skip action1, so the crow is not retriggered while it is
		// flagged as flying.
		if (!Corvo.GetBool("vola"))
        {
			Corvo.SetTrigger("action1");
			Corvo.SetBool("vola",true);
		}

		yield return new WaitForSeconds (1);
		MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
        MainSceneLevelManager.Brain.currentPlayer.TriggerAnimator(GameCommonVariables.Termo_yeah);

		// The card animates only while the CardPHtermo key has never been saved.
		if (!PlayerPrefs.HasKey(GameCommonVariables.CardPHtermo)) {
			card.animator.SetTrigger ("tap");
		}
        
		CR_Action = false;

	}

    protected override IEnumerator ActionNeve()
    {
        CR_Action = true;

        // The 2.5 s wait happens only when the player was idle and the action had to be started
        // here; otherwise the disappointed outcome follows on the same frame, and both tap locks
        // are cleared.
        if (!activePlayer.isAnimating)
        {
            activePlayer.TriggerMainActionFromSpot(touchPosition);
            yield return new WaitForSeconds(2.5f);
        }

        activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoDeluso);
        CR_Action = false;

        isAnimating = false;
        activePlayer.IsTappingSpot = false;

        yield return null;
    }

    protected override IEnumerator ActionPioggia()
    {
		CR_Action = true;
        if (!activePlayer.isAnimating)
        {
            activePlayer.TriggerMainActionFromSpot(touchPosition);
            yield return new WaitForSeconds(2.5f);
        }

		// Same pattern as ActionNeve, except that the player's tap lock is released before the
		// outcome rather than after it.
		activePlayer.IsTappingSpot = false;
		activePlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoDeluso);

		CR_Action = false;

		isAnimating = false;
    }

    protected override IEnumerator ActionFulmine()
    {
        CR_Action = true;

        // Fulmine uses its own trigger method, which takes the outcome directly, so a fixed 0.5 s
        // wait stands in for the stop call the other heroes use.
        activePlayer.TriggerMainActionFromSpot_Fulmine (touchPosition, EsitoHotspot.esitoDeluso);

        yield return new WaitForSeconds(0.5f);

        CR_Action = false;
        isAnimating = false;
        activePlayer.IsTappingSpot = false;
    }

    protected override IEnumerator ActionVento()
    {
		CR_Action = true;

        if (!activePlayer.isAnimating)
        {          
            activePlayer.TriggerMainActionFromSpot(touchPosition);
            yield return new WaitForSeconds(2.5f);
        }

        activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoDeluso);

        CR_Action = false;

        isAnimating = false;
        activePlayer.IsTappingSpot = false;
    }

    protected override IEnumerator ActionNuvola()
    {
        CR_Action = true;

        // Works like ActionFulmine but holds CR_Action for 2.5 s.
        activePlayer.TriggerMainActionFromSpot_Nuvola (touchPosition, EsitoHotspot.esitoDeluso);

        yield return new WaitForSeconds(2.5f);

		CR_Action = false;

		isAnimating = false;
		activePlayer.IsTappingSpot = false;
    }

    void IsNotPlaying()
    {

    }

    public void PlayTapSound()
    {
        // Only the clip path differs from CorrentiAscensionali2; the completion callback calls
        // IsNotPlaying.
        AudioManager.Main.PlayNewSound
            ("Sounds/SPOT/Corrente_ascensionale_1",false,false, (Sound s) =>
       {
           IsNotPlaying();
       });
    }
}
