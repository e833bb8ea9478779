/*
 * Drives one playable character: each frame it moves through the inherited moveHandler, and while
 * enabled it hooks its own handlers into the base-class run, main-action and trigger-reset events.
 * Starting the main action fires the action animation, waits one second, then asks WeatherSystem
 * for snow at the touch point. Stopping waits half a second, then returns the animator to base if
 * the current player is still animating and not tapping a spot. CR_MainAction and
 * CR_MainActionStop keep a second start or stop from launching while one is under way. The run and
 * charge sounds are created in OnEnable and their sources destroyed in OnDisable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;

public class NeveScript : PlayerHandler
{

    /// <summary>
    /// True for the whole second MainActionAnimation waits, so start requests from events or spots
    /// are ignored until the snow call has run.
    /// </summary>
    bool CR_MainAction;
    /// <summary>
    /// While true, NeveScript_onMainActionStop does not start another MainActionStop, so repeated
    /// stop events within the half-second delay start only one coroutine.
    /// </summary>
    bool CR_MainActionStop;

    /// <summary>
    /// Passed on every Update to moveHandler together with maxSpeed and characterName.
    /// </summary>
    public float acceleration = 1f;
    public float maxSpeed = 10f;

    /// <summary>
    /// Looping sound started by NeveScript_onStartRunning and stopped by StopRunSound.
    /// </summary>
    Sound audioCorsa;
	Sound audioPotereCarica;
	/// <summary>
	/// Blocks a second discharge sound in PlayEndPower until IsNotPlaying clears it.
	/// </summary>
	bool isPlayingSound = false;

    void Awake()
    {
        // Set in Awake so the name is in place before the first Update hands it to moveHandler.
        characterName = GameCommonVariables.Neve;
    }

    private void Update()
    {
        moveHandler(acceleration, maxSpeed, characterName);
    }

    void OnEnable()
    {
        onStopRunning += NeveScript_onStopRunning;
        onStartRunning += NeveScript_onStartRunning;

        onMainActionStart += NeveScript_onMainActionStart;
        onMainActionStop += NeveScript_onMainActionStop;
        onMainActionStopSpot += NeveScript_onMainActionStopSpot;

        resetAllTrigger += NeveScript_resetAllTrigger;
		// A new Sound is created on every enable, matching OnDisable destroying the sources of the
		// previous pair.
		audioCorsa = AudioManager.Main.NewSound("Sounds/Heroes/Neve/Neve_Passi", loop: true);
		audioPotereCarica = AudioManager.Main.NewSound("Sounds/Heroes/Neve/Neve_Potere carica");

    }

    /// <summary>
    /// Clears every Neve trigger and the shared Arretra and Frenata triggers, so a trigger set but
    /// not yet consumed cannot fire a stale transition later.
    /// </summary>
    void NeveScript_resetAllTrigger()
    {
        animator.ResetTrigger(GameCommonVariables.Neve_action);
        animator.ResetTrigger(GameCommonVariables.Neve_base);
        animator.ResetTrigger(GameCommonVariables.Neve_deluso);
        animator.ResetTrigger(GameCommonVariables.Neve_eco);
        animator.ResetTrigger(GameCommonVariables.Neve_sotterrata);
        animator.ResetTrigger("Arretra");
        animator.ResetTrigger("Frenata");

    }

    void OnDisable()
    {
        onStopRunning -= NeveScript_onStopRunning;
        onStartRunning -= NeveScript_onStartRunning;

        onMainActionStart -= NeveScript_onMainActionStart;
        onMainActionStop -= NeveScript_onMainActionStop;
        onMainActionStopSpot -= NeveScript_onMainActionStopSpot;

        resetAllTrigger -= NeveScript_resetAllTrigger;
		Destroy(audioCorsa.source);
		Destroy(audioPotereCarica.source);
		// Clearing both flags lets the next enable accept a start or stop straight away, even if a
		// coroutine was cut short.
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
    /// Marks the tap as a spot tap before reusing the normal start handler; that handler checks
    /// CR_MainAction again itself.
    /// </summary>
    public override void TriggerMainActionFromSpot(Vector3 touchPosition)
    {
        if (!CR_MainAction)
        {
            IsTappingSpot = true;

            NeveScript_onMainActionStart(touchPosition);
        }
    }

    public override void TriggerMainActionStopFromSpot(int endSpot)
    {
        NeveScript_onMainActionStopSpot(endSpot);
    }


	public void StopRunSound()
	{
		if(audioCorsa.playing)
		{
			audioCorsa.playing = false;
		}
	}

	/// <summary>
	/// Run by the callbacks given to PlayNewSound; besides re-arming PlayEndPower it resets the
	/// charge sound.
	/// </summary>
	void IsNotPlaying()
	{
		audioPotereCarica.Reset();
		isPlayingSound = false;
	}

	public void PlayStartPower()
	{
		audioPotereCarica.playing = true;
	}

	public void StopStartPower()
	{
		// The reset only happens when the charge sound was playing.
		if(audioPotereCarica.playing )
		{
			audioPotereCarica.playing = false;
			audioPotereCarica.Reset();
		}
	}

	public void PlayEndPower()
	{
		if(!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Neve/Neve_Potere scarica", false, false, s => IsNotPlaying());
		}
	}
	/// <summary>
	/// Unlike PlayEndPower this sound is not guarded, but its callback still clears isPlayingSound.
	/// </summary>
	public void PlayNoSound()
	{
		AudioManager.Main.PlayNewSound("Sounds/Heroes/Neve/Neve_No", false, false, s => IsNotPlaying());
	}
	public void PlayYesSound()
	{
		AudioManager.Main.PlayNewSound("Sounds/Heroes/Neve/Neve_Si", false, false, s => IsNotPlaying());

	}
	public void PlayJumpSound()
	{
		AudioManager.Main.PlayNewSound("Sounds/Heroes/Neve/Neve_attraversata", false, false, s => IsNotPlaying());
	}

    /// <summary>
    /// Picks the closing animation from the spot outcome: esitoDeluso gives Neve_deluso, esitoBase
    /// and every other value give Neve_base. The state checked is that of
    /// MainSceneLevelManager.Brain.currentPlayer, not of this object.
    /// </summary>
    void NeveScript_onMainActionStopSpot(int endSpot)
    {
        CR_MainActionStop = true;
        if(MainSceneLevelManager.Brain.currentPlayer.isAnimating && !MainSceneLevelManager.Brain.currentPlayer.isTappingSpot)
        {
            switch (endSpot)
            {
                case EsitoHotspot.esitoBase:
                    TriggerAnimator(GameCommonVariables.Neve_base);
                    break;
                case EsitoHotspot.esitoDeluso:
                    TriggerAnimator(GameCommonVariables.Neve_deluso);
                    break;
                default:
                    TriggerAnimator(GameCommonVariables.Neve_base);
                    break;
            }
		}

        CR_MainActionStop = false;
    }

    void NeveScript_onMainActionStop()
    {
        if (!CR_MainActionStop)
            StartCoroutine(MainActionStop());
    }

    /// <summary>
    /// isAnimating is set before the coroutine starts, and DirectionCheck gets the touch point
    /// before the action animation fires.
    /// </summary>
    void NeveScript_onMainActionStart(Vector3 touchPosition)
    {

        if (!CR_MainAction)
        {
            isAnimating = true;
            DirectionCheck(touchPosition);
            StartCoroutine(MainActionAnimation(touchPosition));
        }
    }

    void NeveScript_onStartRunning()
    {
		// Checking first keeps an already playing run loop from being set again.
		if(!audioCorsa.playing)
		{
			audioCorsa.playing = true;
		}
        SetAnimatorBool(GameCommonVariables.Corre_tuttiPG, true);
    }

    void NeveScript_onStopRunning()
    {
        SetAnimatorBool(GameCommonVariables.Corre_tuttiPG, false);
    }

    IEnumerator MainActionAnimation(Vector3 touchPosition)
    {
        CR_MainAction = true;
        TriggerAnimator(GameCommonVariables.Neve_action);
        yield return new WaitForSeconds(1);
        WeatherSystem.Weather.CallbackSnow(touchPosition);
        CR_MainAction = false;
    }

    IEnumerator MainActionStop()
    {
        CR_MainActionStop = true;
        yield return new WaitForSeconds(0.5f);
        // The state is read after the wait, so a spot tap that began during the half second keeps
        // the base animation from firing.
        if(!MainSceneLevelManager.Brain.currentPlayer.isTappingSpot && MainSceneLevelManager.Brain.currentPlayer.isAnimating)
        {
            TriggerAnimator(GameCommonVariables.Neve_base);
        }
        CR_MainActionStop = false;
    }
}
