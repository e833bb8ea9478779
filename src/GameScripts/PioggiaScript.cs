/*
 * Drives a playable character that moves each frame through moveHandler and, while enabled, hooks
 * handlers into the base-class run, main-action and trigger-reset events. Starting the action
 * fires the rain animation, waits one second and asks WeatherSystem for rain at the touch point. A
 * plain stop waits half a second, then returns to base. A spot stop waits until the current player
 * is no longer tapping a spot, then fires an animation chosen from the outcome; the ice outcome
 * also stops the rain. CR_MainAction and CR_MainActionStop keep overlapping starts and stops from
 * running. Only the run loop is a persistent Sound; all other sounds are one-shots.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;

public class PioggiaScript : PlayerHandler
{

    /// <summary>
    /// True while MainActionAnimation waits, so further starts from events or spots are ignored
    /// until the rain call has run.
    /// </summary>
    bool CR_MainAction;
    /// <summary>
    /// Set by both stop paths; while true, PioggiaScript_onMainActionStop starts no new
    /// MainActionStop.
    /// </summary>
    bool CR_MainActionStop;

    public float acceleration = 1f;
    public float maxSpeed = 10f;

	Sound audioCorsa;
	/// <summary>
	/// Guards the voice and travel one-shots; cleared by IsNotPlaying from their callbacks.
	/// </summary>
	bool isPlayingSound = false;


    void Awake()
    {
        // Set in Awake so the name is ready before the first Update passes it to moveHandler.
        characterName = GameCommonVariables.Pioggia;
    }

    private void Update()
    {
        moveHandler(acceleration, maxSpeed, characterName);
    }

    void OnEnable()
    {
        onStopRunning += PioggiaScript_onStopRunning;
        onStartRunning += PioggiaScript_onStartRunning;

        onMainActionStart += PioggiaScript_onMainActionStart;
        onMainActionStop += PioggiaScript_onMainActionStop;
        onMainActionStopSpot += PioggiaScript_onMainActionStopSpot;

        resetAllTrigger += PioggiaScript_resetAllTrigger;
		// Created on every enable; OnDisable destroys its source.
		audioCorsa = AudioManager.Main.NewSound("Sounds/Heroes/Pioggia/Pioggia_Passi", loop:true);

    }

    /// <summary>
    /// Clears every Pioggia trigger and the shared Arretra and Frenata, so a trigger not yet
    /// consumed cannot fire later.
    /// </summary>
    void PioggiaScript_resetAllTrigger()
    {
        animator.ResetTrigger(GameCommonVariables.Pioggia_ghiaccio);
        animator.ResetTrigger(GameCommonVariables.Pioggia_base);
        animator.ResetTrigger(GameCommonVariables.Pioggia_action);
        animator.ResetTrigger(GameCommonVariables.Pioggia_deluso);
        animator.ResetTrigger(GameCommonVariables.Pioggia_eco);
        animator.ResetTrigger(GameCommonVariables.Pioggia_imbarazzato);
        animator.ResetTrigger("Arretra");
        animator.ResetTrigger("Frenata");
    }

    void OnDisable()
    {
        onStopRunning -= PioggiaScript_onStopRunning;
        onStartRunning -= PioggiaScript_onStartRunning;

        onMainActionStart -= PioggiaScript_onMainActionStart;
        onMainActionStop -= PioggiaScript_onMainActionStop;
        onMainActionStopSpot -= PioggiaScript_onMainActionStopSpot;

        resetAllTrigger -= PioggiaScript_resetAllTrigger;
		Destroy(audioCorsa.source);
		// Clearing both flags lets the next enable act at once, even if stopSpot was still waiting
		// when the object was disabled.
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

    /// <summary>
    /// Marks the tap as a spot tap, then reuses the normal start handler, which checks
    /// CR_MainAction again.
    /// </summary>
    public override void TriggerMainActionFromSpot(Vector3 touchPosition)
    {
        if (!CR_MainAction)
        {
            IsTappingSpot = true;

            PioggiaScript_onMainActionStart(touchPosition);
        }
    }

    /// <summary>
    /// Hands the outcome to the spot-stop handler without checking any flag.
    /// </summary>
    public override void TriggerMainActionStopFromSpot(int endSpot)
    {
        PioggiaScript_onMainActionStopSpot(endSpot);
    }

	public void StopRunSound()
	{
		if(audioCorsa.playing)
		{
			audioCorsa.playing = false;
		}
	}

	void IsNotPlaying()
	{
		isPlayingSound = false;
	}

	/// <summary>
	/// Not guarded by isPlayingSound, but its callback still clears it.
	/// </summary>
	public void PlayStartPower()
	{
		AudioManager.Main.PlayNewSound("Sounds/Heroes/Pioggia/Pioggia_Potere Carica", false, false, s => IsNotPlaying());
	}
	
	public void PlayNoSound()
	{
		if(!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Pioggia/Pioggia_No", false, false, s => IsNotPlaying());
		}
	}
	public void PlayYesSound()
	{
		if(!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Pioggia/Pioggia_Si", false, false, s => IsNotPlaying());
		}
	}
	public void PlayTrasportoA()
	{
		if(!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Pioggia/Pioggia_attraversata_in", false, false, s => IsNotPlaying());

		}
	} 
	public void PlayTrasportoB()
	{
		if(!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Pioggia/Pioggia_attraversata_loop", false, false, s => IsNotPlaying());
		}
	}
	public void PlayTrasportoC()
	{
		if(!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Pioggia/Pioggia_attraversata_out", false, false, s => IsNotPlaying());
		}
	}

    /// <summary>
    /// The flag is raised before the coroutine, so a plain stop event during the wait does not also
    /// start MainActionStop.
    /// </summary>
    void PioggiaScript_onMainActionStopSpot(int endSpot)
    {
        CR_MainActionStop = true;
        StartCoroutine(stopSpot(endSpot));
    }

    /// <summary>
    /// Polls once per frame until currentPlayer.isTappingSpot is false; while it stays true,
    /// CR_MainActionStop stays set and plain stops are skipped. Outcomes: esitoDeluso,
    /// esitoImbarazzato and ghiaccio fire their animations, esitoBase and any other value fire
    /// Pioggia_base.
    /// </summary>
    IEnumerator stopSpot(int endSpot)
    {
        while (MainSceneLevelManager.Brain.currentPlayer.isTappingSpot)
        {
            yield return null;
        }
        if (MainSceneLevelManager.Brain.currentPlayer.isAnimating && !MainSceneLevelManager.Brain.currentPlayer.isTappingSpot)
        {
            switch (endSpot)
            {
                case EsitoHotspot.esitoBase:
                    TriggerAnimator(GameCommonVariables.Pioggia_base);
                    break;
                case EsitoHotspot.esitoDeluso:
                    TriggerAnimator(GameCommonVariables.Pioggia_deluso);
                    break;
                case EsitoHotspot.esitoImbarazzato:
                    TriggerAnimator(GameCommonVariables.Pioggia_imbarazzato);
                    break;
                case EsitoHotspot.ghiaccio:
                    // Rain is stopped before the ice animation is triggered.
                    WeatherSystem.Weather.StopRain();
                    TriggerAnimator(GameCommonVariables.Pioggia_ghiaccio);
                    break;
                default:
                    TriggerAnimator(GameCommonVariables.Pioggia_base);
                    break;
            }
        }

        CR_MainActionStop = false;
    }

    void PioggiaScript_onMainActionStop()
    {
        if (!CR_MainActionStop)
            StartCoroutine(MainActionStop());
    }

    /// <summary>
    /// isAnimating is set before the coroutine starts, and DirectionCheck gets the touch point
    /// first.
    /// </summary>
    void PioggiaScript_onMainActionStart(Vector3 touchPosition)
    {

        if (!CR_MainAction)
        {
            isAnimating = true;
            DirectionCheck(touchPosition);
            StartCoroutine(MainActionAnimation(touchPosition));
        }
    }

    void PioggiaScript_onStartRunning()
    {
		// Checking first keeps an already playing run loop from being set again.
		if(!audioCorsa.playing)
		{
			audioCorsa.playing = true;
		}
        SetAnimatorBool(GameCommonVariables.Corre_tuttiPG, true);
    }

    void PioggiaScript_onStopRunning()
    {
        SetAnimatorBool(GameCommonVariables.Corre_tuttiPG, false);
    }

    /// <summary>
    /// CR_MainAction stays true for the whole second, then CallbackRain runs at the touch point.
    /// </summary>
    IEnumerator MainActionAnimation(Vector3 touchPosition)
    {
        CR_MainAction = true;
        TriggerAnimator(GameCommonVariables.Pioggia_action);
        yield return new WaitForSeconds(1);
        WeatherSystem.Weather.CallbackRain(touchPosition);
        CR_MainAction = false;
    }

    /// <summary>
    /// State is read after the half-second wait, so a spot tap that began meanwhile keeps the base
    /// animation from firing.
    /// </summary>
    IEnumerator MainActionStop()
    {
        CR_MainActionStop = true;
        yield return new WaitForSeconds(0.5f);
        if (!MainSceneLevelManager.Brain.currentPlayer.isTappingSpot && MainSceneLevelManager.Brain.currentPlayer.isAnimating && !MainSceneLevelManager.Brain.currentPlayer.isTappingSpot)
        {
            TriggerAnimator(GameCommonVariables.Pioggia_base);
        }
        CR_MainActionStop = false;
    }
}
