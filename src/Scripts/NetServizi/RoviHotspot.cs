/*
 * A map spot gated by the saved Rovi map state that always sends the player to the Fulmine steppe
 * scene. Start finds the shared Target and turns the spot on only when that state equals resolved.
 * Each frame, Update looks for a finished tap on this spot's collider while the target, camera,
 * cards and parental gate are idle. On a hit it marks Bosco resolved and deletes the other five
 * hotspot keys. It then sets the hero to 0, saves a spawn point and loads the scene.
 */
using UnityEngine;
using KetosGames.SceneTransition;

public class RoviHotspot : ActivableSpot
{
	private const string LeftScene = "Bosco";
	private const string RightScene = "Mare";
	private const string MainScene = "Steppa";
	/// <summary>
	/// Written under the SpawnPoint key just before loading.
	/// </summary>
	private const int spawnPoint = -110;
	private TargetScript target;
	private bool isActive;

	private void Awake ()
	{
		// Cached so the tap check can match this object's collider by name.
		spotName = gameObject.name;
	}

	void Start ()
	{
		target = GameObject.Find ("Target").GetComponent<TargetScript> ();
		//check if this spot is active or not
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotRoviMappa)) {
			int value = PlayerPrefs.GetInt (GameCommonVariables.HotspotRoviMappa);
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
		// Taps are ignored while the target moves or while a card or the parental gate is up.
		if (!target.isMoving && isActive && !CentraleLevelManager.LevelManager.isShowingCard && !CentraleLevelManager.LevelManager.isParentalGateOn)
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Ended && !CentraleLevelManager.LevelManager.cameraCentrale.CameraMoving) {
					touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);
					Collider2D collider = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));
					// Only a hit on a collider tagged ActiveObject and named like this spot
					// counts.
					if (collider && collider.tag == "ActiveObject" && collider.name == spotName) {
						ResetKeys ();
						// Forcing the hero to 0 means the lookup below always returns
						// steppaFulmine.
						PlayerPrefs.SetInt (GameCommonVariables.SelectedHero, 0);
						int sceneNumber = returnSceneFromHero (PlayerPrefs.GetInt (GameCommonVariables.SelectedHero));
						PlayerPrefs.SetInt (GameCommonVariables.SpawnPoint, spawnPoint);
						SceneLoader.LoadScene (sceneNumber);
					}
				}
			}
	}

	/// <summary>
	/// Maps hero indices 0 to 5 to a steppe scene each, and any other value to steppaFulmine; for
	/// example, 3 gives steppaNuvola.
	/// </summary>
	private int returnSceneFromHero (int heroIndex)
	{
		switch (heroIndex) {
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
	/// Keeps only Bosco as resolved and deletes the five later keys, so they start unset.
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
