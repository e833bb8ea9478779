/*
 * Turns a map spot into a travel point that is active only when HotspotBoscoMappa holds
 * HotspotState.resolved. A tap on it clears saved hotspot progress, fixes the hero to index 1,
 * stores spawn point -80 and loads the matching forest scene. Start decides once whether the spot
 * is active, and Update checks the first touch on every frame. On a confirmed tap, Update calls
 * ResetKeys, then writes the hero, then calls returnSceneFromHero, then saves the spawn point.
 * Only after all of that does it call SceneLoader.LoadScene.
 */
using UnityEngine;
using KetosGames.SceneTransition;

public class BoscoMappa : ActivableSpot {

    private const string LeftScene = "Grotta";
    private const string RightScene = "Steppa";
    private const string MainScene = "Bosco";
    /// <summary>
    /// Spawn position for the scene being loaded. It is written to PlayerPrefs under SpawnPoint
    /// just before the load is requested.
    /// </summary>
    private const int spawnPoint = -80;

    private TargetScript target;
    private bool isActive;

    private void Awake()
    {
        spotName = gameObject.name;
    }

    void Start() {
        target = GameObject.Find("Target").GetComponent<TargetScript>();
        // With no saved key, isActive stays false and the animator is not touched. Any stored
        // value other than resolved turns the spot off.
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotBoscoMappa))
        {
            int key = PlayerPrefs.GetInt(GameCommonVariables.HotspotBoscoMappa);
            if (key == HotspotState.resolved)
            {
                SetAnimatorBool("active", true);
                isActive = true;
            }
            else
            {
                SetAnimatorBool("active", false);
                isActive = false;
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        // A tap counts only while the target is still and no card or parental gate is showing.
        if (!target.isMoving && isActive && !CentraleLevelManager.LevelManager.isShowingCard && !CentraleLevelManager.LevelManager.isParentalGateOn)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended && !CentraleLevelManager.LevelManager.cameraCentrale.CameraMoving)
                {
                    touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);

                    Collider2D objectHit = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));
                    // The name test makes only the spot whose collider was hit react, even though
                    // every spot reads the same touch.
                    if (objectHit && objectHit.tag == "ActiveObject" && objectHit.name == spotName)
                    {
                        ResetKeys();
                        // The hero index is written and then read back, so the lookup below always
                        // receives 1 and returns boscoPioggia.
                        PlayerPrefs.SetInt(GameCommonVariables.SelectedHero, 1);
                        int targetScene = returnSceneFromHero(PlayerPrefs.GetInt(GameCommonVariables.SelectedHero));
                        PlayerPrefs.SetInt(GameCommonVariables.SpawnPoint, spawnPoint);
                        SceneLoader.LoadScene(targetScene);
                    }
                }
            }
        }
	}

    /// <summary>
    /// Maps hero indexes 0 to 5 to their forest scene numbers. Any other value, such as 6 or -1,
    /// falls back to boscoFulmine.
    /// </summary>
    private int returnSceneFromHero(int heroIndex)
    {
        switch (heroIndex)
        {
            case 0:
                return (int)SceneNumber.boscoFulmine;

            case 5:
                return (int)SceneNumber.boscoNeve;

            case 3:
                return (int)SceneNumber.boscoNuvola;

            case 1:
                return (int)SceneNumber.boscoPioggia;

            case 4:
                return (int)SceneNumber.boscoTermo;

            case 2:
                return (int)SceneNumber.boscoVento;

            default:
                return (int)SceneNumber.boscoFulmine;
        }
    }

    /// <summary>
    /// Deletes each of the six hotspot progress keys that exists, checking with HasKey first. None
    /// of them is present when the new scene is loaded.
    /// </summary>
    private void ResetKeys()
    {
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotBosco))
        {
            PlayerPrefs.DeleteKey(GameCommonVariables.HotspotBosco);
        }
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotRovi))
        {
            PlayerPrefs.DeleteKey(GameCommonVariables.HotspotRovi);
        }
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotDeserto))
        {
            PlayerPrefs.DeleteKey(GameCommonVariables.HotspotDeserto);
        }
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotFaro))
        {
            PlayerPrefs.DeleteKey(GameCommonVariables.HotspotFaro);
        }
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotArtico))
        {
            PlayerPrefs.DeleteKey(GameCommonVariables.HotspotArtico);
        }
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotBurrone))
        {
            PlayerPrefs.DeleteKey(GameCommonVariables.HotspotBurrone);
        }
    }
}
