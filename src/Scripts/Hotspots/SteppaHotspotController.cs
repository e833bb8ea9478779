/*
 * Runs the steppe bramble hotspot. It engages the player who walks near the current bramble,
 * releases them when they walk far away, and finishes once roviRimasti reaches zero. Update
 * measures the horizontal gap to currentRovo. Within 5 units it blocks and unflips the player,
 * adds black bars and notifies SoundManager; beyond 8 units, while the player moves and the level
 * streamer reports moveToLeft, it undoes this. RoviController reads RoviRimasti, decrements
 * roviRimasti and calls CheckCompletion, which moves currentRovo on or completes and saves the
 * hotspot. On start, LoadGame turns a saved resolved state into revealed spots and a disabled
 * hotspot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SteppaHotspotController : ActivableHotspot
{
    /// <summary>
    /// Horizontal radius, in world units, for engaging the player; releasing them needs 3 more
    /// units.
    /// </summary>
    private float minDistanceFromPlayer = 5f;
    private float distanceFromPlayer;

    public List<GameObject> rovi;
    /// <summary>
    /// Brambles still standing, starting from the inspector value; each RoviController decrements
    /// it when burned, and CheckCompletion finishes the hotspot once it is 0 or less.
    /// </summary>
    public int roviRimasti = 5;

    public GameObject[] spotToReveal;

    bool hotspotCompleted = false;

    GameObject currentRovo;
    public CardScript card;
    /// <summary>
    /// Makes the HS_2 Tempus line play only on the first engagement.
    /// </summary>
    bool tempusExit = false;
	// Use this for initialization

	void Start ()
    {
        // LoadGame may switch this object off. rovi must hold at least one entry, because its
        // first element becomes the initial target.
        LoadGame();
        currentRovo = rovi[0];
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!objectIsActive)
        {
            // Signed x gap, of which only the absolute value is used. Example: a bramble at x 10
            // and the player at 14 give -4, which is within 5, so the hotspot engages.
            distanceFromPlayer = currentRovo.transform.position.x - MainSceneLevelManager.Brain.currentPlayer.transform.position.x;

            if ((Mathf.Abs(distanceFromPlayer) <= minDistanceFromPlayer) && hotspotCompleted == false)
            {
                
                if (MainSceneLevelManager.Brain.currentPlayer.IsFlipped){
                    MainSceneLevelManager.Brain.currentPlayer.IsFlipped = false;
                }

                if (!MainSceneLevelManager.Brain.currentPlayer.isBlockedByHotspot){
                    MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot(true);
                }

                objectIsActive = true;

                MainSceneLevelManager.Brain.AddBlackBarsToTheScene(Hotspot.rovi, true);

                if (!tempusExit){
                    tempusExit = true;
                    TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), "HS_2", true, 8.0f);
                }

                SoundManager.instance.EnterHotspot();
            }
        }
        else
        {
            // While the hotspot is active, the player is kept blocked and unflipped for as long as
            // they stay within 5 units.
            distanceFromPlayer = currentRovo.transform.position.x - MainSceneLevelManager.Brain.currentPlayer.transform.position.x;

            if ((Mathf.Abs(distanceFromPlayer) <= minDistanceFromPlayer) && hotspotCompleted == false)
            {
                
                if (MainSceneLevelManager.Brain.currentPlayer.IsFlipped){
                    MainSceneLevelManager.Brain.currentPlayer.IsFlipped = false;
                }

                if (!MainSceneLevelManager.Brain.currentPlayer.isBlockedByHotspot){
                    MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot(true);
                }

            }            
            else if ((Mathf.Abs(distanceFromPlayer) > minDistanceFromPlayer + 3f) && MainSceneLevelManager.Brain.currentPlayer.isMoving
                && TWLevelStreamer2D.Instance.moveToLeft)
            {
                // Leaving needs a gap over 8 units (5 + 3), so between 5 and 8 nothing changes.
                // Example: with the bramble at x 10, a player at x 19 is released only while
                // moving with moveToLeft set.
                objectIsActive = false;

                MainSceneLevelManager.Brain.RemoveBlackBarsToTheScene(Hotspot.rovi, false);

                SoundManager.instance.ExitHotspot();

                TempusHandler.Tempus.sendAway();
            }
        }


    }

    /// <summary>
    /// Picks the next target among the active brambles. The first active one seeds toViz, and any
    /// active one with an equal or smaller x replaces it, so the leftmost wins and a tie goes to
    /// the later list entry. The seed always compares equal to itself, so isTheLast turns false
    /// whenever any bramble is still active.
    /// </summary>
    public void CheckCompletion()
    {
        bool isTheLast = true;
        bool firstFound = false;
        GameObject toViz = null;

        // While the count is positive the method returns early; the completion steps below run
        // only once it is 0 or less.
        if (roviRimasti > 0) {

            foreach (GameObject r in rovi)
            {
                if (r.activeSelf)
                {
                    if (!firstFound)
                    {
                        toViz = r;
                        firstFound = true;
                    }
                    if (r.transform.position.x <= toViz.transform.position.x)
                    {
                        toViz = r;
                        isTheLast = false;
                    }
                }
            }

            // When no active bramble is found, currentRovo and the player's block stay unchanged.
            if (!isTheLast)
            {
                currentRovo = toViz;
                MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot(false);
            }
            return;
        }

        hotspotCompleted = true;

        objectIsActive = false;

        MainSceneLevelManager.Brain.RemoveBlackBarsToTheScene(Hotspot.rovi, false);

        SoundManager.instance.ExitHotspot();

        for (int i = 0; i < spotToReveal.Length; i++)
        {
            // The spot scripts in this document only accept taps on colliders tagged "Spot".
            spotToReveal[i].tag = "Spot";
        }
        MainSceneLevelManager.Brain.currentPlayer.animator.ResetTrigger(GameCommonVariables.Fulmine_action);
        MainSceneLevelManager.Brain.currentPlayer.TriggerAnimator(GameCommonVariables.Fulmine_yeah);
        TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS2Fulmen1, false, 8.0f);

        // The card animates only while the CardFulmine key is absent.
        if (!PlayerPrefs.HasKey(GameCommonVariables.CardFulmine)) {
            card.animator.SetTrigger("tap");
        }

        // Stores the HotspotRovi resolved state that CorrentiAscensionali waits for before taking
        // taps.
        SaveGame();

        // Tempus is sent away 3 s after completion.
        StartCoroutine(sendAway());
    }

    protected override void SaveGame()
    {
        // Writes both the scene key and the map key as resolved and saves at once.
        PlayerPrefs.SetInt(GameCommonVariables.HotspotRovi, HotspotState.resolved);
        PlayerPrefs.SetInt(GameCommonVariables.HotspotRoviMappa, HotspotState.resolved);
        PlayerPrefs.Save();
    }

    protected override void LoadGame()
    {
        // A missing key leaves the hotspot active and every spot untouched.
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotRovi))
        {
            int value = PlayerPrefs.GetInt(GameCommonVariables.HotspotRovi);

            if (value == HotspotState.resolved)
            {
                for (int i = 0; i < spotToReveal.Length; i++)
                {
                    spotToReveal[i].tag = "Spot";
                }

                gameObject.SetActive(false);
            }
        }
    }

    public int RoviRimasti
    {
        get
        {
            return roviRimasti;
        }
    }

	public void MessagePlayerWithTempus()
	{
		// Fulmine and any other name have no case, so they get no line here.
		switch (MainSceneLevelManager.Brain.currentPlayer.CharacterName) {
		case "Termo":
				TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS2Thermo1, false, 8.0f);
			break;
		case "Neve":
				TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS2Nix2, false, 8.0f);
			break;
		case "Pioggia":
				TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS2Pluvia2, false, 8.0f);
			break;
		case "Nuvola":
				TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS2Nubes1, false, 8.0f);
			break;
		case "Vento":
				TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS2Ventum2, false, 8.0f);
			break;
		}
	}

    IEnumerator sendAway()
    {
        yield return new WaitForSeconds(3f);
        TempusHandler.Tempus.sendAway();
    }
}
