/*
 * Controls the desert hotspot as a whole. Each frame it measures the x distance from the player to
 * primoRaggio, the leftmost ray not yet fixed. Within 10 units it turns the player right and
 * blocks them; on first entry it also activates the hotspot with black bars, the cloud weather
 * flag, hotspot sound and a one-time Tempus intro. Being more than 13 units away while moving left
 * deactivates it. DesertoController calls CheckCompletion for each fixed ray, which moves
 * primoRaggio on and unblocks the player; the sixth call saves the resolved state and ends the
 * hotspot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Deserto_Hotspot : ActivableHotspot {

	/// <summary>
	/// Entry is at 10 units, but exit needs more than 13, so a player standing near 10 does not
	/// toggle the hotspot every frame.
	/// </summary>
	private float minDistanceFromPlayer = 10f;
	private float distanceFromPlayer;
	private bool hotspotCompleted = false;
	public int nuvoleFixed = 0;
	private string spotName;
	public List<GameObject> raggi;
	private GameObject primoRaggio;
	public CardScript card;
	private bool tempusExit;
	void Start(){
		LoadGame ();
		// raggi needs at least one element. Its first entry is the target until CheckCompletion
		// picks another, so list order matters.
		primoRaggio = raggi[0];
	}

	void Update(){
		// Once primoRaggio is fixed neither branch runs. After a resolved load raggi[0] is fixed,
		// so Update does nothing.
		if (!objectIsActive && !primoRaggio.GetComponent<DesertoTapDetect>().isFixed) {
			distanceFromPlayer = primoRaggio.transform.position.x - MainSceneLevelManager.Brain.currentPlayer.transform.position.x;
			
			if (Mathf.Abs (distanceFromPlayer) <= minDistanceFromPlayer && !hotspotCompleted) {
				Vector3 touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 2);

				// The pointer is read every frame, pressed or not; if it lies left of the player,
				// the rest of this frame is skipped.
				if(touchPosition.x < MainSceneLevelManager.Brain.currentPlayer.transform.position.x){
					return;
				}
				if (MainSceneLevelManager.Brain.currentPlayer.IsFlipped){
					MainSceneLevelManager.Brain.currentPlayer.IsFlipped = false;
				}

				if(!MainSceneLevelManager.Brain.currentPlayer.isBlockedByHotspot)
				{
					MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot (true);
				}

				objectIsActive = true;
				WeatherSystem.Weather.isNuvolaHotspot = true;
				MainSceneLevelManager.Brain.AddBlackBarsToTheScene (Hotspot.deserto, true);
				// tempusExit is not saved, so the intro plays once per lifetime of this object.
				if (!tempusExit) {
					tempusExit = true;
					TempusHandler.Tempus.callByDictionary (PlayerPrefs.GetString ("Lingua"), "HS_3", true, 8.0f);
				}
					
				SoundManager.instance.EnterHotspot();
			}
		} else if (!primoRaggio.GetComponent<DesertoTapDetect>().isFixed){
			distanceFromPlayer = primoRaggio.transform.position.x - MainSceneLevelManager.Brain.currentPlayer.transform.position.x;
			
			if (Mathf.Abs (distanceFromPlayer) <= minDistanceFromPlayer && !hotspotCompleted) {

				Vector3 touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 2);
				
				if(touchPosition.x < MainSceneLevelManager.Brain.currentPlayer.transform.position.x){
					return;
				}
				if (MainSceneLevelManager.Brain.currentPlayer.IsFlipped){
					MainSceneLevelManager.Brain.currentPlayer.IsFlipped = false;
				}
				if(!MainSceneLevelManager.Brain.currentPlayer.isBlockedByHotspot)
				{
					MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot (true);
				}

			}else if(Mathf.Abs (distanceFromPlayer) > minDistanceFromPlayer + 3
			         && MainSceneLevelManager.Brain.currentPlayer.isMoving && TWLevelStreamer2D.Instance.moveToLeft){
				objectIsActive = false;
				WeatherSystem.Weather.isNuvolaHotspot = false;
				MainSceneLevelManager.Brain.RemoveBlackBarsToTheScene (Hotspot.deserto, false);
				
				SoundManager.instance.ExitHotspot();
				TempusHandler.Tempus.sendAway ();
			}
		}
	}

	protected override void SaveGame()
	{
		PlayerPrefs.SetInt (GameCommonVariables.HotspotDeserto, HotspotState.resolved);
		PlayerPrefs.SetInt (GameCommonVariables.HotspotDesertoMappa, HotspotState.resolved);
		PlayerPrefs.Save ();
	}

	protected override void LoadGame()
	{
		if (PlayerPrefs.HasKey(GameCommonVariables.HotspotDeserto)) {
			int load = PlayerPrefs.GetInt(GameCommonVariables.HotspotDeserto);
			
			// Each ray replays its saved step, or "step1" when no key exists, and has its collider
			// disabled.
			if (load == HotspotState.resolved) {
				foreach (GameObject fiore in raggi){
					string triggerText = "step1";
					
					if (PlayerPrefs.HasKey(fiore.name)){
						triggerText = PlayerPrefs.GetString(fiore.name);
					}

					fiore.GetComponent<DesertoTapDetect>().isFixed = true;
					fiore.GetComponent<DesertoTapDetect>().launchTrigger(triggerText);
					fiore.GetComponent<DesertoTapDetect>().GetComponent<BoxCollider2D>().enabled = false;
				}
			}
		}
	}

	public void CheckCompletion(){
		nuvoleFixed ++;
		bool tuttiFissati = true;
		bool primo = false;
		GameObject prossimoRaggio = null;
		// The count is incremented first, so calls 1 to 5 pick the next ray and the sixth
		// completes the hotspot.
		if (nuvoleFixed < 6) {
			foreach (GameObject fiore in raggi){
				if(!fiore.GetComponent<DesertoTapDetect>().isFixed){
					if(!primo){
						prossimoRaggio = fiore;
						primo = true;
					}
					// Keeps the smallest x among unfixed rays. For unfixed rays at x 12, 8 and 15:
					// the first sets 12, then 8 <= 12 selects 8, and 15 is skipped, so primoRaggio
					// ends at x 8. The first unfixed ray always passes this test against itself,
					// which clears tuttiFissati.
					if(fiore.transform.position.x <= prossimoRaggio.transform.position.x){
						prossimoRaggio = fiore;
						tuttiFissati = false;
					}
				}

			}
			if(!tuttiFissati){
				primoRaggio = prossimoRaggio;
				MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot (false);
			}
		}else{
			hotspotCompleted = true;
			objectIsActive = false;
			WeatherSystem.Weather.isNuvolaHotspot = false;
			MainSceneLevelManager.Brain.RemoveBlackBarsToTheScene (Hotspot.deserto, false);
			SoundManager.instance.ExitHotspot ();
			// The card's tap animation is triggered only while no CardNuvola key is saved.
			if(!PlayerPrefs.HasKey(GameCommonVariables.CardNuvola)){
				card.animator.SetTrigger ("tap");
			}
			SaveGame ();
		}
	}

	public void MessagePlayerWithTempus(){
		// Nuvola has no case here, so it gets no message.
		switch (MainSceneLevelManager.Brain.currentPlayer.CharacterName) {
		case "Neve":
			TempusHandler.Tempus.callByDictionary (PlayerPrefs.GetString ("Lingua"), GameCommonVariables.HS3Nix1, false, 8.0f);
			break;
		case "Fulmine":
			TempusHandler.Tempus.callByDictionary (PlayerPrefs.GetString ("Lingua"), GameCommonVariables.HS3Fulmen2, false, 8.0f);
			break;
		case "Pioggia":
			TempusHandler.Tempus.callByDictionary (PlayerPrefs.GetString ("Lingua"), GameCommonVariables.HS3Pluvia1, false, 8.0f);
			break;
		case "Termo":
			TempusHandler.Tempus.callByDictionary (PlayerPrefs.GetString ("Lingua"), GameCommonVariables.HS3Thermo1, false, 8.0f);
			break;
		case "Vento":
			TempusHandler.Tempus.callByDictionary (PlayerPrefs.GetString ("Lingua"), GameCommonVariables.HS3Ventum2, false, 8.0f);
			break;
		}
	}

	public int NuvoleFixed{
		get{ return nuvoleFixed;}
	}
}
