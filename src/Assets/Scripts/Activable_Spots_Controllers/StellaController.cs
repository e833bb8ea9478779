/*
 * Scene spot that fires the "tap" animator trigger for any character. Update detects a held press
 * on the object's 2D collider, and SelectCorrectActionToShow starts ActionCommon once.
 * UnlockTapAction then clears the player's IsTappingSpot together with isAnimating and CR_Running
 * so a new tap can begin. The player reference follows the scene manager's character-change event,
 * and PlayTapSound is filtered through isPlayingSound.
 */
using System.Collections;
using UnityEngine;


public class StellaController : ActivableSpot
{
    bool CR_Running = false;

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
        // Needs the player's mainAction as well as a held button, a still player, no running
        // animation and no tutorial.
        if ((!isAnimating) && Input.GetButton("Fire1") && (!activePlayer.isMoving) && (activePlayer.mainAction) && (!MainSceneLevelManager.Brain.tutorialOn))
        {
         
            touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);
            var hit = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));
            // The name check ties the Spot-tagged hit to this object; IsTappingSpot ignores
            // presses during a tap.
            if (hit && hit.tag == "Spot" && hit.name == spotName && !activePlayer.IsTappingSpot)
            {
               

                   activePlayer.IsTappingSpot = true;
                   SelectCorrectActionToShow(touchPosition);
          
            }

        }
    }
    /// <summary>
    /// Resets all three locks set by a tap, so Update accepts the next press.
    /// </summary>
    public void UnlockTapAction()
    {
         activePlayer.IsTappingSpot = false;
        isAnimating = false;
        CR_Running = false;
    }

    protected override void SelectCorrectActionToShow(Vector3 touch)
    {
        touchPosition = touch;
        activePlayer.IsTappingSpot = true;

        switch (activePlayer.CharacterName)
        {
            default:
                // CR_Running stays true after the one-frame coroutine ends, so repeat calls start
                // nothing until UnlockTapAction.
                if (!CR_Running)
                {
                    CR_Running = true;
                    StartCoroutine(ActionCommon());
                }

                break;


        }
    }



    protected override IEnumerator ActionCommon()
    {
        TriggerAnimator("tap");
        yield return null;

    }
    #region METODI RELATIVI AI SUONI
    void IsNotPlaying()
    {
        isPlayingSound = false;
    }

    public void PlayTapSound()
    {
        if (!isPlayingSound)
        {
            isPlayingSound = true;
            // The lambda ignores its Sound argument and only clears isPlayingSound.
            AudioManager.Main.PlayNewSound("Sounds/SPOT/Stella Marina-01", false, false, (Sound s) => IsNotPlaying());

        }
    }
    #endregion
}
