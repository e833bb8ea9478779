/*
 * Turns a tap on this entrance spot into the Termo character's action. Update hit-tests the
 * pointer against 2D colliders, SelectCorrectActionToShow chooses the reaction from the current
 * character's name, and ActionTermo fires the "termo" animator trigger. CR_Running stops the
 * action from restarting while it plays. UnlockTapAction must be called to clear it, along with
 * isAnimating and the player's shared IsTappingSpot flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AperturaIngresso : ActivableSpot
{
    /// <summary>
    /// Set when ActionTermo starts, and only UnlockTapAction clears it, so later Termo taps do
    /// nothing until then.
    /// </summary>
    bool CR_Running = false;

    private void Awake()
    {
        spotName = this.gameObject.name;
    }

    void Update()
    {

        if (!isAnimating)
        {
            if (Input.GetButton("Fire1") && !MainSceneLevelManager.Brain.currentPlayer.IsMoving && !MainSceneLevelManager.Brain.tutorialOn)
            {
                touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);
                Collider2D col = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));

                // Matching the collider's name as well as the "Spot" tag keeps taps on other spots
                // from triggering this one.
                if (col && col.tag == "Spot" && col.name == spotName && !MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot)
                {
                    MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = true;
                    SelectCorrectActionToShow(touchPosition);
                }

            }
        }
    }

    public void UnlockTapAction()
    {
        isAnimating = false;
        CR_Running = false;
        MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
    }

    protected override void SelectCorrectActionToShow(Vector3 touch)
    {
        touchPosition = touch;

        MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = true;

        switch (MainSceneLevelManager.Brain.currentPlayer.CharacterName)
        {
            case "Termo":
                // Characters other than "Termo" have no case here, so their taps start nothing.
                if (!CR_Running)
                {
                    CR_Running = true;
                    StartCoroutine(ActionTermo());
                }
                break;
        }
    }

    protected override IEnumerator ActionTermo()
    {
        TriggerAnimator("termo");
        yield return null;
    }


}
