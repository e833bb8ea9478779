/*
 * Drives the Termo hero. Each frame it feeds its acceleration and top speed to the shared movement
 * code. It answers the base class's run, main-action and reset events with animator triggers,
 * looped footsteps and a hot or cold power placed through WeatherSystem. A press starts
 * MainActionAnimation, which may first switch pose, then plays the hot or cold action and launches
 * the power. A release runs MainActionStop, or stopSpot when a spot supplies an outcome. Two flags
 * order these coroutines: stops wait for the launch to finish, and new presses are ignored during
 * a launch.
 */
using System.Collections;
using UnityEngine;

public class TermoScript : PlayerHandler
{

    /// <summary>
    /// True from the start of MainActionAnimation until the power has been called; while set, new
    /// presses are ignored and both stop coroutines keep waiting.
    /// </summary>
    bool CR_MainAction;
    /// <summary>
    /// True while MainActionStop or stopSpot is running; while set, onMainActionStop starts
    /// nothing, so a release after a spot stop adds no second stop.
    /// </summary>
    bool CR_MainActionStop;

    // posa in cui si trova l'animator di Termo: false = caldo (Termo_Hot), true = freddo (Termo_Cold)
    // il potere da usare lo decide isCold, che gli spot impostano prima di TriggerMainActionFromSpot
    bool posaFredda = false;

    /// <summary>
    /// Both values are read by moveHandler on every frame, so inspector changes take effect while
    /// playing.
    /// </summary>
    public float acceleration = 1f;
    public float maxSpeed = 10f;

    /// <summary>
    /// Created anew on every OnEnable, and their sources are destroyed on OnDisable, so they are
    /// only usable between the two.
    /// </summary>
    Sound audioCorsa;
    Sound audioPotereCarica;
    /// <summary>
    /// Shared busy guard for the one-shot voice lines: while true, PlayNoSound, PlayYesSound and
    /// the PlayTrasporto calls do nothing, and the call is dropped rather than queued.
    /// </summary>
    bool isPlayingSound = false;


    void Awake()
    {
        // Set in Awake, which Unity runs before OnEnable and the first Update, because moveHandler
        // receives it from the first frame.
        characterName = GameCommonVariables.Termo;
    }

    private void Update()
    {
        moveHandler(acceleration, maxSpeed, characterName);
    }

    void OnEnable()
    {
        // Every handler added here is removed one for one in OnDisable, so a disabled Termo does
        // not react to these events.
        onStopRunning += TermoScript_onStopRunning;
        onStartRunning += TermoScript_onStartRunning;

        onMainActionStart += TermoScript_onMainActionStart;
        onMainActionStop += TermoScript_onMainActionStop;
        onMainActionStopSpot += TermoScript_onMainActionStopSpot;

        resetAllTrigger += TermoScript_resetAllTrigger;
        // The footstep sound loops until StopRunSound switches it off.
        audioCorsa = AudioManager.Main.NewSound("Sounds/Heroes/Termo/Termo_Passi", loop: true);
        audioPotereCarica = AudioManager.Main.NewSound("Sounds/Heroes/Termo/Termo_Potere carica");

    }

    void TermoScript_resetAllTrigger()
    {
        // Clears every Termo trigger plus the shared Arretra and Frenata ones, so a trigger set
        // earlier cannot fire later when the animator reaches a state that listens for it.
        animator.ResetTrigger(GameCommonVariables.Termo_action_hot);
        animator.ResetTrigger(GameCommonVariables.Termo_action_cold);
        animator.ResetTrigger(GameCommonVariables.Termo_change_state);
        animator.ResetTrigger(GameCommonVariables.Termo_base);
        animator.ResetTrigger(GameCommonVariables.Termo_deluso);
        animator.ResetTrigger(GameCommonVariables.Termo_eco);
        animator.ResetTrigger(GameCommonVariables.Termo_imbarazzato);
        animator.ResetTrigger(GameCommonVariables.Termo_surfA);
        animator.ResetTrigger(GameCommonVariables.Termo_surfC);
        animator.ResetTrigger("Arretra");
        animator.ResetTrigger("Frenata");
    }

    void OnDisable()
    {
        onStopRunning -= TermoScript_onStopRunning;
        onStartRunning -= TermoScript_onStartRunning;

        onMainActionStart -= TermoScript_onMainActionStart;
        onMainActionStop -= TermoScript_onMainActionStop;
        onMainActionStopSpot -= TermoScript_onMainActionStopSpot;

        resetAllTrigger -= TermoScript_resetAllTrigger;
        // Frees the audio sources made in OnEnable, then clears both gates so a later enable is
        // not blocked by a flag left set by an interrupted coroutine.
        Destroy(audioCorsa.source);
        Destroy(audioPotereCarica.source);
        CR_MainAction = false;
        CR_MainActionStop = false;
    }

    public override void SetAnimatorBool(string name, bool toggle)
    {
        // Only forwards to the base implementation.
        base.SetAnimatorBool(name, toggle);
    }

    public override void TriggerAnimator(string name)
    {
        base.TriggerAnimator(name);
    }

    public override void TriggerMainActionFromSpot(Vector3 touchPosition)
    {
        // A press that arrives during a launch is ignored; otherwise the spot is marked as tapped
        // and the start handler is called directly, not through the event.
        if (!CR_MainAction)
        {
            IsTappingSpot = true;

            TermoScript_onMainActionStart(touchPosition);
        }
    }

