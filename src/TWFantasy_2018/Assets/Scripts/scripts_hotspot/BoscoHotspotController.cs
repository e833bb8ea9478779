/*
 * Runs the forest-fire hotspot. Each frame it measures the player's horizontal distance to the
 * current target flame. Within 8 units it blocks and unflips the player, shows black bars, enters
 * the hotspot and starts the fire sound; it leaves the hotspot once the player walks away well
 * beyond that range. Flame objects report each flame put out through CheckCompletion. That method
 * either retargets the leftmost still-active flame or, when the counter reaches zero, saves the
 * resolved state and runs the movePioggia exit sequence. LoadGame, called from Start, either skips
 * straight to postHotspot or sets up the fire sound and lights the flames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BoscoHotspotController : ActivableHotspot {


	/// <summary>
	/// Signed x offset from the player to currentFlame; only its absolute value is compared.
	/// </summary>
	float distanceFromPlayer;
	public List<GameObject> flames;
	public List<GameObject> additiveFlames;
	public GameObject [] backgroundFlames;
	/// <summary>
	/// Set once the last flame is out; after that Update never reactivates the hotspot or blocks
	/// the player.
	/// </summary>
	bool hotspotCompleted = false;
	/// <summary>
	/// Flame the player's distance is measured against; it starts as flames[0] and CheckCompletion
	/// moves it to the leftmost active flame.
	/// </summary>
	GameObject currentFlame;
	/// <summary>
	/// Created in LoadGame only when the hotspot is unresolved; Update and CheckCompletion toggle
	/// its playing flag.
	/// </summary>
	Sound fireSound;
	public CardScript card;
    /// <summary>
    /// Guards the HS_1 Tempus line so it plays only on the first entry; nothing resets it.
    /// </summary>
    bool tempusExit;
	/// <summary>
	/// Entry radius. Update releases a blocked player beyond 9 units and exits the hotspot beyond
	/// 11 units, so the three bands do not overlap.
	/// </summary>
	float minDistanceFromPlayer = 8f;
	/// <summary>
	/// Flames that must still be put out. Each CheckCompletion call subtracts one, and reaching 0
	/// completes the hotspot; AddNewFlames does not raise it.
	/// </summary>
	public int flamesLeft = 10;


    void Start()
    {
        // flames must hold at least one element, or this indexing throws.
        currentFlame = flames[0];
				LoadGame();
    }


	void Update()
	{
		if(!objectIsActive)
		{


			// Entry check: within 8 units and not completed. Example: flame at x=20 and player at
			// x=13 gives 7, which enters the hotspot.
			distanceFromPlayer = currentFlame.transform.position.x - MainSceneLevelManager.Brain.currentPlayer.transform.position.x;



			if((Mathf.Abs(distanceFromPlayer) <= minDistanceFromPlayer) && !hotspotCompleted)
			{
				if (MainSceneLevelManager.Brain.currentPlayer.IsFlipped)
				{
					MainSceneLevelManager.Brain.currentPlayer.IsFlipped = false;
				}

				if (!MainSceneLevelManager.Brain.currentPlayer.isBlockedByHotspot)
				{
					MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot(true);
				}

				objectIsActive = true;
				MainSceneLevelManager.Brain.AddBlackBarsToTheScene (Hotspot.bosco, true);
										        if(!tempusExit)
										        {
										          tempusExit = true;
										          TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), "HS_1", true, 8f);
										      	}

				SoundManager.instance.EnterHotspot ();
				fireSound.playing = true;

			}


		}
		else
		{
			// While active, the same 8-unit band keeps the player unflipped and blocked.
			distanceFromPlayer = currentFlame.transform.position.x - MainSceneLevelManager.Brain.currentPlayer.transform.position.x;

			if((Mathf.Abs(distanceFromPlayer) <= minDistanceFromPlayer) && !hotspotCompleted)
			{
				if (MainSceneLevelManager.Brain.currentPlayer.IsFlipped)
				{
					MainSceneLevelManager.Brain.currentPlayer.IsFlipped = false;
				}

				if (!MainSceneLevelManager.Brain.currentPlayer.isBlockedByHotspot)
				{
					MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot(true);
				}
			}
			else if(MainSceneLevelManager.Brain.currentPlayer.isBlockedByHotspot && (Mathf.Abs(distanceFromPlayer) > minDistanceFromPlayer + 1f))
			{
				// Reached only beyond 8 units: a blocked player is released past 9 units. Because
				// this branch is tested first, exiting at 11 units needs the player to be
				// unblocked already, which takes at least one earlier frame.
				MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot(false);
			}else if( Mathf.Abs(distanceFromPlayer) > minDistanceFromPlayer + 3f && MainSceneLevelManager.Brain.currentPlayer.isMoving  && TWLevelStreamer2D.Instance.moveToLeft)
			{
				// Exit needs more than 11 units, a moving player and the level streamer's
				// moveToLeft flag. Example: distance 12 while moving with moveToLeft set.
				objectIsActive = false;
				MainSceneLevelManager.Brain.RemoveBlackBarsToTheScene (Hotspot.bosco, false);

				SoundManager.instance.ExitHotspot ();
											TempusHandler.Tempus.sendAway();

				fireSound.playing = false;
			}
		}

	}




	public void CheckCompletion()
	{
		// Invoked by name from Flames_Controller.RemoveFlame after that flame was deactivated, so
		// the scan below skips it.
		flamesLeft --;

		bool noActiveFlame = true;
		bool firstFound = false;
		GameObject leftmostFlame = null;

		if(flamesLeft > 0)
		{
			// Finds the active flame with the lowest x; on equal x the later entry wins because of
			// <=. The first active flame compares equal to itself, so any active flame clears
			// noActiveFlame.
			foreach(GameObject flame in flames)
			{
				if(flame.activeSelf)
				{
					if(!firstFound)
					{
						leftmostFlame = flame;
						firstFound = true;
					}

					if(flame.transform.position.x <= leftmostFlame.transform.position.x)
					{
						leftmostFlame = flame;
						noActiveFlame = false;
					}
				}
			}

			if(!noActiveFlame)
			{
				// Retargeting and unblocking let Update measure against the next flame and block
				// the player again. With no active flame, currentFlame is left unchanged.
				currentFlame = leftmostFlame;
				MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot(false);
			}

		}
		//hotspot completato
		else
		{
			// Completion locks the player into animation, and the hotspot can no longer
			// reactivate.
			MainSceneLevelManager.Brain.currentPlayer.isTappingSwipeHotspot = true;
			MainSceneLevelManager.Brain.currentPlayer.isAnimating = true;
			hotspotCompleted = true;
			objectIsActive = false;
				
			fireSound.playing = false;

			// If the button is still held, the running main action is stopped and the rain ends
			// here.
			if(Input.GetButton ("Fire1"))
			{
				MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot (EsitoHotspot.esitoBase);
				WeatherSystem.Weather.StopRain();
			}
			SaveGame ();
			StartCoroutine(movePioggia());
		}
	}



	/// <summary>
	/// Per-character Tempus line after a wrong attempt; any name not listed, such as Pioggia, gets
	/// no message.
	/// </summary>
	public void MessagePlayerWithTempus()
	{
		switch (MainSceneLevelManager.Brain.currentPlayer.CharacterName) 
		{
		case "Neve":
			TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS1Nix2,false,8f);
			break;

		case "Fulmine":
			TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS1Fulmen2,false,8f);
			break;

		case "Termo":
			TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS1Thermo2,false,8f);
			break;

		case "Nuvola":
			TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS1Nubes1,false,8f);
			break;

		case "Vento":
			TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS1Ventum1,false,8f);
			break;
		}
	}



	/// <summary>
	/// Exit sequence: the player runs right at 8 units per second until x reaches 25. The coroutine
	/// then celebrates, plays the Tempus line, removes the black bars, enables postHotspot and
	/// leaves the hotspot. Example: from x=9 the run takes about 2 seconds.
	/// </summary>
	IEnumerator movePioggia()
	{
		MainSceneLevelManager.Brain.currentPlayer.animator.ResetTrigger("Arretra");
		MainSceneLevelManager.Brain.currentPlayer.animator.ResetTrigger("Frenata");
		MainSceneLevelManager.Brain.currentPlayer.isAnimating = true;
		MainSceneLevelManager.Brain.currentPlayer.isMoving = true;

	

		MainSceneLevelManager.Brain.currentPlayer.StartRunning();

		// Yields every frame until animator layer 0 is in Pioggia_Corsa; if that state is never
		// reached, the run never starts.
		while (!MainSceneLevelManager.Brain.currentPlayer.animator.GetCurrentAnimatorStateInfo (0).IsName ("Pioggia_Corsa")) {
			yield return null;
		}


		while (MainSceneLevelManager.Brain.currentPlayer.transform.position.x < 25f) 
		{
			// Both flags are reapplied on every frame of the run, overriding any change made
			// elsewhere meanwhile.
			MainSceneLevelManager.Brain.currentPlayer.isAnimating = true;
			MainSceneLevelManager.Brain.currentPlayer.isMoving = true;
			MainSceneLevelManager.Brain.currentPlayer.transform.Translate (Vector3.right * Time.deltaTime *8f);

			yield return null;
		}


		MainSceneLevelManager.Brain.currentPlayer.isMoving = false;
		MainSceneLevelManager.Brain.currentPlayer.StopRunning();


		yield return new WaitForSeconds (0.5f);
		MainSceneLevelManager.Brain.currentPlayer.TriggerAnimator (GameCommonVariables.Pioggia_yeah);

		yield return new WaitForSeconds (0.5f);
		//Dialogo TEMPUS
		TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS1Pluvia1,false,8f);

		MainSceneLevelManager.Brain.RemoveBlackBarsToTheScene (Hotspot.bosco, false);
		postHotspot.SetActive(true);
		MainSceneLevelManager.Brain.currentPlayer.isTappingSwipeHotspot = false;

		SoundManager.instance.ExitHotspot ();


		// The card animation and the primacard line play only while the rain card key is absent
		// from PlayerPrefs.
		if(!PlayerPrefs.HasKey(GameCommonVariables.CardPioggia))
		{
			card.animator.SetTrigger ("tap");

			yield return new WaitForSeconds (3f);

TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), "primacard",true,8f);
		}

        yield return new WaitForSeconds(8);
	}




    /// <summary>
    /// Moves the first reserve flame into flames, lit and animating, so CheckCompletion can target
    /// it; does nothing when the reserve is empty.
    /// </summary>
    public void AddNewFlames()
    {
        if (additiveFlames.Count > 0)
        {
			GameObject flame = additiveFlames[0];
			flame.SetActive(true);
			flame.GetComponent<Flames_Controller>().IsAnimating = true;
			additiveFlames.RemoveAt(0);
			 flames.Add(flame);
        }
    }



	/// <summary>
	/// Lights every flame in flames; reserve flames in additiveFlames are left as they are.
	/// </summary>
	void PrepareWoodsForFire()
	{
		foreach (GameObject flame in flames)
		{
			if(!flame.activeSelf)
			{
				flame.SetActive (true);
			}
		}
	}



	/// <summary>
	/// Marks both the hotspot key and the map key as resolved, then flushes PlayerPrefs.
	/// </summary>
	protected override void SaveGame()
	{
		PlayerPrefs.SetInt (GameCommonVariables.HotspotBosco, HotspotState.resolved);
		PlayerPrefs.SetInt (GameCommonVariables.HotspotBoscoMappa, HotspotState.resolved);
		PlayerPrefs.Save ();
	}



	/// <summary>
	/// A resolved save skips the hotspot: postHotspot is shown and this object is disabled, so
	/// fireSound is never created. A missing key or any other stored value sets up the fire.
	/// </summary>
	protected override void LoadGame()
	{
		
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotBosco)) 
		{
			var value = PlayerPrefs.GetInt (GameCommonVariables.HotspotBosco);

			if (value == HotspotState.resolved) 
			{
				postHotspot.SetActive (true);
				gameObject.SetActive (false);
			} else {
				fireSound = AudioManager.Main.NewSound ("Sounds/INCENDIO", true, false);
				PrepareWoodsForFire ();
			}
		}
		else 
		{
			fireSound = AudioManager.Main.NewSound ("Sounds/INCENDIO", true, false);
			PrepareWoodsForFire ();
		}
	}

}
