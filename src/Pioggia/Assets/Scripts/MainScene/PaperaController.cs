/*
 * Drives the duck spot: a held Fire1 press on its collider is routed by character name to a
 * coroutine, and CR_Running and the player's IsTappingSpot stay locked until UnlockTapAction. For
 * Fulmine, Pioggia and Termo, controllerAnimator is switched off before the coroutine starts.
 * UnlockTapAction switches it back on, and PaperaUtility's callback forwards to that method. Other
 * characters leave controllerAnimator running. The Play*Sound methods share isPlayingSound, which
 * each sound's completion callback clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PaperaController : ActivableSpot {

    bool CR_Running;
	/// <summary>
	/// A second Animator, public so it can be set from outside; it is disabled while a
	/// character-specific reaction plays.
	/// </summary>
	public Animator controllerAnimator;

	bool isPlayingSound;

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
		if(!isAnimating && Input.GetButton("Fire1") && !activePlayer.isMoving && activePlayer.mainAction && !MainSceneLevelManager.Brain.tutorialOn) {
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
		// Turns controllerAnimator back on for the reactions that disabled it; it is set to true
		// here whatever its state.
		controllerAnimator.enabled = true;
		activePlayer.IsTappingSpot = false;
	}

	protected override void SelectCorrectActionToShow(Vector3 touch) {

		touchPosition = touch;
		activePlayer.IsTappingSpot = true;

		switch(activePlayer.CharacterName) {

			case "Fulmine":
				if(!CR_Running) {
					// Stays disabled until UnlockTapAction enables it again.
					controllerAnimator.enabled = false;
					CR_Running = true;
					StartCoroutine(ActionFulmine());
				}
			break;

			case "Pioggia":
				if(!CR_Running) {
					controllerAnimator.enabled = false;
					CR_Running = true;
					StartCoroutine(ActionPioggia());
				}
			break;

			case "Termo":
				if(!CR_Running) {
					controllerAnimator.enabled = false;
					CR_Running = true;
					StartCoroutine(ActionTermo());
				}
			break;

			// The default tap leaves controllerAnimator enabled.
			default:
				if(!CR_Running) {
					CR_Running = true;
					StartCoroutine(ActionCommon());
				}
			break;

		}
	}

	protected override IEnumerator ActionFulmine() {

		activePlayer.TriggerMainActionFromSpot_Fulmine(touchPosition, EsitoHotspot.esitoBase);
		yield return new WaitForSeconds(0.5f);
		TriggerAnimator("fulmine");
	}

	protected override IEnumerator ActionPioggia() {

		if(!activePlayer.isAnimating) {
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(2.5f);
		}

		// Requires the rain's x to lie strictly inside a 4-unit window centred on the duck, with
		// the rain system playing.
		if(WeatherSystem.Weather.CurrentRain.transform.position.x < this.transform.position.x + 2f) {
			if(WeatherSystem.Weather.CurrentRain.transform.position.x > this.transform.position.x - 2f) {
				if(WeatherSystem.Weather.Rain.isPlaying) {

					// Unlike the Termo reaction, there is no wait between this trigger and the
					// button check.
					TriggerAnimator("pioggia");

					if(!Input.GetButton("Fire1")) {
						activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
					} else {
						activePlayer.mainAction = true;
					}

					yield break;
				}
			}
		}

		// Clears the locks so the spot can be tapped again; controllerAnimator is left as it is.
		CR_Running = false;
		activePlayer.IsTappingSpot = false;

	}

	protected override IEnumerator ActionTermo() {

		// Every Termo start clears the player's cold flag, before the optional 3 s wait.
		activePlayer.isCold = false;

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

	protected override IEnumerator ActionCommon() {
		TriggerAnimator("tap");
		yield return null;
	}

	void IsNotPlaying() {
		isPlayingSound = false;
	}

	public void PlayFulmineSound() {

		if(!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/SPOT/Papera_fulmine-01", false, false, delegate(Sound s) {
				IsNotPlaying();
			});
		}
	}

	public void PlayPioggiaSound() {

		if(!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/SPOT/Papera_pioggia-01", false, false, delegate(Sound s) {
				IsNotPlaying();
			});
		}
	}

	public void PlayTermoSound() {
		// Sets the flag without checking it, so this sound can overlap another duck sound.
		isPlayingSound = true;
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Papera_termo-01", false, false, delegate(Sound s) {
			IsNotPlaying();
		});
	}

	public void PlayQuaQuaSound() {

		if(!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/SPOT/Papera_qua qua-01", false, false, delegate(Sound s) {
				IsNotPlaying();
			});
		}
	}
}
