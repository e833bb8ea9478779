/*
 * Scene spot whose reaction depends on which character taps it. Update detects a held press on the
 * object, and SelectCorrectActionToShow picks a coroutine by CharacterName. For Fulmine, Pioggia
 * and Nuvola, the coroutine asks the player to run a main action and then fires the matching
 * animator trigger; controllerAnimator stays disabled during the run. Other characters get only
 * the "tap" trigger. UnlockTapAction clears CR_Running, isAnimating and IsTappingSpot and
 * re-enables controllerAnimator. The Pioggia path can instead undo the tap itself when no rain is
 * close by. The sound methods are public, and all but PlayNuvolaSound are filtered through
 * isPlayingSound.
 */
using System.Collections;
using UnityEngine;


public class GranchioController : ActivableSpot
{
    bool CR_Running = false;

    /// <summary>
    /// Second animator that is switched off during character-specific actions. It is switched back
    /// on in UnlockTapAction or in the no-rain branch of ActionPioggia.
    /// </summary>
    public Animator controllerAnimator;

    bool isPlayingSound = false;
    void Awake()
    {
        spotName = gameObject.name;
       
    }
    void Start()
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

    private void onChangeCharacter()
    {
        activePlayer = MainSceneLevelManager.Brain.currentPlayer;
    }


    void Update()
    {
        // Besides the usual checks, the player's mainAction must be true before the press is
        // tested.
        if ((!isAnimating) && Input.GetButton("Fire1") && (!activePlayer.isMoving)  && (activePlayer.mainAction) && (!MainSceneLevelManager.Brain.tutorialOn))
        {
            // Projects the pointer onto the plane at this spot's own z.
            touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);
            var hit = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));
            if (hit && hit.tag == "Spot" && hit.name == spotName && !activePlayer.IsTappingSpot)
            {
               
                    activePlayer.IsTappingSpot = true;
                    SelectCorrectActionToShow(touchPosition);
                

            }

        }
    }
   public void UnlockTapAction()
    {
        isAnimating = false;
        CR_Running = false;
        controllerAnimator.enabled = true;
        activePlayer.IsTappingSpot = false;
    }
    protected override void SelectCorrectActionToShow(Vector3 touch)
    {
        touchPosition = touch;
        // Repeats the flag Update already set, so the lock also holds when this method is entered
        // some other way.
        activePlayer.IsTappingSpot = true;

        switch (activePlayer.CharacterName)
        {
            case "Fulmine":
                if (!CR_Running)
                {
                    // Turned off for the duration of the run; UnlockTapAction turns it back on.
                    controllerAnimator.enabled = false;
                    CR_Running = true;
                    StartCoroutine(ActionFulmine());
                }
                break;
            case "Pioggia":
                if (!CR_Running)
                {
                    controllerAnimator.enabled = false;
                    CR_Running = true;
                    StartCoroutine(ActionPioggia());
                }
                break;
            case "Nuvola":
                if (!CR_Running)
                {
                    controllerAnimator.enabled = false;
                    CR_Running = true;
                    StartCoroutine(ActionNuvola());
                }
                break;


            // Characters without their own case keep controllerAnimator enabled and get only the
            // "tap" trigger.
            default:
                if (!CR_Running)
                {
                    CR_Running = true;
                    StartCoroutine(ActionCommon());
                }

                break;


        }
    }

    protected override IEnumerator ActionFulmine()
    {
        // The player starts its main action toward the touch first, with EsitoHotspot.esitoBase;
        // the spot's own trigger follows half a second later.
        activePlayer.TriggerMainActionFromSpot_Fulmine(touchPosition,EsitoHotspot.esitoBase);
        yield return new WaitForSeconds(0.5f);
        TriggerAnimator("fulmine");
    
    }

    protected override IEnumerator ActionPioggia()
    {
        // If the player is already animating, its action is not started again and the rain check
        // runs immediately without the 2.5 s wait.
        if (!activePlayer.isAnimating)
        {
            activePlayer.TriggerMainActionFromSpot(touchPosition);
            yield return new WaitForSeconds(2.5f);
        }
        // Rain counts as near only if its x lies strictly within 2 units of the spot and the rain
        // is playing. With the spot at x = 3, rain at 4.5 passes (1 < 4.5 < 5), but rain at
        // exactly 5 fails.
        if ((WeatherSystem.Weather.CurrentRain.transform.position.x < transform.position.x + 2) && (WeatherSystem.Weather.CurrentRain.transform.position.x > transform.position.x - 2) && (WeatherSystem.Weather.Rain.isPlaying))
        {
                TriggerAnimator("pioggia");
                
                // If the press has already been released, the player's main action is stopped
                // here; otherwise it keeps running.
                if (!Input.GetButton("Fire1"))
                    activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
        }
        else
        {
            // With no rain near, CR_Running, controllerAnimator and the tap lock are reset here
            // instead of through UnlockTapAction; isAnimating is left unchanged.
            CR_Running = false;
            controllerAnimator.enabled = true;
            activePlayer.IsTappingSpot = false;
        }
    
    }

    protected override IEnumerator ActionNuvola()
    {
        if (!activePlayer.isAnimating)
        {
            // Nuvola's action is started with EsitoHotspot.noPower, whereas Fulmine's uses
            // esitoBase.
            activePlayer.TriggerMainActionFromSpot_Nuvola(touchPosition, EsitoHotspot.noPower);

            yield return new WaitForSeconds(1.5f);
        }


        // The nuvola trigger fires whether or not the player action above was started.
        TriggerAnimator("nuvola");
        yield return null;
    
    }




    protected override IEnumerator ActionCommon()
    {
        TriggerAnimator("tap");
        yield return null;
    }



    #region METODI RELATIVI AI SUONI
    /// <summary>
    /// Passed to PlayNewSound as the callback that reopens the isPlayingSound guard.
    /// </summary>
    void IsNotPlaying()
    {
        isPlayingSound = false;
    }

    public void PlayFulmineSound()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            AudioManager.Main.PlayNewSound("Sounds/SPOT/Granchio_fulmine-01", false, false, (Sound s) => IsNotPlaying());

        }
    }
    public void PlayNuvolaSound()
    {
        // This method neither checks nor sets isPlayingSound, so repeat calls are not filtered
        // here; its callback still clears the flag.
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Granchio_nuvola-01", false, false, (Sound s) => IsNotPlaying());
    }
    public void PlayCheleSound()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            AudioManager.Main.PlayNewSound("Sounds/SPOT/Granchio_chele-01", false, false, (Sound s) => IsNotPlaying());

        }
    }
    public void PlayCamminaSound()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            AudioManager.Main.PlayNewSound("Sounds/SPOT/Granchio_cammina-01", false, false, (Sound s) => IsNotPlaying());

        }
    }
    #endregion
}
