/*
 * Turns a tap on the echo spot into an immediate reaction by the character. The matching coroutine
 * plays that hero's echo sound, fires a trigger on the player's animator using a
 * GameCommonVariables value, waits one frame and calls UnlockTapAction. Six character names are
 * handled, and any other name does nothing. UnlockTapAction here clears only the spot's
 * isAnimating and CR_Running, not the player's IsTappingSpot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EcoSpotController : ActivableSpot {

	/// <summary>
	/// Guards SelectCorrectActionToShow; each action releases it one frame after it starts.
	/// </summary>
	bool CR_Running;

	void Awake() {
		spotName = this.gameObject.name;
	}

	void Start() {
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}

	void OnEnable() {
		MainSceneLevelManager.onChangeCharacter += onChangeCharacter;
	}

	void OnDisable() {
		MainSceneLevelManager.onChangeCharacter -= onChangeCharacter;
	}

	void onChangeCharacter() {
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}

	void Update () {
		// Gated like the other spots: the button is held, the player is not moving, the main
		// action is allowed and no tutorial is running.
		if(!isAnimating && Input.GetButton("Fire1") && !activePlayer.isMoving && activePlayer.mainAction && !MainSceneLevelManager.Brain.tutorialOn) {
			touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, this.transform.position.z);
	        Collider2D hit = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));
	        // The name comparison lets several spots share the Spot tag while each reacts only to
	        // its own collider.
	        if(hit && hit.tag == "Spot" && hit.name == spotName && !activePlayer.IsTappingSpot) {
				activePlayer.IsTappingSpot = true;
				SelectCorrectActionToShow(touchPosition);
			}
		}
	}

	public void UnlockTapAction() {
		isAnimating = false;
		CR_Running = false;
	}

	protected override void SelectCorrectActionToShow(Vector3 touch) {

		touchPosition = touch;
		activePlayer.IsTappingSpot = true;

		switch(activePlayer.CharacterName) {

			case "Fulmine":
				if(!CR_Running) {
					CR_Running = true;
					StartCoroutine(ActionFulmine());
				}
			break;

			case "Pioggia":
				if(!CR_Running) {
					CR_Running = true;
					StartCoroutine(ActionPioggia());
				}
			break;

			case "Vento":
				if(!CR_Running) {
					CR_Running = true;
					StartCoroutine(ActionVento());
				}
			break;

			case "Termo":
				if(!CR_Running) {
					CR_Running = true;
					StartCoroutine(ActionTermo());
				}
			break;

			case "Nuvola":
				if (!CR_Running)
				{
					CR_Running = true;
					StartCoroutine(ActionNuvola());
				}
				break;

			case "Neve":
				if (!CR_Running)
				{
					CR_Running = true;
					StartCoroutine(ActionNeve());
				}
				break;

			// A character without an echo reaction leaves CR_Running false and starts nothing.
			default:
			break;
		}
	}

	/// <summary>
	/// The animation is fired on the player, not on this spot, so nothing here waits for it to
	/// finish.
	/// </summary>
	protected override IEnumerator ActionFulmine() {
		AudioManager.Main.PlayNewSound("Sounds/Heroes/Fulmine/Fulmine_Echo", false);
		activePlayer.TriggerAnimator(GameCommonVariables.Fulmine_rutto);
		yield return null;
		UnlockTapAction();
	}

	protected override IEnumerator ActionPioggia() {
		AudioManager.Main.PlayNewSound("Sounds/Heroes/Pioggia/Pioggia_Echo", false);
		activePlayer.TriggerAnimator(GameCommonVariables.Pioggia_eco);
		yield return null;
		UnlockTapAction();
	}

	protected override IEnumerator ActionTermo() {
		AudioManager.Main.PlayNewSound("Sounds/Heroes/Termo/Termo_Echo", false);
		activePlayer.TriggerAnimator(GameCommonVariables.Termo_eco);
		yield return null;
		UnlockTapAction();
	}

	protected override IEnumerator ActionVento() {
		AudioManager.Main.PlayNewSound("Sounds/Heroes/Vento/Vento_Echo", false);
		activePlayer.TriggerAnimator(GameCommonVariables.Vento_eco);
		yield return null;
		UnlockTapAction();
	}

	protected override IEnumerator ActionNuvola()
	{
		AudioManager.Main.PlayNewSound("Sounds/Heroes/Nuvola/Nuvola_Echo", false);
		activePlayer.TriggerAnimator(GameCommonVariables.Nuvola_eco);
		yield return null;
		UnlockTapAction();
	}

	protected override IEnumerator ActionNeve()
	{
		AudioManager.Main.PlayNewSound("Sounds/Heroes/Neve/Neve_Echo", false);
		activePlayer.TriggerAnimator(GameCommonVariables.Neve_eco);
		yield return null;
		UnlockTapAction();
	}
}
