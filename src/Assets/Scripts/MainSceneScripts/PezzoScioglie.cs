/*
 * Makes one ice piece tappable and chooses each character's reaction to it. While the hotspot is
 * active, Update hit-tests a pointer press against this piece's collider, and
 * SelectCorrectActionToShow dispatches on activePlayer's name. Only ActionTermo fires this piece's
 * "sciolto" trigger; each other action ends with a Tempus message from ArticoHotspotController.
 * The player's IsTappingSpot flag is set on a tap and cleared at the end of each action.
 * GhiaccioEliminato sets the "eliminato" bool that the Masso scripts poll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PezzoScioglie : ActivableSpot
{
    /// <summary>
    /// Guards the action coroutines. ActionTermo sets it before starting, and the others set it in
    /// their body, which still takes effect at once because StartCoroutine runs up to the first
    /// yield.
    /// </summary>
    bool CR_Action = false;
    public ArticoHotspotController artico;

    private void Awake()
    {
        spotName = this.gameObject.name;
    }

    private void Start()
    {
        // Start caches the current character, and onChangeCharacter keeps it current afterwards.
        activePlayer = MainSceneLevelManager.Brain.currentPlayer;
    }

    // Subscribe to events
    void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so a disabled piece ignores character changes.
        MainSceneLevelManager.onChangeCharacter += onChangeCharacter;
    }

    // Unsubscribe to events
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

        // Taps are ignored while this piece is animating or the hotspot is inactive.
        if (!isAnimating && artico.ObjectIsActive)
        {
            if (MainSceneLevelManager.Brain.eventSystem.IsPointerOverGameObject())
            {
                return;
            }

            // Also requires a zoomed camera, no open GUI and no tutorial, with a player who is
            // neither moving nor blocked by a hotspot.
            if (Input.GetButton("Fire1") && !activePlayer.IsMoving && !activePlayer.isBlockedByHotspot && MainSceneLevelManager.Brain.mainCamera.isZoomed && !MainSceneLevelManager.Brain.GUIOpen && !MainSceneLevelManager.Brain.tutorialOn)
            {

                touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);

                Collider2D col = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));

                // The name check keeps a tap on a neighbouring piece, which also carries the
                // "Spot" tag, from triggering this one.
                if (col && col.tag == "Spot" && col.name == spotName && !activePlayer.IsTappingSpot)
                {
                    activePlayer.IsTappingSpot = true;
                    SelectCorrectActionToShow(touchPosition);
                }

            }

        }

    }

    public void UnlockTapAction()
    {
        // GetComponentInChildren also searches this object, so it hides the first SpriteRenderer
        // found on it or its children.
        gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;
    }

    public void GhiaccioEliminato()
    {
        SetAnimatorBool("eliminato", true);
    }

    protected override void SelectCorrectActionToShow(Vector3 touch)
    {
        if (MainSceneLevelManager.Brain.eventSystem.IsPointerOverGameObject())
        {
            return;
        }




        // If the hotspot is inactive, a hero change is running or a GUI is open, the else branch
        // releases the tap lock so a later tap can register.
        if (artico.ObjectIsActive && !MainSceneLevelManager.Brain.isChangingHero && !MainSceneLevelManager.Brain.GUIOpen)
        {
            touchPosition = touch;

            activePlayer.IsTappingSpot = true;

            // Names with no case fall to default and start nothing.
            switch (activePlayer.CharacterName)
            {
                case "Termo":
                    if (!CR_Action)
                    {
                        CR_Action = true;
                        StartCoroutine(ActionTermo());
                    }

                    break;
                case "Fulmine":
                    if (!CR_Action)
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
                default:
                    break;
            }
        }
        else
            activePlayer.IsTappingSpot = false;
    }

    protected override IEnumerator ActionTermo()
    {
        activePlayer.isCold = false;

        // If the player is already animating, the 3-second wait is skipped and the piece melts
        // straight away.
        if (!activePlayer.isAnimating)
        {
            activePlayer.TriggerMainActionFromSpot(touchPosition);
            yield return new WaitForSeconds(3);
        }

        TriggerAnimator("sciolto");
        yield return null;

        // One frame after the trigger, a released button stops the action with esitoBase, while a
        // held button leaves mainAction true.
        if (!Input.GetButton("Fire1"))
        {
            activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
        }
        else
        {
            activePlayer.mainAction = true;
        }

        isAnimating = false;
        CR_Action = false;
        activePlayer.IsTappingSpot = false;
    }

    protected override IEnumerator ActionNeve()
    {
        CR_Action = true;
        // The flags are reset before the only yield, so this coroutine finishes within one frame
        // and never holds CR_Action.
        activePlayer.TriggerAnimator(GameCommonVariables.Neve_sotterrata);
        artico.MessagePlayerWithTempus();
        CR_Action = false;
        isAnimating = false;
        activePlayer.IsTappingSpot = false;
        yield return null;
    }

    protected override IEnumerator ActionPioggia()
    {
        CR_Action = true;

        // Timing: 2.5 s of action, skipped if the player is already animating, then 1.75 s after
        // the freezing sound, before stopping with the ghiaccio result.
        if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating)
        {
            MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot(MainSceneLevelManager.Brain.currentPlayer.transform.position);
            yield return new WaitForSeconds(2.5f);
        }

        AudioManager.Main.PlayNewSound("Sounds/Heroes/Pioggia/Pioggia_si ghiaccia", false, false, null);
        yield return new WaitForSeconds(1.75f);

        MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot(EsitoHotspot.ghiaccio);
        WeatherSystem.Weather.StopAudioPioggia();
        // Stops every coroutine on the WeatherSystem, not only the rain audio.
        WeatherSystem.Weather.StopAllCoroutines();

        artico.MessagePlayerWithTempus();
        CR_Action = false;
        isAnimating = false;
        activePlayer.IsTappingSpot = false;
    }

    protected override IEnumerator ActionFulmine()
    {
        CR_Action = true;
        // Fulmine's start call passes the result directly, and the message follows 0.5 s later.
        MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot_Fulmine(MainSceneLevelManager.Brain.currentPlayer.transform.position, EsitoHotspot.fulminato);

        yield return new WaitForSeconds(0.5f);
        artico.MessagePlayerWithTempus();
        CR_Action = false;
        isAnimating = false;
        activePlayer.IsTappingSpot = false;
        
    }

    protected override IEnumerator ActionVento()
    {
        CR_Action = true;
        if (!MainSceneLevelManager.Brain.currentPlayer.isAnimating)
        {
            // Vento acts at the touch position, while Pioggia uses the player's own position.
            MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionFromSpot(touchPosition);
            yield return new WaitForSeconds(2.5f);
        }

        MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot(EsitoHotspot.scoreggia);
        artico.MessagePlayerWithTempus();
        CR_Action = false;
        isAnimating = false;
        activePlayer.IsTappingSpot = false;
    }

    protected override IEnumerator ActionNuvola()
    {
        CR_Action = true;
        // Nuvola always waits the full 2.5 s, with no isAnimating check.
        activePlayer.TriggerMainActionFromSpot_Nuvola(touchPosition, EsitoHotspot.drago);
        yield return new WaitForSeconds(2.5f);

        artico.MessagePlayerWithTempus();
        CR_Action = false;
        isAnimating = false;
        activePlayer.IsTappingSpot = false;
    }

    /// <summary>
    /// The body is empty, so the sound callbacks below have no effect.
    /// </summary>
    private void IsNotPlaying()
    {
    }

    public void PlayCadutaGhiaccioSound()
    {
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Termo_hotspot", false, false, (Sound s) => { IsNotPlaying(); });
    }

    public void PlayScioglieSound()
    {
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Blocco ghiaccio2_scioglie-01", false, false, (Sound s) => { IsNotPlaying(); });
    }
}
