/*
 * Drives a tap-to-open character menu button. Update watches for the first touch as it begins and
 * hit-tests it against 2D colliders. The touch then opens or closes the menu, or leaves for build
 * scene 1. Taps are ignored while the menu animates, or while the shared
 * MainSceneLevelManager.Brain reports a hero change, the tutorial or a level exit. Opening and
 * closing keep this button's Animator "open" flag, the partner button's "active" flag and
 * Brain.GUIOpen in step. switchToCharacter plays the current player's exit, saves its x position
 * and, after a delay, picks a scene from the chosen hero index and the current place, while
 * refreshMultiButton rotates and tints the multi-button icons to match the saved hero.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using KetosGames.SceneTransition;

public class CharactersGUI : MonoBehaviour
{	
	public TWGUIHandler guiHandler;

	public GameObject otherButton;

	/// <summary>
	/// Name of this GameObject, set in Awake; a touched collider must carry this exact name to
	/// toggle the menu.
	/// </summary>
	protected string Btname;
	protected Vector3 touchPosition;
	/// <summary>
	/// Found by name in Awake; refreshMultiButton needs it to have children named Icone and Mask.
	/// </summary>
	protected GameObject multiButton;

	/// <summary>
	/// Set by SetAnimatorBool and TriggerAnimator and cleared only by UnlockTapAction; while true,
	/// Update ignores every tap.
	/// </summary>
	public bool isAnimating;
	public bool isOpened;

	public Animator animator;

	/// <summary>
	/// Filled in Awake from the parent's RectTransform, rounded down to whole units.
	/// </summary>
	public int canvasWidth;
	public int canvasHeight;

	public int canvasHorizontalOffset;
	public int canvasVerticalOffset;

	public GameObject guiSceneChanger;



	/// <summary>
	/// Needs a parent with a RectTransform; a rect 1080.6 wide, for example, gives canvasWidth
	/// 1080.
	/// </summary>
	void Awake ()
	{
		Btname = gameObject.name;
		multiButton = GameObject.Find("Multi-button");
		RectTransform canvasRectTransform = transform.parent.gameObject.GetComponent<RectTransform>();
		canvasWidth = (int) System.Math.Floor(canvasRectTransform.rect.width);
		canvasHeight = (int) System.Math.Floor(canvasRectTransform.rect.height);
	}



	/// <summary>
	/// Runs after Awake, so multiButton has already been looked up when refreshMultiButton uses it.
	/// </summary>
	void Start ()
	{
		guiHandler = Camera.main.GetComponent<TWGUIHandler> ();
		refreshMultiButton();
	}



    void Update()
    {
		// All four checks must pass before any touch is read, so taps made during animation, a
		// hero change, the tutorial or a level exit are dropped, not queued.
		if (!isAnimating && !MainSceneLevelManager.Brain.isChangingHero && !MainSceneLevelManager.Brain.tutorialOn && !MainSceneLevelManager.Brain.isExitingLevel)
		{
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					
					// The pointer position is turned into a world point at this object's z before
					// the 2D overlap test.
					touchPosition = UsefulFunction.GetWorldPositionOnPlane (Input.mousePosition, transform.position.z);
					Collider2D touchedCollider;
					touchedCollider = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));

					// A tap on this button toggles the menu; both branches play the same sound.
					if(touchedCollider && touchedCollider.tag == "ActiveObject" && touchedCollider.name == Btname) {

						// Closing clears Brain.GUIOpen only after UnlockPlayer's half-second wait,
						// while opening sets it at once.
						if (isOpened) {
							AudioManager.Main.PlayNewSound ("Sounds/Schede/Pulsante", false, false, null);
							isOpened = false;
							otherButton.GetComponent<Animator> ().SetBool ("active", isOpened);
							SetAnimatorBool ("open", isOpened);
							StartCoroutine (UnlockPlayer ());
						} else {
							AudioManager.Main.PlayNewSound ("Sounds/Schede/Pulsante", false, false, null);
							isOpened = true;
							otherButton.GetComponent<Animator> ().SetBool ("active", isOpened);
							SetAnimatorBool ("open", isOpened);
							MainSceneLevelManager.Brain.GUIOpen = true;
						}

					} else if (touchedCollider && touchedCollider.tag != "ActiveObject" || !touchedCollider) {
						
						if (isOpened) {
							AudioManager.Main.PlayNewSound ("Sounds/Schede/Pulsante", false, false, null);
							isOpened = false;
							otherButton.GetComponent<Animator> ().SetBool ("active", isOpened);
							SetAnimatorBool ("open", isOpened);
							StartCoroutine (UnlockPlayer ());
						}
					} else if(touchedCollider && touchedCollider.name == "Button-Centrale") {
						AudioManager.Main.PlayNewSound ("Sounds/Schede/Pulsante", false, false, null);
						if (guiSceneChanger)
						{
							guiSceneChanger.SetActive(true);
						}
						// Loads build scene 1 through the handler, then hides this button and
						// deletes the saved Grotta key.
						guiHandler.backToCentraleFromGame ();
						gameObject.SetActive (false);
						PlayerPrefs.DeleteKey("Grotta");
					}
				}
			}
		}
    }



	/// <summary>
	/// Waits 0.5 s of scaled time before clearing Brain.GUIOpen, so GUIOpen stays set for that gap
	/// after the menu closes.
	/// </summary>
	IEnumerator UnlockPlayer () {
		yield return new WaitForSeconds (0.5f);
		MainSceneLevelManager.Brain.GUIOpen = false;
	}


	/// <summary>
	/// Marks the menu as animating even when the flag already holds the requested value, so taps
	/// stay blocked until UnlockTapAction runs; the Animator itself is written only on a change.
	/// </summary>
	public void SetAnimatorBool (string name, bool toggle) {
		isAnimating = true;
		if (animator.GetBool(name) != toggle) {
			animator.SetBool(name,toggle);
		}
	}



	public void TriggerAnimator (string name) {
		isAnimating = true;
		animator.SetTrigger(name);
	}



	/// <summary>
	/// The only place in this class where isAnimating is cleared.
	/// </summary>
	public void UnlockTapAction () {
		isAnimating = false;
	}



	/// <summary>
	/// Blocks input through Brain.isChangingHero and the current player's isAnimating, starts the
	/// player's Exit animation and closes this menu; the scene load itself happens later in
	/// WaitForNewHero.
	/// </summary>
	public void switchToCharacter(int meteoIndex)
	{
		// this allows not to tap on anything, and not to bomb the player with commands
		MainSceneLevelManager.Brain.isChangingHero = true;
		MainSceneLevelManager.Brain.currentPlayer.isAnimating = true;
		MainSceneLevelManager.Brain.GUIOpen = false;
		
		// starts exit animation
		MainSceneLevelManager.Brain.currentPlayer.SetAnimatorBool ("Exit", true);
		// Stores the player's x truncated toward zero under the spawn-point key: 12.8 becomes 12
		// and -3.7 becomes -3.
		PlayerPrefs.SetInt(GameCommonVariables.SpawnPoint, (int)MainSceneLevelManager.Brain.currentPlayer.transform.position.x);
		StartCoroutine (WaitForNewHero (meteoIndex));
		
		// toggles off the menu
		isOpened = false;
		SetAnimatorBool ("open", isOpened);
		otherButton.GetComponent<Animator> ().SetBool ("active", isOpened);
	}
	
	
	/// <summary>
	/// After 1.3 s, picks the scene from the hero index and Brain.currentPlace; index 2 while in
	/// steppa, for example, gives SceneNumber.steppaVento. An index outside 0 to 5, or a place not
	/// listed, leaves nextSceneIndex at 0, so build scene 0 is loaded.
	/// </summary>
	IEnumerator WaitForNewHero(int index)
	{
		yield return new WaitForSeconds (1.3f);
		
		// loads the new scene
		int nextSceneIndex = 0;
		switch (index)
		{
		case 0:
        {
            // In every hero case, centrale maps to the bosco scene of that hero.
            if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.centrale)
            {
                nextSceneIndex = (int)SceneNumber.boscoFulmine;
            }
            if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.steppa)
            {
                nextSceneIndex = (int)SceneNumber.steppaFulmine;
            }
            if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.mare)
            {
                nextSceneIndex = (int)SceneNumber.mareFulmine;
            }
            if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.artico)
            {
                nextSceneIndex = (int)SceneNumber.articoFulmine;
            }
            if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.grotta)
            {
                nextSceneIndex = (int)SceneNumber.grottaFulmine;
            }
                break;
		}
            case 1:
                {
                    if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.centrale)
                    {
                        nextSceneIndex = (int)SceneNumber.boscoPioggia;
                    }
                    if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.steppa)
                    {
                        nextSceneIndex = (int)SceneNumber.steppaPioggia;
                    }
                    if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.mare)
                    {
                        nextSceneIndex = (int)SceneNumber.marePioggia;
                    }
                    if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.artico)
                    {
                        nextSceneIndex = (int)SceneNumber.articoPioggia;
                    }
                    if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.grotta)
                    {
                        nextSceneIndex = (int)SceneNumber.grottaPioggia;
                    }
                    break;
                }
            case 2:
            {
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.centrale)
                {
                    nextSceneIndex = (int)SceneNumber.boscoVento;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.steppa)
                {
                    nextSceneIndex = (int)SceneNumber.steppaVento;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.mare)
                {
                    nextSceneIndex = (int)SceneNumber.mareVento;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.artico)
                {
                    nextSceneIndex = (int)SceneNumber.articoVento;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.grotta)
                {
                    nextSceneIndex = (int)SceneNumber.grottaVento;
                }
			    break;
		    }
		    case 3:
            {
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.centrale)
                {
                    nextSceneIndex = (int)SceneNumber.boscoNuvola;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.steppa)
                {
                    nextSceneIndex = (int)SceneNumber.steppaNuvola;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.mare)
                {
                    nextSceneIndex = (int)SceneNumber.mareNuvola;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.artico)
                {
                    nextSceneIndex = (int)SceneNumber.articoNuvola;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.grotta)
                {
                    nextSceneIndex = (int)SceneNumber.grottaNuvola;
                }
                break;
            }
            case 4:
            {
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.centrale)
                {
                    nextSceneIndex = (int)SceneNumber.boscoTermo;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.steppa)
                {
                    nextSceneIndex = (int)SceneNumber.steppaTermo;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.mare)
                {
                    nextSceneIndex = (int)SceneNumber.mareTermo;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.artico)
                {
                    nextSceneIndex = (int)SceneNumber.articoTermo;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.grotta)
                {
                    nextSceneIndex = (int)SceneNumber.grottaTermo;
                }
                break;
            }
            case 5:
            {
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.centrale)
                {
                    nextSceneIndex = (int)SceneNumber.boscoNeve;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.steppa)
                {
                    nextSceneIndex = (int)SceneNumber.steppaNeve;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.mare)
                {
                    nextSceneIndex = (int)SceneNumber.mareNeve;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.artico)
                {
                    nextSceneIndex = (int)SceneNumber.articoNeve;
                }
                if (MainSceneLevelManager.Brain.currentPlace == WorldPlace.grotta)
                {
                    nextSceneIndex = (int)SceneNumber.grottaNeve;
                }
                break;
            }
		}
		
		SceneLoader.LoadScene(nextSceneIndex);
	}



	/// <summary>
	/// Reads the saved hero index, which defaults to 0 when the key is absent, and maps it to a
	/// name and a mask angle; 3, for example, gives Nubes and -120 degrees. Any other index leaves
	/// the name NONE and changes nothing.
	/// </summary>
	public void refreshMultiButton () {

		int currentMeteo = 0;

		if( PlayerPrefs.HasKey(GameCommonVariables.SelectedHero) ){
			currentMeteo = PlayerPrefs.GetInt(GameCommonVariables.SelectedHero);
		}


		string currentHeroName = "NONE";
		int angleRotation = 0;

		switch (currentMeteo) {
		case 0:
			currentHeroName = "Fulmen";
			angleRotation = 0;
			break;
		case 1:
			currentHeroName = "Pluvia";
			angleRotation = 180;
			break;
		case 2:
			currentHeroName = "Ventum";
			angleRotation = 300;
			break;
		case 3:
			currentHeroName = "Nubes";
			angleRotation = -120;
			break;
		case 4:
			currentHeroName = "Thermo";
			angleRotation = 60;
			break;
		case 5:
			currentHeroName = "Nix";
			angleRotation = 240;
			break;
		default:
			break;
		}

		if (currentHeroName != "NONE") {
		
			Transform multiButtonIcon = multiButton.transform.FindChild("Icone");
			Transform mask = multiButton.transform.FindChild("Mask");

			// The mask is rotated about z only, by the angle chosen above.
			mask.rotation = Quaternion.Euler(0f,0f,angleRotation);
		
			// GetComponentsInChildren also returns Icone itself and any inactive children, hence
			// the name check below that skips the root.
			Transform[] allChildren = multiButtonIcon.GetComponentsInChildren<Transform>(true);
			foreach (Transform child in allChildren)
			{
				if (child.name != "Icone") {
					
					// Each other descendant needs a SpriteRenderer; only the one named Ico_ plus
					// the hero name stays opaque, and the rest get alpha 0.
					SpriteRenderer sprite = child.GetComponent<SpriteRenderer>();

					if(child.name != "Ico_" + currentHeroName)
					{
						sprite.color = new Color(1f, 1f, 1f, 0f);
					} else {
						sprite.color = new Color(1f, 1f, 1f, 1f);
					}
				}
			}
		}
		
	}




}
