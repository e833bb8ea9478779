/*
 * Drives a tappable crow spot that plays its "tap" animation once for any hero and then stays
 * locked until UnlockTapAction runs. Update matches the collider under the pointer against this
 * GameObject's name and the "Spot" tag. SelectCorrectActionToShow then starts ActionCommon behind
 * the CR_Running guard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CorvoAscensionale : ActivableSpot
{
    /// <summary>
    /// Set just before ActionCommon starts and cleared only by UnlockTapAction, because the
    /// coroutine ends without resetting it.
    /// </summary>
    bool CR_Running=false;

    
    void Awake()
    {
        spotName = this.gameObject.name;
    }

    void Update()
    {
        if (!isAnimating && Input.GetButton("Fire1") && !MainSceneLevelManager.Brain.currentPlayer.IsMoving)
        {
            touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);

            Collider2D _touchedCollider = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));

            if (_touchedCollider)
            {
                if (_touchedCollider.tag == "Spot" && _touchedCollider.name == spotName)
                {
                    // A held button passes Fire1 on every frame, so this check limits one press to
                    // a single SelectCorrectActionToShow call.
                    if (!MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot)
                    {
                        MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = true;

                        SelectCorrectActionToShow(touchPosition);
                    }
                }
            }
        }
    }

    public void UnlockTapAction()
    {
        // Besides releasing CR_Running, isAnimating and the player's tap flag, this also sets the
        // "vola" bool to false.
        SetAnimatorBool("vola", false);
        isAnimating = false;
        CR_Running = false;
        MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
    }

    protected override void SelectCorrectActionToShow(Vector3 touch)
	{
		touchPosition = touch;

		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = true;

        // The switch has only a default case, so every hero gets the same action.
        switch (MainSceneLevelManager.Brain.currentPlayer.CharacterName)
        {            
            default:
                if(!CR_Running)
                {
                    CR_Running = true;
                    StartCoroutine(ActionCommon());
                }
                break;
        }
    }

    protected override IEnumerator ActionCommon()
    {
        // Fires the trigger and ends on the next frame; until UnlockTapAction runs, further taps
        // are ignored.
        TriggerAnimator("tap");

        yield return null;
    }

    public void PlayJumpSound()
    {
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Corvo_salta", false, false);
    }

}
