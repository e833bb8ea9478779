/*
 * At scene start, this script caps the frame rate at 30 and deletes a fixed set of saved
 * PlayerPrefs keys: hotspots, scene slots, cards, card PH entries and several flags. It then plays
 * an intro movie in Italian or English, saves the matching language and loads scene 1. EasyWin
 * writes 1 into the same twelve card keys that ResetKeys deletes.
 */
using UnityEngine;
using System.Collections;
using KetosGames.SceneTransition;


public class VideoController : MonoBehaviour {

    // Use this for initialization

    

    void Start() {
        Application.targetFrameRate = 30;

        // ResetKeys has to run before the SetInt below. It deletes TempusWelcomeMessage, so the
        // reverse order would remove the 0 just written.
        ResetKeys();
        PlayerPrefs.SetInt("TempusWelcomeMessage", 0);
        
        StartCoroutine(PlayStreamingVideo());
     }



    private string movPathITA = "MIVOLIX_app_intro_ITA.mp4";
    private string movPathEN = "MIVOLIX_app_intro_EN.mp4";

    /// <summary>
    /// On handheld platforms Unity pauses while PlayFullScreenMovie plays, so the frame waits and
    /// the scene load below happen after the movie ends or input cancels it.
    /// </summary>
    private IEnumerator PlayStreamingVideo() {
        // Any system language other than Italian gets the English movie and the English "Lingua"
        // value.
        if (Application.systemLanguage == SystemLanguage.Italian) {
            PlayerPrefs.SetString("Lingua", GameCommonVariables.LanguageITA);
            Handheld.PlayFullScreenMovie(movPathITA, Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        else {
            PlayerPrefs.SetString("Lingua", GameCommonVariables.LanguageENG);
            Handheld.PlayFullScreenMovie(movPathEN, Color.black, FullScreenMovieControlMode.CancelOnInput);
        }

        // Waits two end-of-frame points before changing scene.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        
        // Loads scene index 1 through SceneLoader.
        SceneLoader.LoadScene(1);
    }

    /// <summary>
    /// Whether or not a key is guarded by HasKey, every key listed here is absent from PlayerPrefs
    /// when the method returns.
    /// </summary>
    private void ResetKeys()
    {
        if(PlayerPrefs.HasKey(GameCommonVariables.HotspotBosco))
            PlayerPrefs.DeleteKey(GameCommonVariables.HotspotBosco);
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotRovi))
            PlayerPrefs.DeleteKey(GameCommonVariables.HotspotRovi);
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotDeserto))
            PlayerPrefs.DeleteKey(GameCommonVariables.HotspotDeserto);
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotFaro))
            PlayerPrefs.DeleteKey(GameCommonVariables.HotspotFaro);
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotArtico))
            PlayerPrefs.DeleteKey(GameCommonVariables.HotspotArtico);
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotBurrone))
            PlayerPrefs.DeleteKey(GameCommonVariables.HotspotBurrone);
        if (PlayerPrefs.HasKey("TempusWelcomeMessage"))
            PlayerPrefs.DeleteKey("TempusWelcomeMessage");
        if (PlayerPrefs.HasKey("PinguinoSpeciale"))
            PlayerPrefs.DeleteKey("PinguinoSpeciale");
        
        PlayerPrefs.DeleteKey(GameCommonVariables.MainScene);
        PlayerPrefs.DeleteKey(GameCommonVariables.LeftScene);
        PlayerPrefs.DeleteKey(GameCommonVariables.RightScene);
        PlayerPrefs.DeleteKey(GameCommonVariables.NearLeft);
        PlayerPrefs.DeleteKey(GameCommonVariables.NearRight);
        PlayerPrefs.DeleteKey(GameCommonVariables.CenterSpawn);

        // These six card keys and the six PH keys below are the same twelve that EasyWin sets to
        // 1.
        PlayerPrefs.DeleteKey(GameCommonVariables.CardFulmine);
        PlayerPrefs.DeleteKey(GameCommonVariables.CardNeve);
        PlayerPrefs.DeleteKey(GameCommonVariables.CardNuvola);
        PlayerPrefs.DeleteKey(GameCommonVariables.CardPioggia);
        PlayerPrefs.DeleteKey(GameCommonVariables.CardTermo);
        PlayerPrefs.DeleteKey(GameCommonVariables.CardVento);

        PlayerPrefs.DeleteKey(GameCommonVariables.CardPHfulmine);
        PlayerPrefs.DeleteKey(GameCommonVariables.CardPHneve);
        PlayerPrefs.DeleteKey(GameCommonVariables.CardPHnuvola);
        PlayerPrefs.DeleteKey(GameCommonVariables.CardPHpioggia);
        PlayerPrefs.DeleteKey(GameCommonVariables.CardPHtermo);
        PlayerPrefs.DeleteKey(GameCommonVariables.CardPHvento);

        // Clears the saved transition mode and the "Grotta" flag as well.
        PlayerPrefs.DeleteKey("TransitionMode");
        PlayerPrefs.DeleteKey("Grotta");
    }

    /// <summary>
    /// Marks every card and card PH key as 1, the reverse of the card part of ResetKeys.
    /// </summary>
    private void EasyWin()
    {
        PlayerPrefs.SetInt(GameCommonVariables.CardNeve, 1);
        PlayerPrefs.SetInt(GameCommonVariables.CardNuvola, 1);
        PlayerPrefs.SetInt(GameCommonVariables.CardPioggia, 1);
        PlayerPrefs.SetInt(GameCommonVariables.CardTermo, 1);
        PlayerPrefs.SetInt(GameCommonVariables.CardVento, 1);
        PlayerPrefs.SetInt(GameCommonVariables.CardFulmine, 1);

        PlayerPrefs.SetInt(GameCommonVariables.CardPHfulmine, 1);
        PlayerPrefs.SetInt(GameCommonVariables.CardPHneve, 1);
        PlayerPrefs.SetInt(GameCommonVariables.CardPHnuvola, 1);
        PlayerPrefs.SetInt(GameCommonVariables.CardPHpioggia, 1);
        PlayerPrefs.SetInt(GameCommonVariables.CardPHtermo, 1);
        PlayerPrefs.SetInt(GameCommonVariables.CardPHvento, 1);
    }




}
