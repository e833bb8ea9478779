/*
 * A map spot that opens only when the saved Faro map state is resolved, and sends the player to a
 * sea scene when tapped. Awake caches the object name and Start finds the Target and reads the
 * saved state. Each frame, Update waits for a finished tap on this spot's collider while the
 * target, camera, cards and parental gate are idle. On such a tap it updates the hotspot progress
 * keys and sets the hero to 2. It then saves a spawn point and loads the matching scene.
 */
using UnityEngine;
using KetosGames.SceneTransition;

public class FaroHotspot : ActivableSpot
{
	private const string LeftScene = "Steppa";
	private const string RightScene = "Artico";
	private const string MainScene = "Mare";
	/// <summary>
	/// Written under the SpawnPoint key just before the scene load.
	/// </summary>
	private const int spawnPoint = -30;
	private TargetScript target;
	private bool isActive;

	// Use this for initialization
	private void Awake ()
	{
		// Cached so Update can tell this spot's collider apart from other ActiveObject colliders.
		spotName = gameObject.name;
	}

	void Start ()
	{
		target = GameObject.Find ("Target").GetComponent<TargetScript> ();
		//check if this spot is active or not
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotFaroMappa)) {
			int value = PlayerPrefs.GetInt (GameCommonVariables.HotspotFaroMappa);
			if (value == HotspotState.resolved) {
				SetAnimatorBool ("active", true);
				isActive = true;
			} else {
				SetAnimatorBool ("active", false);
				isActive = false;
			}
		}
	}

	void Update ()
	{
		// The whole check chain runs every frame; any busy state blocks the tap.
		if (!target.isMoving && isActive && !CentraleLevelManager.LevelManager.isShowingCard && !CentraleLevelManager.LevelManager.isParentalGateOn)
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Ended && !CentraleLevelManager.LevelManager.cameraCentrale.CameraMoving) {
					touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);
					Collider2D collider = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));
					// Only a collider tagged ActiveObject and named like this object counts as a
					// hit.
					if (collider && collider.tag == "ActiveObject" && collider.name == spotName) {
						ResetKeys ();
						// The hero is overwritten with 2 before it is read back, so the lookup
						// below returns mareVento whatever hero was chosen before.
						PlayerPrefs.SetInt (GameCommonVariables.SelectedHero, 2);
						int sceneNumber = returnSceneFromHero (PlayerPrefs.GetInt (GameCommonVariables.SelectedHero));
						PlayerPrefs.SetInt (GameCommonVariables.SpawnPoint, spawnPoint);
						SceneLoader.LoadScene (sceneNumber);
					}
				}
			}
	}

	/// <summary>
	/// Maps hero indices 0 to 5 to a sea scene each, with Fulmine as the fallback for any other
	/// value; index 2 gives mareVento.
	/// </summary>
	private int returnSceneFromHero (int heroIndex)
	{
		switch (heroIndex) {
		case 0:
			return (int)SceneNumber.mareFulmine;
		case 5:
			return (int)SceneNumber.mareNeve;
		case 3:
			return (int)SceneNumber.mareNuvola;
		case 1:
			return (int)SceneNumber.marePioggia;
		case 4:
			return (int)SceneNumber.mareTermo;
		case 2:
			return (int)SceneNumber.mareVento;
		default:
			return (int)SceneNumber.mareFulmine;
		}
	}

	/// <summary>
	/// Sets the first three hotspots to resolved and deletes the last three, so the later ones
	/// start unset.
	/// </summary>
	private void ResetKeys ()
	{
		//reset chiavi Faro, Artico, Burrone
		PlayerPrefs.SetInt (GameCommonVariables.HotspotBosco, HotspotState.resolved);
		PlayerPrefs.SetInt (GameCommonVariables.HotspotRovi, HotspotState.resolved);
		PlayerPrefs.SetInt (GameCommonVariables.HotspotDeserto, HotspotState.resolved);
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotFaro))
			PlayerPrefs.DeleteKey (GameCommonVariables.HotspotFaro);
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotArtico))
			PlayerPrefs.DeleteKey (GameCommonVariables.HotspotArtico);
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotBurrone))
			PlayerPrefs.DeleteKey (GameCommonVariables.HotspotBurrone);
	}
}
