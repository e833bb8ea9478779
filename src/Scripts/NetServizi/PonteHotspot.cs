/*
 * A map spot gated by the saved Bosco map state that sends the player to a forest scene for the
 * saved hero. Awake caches the object's name and Start finds the shared Target and reads the saved
 * state. Update polls every frame for a finished tap on this spot's collider while the target,
 * camera, cards and parental gate are idle. On a hit it marks Bosco resolved and deletes the five
 * later hotspot keys. It then saves a spawn point of 25 and loads the forest variant.
 */
using UnityEngine;
using KetosGames.SceneTransition;

public class PonteHotspot : ActivableSpot
{
	private const string LeftScene = "Grotta";
	private const string RightScene = "Steppa";
	private const string MainScene = "Bosco";
	private const int spawnPoint = 10;
	private TargetScript target;
	private bool isActive;

	// Use this for initialization
	private void Awake ()
	{
		// Cached so Update can compare the tapped collider's name with this object's.
		spotName = gameObject.name;
	}

	void Start ()
	{
		target = GameObject.Find ("Target").GetComponent<TargetScript> ();
		//check if this spot is active or not
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotBoscoMappa)) {
			int value = PlayerPrefs.GetInt (GameCommonVariables.HotspotBoscoMappa);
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
		// The whole check runs every frame; any busy state blocks the tap.
		if (!target.isMoving && isActive && !CentraleLevelManager.LevelManager.isShowingCard && !CentraleLevelManager.LevelManager.isParentalGateOn) {
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Ended && !CentraleLevelManager.LevelManager.cameraCentrale.CameraMoving) {
					touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);
					Collider2D collider = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));
					// The tag and name checks keep other ActiveObject colliders from triggering
					// this spot.
					if (collider && collider.tag == "ActiveObject" && collider.name == spotName) {
						ResetKeys ();
						// Reads the saved hero unchanged; no saved key reads as 0, which picks
						// boscoFulmine.
						int sceneNumber = returnSceneFromHero (PlayerPrefs.GetInt (GameCommonVariables.SelectedHero));
						// The value 25 is written here as the spawn point for the next scene.
						PlayerPrefs.SetInt (GameCommonVariables.SpawnPoint, 25);
						SceneLoader.LoadScene (sceneNumber);
					}
				}
			}
		}
	}

	/// <summary>
	/// Maps hero indices 0 to 5 to a forest scene each, falling back to boscoFulmine; for example,
	/// 2 gives boscoVento.
	/// </summary>
	private int returnSceneFromHero (int heroIndex)
	{
		switch (heroIndex) {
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
	/// Sets only Bosco to resolved and deletes Rovi, Deserto, Faro, Artico and Burrone, so the
	/// later five start unset.
	/// </summary>
	private void ResetKeys ()
	{
		//reset chiavi
		PlayerPrefs.SetInt (GameCommonVariables.HotspotBosco, HotspotState.resolved);
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotRovi))
			PlayerPrefs.DeleteKey (GameCommonVariables.HotspotRovi);
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotDeserto))
			PlayerPrefs.DeleteKey (GameCommonVariables.HotspotDeserto);
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotFaro))
			PlayerPrefs.DeleteKey (GameCommonVariables.HotspotFaro);
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotArtico))
			PlayerPrefs.DeleteKey (GameCommonVariables.HotspotArtico);
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotBurrone))
			PlayerPrefs.DeleteKey (GameCommonVariables.HotspotBurrone);
	}
}
