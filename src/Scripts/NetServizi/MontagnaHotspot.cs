/*
 * A map spot gated by the saved Burrone map state that always sends the player to the Neve cave
 * scene. Start finds the shared Target and reads the saved state to set the animator and isActive.
 * Update checks every frame for a finished tap on this spot's collider while nothing else is busy.
 * On a hit it marks five hotspots resolved and deletes Burrone, sets the hero to 5, saves spawn
 * point 36 and loads the scene.
 */
using UnityEngine;
using KetosGames.SceneTransition;

public class MontagnaHotspot : ActivableSpot
{
	private const string LeftScene = "Artico";
	private const string RightScene = "Bosco";
	private const string MainScene = "Grotta";
	/// <summary>
	/// Stored under the SpawnPoint key just before the scene load.
	/// </summary>
	private const int spawnPoint = 36;
	private TargetScript target;
	private bool isActive;

	// Use this for initialization
	private void Awake ()
	{
		// Cached for the collider name check in Update.
		spotName = gameObject.name;
	}

	void Start ()
	{
		target = GameObject.Find ("Target").GetComponent<TargetScript> ();
		//check if this spot is active or not
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotBurroneMappa)) {
			int value = PlayerPrefs.GetInt (GameCommonVariables.HotspotBurroneMappa);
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
		// Taps are ignored while the target moves or a card or the parental gate is showing.
		if (!target.isMoving && isActive && !CentraleLevelManager.LevelManager.isShowingCard && !CentraleLevelManager.LevelManager.isParentalGateOn) {
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Ended && !CentraleLevelManager.LevelManager.cameraCentrale.CameraMoving) {
					touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);
					Collider2D collider = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));
					// Only a collider tagged ActiveObject with this spot's name counts.
					if (collider && collider.tag == "ActiveObject" && collider.name == spotName) {
						ResetKeys ();
						// Setting the hero to 5 first makes the lookup below return grottaNeve
						// every time.
						PlayerPrefs.SetInt (GameCommonVariables.SelectedHero, 5);
						int sceneNumber = returnSceneFromHero (PlayerPrefs.GetInt (GameCommonVariables.SelectedHero));
						PlayerPrefs.SetInt (GameCommonVariables.SpawnPoint, spawnPoint);
						SceneLoader.LoadScene (sceneNumber);
					}
				}
			}
		}
	}

	/// <summary>
	/// Maps hero indices 0 to 5 to a cave scene each, and any other value to grottaFulmine; index 5
	/// gives grottaNeve.
	/// </summary>
	private int returnSceneFromHero (int heroIndex)
	{
		switch (heroIndex) {
		case 0:
			return (int)SceneNumber.grottaFulmine;
		case 5:
			return (int)SceneNumber.grottaNeve;
		case 3:
			return (int)SceneNumber.grottaNuvola;
		case 1:
			return (int)SceneNumber.grottaPioggia;
		case 4:
			return (int)SceneNumber.grottaTermo;
		case 2:
			return (int)SceneNumber.grottaVento;
		default:
			return (int)SceneNumber.grottaFulmine;
		}
	}

	/// <summary>
	/// Marks Bosco through Artico resolved and removes Burrone, so only Burrone starts unset.
	/// </summary>
	private void ResetKeys ()
	{
		//reset chiavi
		PlayerPrefs.SetInt (GameCommonVariables.HotspotBosco, HotspotState.resolved);
		PlayerPrefs.SetInt (GameCommonVariables.HotspotRovi, HotspotState.resolved);
		PlayerPrefs.SetInt (GameCommonVariables.HotspotDeserto, HotspotState.resolved);
		PlayerPrefs.SetInt (GameCommonVariables.HotspotFaro, HotspotState.resolved);
		PlayerPrefs.SetInt (GameCommonVariables.HotspotArtico, HotspotState.resolved);
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotBurrone))
			PlayerPrefs.DeleteKey (GameCommonVariables.HotspotBurrone);
	}
}
