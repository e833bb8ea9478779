/*
 * Triggers a hotspot when the current player comes within 6 units along x of alberoSecco, and ends
 * it once palladiNeve has fallen. On the first in-range frame Update unflips and blocks the
 * player, sets objectIsActive, adds black bars, plays the hotspot sound and activates palladiNeve;
 * later frames only keep the player blocked. CheckCompletion saves the resolved state and starts
 * HotspotEnd, which swaps alberoSecco for alberoSecco2 and shows postHotspot. LoadGame at Start
 * applies that end state at once when the save says resolved.
 */
using UnityEngine;
using System.Collections;

public class GrottaHotspotController : ActivableHotspot {

    /// <summary>
    /// Signed x offset from the player to alberoSecco; only its absolute value is compared, so the
    /// player may be on either side.
    /// </summary>
    private float distanceFromPlayer;
    /// <summary>
    /// Trigger radius on x: with alberoSecco at x=10, a player at 4.5 gives 5.5 and triggers, one
    /// at 3 gives 7 and does not.
    /// </summary>
    private float minDistanceFromPlayer = 6f;
    /// <summary>
    /// Set at the start of HotspotEnd; once true, both Update branches do nothing.
    /// </summary>
    private bool hotspotCompleted = false;
    public GameObject alberoSecco;
    public PallaDiNeveController palladiNeve;
    public GameObject alberoSecco2;
    public CardScript card;

    /// <summary>
    /// Makes the HS_6 Tempus line play only on the first activation, even if deactivateObject lets
    /// the hotspot activate again.
    /// </summary>
    private bool tempusExit = false;

    // Use this for initialization
    void Start () {
        LoadGame();
	}
	
	// Update is called once per frame
	void Update () {
	    if(!objectIsActive && !hotspotCompleted)
        {
            distanceFromPlayer = alberoSecco.transform.position.x - MainSceneLevelManager.Brain.currentPlayer.transform.position.x;
            if(Mathf.Abs(distanceFromPlayer) <= minDistanceFromPlayer && !hotspotCompleted)
            {
                if (MainSceneLevelManager.Brain.currentPlayer.IsFlipped)
                {
                    MainSceneLevelManager.Brain.currentPlayer.IsFlipped = false;
                }

                if (!MainSceneLevelManager.Brain.currentPlayer.isBlockedByHotspot)
                {
                    MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot(true);
                }
                // From the next frame Update takes the else branch, so the bars, sound and
                // palladiNeve activation are not repeated every frame.
                objectIsActive = true;
                MainSceneLevelManager.Brain.AddBlackBarsToTheScene(Hotspot.grotta, true);
                if (!tempusExit)
                {
                    tempusExit = true;
                    TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), "HS_6", true, 8.0f); 
                }
                SoundManager.instance.EnterHotspot();
                palladiNeve.activated = true;
                palladiNeve.animator.SetBool("active", true);
            }
                    
        } else if(!hotspotCompleted)
        {
            // While active and not completed, the unflip and block are applied again on every
            // in-range frame; out of range nothing is done.
            distanceFromPlayer = alberoSecco.transform.position.x - MainSceneLevelManager.Brain.currentPlayer.transform.position.x;
            if (Mathf.Abs(distanceFromPlayer) <= minDistanceFromPlayer && !hotspotCompleted)
            {
                if (MainSceneLevelManager.Brain.currentPlayer.IsFlipped) {
                    MainSceneLevelManager.Brain.currentPlayer.IsFlipped = false;
                }

                if (!MainSceneLevelManager.Brain.currentPlayer.isBlockedByHotspot)
                {
                    MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot(true);
                }
            }
        }
    }

    /// <summary>
    /// Clearing objectIsActive sends Update back to the first branch, so the next in-range frame
    /// replays the bars, sound and palladiNeve activation.
    /// </summary>
    public void deactivateObject()
    {
        this.objectIsActive = false;
    }

    /// <summary>
    /// Acts only once palladiNeve.isFallen is true; the state is saved before HotspotEnd starts.
    /// </summary>
    public void CheckCompletion()
    {
        if (palladiNeve.isFallen)
        {
            this.SaveGame();
            this.StartCoroutine(HotspotEnd());
        }
    }

    /// <summary>
    /// Picks the Tempus dictionary key from the current character's name; any other name shows no
    /// message.
    /// </summary>
    public void MessagePlayerWithTempus()
    {
        switch (MainSceneLevelManager.Brain.currentPlayer.CharacterName)
        {
            case "Termo":
                TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS6Thermo2, false, 8.0f);
            break;
            case "Fulmine":
                TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS6Fulmen2, false, 8.0f);
            break;
            case "Pioggia":
                TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS6Pluvia1, false, 8.0f);
            break;
            case "Nuvola":
                TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS6Nubes2, false, 8.0f);
            break;
            case "Vento":
                TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS6Ventum2, false, 8.0f);
            break;
        }       
    }

    /// <summary>
    /// hotspotCompleted is set first so Update stops at once; the scene changes wait 2 seconds
    /// after the Tempus line starts.
    /// </summary>
    IEnumerator HotspotEnd()
    {
        this.hotspotCompleted = true;

        if (Input.GetButton("Fire1"))
            MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);

            TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS6Nix1, false, 8.0f);
            TempusHandler.Tempus.sendAwayWithDelay(8.0f);

        yield return new WaitForSeconds(2.0f);

        MainSceneLevelManager.Brain.currentPlayer.TriggerAnimator(GameCommonVariables.Neve_yeah);

        MainSceneLevelManager.Brain.RemoveBlackBarsToTheScene(Hotspot.grotta, false);

        SoundManager.instance.ExitHotspot();

        alberoSecco.SetActive(false);
        if (PlayerPrefs.HasKey(GameCommonVariables.CardNeve))
        {
            Debug.Log("Salvato");
        }
        alberoSecco2.SetActive(true);
        this.postHotspot.SetActive(true);

        // The card's tap trigger fires only if CardNeve has not been stored yet.
        if (!PlayerPrefs.HasKey(GameCommonVariables.CardNeve))
            this.card.animator.SetTrigger("tap");
    }

    protected override void SaveGame()
    {
        // Both keys are set to resolved, but LoadGame reads only HotspotBurrone.
        PlayerPrefs.SetInt(GameCommonVariables.HotspotBurrone, HotspotState.resolved);
        PlayerPrefs.SetInt(GameCommonVariables.HotspotBurroneMappa, HotspotState.resolved);
        PlayerPrefs.Save();
    }

    protected override void LoadGame()
    {
        // With no key, or a state other than resolved, the scene stays as placed.
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotBurrone))
        {
            int status = PlayerPrefs.GetInt(GameCommonVariables.HotspotBurrone);
            if (status == HotspotState.resolved)
            {
                this.palladiNeve.gameObject.SetActive(false);
                alberoSecco2.SetActive(true);
                this.postHotspot.SetActive(true);
                alberoSecco.SetActive(false);
                // Disabling this object stops its Update, so the hotspot cannot trigger again.
                this.gameObject.SetActive(false);
            }
        }
    }
}
