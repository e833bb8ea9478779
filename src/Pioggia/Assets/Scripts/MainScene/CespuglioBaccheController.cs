/*
 * Drives the berry-bush spot: a held Fire1 press that lands on this spot's collider is routed by
 * character name to one coroutine. CR_Running and the player's IsTappingSpot guard that coroutine
 * until UnlockTapAction releases them. Fulmine, Pioggia and Vento have their own reactions, and
 * every other name, Termo included, plays one of three random tap animations. Vento and the tap
 * reaction build their animator trigger by appending a random number to a base name. The
 * Play*Sound methods share isPlayingSound with the completion callbacks that clear it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CespuglioBaccheController : ActivableSpot {

	/// <summary>
	/// Set when a coroutine starts and cleared by UnlockTapAction or a failed rain check, so one
	/// press runs one action.
	/// </summary>
	bool CR_Running;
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

	/// <summary>
	/// Runs on MainSceneLevelManager.onChangeCharacter, so later taps check and drive the newly
	/// selected player.
	/// </summary>
	void onChangeCharacter() {
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}

	// Update is called once per frame
	void Update () {
		// Checked every frame while Fire1 is held; IsTappingSpot on the player stops the same
		// press from starting the action twice.
		if(!isAnimating && Input.GetButton("Fire1") && !activePlayer.isMoving && activePlayer.mainAction && !MainSceneLevelManager.Brain.tutorialOn) {
			touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, this.transform.position.z);
	        // Both the Spot tag and this object's name must match for this spot to respond to the
	        // collider found at the point.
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

			// Termo has no case here, so it gets the random tap reaction.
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
			// Waits 2.5 s for the player's own action, but only when the player was not already
			// animating.
			yield return new WaitForSeconds(2.5f);
		}

		// The rain must be strictly within 2 units of the bush in x. With the bush at 0, rain at
		// -1.9 passes and rain at 2 fails.
		if(WeatherSystem.Weather.CurrentRain.transform.position.x < this.transform.position.x + 2f) {
			if(WeatherSystem.Weather.CurrentRain.transform.position.x > this.transform.position.x - 2f) {
				if(WeatherSystem.Weather.Rain.isPlaying) {

					TriggerAnimator("pioggia");
					yield return new WaitForSeconds(2f);
					// After the 2 s wait this fires a different trigger from the first one.
					TriggerAnimator("pioggiaB");

					if(!Input.GetButton("Fire1")) {
						activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
					} else {
						activePlayer.mainAction = true;
					}

					yield break;
				}
			}
		}

		// Reached only when the rain is out of range or not playing; this frees the spot for
		// another tap.
		CR_Running = false;
		activePlayer.IsTappingSpot = false;

	}

	protected override IEnumerator ActionVento() {

		if(!activePlayer.isAnimating) {
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(2f);
		}

		// Integer Random.Range excludes its upper bound, so this yields 1 or 2 and the trigger is
		// vento1 or vento2.
		int random = Random.Range(1, 3);
		string triggerAction = "vento" + random;

		TriggerAnimator(triggerAction);
        if(!Input.GetButton("Fire1"))
        {
			activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
		} else {
			activePlayer.mainAction = true;
        }
	}

	protected override IEnumerator ActionCommon() {

		// Yields 1, 2 or 3, which gives tap1, tap2 or tap3.
		int random = Random.Range(1, 4);
		string triggerAction = "tap" + random;

		TriggerAnimator(triggerAction);

		// Only tap1 has a second stage, fired 0.5 s later as tap1_1.
		if(random == 1) {
			yield return new WaitForSeconds(0.5f);
			TriggerAnimator("tap1_1");
		}
		

		// The final 1 s wait ends the coroutine but does not clear CR_Running; UnlockTapAction
		// does that.
		yield return new WaitForSeconds(1f);

	}

	void IsNotPlaying() {
		isPlayingSound = false;
	}

	public void PlayFulmineSound() {

		if(!isPlayingSound) {
			isPlayingSound = true;
			// The callback runs when the sound completes and reopens the guard.
			AudioManager.Main.PlayNewSound("Sounds/SPOT/Cespuglio con bacche_fulmine-01", false, false, delegate(Sound s) {
				IsNotPlaying();
			});
		}
	}

	public void PlayPioggiaSound() {

		if(!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/SPOT/Cespuglio con bacche_pioggia-01", false, false, delegate(Sound s) {
				IsNotPlaying();
			});
		}
	}

	public void PlayVentoSound() {
		// Plays without checking isPlayingSound, so it can overlap a sound that is already
		// playing.
		isPlayingSound = true;
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Cespuglio con bacche_vento-01", false, false, delegate(Sound s) {
			IsNotPlaying();
		});
	}

	public void PlayScuoteSound() {
		isPlayingSound = true;
		AudioManager.Main.PlayNewSound("Sounds/SPOT/Cespuglio con bacche_si squote-01", false, false, delegate(Sound s) {
			IsNotPlaying();
		});
	}

	public void PlayAnimalettoSound() {

		if(!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/SPOT/Cespuglio con bacche_spunta animaletto-01", false, false, delegate(Sound s) {
				IsNotPlaying();
			});
		}
	}

	public void PlayBaccaAnimalettoSound() {

		if(!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/SPOT/Cespuglio con bacche_scoia-01", false, false, delegate(Sound s) {
				IsNotPlaying();
			});
		}
	}

	public void PlayFarfallaInSound() {

		if(!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/SPOT/Cespuglio con bacche_farfalla in-01", false, false, delegate(Sound s) {
				IsNotPlaying();
			});
		}
	}

	public void PlayFarfallaOutSound() {

		if(!isPlayingSound) {
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/SPOT/Cespuglio con bacche_farfalla out-01", false, false, delegate(Sound s) {
				IsNotPlaying();
			});
		}
	}

}
