/*
 * Drives the Vento hero the same way. It runs movement every frame, maps run and action events to
 * animator triggers and looped footsteps, and places a wind power at the touch point through
 * WeatherSystem. There is a single action pose: MainActionAnimation triggers Vento_action and
 * calls the power half a second later. A release goes through MainActionStop, or through stopSpot
 * when a spot supplies an outcome, which can also end in the scoreggia pose. CR_MainAction and
 * CR_MainActionStop order these coroutines so the power is never removed before it has been
 * created.
 */
using System.Collections;
using UnityEngine;

public class VentoScript : PlayerHandler
{

    /// <summary>
    /// While true, presses are ignored and both stop coroutines wait; it covers the half second
    /// between the action trigger and CallVentoPower.
    /// </summary>
    bool CR_MainAction;
    /// <summary>
    /// Held by whichever stop coroutine is running; onMainActionStop starts nothing while it is
    /// set.
    /// </summary>
    bool CR_MainActionStop;

    public float acceleration = 1f;
    public float maxSpeed = 10f;

    Sound audioCorsa;
    Sound audioPotereCarica;
    /// <summary>
    /// One busy flag covers all voice lines, the scoreggia sound included; a call made while it is
    /// set is dropped.
    /// </summary>
    bool isPlayingSound = false;


    void Awake()
    {
        // Needed before the first Update, which passes it to moveHandler.
        characterName = GameCommonVariables.Vento;
    }

    private void Update()
    {
        moveHandler(acceleration, maxSpeed, characterName);
    }

    void OnEnable()
    {
        onStopRunning += VentoScript_onStopRunning;
        onStartRunning += VentoScript_onStartRunning;

        onMainActionStart += VentoScript_onMainActionStart;
        onMainActionStop += VentoScript_onMainActionStop;
        onMainActionStopSpot += VentoScript_onMainActionStopSpot;

        resetAllTrigger += VentoScript_resetAllTrigger;
        // A fresh pair of sounds is made on each enable, and OnDisable destroys their sources.
        audioCorsa = AudioManager.Main.NewSound("Sounds/Heroes/Vento/Vento_Passi", loop: true);
        audioPotereCarica = AudioManager.Main.NewSound("Sounds/Heroes/Vento/Vento_Potere carica");

    }

    void VentoScript_resetAllTrigger()
    {
        // Resets every Vento trigger and the shared Arretra and Frenata, so no stale trigger fires
        // on a later state change.
        animator.ResetTrigger(GameCommonVariables.Vento_action);
        animator.ResetTrigger(GameCommonVariables.Vento_base);
        animator.ResetTrigger(GameCommonVariables.Vento_deluso);
        animator.ResetTrigger(GameCommonVariables.Vento_eco);
        animator.ResetTrigger(GameCommonVariables.Vento_imbarazzato);
        animator.ResetTrigger(GameCommonVariables.Vento_scoreggia);
        animator.ResetTrigger(GameCommonVariables.Vento_tornadoA);
        animator.ResetTrigger(GameCommonVariables.Vento_tornadoC);
        animator.ResetTrigger("Arretra");
        animator.ResetTrigger("Frenata");
    }

    void OnDisable()
    {
        onStopRunning -= VentoScript_onStopRunning;
        onStartRunning -= VentoScript_onStartRunning;

        onMainActionStart -= VentoScript_onMainActionStart;
        onMainActionStop -= VentoScript_onMainActionStop;
        onMainActionStopSpot -= VentoScript_onMainActionStopSpot;

        resetAllTrigger -= VentoScript_resetAllTrigger;
        // Frees the sources created in OnEnable and clears both gates, so a re-enabled Vento
        // accepts presses and releases again.
        Destroy(audioCorsa.source);
        Destroy(audioPotereCarica.source);
        CR_MainAction = false;
        CR_MainActionStop = false;
    }

    public override void SetAnimatorBool(string name, bool toggle)
    {
        base.SetAnimatorBool(name, toggle);
    }

    public override void TriggerAnimator(string name)
    {
        base.TriggerAnimator(name);
    }

    public override void TriggerMainActionFromSpot(Vector3 touchPosition)
    {
        // Ignored during a launch; otherwise it marks the spot as tapped and calls the start
        // handler directly.
        if (!CR_MainAction)
        {
            IsTappingSpot = true;

            VentoScript_onMainActionStart(touchPosition);
        }
    }

    public override void TriggerMainActionStopFromSpot(int endSpot)
    {
        // Starts stopSpot with the outcome whether or not another stop is pending.
        VentoScript_onMainActionStopSpot(endSpot);
    }

    public void StopRunSound()
    {
        if (audioCorsa.playing)
        {
            audioCorsa.playing = false;
        }
    }

    void IsNotPlaying()
    {
        isPlayingSound = false;
    }

    public void PlayStartPower()
    {
        audioPotereCarica.playing = true;
    }

    public void StopStartPower()
    {
        if (audioPotereCarica.playing)
        {
            audioPotereCarica.playing = false;
        }
    }

