/*
 * Drives a playable character that moves each frame through moveHandler and, while enabled, hooks
 * handlers into the base-class run, main-action-start and trigger-reset events. A normal start and
 * a spot start (TriggerMainActionFromSpot_Nuvola) each run a coroutine that fires the action
 * animation, waits one second, calls WeatherSystem's CallNuvolaPower, waits 0.3 seconds and sets
 * the closing animation. The spot path picks its outcome from an esito value and can instead play
 * the scissor or dragon animation, or skip the power. One flag, CR_isRunning, covers both
 * coroutines, and both are skipped while draggingCloud is true. All one-shot voice and travel
 * sounds share the isPlayingSound guard.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;

public class NuvolaScript : PlayerHandler
{

    /// <summary>
    /// Shared by MainActionAnimation and MainActionSpotAnimation, so a normal start and a spot
    /// start cannot run at the same time.
    /// </summary>
    bool CR_isRunning;

    public float acceleration = 1f;
    public float maxSpeed = 10f;

	Sound audioCorsa;
	Sound audioPotereCarica;
	/// <summary>
	/// One flag for every one-shot sound below: while any of them is pending, calls to the others
	/// are dropped, e.g. PlayScissorSound followed by PlayNoSound before its callback runs plays
	/// only the scissor sound.
	/// </summary>
	bool isPlayingSound = false;


    void Awake()
    {
        // Set in Awake so the name is ready before the first Update passes it to moveHandler.
        characterName = GameCommonVariables.Nuvola;
	}

    private void Update()
    {
        moveHandler(acceleration, maxSpeed, characterName);

    }



    void OnEnable()
    {
        // Only run and main-action-start events are hooked here; the spot path enters through
        // TriggerMainActionFromSpot_Nuvola instead.
        onStopRunning += NuvolaScript_onStopRunning;
        onStartRunning += NuvolaScript_onStartRunning;

        onMainActionStart += NuvolaScript_onMainActionStart;

        resetAllTrigger += NuvolaScript_resetAllTrigger;
		// Created on every enable; OnDisable destroys their sources.
		audioCorsa = AudioManager.Main.NewSound("Sounds/Heroes/Nuvola/Nuvola_Volo", loop: true);
		audioPotereCarica = AudioManager.Main.NewSound("Sounds/Heroes/Nuvola/Nuvola_Potere carica");

    }

    /// <summary>
    /// Clears every Nuvola trigger and the shared Arretra and Frenata, so no pending trigger
    /// survives into the next animation.
    /// </summary>
    void NuvolaScript_resetAllTrigger()
    {
        animator.ResetTrigger(GameCommonVariables.Nuvola_forbici);
        animator.ResetTrigger(GameCommonVariables.Nuvola_drago);
        animator.ResetTrigger(GameCommonVariables.Nuvola_base);
        animator.ResetTrigger(GameCommonVariables.Nuvola_trasportoA);
        animator.ResetTrigger(GameCommonVariables.Nuvola_deluso);
        animator.ResetTrigger(GameCommonVariables.Nuvola_eco);
        animator.ResetTrigger(GameCommonVariables.Nuvola_trasportoC);
        animator.ResetTrigger(GameCommonVariables.Nuvola_action);
        animator.ResetTrigger("Arretra");
        animator.ResetTrigger("Frenata");
    }

    void OnDisable()
    {
        onStopRunning -= NuvolaScript_onStopRunning;
        onStartRunning -= NuvolaScript_onStartRunning;

        onMainActionStart -= NuvolaScript_onMainActionStart;

        resetAllTrigger -= NuvolaScript_resetAllTrigger;
		Destroy(audioCorsa.source);
		Destroy(audioPotereCarica.source);
		// Clearing the flag lets the next enable start an action at once even if a coroutine was
		// cut short.
		CR_isRunning = false;
	}

    public override void SetAnimatorBool(string name, bool toggle)
    {
        base.SetAnimatorBool(name, toggle);
    }

    public override void TriggerAnimator(string name)
    {
        base.TriggerAnimator(name);
    }

    /// <summary>
    /// Spot entry: marks the tap as a spot tap and turns toward it, but leaves isAnimating alone,
    /// because MainActionSpotAnimation only plays when isAnimating is false.
    /// </summary>
    public override void TriggerMainActionFromSpot_Nuvola(Vector3 touchPosition, int esito)
    {
        if (!CR_isRunning)
        {
            IsTappingSpot = true;

            DirectionCheck(touchPosition);
            StartCoroutine(MainActionSpotAnimation(touchPosition, esito));
        }
    }


	public void StopRunSound()
	{
		if(audioCorsa.playing)
		{
			audioCorsa.playing = false;
		}
	}

	/// <summary>
	/// Run by the PlayNewSound callbacks; unlike NeveScript it does not reset the charge sound,
	/// which resetAllSounds does at the end of each coroutine.
	/// </summary>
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
		if(audioPotereCarica.playing )
		{
			audioPotereCarica.playing = false;
		}
	}

	public void PlayScissorSound()
	{
		if(!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Nuvola/Nuvola_Forbici", false, false, s => IsNotPlaying());
		}
	}

	public void PlayMonsterSound()
	{
		if(!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Nuvola/Nuvola_Mostro Lingua", false, false, s => IsNotPlaying());
		}
	}

	public void PlayNoSound()
	{
		if(!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Nuvola/Nuvola_No", false, false, s => IsNotPlaying());

		}
	}
	public void PlayYesSound()
	{
		if(!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Nuvola/Nuvola_Si", false, false, s => IsNotPlaying());
		}
	}

	/// <summary>
	/// A, B and C are the in, loop and out parts of the travel sound; each is dropped if another
	/// one-shot is still pending.
	/// </summary>
	public void PlayTrasportoA()
	{
		if(!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Nuvola/Nuvola_attraversata_in", false, false, s => IsNotPlaying());
		}
	} 
	public void PlayTrasportoB()
	{
		if(!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Nuvola/Nuvola_attraversata_loop", false, false, s => IsNotPlaying());

		}
	}
	public void PlayTrasportoC()
	{
		if(!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Nuvola/Nuvola_attraversata_out", false, false, s => IsNotPlaying());
		}
	}

	/// <summary>
	/// isAnimating is set before the coroutine starts, and DirectionCheck gets the touch point
	/// first.
	/// </summary>
	void NuvolaScript_onMainActionStart(Vector3 touchPosition)
    {
        if (!CR_isRunning)
        {
            isAnimating = true;
            DirectionCheck(touchPosition);
            StartCoroutine(MainActionAnimation(touchPosition));
        }
    }

    void NuvolaScript_onStartRunning()
    {
		if(!audioCorsa.playing)
		{
			audioCorsa.playing = true;
		}
        SetAnimatorBool(GameCommonVariables.Corre_tuttiPG, true);
    }

    void NuvolaScript_onStopRunning()
    {
        SetAnimatorBool(GameCommonVariables.Corre_tuttiPG, false);
    }

    /// <summary>
    /// With draggingCloud true the coroutine only sets and clears the flag. Otherwise it takes 1.3
    /// seconds: action trigger, one second, power at the touch point, 0.3 seconds, base trigger,
    /// then the charge sound is reset.
    /// </summary>
    IEnumerator MainActionAnimation(Vector3 touchPosition)
    {
        CR_isRunning = true;

        if (!draggingCloud)
        {
            TriggerAnimator(GameCommonVariables.Nuvola_action);
            yield return new WaitForSeconds(1);
            WeatherSystem.Weather.CallNuvolaPower(touchPosition);
            yield return new WaitForSeconds(0.3f);
            TriggerAnimator(GameCommonVariables.Nuvola_base);
			resetAllSounds();
        }
        CR_isRunning = false;
    }

    /// <summary>
    /// Skipped while dragging or already animating. esitoBase: action, power, base. esitoDeluso:
    /// the same but ends on Nuvola_deluso. noPower: the same 1.3-second timing with no power call.
    /// forbici and drago fire their own animation and finish at once; any other value fires base.
    /// </summary>
    IEnumerator MainActionSpotAnimation(Vector3 touchPosition, int esito)
    {
        CR_isRunning = true;

        if (!draggingCloud && !isAnimating)
        {
            switch (esito)
            {
                case EsitoHotspot.esitoBase:
                    TriggerAnimator(GameCommonVariables.Nuvola_action);
                    yield return new WaitForSeconds(1);
                    WeatherSystem.Weather.CallNuvolaPower(touchPosition);
                    yield return new WaitForSeconds(0.3f);
                    TriggerAnimator(GameCommonVariables.Nuvola_base);
                    break;
                case EsitoHotspot.esitoDeluso:
                    TriggerAnimator(GameCommonVariables.Nuvola_action);
                    yield return new WaitForSeconds(1);
                    WeatherSystem.Weather.CallNuvolaPower(touchPosition);
                    yield return new WaitForSeconds(0.3f);
                    TriggerAnimator(GameCommonVariables.Nuvola_deluso);
                    break;
                case EsitoHotspot.noPower:
                    TriggerAnimator(GameCommonVariables.Nuvola_action);
                    yield return new WaitForSeconds(1);
                    yield return new WaitForSeconds(0.3f);
                    TriggerAnimator(GameCommonVariables.Nuvola_base);
                    break;
                case EsitoHotspot.forbici:
                    TriggerAnimator(GameCommonVariables.Nuvola_forbici);
                    break;
                case EsitoHotspot.drago:
                    TriggerAnimator(GameCommonVariables.Nuvola_drago);
                    break;
                default:
                    TriggerAnimator(GameCommonVariables.Nuvola_base);
                    break;
            }
        }
		// Reached whichever branch ran, including the skipped case, so the charge sound is reset
		// after every spot action.
		resetAllSounds ();
		CR_isRunning = false;
    }

	/// <summary>
	/// Resets only the charge sound; the run loop is left to StopRunSound.
	/// </summary>
	void resetAllSounds()
	{
		audioPotereCarica.Reset ();
	}

}
