/*
 * Runs the ice-stone hotspot by watching the player's horizontal distance to the current stone.
 * When the player comes near, it locks them and adds black bars; it releases them when they walk
 * back away to the left. Each call to CheckCompletion counts one stone down, points currentStone
 * at the next standing stone and unblocks the player. The call that reaches zero ends the hotspot,
 * plays the Termo celebration and saves the result. LoadGame restores a solved state from
 * PlayerPrefs by showing the fallen stones and disabling this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArticoHotspotController : ActivableHotspot
{
    /// <summary>
    /// Horizontal range, in world units, within which the player is held at the hotspot. Leaving
    /// needs more than this plus 3, which is 9 units.
    /// </summary>
    private float minDistanceFromPlayer = 6;
    private float distanceFromPlayer;
    public Masso1Caduta masso1;
    public Masso2Caduta masso2;
    public Masso3Caduta masso3;
    public Masso4Caduta masso4;
    public GameObject porta;
    public GameObject massoCaduto1;
    public GameObject massoCaduto2;
    public GameObject massoCaduto3;
    public GameObject massoCaduto4;
    /// <summary>
    /// Number of CheckCompletion calls still needed. Starting at 5, the fifth call completes the
    /// hotspot.
    /// </summary>
    public int stoneLeft = 5;
    /// <summary>
    /// Once set, the proximity checks in Update never block the player again.
    /// </summary>
    private bool hotspotCompleted;
    public GameObject currentStone;
    public CardScript card;
    /// <summary>
    /// Makes the "HS_5" Tempus message appear only on the first approach, not on every re-entry.
    /// </summary>
    private bool tempusExit;

    public CardHandler cardHandler;

    void Start()
    {
        // Distance is measured to this object first, and CheckCompletion later moves it to each
        // stone in turn. It is set before LoadGame, which may disable the object.
        currentStone = porta;
        LoadGame();
    }

    void Update()
    {

        if (!objectIsActive)
        {
            // Only the x axis counts, so the vertical position plays no part in entering.
            distanceFromPlayer = currentStone.transform.position.x - MainSceneLevelManager.Brain.currentPlayer.transform.position.x;

            if (Mathf.Abs(distanceFromPlayer) <= minDistanceFromPlayer && !hotspotCompleted)
            {
                if (MainSceneLevelManager.Brain.currentPlayer.IsFlipped)
                {
                    MainSceneLevelManager.Brain.currentPlayer.IsFlipped = false;
                }

                if (!MainSceneLevelManager.Brain.currentPlayer.isBlockedByHotspot)
                {
                    MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot(true);
                }

                // Marking the hotspot active sends later frames to the else branch, so the bars,
                // sound and message run once per entry.
                objectIsActive = true;
                MainSceneLevelManager.Brain.AddBlackBarsToTheScene(Hotspot.artico, true);
                if (!tempusExit)
                {
                    tempusExit = true;
                    TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), "HS_5", true, 8);
                }

                SoundManager.instance.EnterHotspot();
            }
        }
        else
        {
            distanceFromPlayer = currentStone.transform.position.x - MainSceneLevelManager.Brain.currentPlayer.transform.position.x;
            

            // While active, the player is re-blocked on every frame they are in range. This locks
            // them again after CheckCompletion unblocks them if the new currentStone is still
            // within 6 units.
            if (Mathf.Abs(distanceFromPlayer) <= minDistanceFromPlayer && !hotspotCompleted)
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

            else if (Mathf.Abs(distanceFromPlayer) > (minDistanceFromPlayer + 3)
                && MainSceneLevelManager.Brain.currentPlayer.isMoving
                && TWLevelStreamer2D.Instance.moveToLeft)
            {
                // Leaving needs a gap over 9 units, a moving player and the level streamer moving
                // left. The 3-unit margin beyond the entry range keeps the hotspot from toggling
                // at its edge.
                objectIsActive = false;
                MainSceneLevelManager.Brain.RemoveBlackBarsToTheScene(Hotspot.artico, false);
                SoundManager.instance.ExitHotspot();
                TempusHandler.Tempus.sendAway();
            }
        }
    }

    public void CheckCompletion()
    {

        // Trace from 5: the first call leaves 4 and, with masso1 still standing, targets it and
        // starts its Esplosione. Each stone's fall then calls again, leaving 3 for masso1, 2 for
        // masso2 and 1 for masso3, and masso4's call brings it to 0.
        stoneLeft--;

        if (stoneLeft > 0)
        {

            // Stones are checked in the fixed order 1 to 4. Each Masso sets isFallen before
            // calling here, so the stone that just fell is skipped; if all four have fallen,
            // currentStone stays unchanged.
            if (!masso1.isFallen)
            {

                currentStone = masso1.gameObject;
                // Only the first stone is started from here; the others advance through their own
                // Update checks.
                masso1.Esplosione();

            }
            else if (!masso2.isFallen)
            {

                currentStone = masso2.gameObject;

            }
            else if (!masso3.isFallen)
            {

                currentStone = masso3.gameObject;

            }
            else if (!masso4.isFallen)
            {

                currentStone = masso4.gameObject;

            }

            // Unblocking lets the player move on, but Update blocks them again if they are still
            // within range of the new currentStone.
            MainSceneLevelManager.Brain.currentPlayer.BlockByHotspot(false);

        }
        else
        {
            // Setting hotspotCompleted and clearing objectIsActive means Update neither locks the
            // player nor runs the exit branch again.
            hotspotCompleted = true;
            objectIsActive = false;
            MainSceneLevelManager.Brain.RemoveBlackBarsToTheScene(Hotspot.artico, false);
            SoundManager.instance.ExitHotspot();
            StartCoroutine(YeahTermo());
           
        }

    }

    /// <summary>
    /// Picks the Tempus reply for a character that tried the ice. Any other name, including
    /// "Termo", shows nothing.
    /// </summary>
    public void MessagePlayerWithTempus()
    {
        switch (MainSceneLevelManager.Brain.currentPlayer.CharacterName)
        {
            case "Neve":
                TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS5Nix2, false, 8);
                break;
            case "Fulmine":
                TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS5Fulmen1, false, 8);
                break;
            case "Pioggia":
                TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS5Pluvia2, false, 8);
                break;
            case "Nuvola":
                TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS5Nubes1, false, 8);
                break;
            case "Vento":
                TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS5Ventum1, false, 8);
                break;
        }
    }

    IEnumerator YeahTermo()
    {
        // If the button is still held, the player's running action is stopped first and 0.48 s
        // pass before the celebration.
        if (Input.GetButton("Fire1"))
        {
            MainSceneLevelManager.Brain.currentPlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
            yield return new WaitForSeconds(0.48f);
        }

        WeatherSystem.Weather.DestroyTermoPower();

        MainSceneLevelManager.Brain.currentPlayer.isAnimating = true;
        MainSceneLevelManager.Brain.currentPlayer.TriggerAnimator(GameCommonVariables.Termo_yeah);
        TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.HS5Thermo1, false, 8);
        SaveGame();

        // The card animation plays only while its PlayerPrefs key does not yet exist.
        if (!PlayerPrefs.HasKey(GameCommonVariables.CardTermo))
        {
            card.animator.SetTrigger("tap");
        }


        // The message stays up for 8 seconds before Tempus is sent away.
        yield return new WaitForSeconds(8);

        TempusHandler.Tempus.sendAway();

    }

    /// <summary>
    /// Writes the hotspot and its map entry as resolved, then flushes PlayerPrefs at once.
    /// </summary>
    protected override void SaveGame()
    {
        PlayerPrefs.SetInt(GameCommonVariables.HotspotArtico, HotspotState.resolved);
        PlayerPrefs.SetInt(GameCommonVariables.HotspotArticoMappa, HotspotState.resolved);
        PlayerPrefs.Save();
    }

    protected override void LoadGame()
    {

        // A missing key, or any state other than resolved, leaves the puzzle in its starting
        // layout.
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotArtico))
        {
            int result = PlayerPrefs.GetInt(GameCommonVariables.HotspotArtico);

            if (result == HotspotState.resolved)
            {
                massoCaduto1.SetActive(true);
                massoCaduto2.SetActive(true);
                massoCaduto3.SetActive(true);
                massoCaduto4.SetActive(true);
                // Disabling this object stops its Update, so a solved hotspot never locks the
                // player on later loads.
                this.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The body is empty, so the sound callbacks below have no effect.
    /// </summary>
    private void IsNotPlaying()
    {
    }

    public void PlayCadutaGhiaccioSound()
    {
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Termo_hotspot", false, false, (Sound s) => { IsNotPlaying();});
    }

    public void PlayScioglieSound()
    {
        AudioManager.Main.PlayNewSound("Sounds/SPOT/Blocco ghiaccio2_scioglie-01", false, false, (Sound s) => { IsNotPlaying(); });
    }
}
