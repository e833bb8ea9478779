/*
 * Lets only the Termo character act on the boulder spot. Update hit-tests a held Fire1 press
 * against this collider, and SelectCorrectActionToShow starts ActionTermo. ActionTermo clears the
 * player's cold flag, runs the player's main action and fires the spot's termo trigger. CR_Running
 * and IsTappingSpot stay set until UnlockTapAction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MassoController : ActivableSpot {
 	bool CR_Running;
	void Awake() {
		spotName = this.gameObject.name;
	}

	void Start() {
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}

    void Update () {
		// Reads the current player again every frame instead of subscribing to onChangeCharacter,
		// and this spot has no tutorial check.
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
		if(!isAnimating && Input.GetButton("Fire1") && !activePlayer.isMoving && activePlayer.mainAction) {
			touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, this.transform.position.z);
	        Collider2D hit = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));
	        if(hit && hit.tag == "Spot" && hit.name == spotName && !activePlayer.IsTappingSpot) {
				activePlayer.IsTappingSpot = true;
				SelectCorrectActionToShow(touchPosition);
			}
		}
	}

    public void UnlockTapAction() {
		isAnimating = false;
		CR_Running = false;
		activePlayer.IsTappingSpot = false;
	}

    protected override void SelectCorrectActionToShow(Vector3 touch) {
        touchPosition = touch;
		activePlayer.IsTappingSpot = true;
		switch(activePlayer.CharacterName) {
			case "Termo":
			if(!CR_Running) {
				CR_Running = true;
				StartCoroutine(ActionTermo());
			}
			break;

			// For any other character nothing starts, and IsTappingSpot stays as it was set above.
			default:
			break;
		}
	}

    protected override IEnumerator ActionTermo() {
        activePlayer.isCold = false;
		// The main action is triggered whether or not the player was already animating; only the 3
		// s wait depends on that.
		if(!activePlayer.isAnimating) {
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(3f);
		} else {
			activePlayer.TriggerMainActionFromSpot(touchPosition);
		}
		TriggerAnimator("termo");
		yield return new WaitForSeconds(1f);
		if(!Input.GetButton("Fire1")) {
			activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
		} else {
			activePlayer.mainAction = true;
		}
	}
}