    public void PlayNoSound()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            AudioManager.Main.PlayNewSound("Sounds/Heroes/Vento/Vento_No", false, false, s => IsNotPlaying());
        }
    }

    public void PlayYesSound()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            AudioManager.Main.PlayNewSound("Sounds/Heroes/Vento/Vento_Si", false, false, s => IsNotPlaying());
        }
    }

    public void PlayScoreggiaSound()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            // The callback clears the busy flag when AudioManager invokes it.
            AudioManager.Main.PlayNewSound("Sounds/Heroes/Vento/Vento_Scoreggia", false, false, s => IsNotPlaying());
        }
    }

    // Tornado per attraversare il mare (TornadoA / TornadoC)
    public void PlayTrasportoA()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            AudioManager.Main.PlayNewSound("Sounds/Heroes/Vento/Vento_attraversata_in", false, false, s => IsNotPlaying());
        }
    }

    public void PlayTrasportoB()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            AudioManager.Main.PlayNewSound("Sounds/Heroes/Vento/Vento_attraversata_loop", false, false, s => IsNotPlaying());
        }
    }

    public void PlayTrasportoC()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            AudioManager.Main.PlayNewSound("Sounds/Heroes/Vento/Vento_attraversata_out", false, false, s => IsNotPlaying());
        }
    }

    void VentoScript_onMainActionStopSpot(int endSpot)
    {
        // Raised before the coroutine starts, so a release handled in the same frame won't start
        // MainActionStop too.
        CR_MainActionStop = true;
        StartCoroutine(stopSpot(endSpot));
    }

    IEnumerator stopSpot(int endSpot)
    {
        // aspetto che il potere sia partito, altrimenti resterebbe in scena dopo lo stop
        while (CR_MainAction)
        {
            yield return null;
        }
        // Keeps the wind in place while the current player is still tapping the spot.
        while (MainSceneLevelManager.Brain.currentPlayer.isTappingSpot)
        {
            yield return null;
        }

        WeatherSystem.Weather.DestroyVentoPower();

        // Example: endSpot scoreggia plays Vento_scoreggia, and an unknown value plays Vento_base.
        // Nothing plays if the current player is no longer animating.
        if (MainSceneLevelManager.Brain.currentPlayer.isAnimating && !MainSceneLevelManager.Brain.currentPlayer.isTappingSpot)
        {
            switch (endSpot)
            {
                case EsitoHotspot.esitoBase:
                    TriggerAnimator(GameCommonVariables.Vento_base);
                    break;
                case EsitoHotspot.esitoDeluso:
                    TriggerAnimator(GameCommonVariables.Vento_deluso);
                    break;
                case EsitoHotspot.esitoImbarazzato:
                    TriggerAnimator(GameCommonVariables.Vento_imbarazzato);
                    break;
                case EsitoHotspot.scoreggia:
                    TriggerAnimator(GameCommonVariables.Vento_scoreggia);
                    break;
                default:
                    TriggerAnimator(GameCommonVariables.Vento_base);
                    break;
            }
        }

        CR_MainActionStop = false;
    }

    void VentoScript_onMainActionStop()
    {
        // Allows only one stop coroutine at a time.
        if (!CR_MainActionStop)
            StartCoroutine(MainActionStop());
    }

    void VentoScript_onMainActionStart(Vector3 touchPosition)
    {

        if (!CR_MainAction)
        {
            // Sets isAnimating, which the stop coroutines read on the current player. It then
            // passes the touch to DirectionCheck before starting the launch.
            isAnimating = true;
            DirectionCheck(touchPosition);
            StartCoroutine(MainActionAnimation(touchPosition));
        }
    }

    void VentoScript_onStartRunning()
    {
        if (!audioCorsa.playing)
        {
            audioCorsa.playing = true;
        }
        // The footstep loop is not stopped here or in onStopRunning; only StopRunSound does that.
        SetAnimatorBool(GameCommonVariables.Corre_tuttiPG, true);
    }

    void VentoScript_onStopRunning()
    {
        SetAnimatorBool(GameCommonVariables.Corre_tuttiPG, false);
    }

    IEnumerator MainActionAnimation(Vector3 touchPosition)
    {
        CR_MainAction = true;
        TriggerAnimator(GameCommonVariables.Vento_action);
        // Example: a press at 0 s calls the power at 0.5 s. A release at 0.1 s reaches the while
        // loop in MainActionStop at 0.6 s, finds the launch done and removes the wind.
        yield return new WaitForSeconds(0.5f);
        WeatherSystem.Weather.CallVentoPower(touchPosition);
        CR_MainAction = false;
    }

    // il dito si e' alzato: Vento torna in posa base e il suo potere sparisce
    // (CallVentoPower non crea un nuovo potere finche' il precedente non e' stato distrutto)
    IEnumerator MainActionStop()
    {
        CR_MainActionStop = true;
        yield return new WaitForSeconds(0.5f);
        while (CR_MainAction)
        {
            yield return null;
        }
        // If the current player is tapping a spot, stopSpot handles the power and pose instead;
        // the charge sound is reset in both cases.
        if (!MainSceneLevelManager.Brain.currentPlayer.isTappingSpot)
        {
            WeatherSystem.Weather.DestroyVentoPower();

            if (MainSceneLevelManager.Brain.currentPlayer.isAnimating)
            {
                TriggerAnimator(GameCommonVariables.Vento_base);
            }
        }
        resetAllSounds();
        CR_MainActionStop = false;
    }

    void resetAllSounds()
    {
        audioPotereCarica.Reset();
    }
}
