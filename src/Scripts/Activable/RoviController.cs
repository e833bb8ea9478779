/*
 * Controls one bramble in the steppe hotspot; it takes taps only while the SteppaHotspotController
 * it references is active, and only Fulmine can burn it down. Each Fulmine tap counts down
 * tapToOff. On the fifth tap the bramble decrements the hotspot's roviRimasti, switches itself off
 * and asks the hotspot to check completion. Other heroes play a failure outcome, and the hotspot
 * then shows a hero-specific Tempus line. CR_Action serialises the coroutines, and Update clears
 * isAnimating whenever input is not being taken and no coroutine is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RoviController : ActivableSpot

{
    /// <summary>
    /// Number of Fulmine taps needed to burn this bramble.
    /// </summary>
    const int maxTap = 5;
    public SteppaHotspotController hotspot_Steppa;
    /// <summary>
    /// Counts down once each time ActionFulmine starts and is never refilled; reaching 0 removes
    /// the bramble.
    /// </summary>
    int tapToOff = maxTap;

    bool CR_Action = false;
    bool CR_Zero = false;

    void Awake()
    {
        spotName = this.gameObject.name;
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
        isAnimating = false;
        MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
    }

    void Update()
    {
        // Taps are read only while the hotspot is active and isAnimating is false; every other
        // frame falls into the else branch.
        if (!isAnimating && hotspot_Steppa.ObjectIsActive)
        {
            // The player must also be unblocked and not moving, the camera zoomed and no GUI open.
            // IsTappingSpot is not checked first, so a held button calls SelectCorrectActionToShow
            // on every frame, and CR_Action is what stops duplicate coroutines.
            if (Input.GetButton("Fire1") && !activePlayer.IsMoving && !activePlayer.isBlockedByHotspot && MainSceneLevelManager.Brain.mainCamera.isZoomed && !MainSceneLevelManager.Brain.GUIOpen)
            {
                touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);

                Collider2D _touchedCollider = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));

                if (_touchedCollider)
                {
                    if (_touchedCollider.tag == "Spot" && _touchedCollider.name == spotName)
                    {
                        MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = true;

                        SelectCorrectActionToShow(touchPosition);
                    }
                }
            }
        }
        else 
        {
            // Most coroutines here leave isAnimating alone; once no action is running, this branch
            // resets it on the next frame.
            if (!CR_Action)
            {
                isAnimating = false;
            }
        }
    }

    protected override void SelectCorrectActionToShow(Vector3 touch = new Vector3()) 
    {
        // Checks the hotspot state, any hero change and the GUI again; if any of them fails, the
        // player's tap lock is released at once.
        if (hotspot_Steppa.ObjectIsActive && !MainSceneLevelManager.Brain.isChangingHero && !MainSceneLevelManager.Brain.GUIOpen)
        {
            switch (activePlayer.CharacterName)
            {
                case "Fulmine":
                    if(!CR_Action)
                    {
                        StartCoroutine(ActionFulmine());
                    }                    
                    break;
                case "Pioggia":
                    if (!CR_Action)
                    {
                        StartCoroutine(ActionPioggia());
                    }
                        
                    break;
                case "Neve":
                    if (!CR_Action)
                    {
                        StartCoroutine(ActionNeve());
                    }
                        
                    break;
                case "Nuvola":
                    if (!CR_Action)
                    {
                        StartCoroutine(ActionNuvola());
                    }
                  
                    break;
                case "Vento":
                    if (!CR_Action)
                    {
                        StartCoroutine(ActionVento());
                    }
                 
                    break;
                case "Termo":
                    if (!CR_Action)
                    {
                        StartCoroutine(ActionTermo());
                    }

                    break;
                // An unknown name starts nothing and leaves IsTappingSpot as it was.
                default:
                   
                    break;
            }
        }       
        else
            MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
    }

    protected override IEnumerator ActionPioggia()
    {
        CR_Action = true;

        if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating)
        {
            activePlayer.TriggerMainActionFromSpot(touchPosition);
            yield return new WaitForSeconds(2.5f);
        }

        activePlayer.IsTappingSpot = false;
        // Failure outcome first; the hotspot then picks the Tempus line for the current hero.
        activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoImbarazzato);

		hotspot_Steppa.MessagePlayerWithTempus ();

		CR_Action = false;
    }


    protected override IEnumerator ActionFulmine()
    {
        CR_Action = true;

        // Counted before any waiting, so a tap also counts when neither branch below runs
        // (roviRimasti 0 or less). Example: tapToOff goes 5, 4, 3, 2, 1, 0, so the fifth Fulmine
        // tap removes the bramble.
        tapToOff--;

        // Polls once per frame until the player stops moving, so the strike never starts mid-walk.
        while (activePlayer.IsMoving)
        {
            yield return null;
        }

		// If the player is idle, Fulmine's own action starts with the base outcome. If the player
		// is already animating, a thunder is unleashed directly at the touch point between two 0.2
		// s waits. In either case the bramble plays BruciaRovo.
		if (hotspot_Steppa.RoviRimasti > 1)
        {
			if (!activePlayer.isAnimating)
            {
				activePlayer.TriggerMainActionFromSpot_Fulmine(touchPosition, EsitoHotspot.esitoBase);
				yield return new WaitForSeconds(0.5f);
			}
            else if (activePlayer.isAnimating)
            {
				yield return new WaitForSeconds(0.2f);
				WeatherSystem.Weather.UnleashThunder (touchPosition);
				yield return new WaitForSeconds(0.2f);
			}

            TriggerAnimator("BruciaRovo");
			yield return new WaitForSeconds(0.5f);
        }

        else if (hotspot_Steppa.RoviRimasti == 1)
        {
			// With one bramble left, the direct thunder also requires the current player to still
			// be tapping; otherwise only BruciaRovo plays.
			if (!activePlayer.isAnimating)
            {
				activePlayer.TriggerMainActionFromSpot_Fulmine(touchPosition, EsitoHotspot.esitoBase);
				yield return new WaitForSeconds(0.5f);
			}
            else if (activePlayer.isAnimating
                && MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot)
            {
				yield return new WaitForSeconds(0.2f);
				WeatherSystem.Weather.UnleashThunder (touchPosition);
				yield return new WaitForSeconds(0.2f);
			}

            TriggerAnimator("BruciaRovo");
			yield return new WaitForSeconds(0.5f);
        }

        // roviRimasti is decremented before CheckCompletion so that the hotspot sees the new
        // count; CheckCompletion is reached by name through SendMessage.
        if (tapToOff == 0)
        {
            hotspot_Steppa.roviRimasti--;
            // StopAllCoroutines and SetActive(false) end this object's coroutines, but the
            // remaining lines of this method still run, since no further yield follows.
            StopAllCoroutines();
            gameObject.SetActive(false);

            hotspot_Steppa.SendMessage("CheckCompletion");
        }

        CR_Action = false;

        isAnimating = false;
    }

    protected override IEnumerator ActionNeve()
    {
        CR_Action = true;

        // Neve does not go through TriggerMainActionFromSpot; its action and disappointed
        // animations are triggered directly, 2 s apart, along with the refusal sound.
        activePlayer.TriggerAnimator(GameCommonVariables.Neve_action);

			yield return new WaitForSeconds(2.0f);
			activePlayer.TriggerAnimator(GameCommonVariables.Neve_deluso);
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Neve/Neve_No", false, false);
        hotspot_Steppa.MessagePlayerWithTempus();

        CR_Action = false;
    }
	protected override IEnumerator ActionNuvola()
	{
		CR_Action = true;
		// Nuvola's trigger takes the forbici outcome here instead of a disappointed one.
		activePlayer.TriggerMainActionFromSpot_Nuvola (touchPosition, EsitoHotspot.forbici);
		yield return new WaitForSeconds (2.5f);
        hotspot_Steppa.MessagePlayerWithTempus();
        CR_Action = false;
	}

	protected override IEnumerator ActionTermo()
	{
		CR_Action = true;

        MainSceneLevelManager.Brain.currentPlayer.isCold = false;

        // Idle example: the action starts at 0 s, then come a 3 s wait and a 1 s wait, and the
        // embarrassed outcome plays at about 4 s. A Termo who is already animating waits only the
        // 1 s.
        if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating)
        {
            MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot(touchPosition);

            yield return new WaitForSeconds(3.0f);
        }

			yield return new WaitForSeconds (1);
			MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
			MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoImbarazzato);
        hotspot_Steppa.MessagePlayerWithTempus();
        CR_Action = false;
	}

	protected override IEnumerator ActionVento()
	{
		CR_Action = true;

        // The 2.5 s wait is skipped when the player is already animating; the embarrassed outcome
        // and Tempus line then follow on the same frame.
        if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating)
        {          
			activePlayer.TriggerMainActionFromSpot (touchPosition);
			yield return new WaitForSeconds (2.5f);
		}

		activePlayer.IsTappingSpot = false;
		activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoImbarazzato);

        hotspot_Steppa.MessagePlayerWithTempus();

        CR_Action = false;
    }
}
