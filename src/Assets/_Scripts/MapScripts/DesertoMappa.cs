/*
 * Turns a map spot into a travel point that is active only when HotspotDesertoMappa holds
 * HotspotState.resolved. A tap on it rewrites hotspot progress, fixes the hero to index 3, stores
 * spawn point -12 and loads the matching steppe scene. Start decides once whether the spot is
 * active, and Update checks the first touch on every frame. On a confirmed tap, Update calls
 * ResetKeys, then writes the hero, then calls returnSceneFromHero, then saves the spawn point.
 * SceneLoader.LoadScene is called last.
 */
using UnityEngine;
using KetosGames.SceneTransition;

public class DesertoMappa : ActivableSpot {

    private const string LeftScene = "Bosco";
    private const string RightScene = "Mare";
    private const string MainScene = "Steppa";
    /// <summary>
    /// Spawn position written to PlayerPrefs under SpawnPoint just before the scene load is
    /// requested.
    /// </summary>
    private const int spawnPoint = -12;

    private TargetScript target;
    private bool isActive;

    private void Awake()
    {
        spotName = gameObject.name;
    }
    
    // Use this for initialization
    void Start() {
        target = GameObject.Find("Target").GetComponent<TargetScript>();
        // If the key is absent, isActive keeps its default of false and the animator is not set.
        // Any value other than resolved turns the spot off.
        if (PlayerPrefs.HasKey(GameCommonVariables.HotspotDesertoMappa))
        {
            int key = PlayerPrefs.GetInt(GameCommonVariables.HotspotDesertoMappa);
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
        // A tap counts only while the target is still and neither a card nor the parental gate is
        // showing.
        if (!target.isMoving && isActive && !CentraleLevelManager.LevelManager.isShowingCard && !CentraleLevelManager.LevelManager.isParentalGateOn)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended && !CentraleLevelManager.LevelManager.cameraCentrale.CameraMoving)
                {
                    touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);

                    Collider2D objectHit = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));
                    // Since every spot reads the same touch, the name test makes only the hit spot
                    // start the travel.
                    if (objectHit && objectHit.tag == "ActiveObject" && objectHit.name == spotName)
                    {
                        ResetKeys();
                        // Writing 3 and reading it straight back means the lookup always receives
                        // 3 and returns steppaNuvola.
                        PlayerPrefs.SetInt(GameCommonVariables.SelectedHero, 3);
                        int targetScene = returnSceneFromHero(PlayerPrefs.GetInt(GameCommonVariables.SelectedHero));
                        PlayerPrefs.SetInt(GameCommonVariables.SpawnPoint, spawnPoint);
                        SceneLoader.LoadScene(targetScene);
                    }
                }
            }
        }
	}

    /// <summary>
    /// Maps hero indexes 0 to 5 to their steppe scene numbers. Any other value, for example 7,
    /// falls back to steppaFulmine.
    /// </summary>
    private int returnSceneFromHero(int heroIndex)
    {
        switch (heroIndex)
        {
            case 0:
                return (int)SceneNumber.steppaFulmine;

            case 5:
                return (int)SceneNumber.steppaNeve;

            case 3:
                return (int)SceneNumber.steppaNuvola;

            case 1:
                return (int)SceneNumber.steppaPioggia;

            case 4:
                return (int)SceneNumber.steppaTermo;

            case 2:
                return (int)SceneNumber.steppaVento;

            default:
                return (int)SceneNumber.steppaFulmine;
        }
    }

    /// <summary>
    /// Stores HotspotBosco and HotspotRovi as resolved, and deletes each of the other four hotspot
    /// keys that exists. The first two end up saved as resolved and the remaining four end up
    /// absent.
    /// </summary>
    private void ResetKeys()
    {
        PlayerPrefs.SetInt(GameCommonVariables.HotspotBosco, HotspotState.resolved);
        PlayerPrefs.SetInt(GameCommonVariables.HotspotRovi, HotspotState.resolved);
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