    public override void TriggerMainActionStopFromSpot(int endSpot)
    {
        // Starts stopSpot with the outcome even if a normal stop is already waiting.
        TermoScript_onMainActionStopSpot(endSpot);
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
            // The callback clears isPlayingSound when AudioManager invokes it, which lets the next
            // voice line through.
            AudioManager.Main.PlayNewSound("Sounds/Heroes/Termo/Termo_No", false, false, s => IsNotPlaying());
        }
    }

    public void PlayYesSound()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            AudioManager.Main.PlayNewSound("Sounds/Heroes/Termo/Termo_Si", false, false, s => IsNotPlaying());
        }
    }

    // Surf per attraversare il mare (SurfA / SurfC)
    public void PlayTrasportoA()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            // The in, loop and out parts of the crossing share the same busy flag, so part B is
            // skipped while part A is still marked as playing.
            AudioManager.Main.PlayNewSound("Sounds/Heroes/Termo/Termo_attraversata_in", false, false, s => IsNotPlaying());
        }
    }

    public void PlayTrasportoB()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            AudioManager.Main.PlayNewSound("Sounds/Heroes/Termo/Termo_attraversata_loop", false, false, s => IsNotPlaying());
        }
    }

    public void PlayTrasportoC()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            AudioManager.Main.PlayNewSound("Sounds/Heroes/Termo/Termo_attraversata_out", false, false, s => IsNotPlaying());
        }
    }

    void TermoScript_onMainActionStopSpot(int endSpot)
    {
        // Raised before the coroutine starts, so an onMainActionStop in the same frame finds it
        // set and does not also start MainActionStop.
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
        // The power stays in place as long as the current player is still tapping the spot.
        while (MainSceneLevelManager.Brain.currentPlayer.isTappingSpot)
        {
            yield return null;
        }

        WeatherSystem.Weather.DestroyTermoPower();

        // A pose is triggered only if the current player is still animating. For example, endSpot
        // esitoDeluso plays Termo_deluso, and any value outside the three cases falls back to
        // Termo_base.
        if (MainSceneLevelManager.Brain.currentPlayer.isAnimating && !MainSceneLevelManager.Brain.currentPlayer.isTappingSpot)
        {
            switch (endSpot)
            {
                case EsitoHotspot.esitoBase:
                    TriggerAnimator(GameCommonVariables.Termo_base);
                    break;
                case EsitoHotspot.esitoDeluso:
                    TriggerAnimator(GameCommonVariables.Termo_deluso);
                    break;
                case EsitoHotspot.esitoImbarazzato:
                    TriggerAnimator(GameCommonVariables.Termo_imbarazzato);
                    break;
                default:
                    TriggerAnimator(GameCommonVariables.Termo_base);
                    break;
            }
        }

        CR_MainActionStop = false;
    }

    void TermoScript_onMainActionStop()
    {
        // Skipped while any stop coroutine is running, so repeated releases do not stack.
        if (!CR_MainActionStop)
            StartCoroutine(MainActionStop());
    }

    void TermoScript_onMainActionStart(Vector3 touchPosition)
    {

        if (!CR_MainAction)
        {
            // The stop coroutines check isAnimating on the current player to decide whether to
            // play the base pose.
            isAnimating = true;
            DirectionCheck(touchPosition);
            StartCoroutine(MainActionAnimation(touchPosition));
        }
    }

    void TermoScript_onStartRunning()
    {
        if (!audioCorsa.playing)
        {
            audioCorsa.playing = true;
        }
        // Footsteps start only if not already playing; onStopRunning only clears the animator
        // bool, so the loop keeps going until StopRunSound is called.
        SetAnimatorBool(GameCommonVariables.Corre_tuttiPG, true);
    }

    void TermoScript_onStopRunning()
    {
        SetAnimatorBool(GameCommonVariables.Corre_tuttiPG, false);
    }

    IEnumerator MainActionAnimation(Vector3 touchPosition)
    {
        CR_MainAction = true;

        // se lo spot ha chiesto l'altro potere, Termo passa da caldo a freddo (o viceversa)
        if (isCold != posaFredda)
        {
            // Example: Termo was last hot and the spot asks for cold. The sequence is
            // change_state, wait 0.5 s, action_cold, wait 1 s, then CallTermoPower with freddo,
            // 1.5 s in all. If the pose already matches, only the 1 s wait applies.
            posaFredda = isCold;
            TriggerAnimator(GameCommonVariables.Termo_change_state);
            yield return new WaitForSeconds(0.5f);
        }

        if (posaFredda)
        {
            TriggerAnimator(GameCommonVariables.Termo_action_cold);
        }
        else
        {
            TriggerAnimator(GameCommonVariables.Termo_action_hot);
        }

        // WaitForSeconds counts scaled time, so the power appears later under a slowed time scale;
        // CR_MainAction drops only after the power has been called.
        yield return new WaitForSeconds(1);
        WeatherSystem.Weather.CallTermoPower(touchPosition, posaFredda ? TermoPower.freddo : TermoPower.caldo);
        CR_MainAction = false;
    }

    // il dito si e' alzato: Termo torna in posa base e il suo potere sparisce
    IEnumerator MainActionStop()
    {
        CR_MainActionStop = true;
        // Waits half a second, then for any running launch, so a quick tap still removes a power
        // that is created after the finger lifted.
        yield return new WaitForSeconds(0.5f);
        while (CR_MainAction)
        {
            yield return null;
        }
        // While the current player taps a spot, the power and pose are left to stopSpot; the
        // charge sound is reset in both cases.
        if (!MainSceneLevelManager.Brain.currentPlayer.isTappingSpot)
        {
            WeatherSystem.Weather.DestroyTermoPower();

            if (MainSceneLevelManager.Brain.currentPlayer.isAnimating)
            {
                TriggerAnimator(GameCommonVariables.Termo_base);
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
