/*
 * Controls a hotspot that switches on by the current player's horizontal distance and finishes
 * after two CheckCompletion calls. On entry, Update raises objectIsActive, unflips and blocks the
 * player, adds black bars, and plays the HS_4 Tempus line once. The hotspot leaves only when the
 * player is far away and moving while TWLevelStreamer2D reports moveToLeft. On the second
 * completion call, YeahVento saves the resolved state, enables postHotspot and disables this
 * object, and Start's LoadGame jumps straight to that end state when the save already says
 * resolved.
 */
using UnityEngine;
using System.Collections;

public class Nebbia_Hotspot : ActivableHotspot {

	/// <summary>
	/// This is the entry radius in world units along x. Leaving needs more than 14 + 3 = 17, so a
	/// player 15 units away keeps whatever state the hotspot already has.
	/// </summary>
	float minDistanceFromPlayer = 14f;
	float distanceFromPlayer;

	bool hotspotCompleted;

	public NebbiaPanelloPic[] nebbia;
	/// <summary>
	/// Counts CheckCompletion calls; the second call finishes the hotspot.
	/// </summary>
	int nebbiaIndex;
	public Animator animator;

	public CardScript card;
	bool tempusExit;

    void Start () {
		LoadGame ();

	}
	
	// Update is called once per frame
	void Update () {

		if (!objectIsActive) {

			distanceFromPlayer = transform.position.x - MainSceneLevelManager.Brain.currentPlayer.transform.position.x;

			if (Mathf.Abs (distanceFromPlayer) <= minDistanceFromPlayer && !hotspotCompleted) {


				// The pointer is projected even without a press. If its world x lies left of the
				// player, this frame is skipped.
				Vector3 touch = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, 2);

				if (touch.x < MainSceneLevelManager.Brain.currentPlayer.transform.position.x)
					return;

				if (MainSceneLevelManager.Brain.currentPlayer.IsFlipped)
					MainSceneLevelManager.Brain.currentPlayer.IsFlipped = false;

				if (!MainSceneLevelManager.Brain.currentPlayer.isBlockedByHotspot)
					MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot (true);

				objectIsActive = true;

				MainSceneLevelManager.Brain.AddBlackBarsToTheScene (Hotspot.faro, true);

				// tempusExit lets the HS_4 line play only on the first entry, not on later
				// re-entries.
				if (!tempusExit) {
					tempusExit = true;
					TempusHandler.Tempus.callByDictionary (PlayerPrefs.GetString ("Lingua"), "HS_4", true, 8f);
				}
				SoundManager.instance.EnterHotspot ();
			
			}

		} else {

			distanceFromPlayer = transform.position.x - MainSceneLevelManager.Brain.currentPlayer.transform.position.x;

			if (Mathf.Abs (distanceFromPlayer) <= minDistanceFromPlayer && !hotspotCompleted) {

				Vector3 touch = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, 2);

				if (touch.x < MainSceneLevelManager.Brain.currentPlayer.transform.position.x)
					return;
				
				if (MainSceneLevelManager.Brain.currentPlayer.IsFlipped)
					MainSceneLevelManager.Brain.currentPlayer.IsFlipped = false;

				if (!MainSceneLevelManager.Brain.currentPlayer.isBlockedByHotspot)
					MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot (true);

			} else if (Mathf.Abs (distanceFromPlayer) > (minDistanceFromPlayer + 3) && MainSceneLevelManager.Brain.currentPlayer.isMoving && TWLevelStreamer2D.Instance.moveToLeft) {
				
				// Exit undoes the entry: black bars, the hotspot sound state and Tempus are all
				// reverted.
				objectIsActive = false;
				MainSceneLevelManager.Brain.RemoveBlackBarsToTheScene (Hotspot.faro,false);
				SoundManager.instance.ExitHotspot ();
				TempusHandler.Tempus.sendAway ();
			}

		}	

	}


	IEnumerator YeahVento(){

		// If Fire1 is still held, the player's action is stopped with esitoBase and given 0.44 s
		// before the Vento_yeah animation.
		if (Input.GetButton ("Fire1")) {

			MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
			yield return new WaitForSeconds (0.44f);
		
		}
		MainSceneLevelManager.Brain.currentPlayer.isAnimating = true;
		WeatherSystem.Weather.DestroyVentoPower ();
		MainSceneLevelManager.Brain.currentPlayer.TriggerAnimator (GameCommonVariables.Vento_yeah);
		TempusHandler.Tempus.callByDictionary (PlayerPrefs.GetString ("Lingua"), GameCommonVariables.HS4Ventum1, false, 8f);

		// Saving happens before the object deactivates itself. That deactivation also ends this
		// coroutine, so SetActive(false) must stay the last step.
		SaveGame ();
		TempusHandler.Tempus.sendAwayWithDelay (8f);

		postHotspot.SetActive (true);
		postHotspot.GetComponent<TriggerPostHotspotMare> ().ExitCard ();
		gameObject.SetActive (false);
	}

	public void MessagePlayerWithTempus(){

		// Vento has no case here and gets no message; the language comes from the "Lingua"
		// preference.
		switch(MainSceneLevelManager.Brain.currentPlayer.CharacterName){

		case GameCommonVariables.Termo_Name:
			TempusHandler.Tempus.callByDictionary (PlayerPrefs.GetString ("Lingua"), GameCommonVariables.HS4Thermo2, false, 8f);
			break;
		case GameCommonVariables.Fulmine_Name:
			TempusHandler.Tempus.callByDictionary (PlayerPrefs.GetString ("Lingua"), GameCommonVariables.HS4Fulmen2, false, 8f);
			break;
		case GameCommonVariables.Pioggia_Name:
			TempusHandler.Tempus.callByDictionary (PlayerPrefs.GetString ("Lingua"), GameCommonVariables.HS4Pluvia1, false, 8f);
			break;
		case GameCommonVariables.Nuvola_Name:
			TempusHandler.Tempus.callByDictionary (PlayerPrefs.GetString ("Lingua"), GameCommonVariables.HS4Nubes1, false, 8f);
			break;
		case GameCommonVariables.Neve_Name:
			TempusHandler.Tempus.callByDictionary (PlayerPrefs.GetString ("Lingua"), GameCommonVariables.HS4Nix1, false, 8f);
			break;
		default:
			break;

		}
	}

	public void FulmineFaro(){
		animator.SetTrigger ("fulmine");
	}		

	protected override void SaveGame(){
		PlayerPrefs.SetInt (GameCommonVariables.HotspotFaro, HotspotState.resolved);
		// Both the hotspot key and its map key are written, but LoadGame reads only HotspotFaro.
		PlayerPrefs.SetInt (GameCommonVariables.HotspotFaroMappa, HotspotState.resolved);
		PlayerPrefs.Save ();
	}

	protected override void LoadGame(){
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotFaro)) {

			int value = PlayerPrefs.GetInt (GameCommonVariables.HotspotFaro);

			if (value == HotspotState.resolved) {
				postHotspot.SetActive (true);
				gameObject.SetActive (false);
			}
		}
	}

	public void CheckCompletion(){

		// Because of the pre-increment, the first call makes nebbiaIndex 1 and just keeps the
		// hotspot active, and the second makes it 2 and finishes.
		if(++nebbiaIndex > 1){
			MainSceneLevelManager.Brain.RemoveBlackBarsToTheScene (Hotspot.faro,false);
			SoundManager.instance.ExitHotspot ();
			StartCoroutine (YeahVento ());
		}
		else{
			objectIsActive = true;
		}


	}
}
