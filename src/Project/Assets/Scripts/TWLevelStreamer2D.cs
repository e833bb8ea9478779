/*
 * Keeps a horizontal strip of level instances in the scene, tracked by name in currentLevels, and
 * streams neighbours in and out as the player moves. The next level for each side is loaded ahead
 * as a prefab into LeftScene or RightScene. AddRightLevel and AddLeftLevel place that prefab
 * against the world's current edge. RemoveOldLevel drops a level and may start a preload of the
 * next pair. UpdateWorldStartX recomputes worldStartX and farPointX from the floor colliders of
 * the listed instances after every change, and the add coroutines rely on those bounds being
 * current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TWLevelStreamer2D : MonoBehaviour
{
    public GameObject[] nextLevels;
    /// <summary>
    /// Names of the level instances in the scene. UpdateWorldStartX looks each one up with
    /// GameObject.Find, so every entry must equal its instance's name.
    /// </summary>
    public List<string> currentLevels;

    /// <summary>
    /// Left edge of the leftmost level and right edge of the rightmost one. UpdateWorldStartX uses
    /// 0 to mean "not set yet".
    /// </summary>
    private float worldStartX = 0;
    private float farPointX = 0;

    /// <summary>
    /// Read by UsefulFunction.GetNewWorldEndByLevel to decide which way the world end moves when a
    /// level is unloaded.
    /// </summary>
    public bool moveToLeft;

    /// <summary>
    /// These hold prefab assets, not scene instances, waiting to be placed next on each side. The
    /// preload coroutines set them to null while loading, and the add coroutines wait until they
    /// are filled.
    /// </summary>
    public GameObject LeftScene;
    public GameObject RightScene;

    public static TWLevelStreamer2D Instance { get; private set; }

    /// <summary>
    /// Set by PreloadRightScene to the removed level's path and to the path of the new far end.
    /// </summary>
    private string rightPath;
    private string leftPath;

    public GameObject loadingImage;

    public GameObject buttonChanger;
    public GameObject occhioDiBue;

    public TutorialScript tutorial;

    /// <summary>
    /// True when Start finds none of the three saved scene keys. LoadWord also sets it on that same
    /// fresh-start branch.
    /// </summary>
    bool fromButton;

    public bool FromButton
    {
        get
        {
            return fromButton;
        }
    }

    private void Awake()
    {
        // The first instance becomes the singleton. A later duplicate destroys its own GameObject,
        // but the rest of this Awake still runs for it.
        if (Instance == null)
            Instance = this;
        else if (Instance != this)
            Destroy(gameObject);

        buttonChanger.SetActive(true);
        occhioDiBue.SetActive(true);
    }

    // Use this for initialization
    private void Start()
    {
        // No saved MainScene, LeftScene or RightScene key means a fresh entry rather than a
        // restored layout, and only then is a progress message shown.
        fromButton = !PlayerPrefs.HasKey(GameCommonVariables.MainScene) && !PlayerPrefs.HasKey(GameCommonVariables.LeftScene) && !PlayerPrefs.HasKey(GameCommonVariables.RightScene);
        // Tutorial value 1 turns the tutorial off and may show a message. Value 0 or a missing key
        // launches the tutorial. Any other value does neither.
        if (PlayerPrefs.HasKey("Tutorial"))
        {
            int value = PlayerPrefs.GetInt("Tutorial");
            if (value == 1)
            {
                MainSceneLevelManager.Brain.tutorialOn = false;

                // With one missing card the singular text is used, with more the plural. The text
                // is Italian when the Lingua preference equals LanguageITA and English otherwise.
                if (MainSceneLevelManager.Brain.MissingCards > 0 && fromButton)
                {
                    string txt = string.Empty;
                    if (MainSceneLevelManager.Brain.MissingCards == 1)
                    {
                        if (PlayerPrefs.GetString("Lingua") == GameCommonVariables.LanguageITA)
                            txt = "Forza con l’allenamento! C'è ancora " + MainSceneLevelManager.Brain.MissingCards + " MeteoCard da scoprire.";
                        else
                            txt = "Keep up with the training! There’s still " + MainSceneLevelManager.Brain.MissingCards + " MeteoCard to find.";
                    }

                    else if (MainSceneLevelManager.Brain.MissingCards > 1)
                    {
                        if (PlayerPrefs.GetString("Lingua") == GameCommonVariables.LanguageITA)
                            txt = "Forza con l’allenamento! Ci sono ancora " + MainSceneLevelManager.Brain.MissingCards + " MeteoCard da scoprire.";
                        else
                            txt = "Keep up with the training! There are still " + MainSceneLevelManager.Brain.MissingCards + " MeteoCards to find.";
                    }

                    TempusHandler.Tempus.callWithMessage(txt, true, 8);
                }
                else if (MainSceneLevelManager.Brain.MissingCards == 0 && fromButton)
                {
                    // When no cards are missing, the text comes from the "tuttecard" dictionary
                    // entry in the saved language.
                    TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), "tuttecard", true, 8);
                }
            }
            else if (value == 0)
            {
                tutorial.LaunchTutorial();
            }
        }
        else
        {
            tutorial.LaunchTutorial();
        }

        // Sound is enabled here as well as at the end of LoadWord.
        SoundManager.instance.isEnabled = true;
    }

    /// <summary>Brings the world from the trash to the screen</summary>
    private IEnumerator LoadWord()
    {
        // Fresh start: Bosco is instanced at x 0 and Grotta one slot to the left at -223. Steppa
        // is only loaded as the right-hand prefab and is not instanced.
        if (!PlayerPrefs.HasKey(GameCommonVariables.MainScene) && !PlayerPrefs.HasKey(GameCommonVariables.LeftScene) && !PlayerPrefs.HasKey(GameCommonVariables.RightScene))
        {
            ResourceRequest asyncRequest = Resources.LoadAsync(GameCommonVariables.BoscoPath);
            // Each yield on a ResourceRequest resumes once the asset has finished loading.
            yield return asyncRequest;

            GameObject startingLevel = Instantiate(asyncRequest.asset as GameObject, new Vector3(0, 11.73539f, 0), Quaternion.Euler(0f, 0f, 0f)) as GameObject;
            startingLevel.name = "Bosco";
            currentLevels.Add(startingLevel.name);

            asyncRequest = Resources.LoadAsync(GameCommonVariables.GrottaPath);
            yield return asyncRequest;
            LeftScene = asyncRequest.asset as GameObject;

            GameObject grottaLevel = Instantiate(LeftScene, new Vector3(-223f, 11.73539f, 0), Quaternion.Euler(0f, 0f, 0f)) as GameObject;
            grottaLevel.name = "Grotta";
            currentLevels.Add(grottaLevel.name);

            asyncRequest = Resources.LoadAsync(GameCommonVariables.SteppaPath);
            yield return asyncRequest;
            RightScene = asyncRequest.asset as GameObject;

            fromButton = true;
        }
        else
        {
            // Restore: the saved main scene is rebuilt at x 0 from the World/ folder. Then the
            // first of NearLeft, NearRight and CenterSpawn that exists decides which neighbour is
            // instanced: left at -223, right at +223, or none. The other sides are only loaded as
            // prefabs. If none of the three keys exists, LeftScene and RightScene are left as they
            // were.
            ResourceRequest asyncRequest = Resources.LoadAsync("World/" + PlayerPrefs.GetString(GameCommonVariables.MainScene));
            yield return asyncRequest;

            GameObject startingLevel = Instantiate(asyncRequest.asset as GameObject, new Vector3(0, 11.73539f, 0), Quaternion.Euler(0f, 0f, 0f)) as GameObject;
            startingLevel.name = PlayerPrefs.GetString(GameCommonVariables.MainScene);
            currentLevels.Add(startingLevel.name);

            if (PlayerPrefs.HasKey(GameCommonVariables.NearLeft))
            {
                asyncRequest = Resources.LoadAsync("World/" + PlayerPrefs.GetString(GameCommonVariables.LeftScene));
                yield return asyncRequest;

                LeftScene = asyncRequest.asset as GameObject;

                GameObject leftLevel = Instantiate(LeftScene, new Vector3(-223f, 11.73539f, 0), Quaternion.Euler(0f, 0f, 0f)) as GameObject;
                leftLevel.name = PlayerPrefs.GetString(GameCommonVariables.LeftScene);
                currentLevels.Add(leftLevel.name);

                asyncRequest = Resources.LoadAsync("World/" + PlayerPrefs.GetString(GameCommonVariables.RightScene));
                yield return asyncRequest;

                RightScene = asyncRequest.asset as GameObject;

                // The spawn-side key is deleted so it does not apply to a later load.
                PlayerPrefs.DeleteKey(GameCommonVariables.NearLeft);
            }
            else if (PlayerPrefs.HasKey(GameCommonVariables.NearRight))
            {
                asyncRequest = Resources.LoadAsync("World/" + PlayerPrefs.GetString(GameCommonVariables.RightScene));
                yield return asyncRequest;

                RightScene = asyncRequest.asset as GameObject;

                GameObject rightLevel = Instantiate(RightScene, new Vector3(223f, 11.73539f, 0), Quaternion.Euler(0f, 0f, 0f)) as GameObject;
                rightLevel.name = PlayerPrefs.GetString(GameCommonVariables.RightScene);
                currentLevels.Add(rightLevel.name);

                asyncRequest = Resources.LoadAsync("World/" + PlayerPrefs.GetString(GameCommonVariables.LeftScene));
                yield return asyncRequest;

                LeftScene = asyncRequest.asset as GameObject;

                PlayerPrefs.DeleteKey(GameCommonVariables.NearRight);
            }
            else if (PlayerPrefs.HasKey(GameCommonVariables.CenterSpawn))
            {
                asyncRequest = Resources.LoadAsync("World/" + PlayerPrefs.GetString(GameCommonVariables.RightScene));
                yield return asyncRequest;

                RightScene = asyncRequest.asset as GameObject;

                asyncRequest = Resources.LoadAsync("World/" + PlayerPrefs.GetString(GameCommonVariables.LeftScene));
                yield return asyncRequest;

                LeftScene = asyncRequest.asset as GameObject;

                PlayerPrefs.DeleteKey(GameCommonVariables.CenterSpawn);
            }

            // Deleting these keys makes the next Start count as a fresh entry.
            PlayerPrefs.DeleteKey(GameCommonVariables.MainScene);
            PlayerPrefs.DeleteKey(GameCommonVariables.LeftScene);
            PlayerPrefs.DeleteKey(GameCommonVariables.RightScene);
        }

        // The UI is shown only after every load has finished. The bounds are recomputed last, once
        // the instances exist and can be found by name.
        loadingImage.SetActive(false);
        buttonChanger.SetActive(true);
        occhioDiBue.SetActive(true);

        SoundManager.instance.isEnabled = true;

        //Update world limits after all goes ok
        UpdateWorldStartX();
    }

    /// <summary>Prepares in memory the right level</summary>
    private IEnumerator PreloadRightScene(string name)
    {
        if (DebugConstants.Debug.debugUtility)
        {
            Debug.Log("***** DEVO SCARICARE " + name);
        }
        // Both slots are cleared first, so an add coroutine that starts now waits for the new
        // prefabs instead of placing an old one.
        LeftScene = null;
        RightScene = null;

        // Moving right, the removed level becomes the left prefab so it can come back, and the
        // right prefab becomes the level two steps further along the ring. The direction comes
        // from the moveToLeft field, not from RemoveOldLevel's flag.
        leftPath = UsefulFunction.GetWorldPathFromName(name);
        rightPath = UsefulFunction.GetNewWorldEndByLevel(name);

        ResourceRequest asyncRequest = Resources.LoadAsync(leftPath);
        yield return asyncRequest;
        LeftScene = asyncRequest.asset as GameObject;

        // When the name has no '/', IndexOf returns -1, so the whole name is kept.
        name = name.Substring(name.IndexOf("/") + 1);

        asyncRequest = Resources.LoadAsync(rightPath);
        yield return asyncRequest;
        RightScene = asyncRequest.asset as GameObject;

        // After a two-second pause, assets that nothing references any more, such as prefabs that
        // were just replaced in the slots, can be unloaded.
        yield return new WaitForSeconds(2);

        Resources.UnloadUnusedAssets();

        if (DebugConstants.Debug.debugUtility)
        {
            Debug.Log("***** LEFTSCENE = " + LeftScene.name);
            Debug.Log("***** RIGHTSCENE = " + RightScene.name);
        }
    }

    /// <summary>Prepares in memory the left level</summary>
    private IEnumerator PreloadLeftScene(string name)
    {
        if (DebugConstants.Debug.debugUtility)
        {
            Debug.Log("***** DEVO SCARICARE " + name);
        }

        LeftScene = null;
        RightScene = null;

        // Mirror of PreloadRightScene: the removed level becomes the right prefab and the new end
        // becomes the left one. These locals hide the rightPath and leftPath fields.
        string rightPath = UsefulFunction.GetWorldPathFromName(name);
        string leftPath = UsefulFunction.GetNewWorldEndByLevel(name);

        ResourceRequest asyncRequest = Resources.LoadAsync(rightPath);
        yield return asyncRequest;
        RightScene = asyncRequest.asset as GameObject;

        name = name.Substring(name.IndexOf("/") + 1);

        asyncRequest = Resources.LoadAsync(leftPath);
        yield return asyncRequest;
        LeftScene = asyncRequest.asset as GameObject;

        yield return new WaitForSeconds(2);

        Resources.UnloadUnusedAssets();

        if (DebugConstants.Debug.debugUtility)
        {
            Debug.Log("***** LEFTSCENE = " + LeftScene.name);
            Debug.Log("***** RIGHTSCENE = " + RightScene.name);
        }
    }

    /// <summary>Adds a new level to the world, to the right</summary>
    public void AddRightLevel(string levelName)
    {
        // A name that is already listed means the level is already in the world, so nothing is
        // added.
        foreach (string level in currentLevels)
        {
            if (level == levelName)
            {
                return;
            }
        }

        // The name is listed before the coroutine runs, so a repeat call returns early even while
        // loading. UpdateWorldStartX skips the name until the instance exists, because
        // GameObject.Find returns null until then.
        currentLevels.Add(levelName);
        StartCoroutine(AddRightLevel_CR(levelName));
    }

    /// <summary>Puts the level in the world</summary>
    private IEnumerator AddRightLevel_CR(string levelName)
    {
        // Refreshes farPointX before the level is placed.
        UpdateWorldStartX();

        // Waits one frame at a time until a preload fills RightScene.
        while (RightScene == null)
        {
            yield return null;
        }

        // If the preloaded prefab is not the requested level, the level is loaded by name instead.
        // A name GetWorldPathFromName does not know gives an empty path.
        if (levelName != RightScene.name)
        {
            ResourceRequest asyncRequest = Resources.LoadAsync(UsefulFunction.GetWorldPathFromName(levelName));
            yield return asyncRequest;

            RightScene = asyncRequest.asset as GameObject;
        }

        // The instance is spawned first and moved once its width has been measured.
        GameObject level = Instantiate(RightScene) as GameObject;
        level.name = RightScene.name;

        //Get the level width
        float levelWidth = level.transform.FindChild("floor").GetComponent<BoxCollider2D>().size.x;
        float levelScale = level.transform.FindChild("floor").localScale.x;

        // The new level's left edge lands on farPointX. For example, with farPointX at 111.5 and a
        // floor 223 wide at scale 1, the centre is 111.5 + 111.5 = 223. Width is the floor
        // collider's size times the floor's own local x scale only.
        float levelCenter = farPointX + (levelWidth * levelScale) * 0.5f;

        if (DebugConstants.Debug.debugUtility)
        {
            Debug.Log("***** DEVO AGGIUNGERE " + levelName);
            Debug.Log("***** RIGHTSCENE = " + RightScene.name);
            Debug.Log("** TWLevelStreamer2d ** Centro del nuovo livello = " + levelCenter);
        }

        //Move into the new position
        level.transform.position = new Vector3(levelCenter, 11.73539f, 0);

        //Update the start of the world
        UpdateWorldStartX();
    }

    /// <summary>Adds a new level to the world, to the left</summary>
    public void AddLeftLevel(string levelName)
    {
        foreach (string level in currentLevels)
        {
            if (level == levelName)
            {
                return;
            }
        }

        currentLevels.Add(levelName);
        StartCoroutine(AddLeftLevel_CR(levelName));
    }

    /// <summary>Puts the level in the world</summary>
    private IEnumerator AddLeftLevel_CR(string levelName)
    {
        UpdateWorldStartX();

        // Waits one frame at a time until a preload fills LeftScene.
        while (LeftScene == null)
        {
            yield return null;
        }

        // If the preloaded prefab is not the requested level, the level is loaded by name instead.
        if (levelName != LeftScene.name)
        {
            ResourceRequest asyncRequest = Resources.LoadAsync(UsefulFunction.GetWorldPathFromName(levelName));
            yield return asyncRequest;

            LeftScene = asyncRequest.asset as GameObject;
        }

        GameObject level = Instantiate(LeftScene) as GameObject;
        level.name = LeftScene.name;

        //Get the level width
        float levelWidth = level.transform.FindChild("floor").GetComponent<BoxCollider2D>().size.x;
        float levelScale = level.transform.FindChild("floor").localScale.x;

        // The new level's right edge lands on worldStartX. For example, with worldStartX at -334.5
        // and a floor 223 wide at scale 1, the centre is -334.5 - 111.5 = -446.
        float levelCenter = worldStartX - (levelWidth * levelScale) * 0.5f;

        if (DebugConstants.Debug.debugUtility)
        {
            Debug.Log("***** DEVO AGGIUNGERE " + levelName);
            Debug.Log("***** LEFTSCENE = " + LeftScene.name);
            Debug.Log("** TWLevelStreamer2d ** Centro del nuovo livello = " + levelCenter);
        }

        //Move into the new position
        level.transform.position = new Vector3(levelCenter, 11.73539f, 0);

        //Update the end of the world
        UpdateWorldStartX();
    }

    /// <summary>Removes a level from the world</summary>
    public void RemoveOldLevel(string levelToRemove, bool isMovingLeft)
    {
        // Only the first entry with a matching name is handled.
        foreach (string level in currentLevels)
        {
            if (level == levelToRemove)
            {
                // The name is removed before the bounds are recomputed, so the level is already
                // left out even though Destroy only takes effect at the end of the frame.
                int index = currentLevels.IndexOf(level);
                //Remove from the world
                currentLevels.RemoveAt(index);

                //Setta il profilo indietro
                if (LeftScene != null && RightScene != null && LeftScene.name != levelToRemove && RightScene.name != levelToRemove)
                {
                    // A preload starts only when both slots are filled and neither holds the
                    // removed level. The flag picks PreloadLeftScene or PreloadRightScene.
                    if (isMovingLeft) //Left
                    {
                        StartCoroutine(PreloadLeftScene(levelToRemove));
                    }
                    else //Right
                    {
                        StartCoroutine(PreloadRightScene(levelToRemove));
                    }
                    // The instance is found by its name, which must still match the listed entry.
                    Destroy(GameObject.Find(level));
                }
                else
                {
                    Destroy(GameObject.Find(level));
                }

                //Aggiorna il mondo dopo il caricamento
                UpdateWorldStartX();
                // The break right after RemoveAt is required, because advancing the foreach over
                // the changed list would throw InvalidOperationException.
                break;
            }
        }
    }

    // Update worldStartX and farPointX
    public void UpdateWorldStartX()
    {
        //Reset worldStartX for changes
        worldStartX = 0;
        // Both bounds restart at 0, meaning unset, so the first instance found seeds them. Listed
        // names with no instance yet are skipped by the null check.
        farPointX = 0;

        foreach (string level in currentLevels)
        {
            GameObject lev = GameObject.Find(level);
            if (lev != null)
            {
                float levelWidth = lev.transform.FindChild("floor").GetComponent<BoxCollider2D>().size.x;
                float levelScale = lev.transform.FindChild("floor").localScale.x;

                // Near edge is the centre minus half the scaled floor width. Example: Bosco at 0
                // and Grotta at -223, each 223 wide at scale 1, give near edges -111.5 and -334.5
                // and far edges 111.5 and -111.5. So worldStartX ends at -334.5 and farPointX at
                // 111.5.
                float levelNearX = lev.transform.position.x - (levelWidth * levelScale) * 0.5f;

                if (worldStartX == 0)
                {
                    worldStartX = levelNearX;
                }

                //For finding the id of the name of the new level used to move in that specific point
                //Right and Left in this case means the direction from when we had to move
                if (levelNearX < worldStartX)
                {
                    worldStartX = levelNearX; // This is the landing point of the next level on the farPointX
                }

                if (DebugConstants.Debug.debugUtility)
                {
                    Debug.Log("PUNTO LONTANO a SX =  " + worldStartX);
                }

                if (DebugConstants.Debug.debugUtility)
                {
                    Debug.Log("** TWLevelStreamer2d ** Lunghezza del Livello = " + levelWidth);
                    Debug.Log("** TWLevelStreamer2d ** Scala del Livello = " + levelScale);
                    Debug.Log("** TWLevelStreamer2d ** Inizio Livello = " + levelNearX + " Livello " + lev.name + " MEMORIZZATO = " + worldStartX);
                }

                float levelFarX = levelNearX + (levelWidth * levelScale);

                if (farPointX == 0)
                {
                    farPointX = levelFarX; // This is the landing point of the next level on the farPointX
                }

                if (farPointX < levelFarX)
                {
                    farPointX = levelFarX;
                }

                if (DebugConstants.Debug.debugUtility)
                {
                    Debug.Log("PUNTO LONTANO a DX =  " + farPointX + " Alternativa " + levelFarX);
                }

                farPointX = Mathf.Max(farPointX, levelFarX); // This is the landing point of the next level on the worldStartX

                if (DebugConstants.Debug.debugUtility)
                {
                    Debug.Log("** TWLevelStreamer2d ** Nuova Fine del Livello = " + farPointX);
                }
            }
        }
    }

    /// <summary>
    /// Returns the value from the last UpdateWorldStartX, unless a setter below has overwritten it
    /// since.
    /// </summary>
    public float GetWorldStartX()
    {
        return worldStartX;
    }

    public float GetWorldFarXPoint()
    {
        return farPointX;
    }

    /// <summary>
    /// A value set here is replaced the next time UpdateWorldStartX runs.
    /// </summary>
    public void SetWorldStartX(float value)
    {
        worldStartX = value;
    }

    public void SetWordRightmostPoint(float value)
    {
        farPointX = value;
    }
}
