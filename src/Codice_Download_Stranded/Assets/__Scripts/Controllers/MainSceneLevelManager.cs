/*
 * Runs the main scene: it keeps one static instance in Brain, places the hero and camera on entry
 * from keys stored in PlayerPrefs, swaps the hero at runtime and opens or closes the hotspot black
 * bars. Awake reads the spawn point and the "TransitionMode" key, then starts walkingIn or
 * PioggiaAppear. Those coroutines play the entry and delete "TransitionMode" when they finish, so
 * the key has to stay readable until then. addHero loads a hero prefab, replaces currentHero and
 * currentPlayer, and then raises onChangeCharacter so listeners can read Brain.currentPlayer
 * again. missingCards counts card keys missing from PlayerPrefs and is recomputed by
 * RefreshCardsCount.
 */
using UnityEngine;
using Prime31.TransitionKit;
using System.Collections;
using System.Collections.Generic;
using System;

public class MainSceneLevelManager : MonoBehaviour
{
	
	/// <summary>
	/// The entry code sets the camera's target to null so the camera stays still while the hero
	/// walks in. walkingIn points it back at the player afterwards.
	/// </summary>
	public CameraController mainCamera;

	/// <summary>
	/// Replaced by addHero whenever the hero changes, so other scripts should read it through Brain
	/// instead of caching it.
	/// </summary>
	public PlayerHandler currentPlayer;
	
	public UnityEngine.EventSystems.EventSystem eventSystem;
	public BlackBarsController[] blackBars;
	public CharactersGUI buttonGUI;

    /// <summary>
    /// -80 works as a "no spawn point" marker, and the last branch of Awake moves the player only
    /// when spawnX differs from it. In debug test mode it starts at 620, so the player is moved
    /// there unless a stored spawn point or a "TransitionMode" key takes over.
    /// </summary>
    private float spawnX = -80f;
	
	/// <summary>
	/// Raised near the end of addHero, after currentPlayer already points at the new hero. Handlers
	/// such as the spot controllers' onChangeCharacter read Brain.currentPlayer at that moment.
	/// </summary>
	public static event Action onChangeCharacter;
	
	/// <summary>
	/// Set to true when addHero starts a hero swap.
	/// </summary>
	public bool isChangingHero = false;
	/// <summary>
	/// True for the whole walk-in in walkingIn, including its first 1.25 s wait. It is set back to
	/// false once the 30-unit walk is done.
	/// </summary>
	public bool isExitingLevel = false;

	/// <summary>
	/// The GameObject of currentPlayer. addHero destroys it and stores the new instance here.
	/// </summary>
	GameObject currentHero;

    /// <summary>
    /// Picks the side for a jump entry: artico enters from the left (startingXLeft, cameraXLeft)
    /// and mare from the right.
    /// </summary>
    public WorldPlace currentPlace;
    public SceneNumber nextSceneRight;
    public SceneNumber nextSceneLeft;

    /// <summary>
    /// Left entry position: the player starts at startingXLeft and the camera at cameraXLeft. Used
    /// for walkRight entries and for artico jumps.
    /// </summary>
    public int startingXLeft;
    public int cameraXLeft;

    /// <summary>
    /// Right entry position, used for walkLeft entries and for mare jumps.
    /// </summary>
    public int startingXRight;
    public int cameraXRight;

    public bool isDeserto;
    public bool GUIOpen = false;

    public bool tutorialOn;

    /// <summary>
    /// Set in the first Awake that runs. Later copies destroy their own GameObject.
    /// </summary>
    public static MainSceneLevelManager Brain
    {
        get;
        private set;
    }

    /// <summary>
    /// Ranges from 0 to 12, one for each card key that CountMissingCards checks.
    /// </summary>
    private int missingCards;

    void Awake()
	{
        if (Brain == null)
        {
            Brain = this;
        }
        else if (Brain != this)
        {
            Destroy(this.gameObject);
        }

        // Debug test mode moves the default spawn away from the -80 marker.
        if (DebugConstants.Debug.test == true)
        {
            spawnX = 620f;
        }

        // Stores the index of the scene's starting hero. addHero overwrites it when the hero is
        // swapped.
        PlayerPrefs.SetInt(GameCommonVariables.SelectedHero, currentPlayer.meteoheroesIndex);
        currentHero = currentPlayer.gameObject;
        // Counts the cards once at load; RefreshCardsCount repeats the count later.
        CountMissingCards();
        // A stored spawn point is used for one load only. Deleting the key means the next load
        // falls back to the default unless the key is set again. The int value is stored as a
        // float.
        if (PlayerPrefs.HasKey(GameCommonVariables.SpawnPoint))
        {
            spawnX = PlayerPrefs.GetInt(GameCommonVariables.SpawnPoint);
            PlayerPrefs.DeleteKey(GameCommonVariables.SpawnPoint);
        }

        // The spot controllers' Update ignores taps while this is true.
        Brain.tutorialOn = true;

        // Chooses the entry by transition mode. For walkLeft the hero starts at startingXRight
        // with the camera at cameraXRight and walks left (walkingIn(true)); walkRight is the
        // mirror case. For jump the side comes from currentPlace.
        if (PlayerPrefs.HasKey("TransitionMode"))
        {
            if (PlayerPrefs.GetInt("TransitionMode") == TransitionMode.walkLeft)
            {
                mainCamera.target = null;
                mainCamera.transform.position = new Vector3(cameraXRight,
                                                            mainCamera.transform.position.y,
                                                            mainCamera.transform.position.z);
				
                currentPlayer.gameObject.transform.position = new Vector3(startingXRight,
                                                                          currentPlayer.gameObject.transform.position.y,
                                                                          currentPlayer.gameObject.transform.position.z);

                StartCoroutine(walkingIn(true));
            }
            else if (PlayerPrefs.GetInt("TransitionMode") == TransitionMode.walkRight)
            {
                mainCamera.target = null;
                mainCamera.transform.position = new Vector3(cameraXLeft,
                                                            mainCamera.transform.position.y,
                                                            mainCamera.transform.position.z);
                                                
                currentPlayer.gameObject.transform.position = new Vector3(startingXLeft,
                                                                          currentPlayer.gameObject.transform.position.y,
                                                                          currentPlayer.gameObject.transform.position.z);

               
                StartCoroutine(walkingIn(false));
				
            }
            else if (PlayerPrefs.GetInt("TransitionMode") == TransitionMode.jump)
            {
                if (currentPlace == WorldPlace.artico)
                {
                    // Pioggia does not walk in. Its own sprite and every renderer under its
                    // "TeletrasportoFulmine" child are hidden here, and PioggiaAppear shows them
                    // again after 1 s. FindChild returns null if that child is missing, so the
                    // next call needs it to exist.
                    if (currentPlayer.name == "Pioggia")
                    {
                        currentPlayer.gameObject.GetComponent<SpriteRenderer>().enabled = false;

                        SpriteRenderer[] childRenderers = currentPlayer.transform.FindChild("TeletrasportoFulmine").GetComponentsInChildren<SpriteRenderer>();

                        foreach (SpriteRenderer renderer in childRenderers)
                        {
                            renderer.enabled = false;
                        }

                        StartCoroutine(PioggiaAppear(true));
                    }
                    else
                    {
                        mainCamera.target = null;
                        mainCamera.transform.position = new Vector3(cameraXLeft,
                                                                    mainCamera.transform.position.y,
                                                                    mainCamera.transform.position.z);

                        // Marks the hero as animating before the landing trigger, so the hero
                        // stays in its entry animation.
                        currentPlayer.isAnimating = true;
                        currentPlayer.gameObject.transform.position = new Vector3(startingXLeft,
                                                                                   currentPlayer.gameObject.transform.position.y,
                                                                                   currentPlayer.gameObject.transform.position.z);

                        // Plays the landing trigger now; walkingIn waits 1.25 s before it moves
                        // the hero.
                        currentPlayer.TriggerAnimator(GameCommonVariables.FineSaltoAndroid);

                        StartCoroutine(walkingIn(false));
                    }
                }
                else if (currentPlace == WorldPlace.mare)
                {
                    if (currentPlayer.name == "Pioggia")
                    {
                        currentPlayer.gameObject.GetComponent<SpriteRenderer>().enabled = false;

                        SpriteRenderer[] childRenderers = currentPlayer.transform.FindChild("TeletrasportoFulmine").GetComponentsInChildren<SpriteRenderer>();

                        foreach (SpriteRenderer renderer in childRenderers)
                        {
                            renderer.enabled = false;
                        }

                        StartCoroutine(PioggiaAppear(false));
                    }
                    else
                    {
                        mainCamera.target = null;
                        mainCamera.transform.position = new Vector3(cameraXRight,
                                                                    mainCamera.transform.position.y,
                                                                    mainCamera.transform.position.z);

                        currentPlayer.isAnimating = true;
                        currentPlayer.gameObject.transform.position = new Vector3(startingXRight,
                                                                                   currentPlayer.gameObject.transform.position.y,
                                                                                   currentPlayer.gameObject.transform.position.z);


                        // Neve uses its own return trigger on a mare jump. Every other hero uses
                        // the shared landing trigger.
                        if (currentPlayer.name == "Neve")
                        {
                            currentPlayer.TriggerAnimator("TrasportoTransizioneReturn");
                        }
                        else
                        {
                            currentPlayer.TriggerAnimator(GameCommonVariables.FineSaltoAndroid);
                        }


                        StartCoroutine(walkingIn(true));
                    }
                }
            }
        }
        else if (spawnX != -80)
        {
            currentPlayer.gameObject.transform.position = new Vector3(spawnX,
                                                                    currentPlayer.gameObject.transform.position.y,
                                                                    currentPlayer.gameObject.transform.position.z);
        }
    }

    /// <summary>
    /// Shows Pioggia at the entry edge without a walk. The player and the camera are both placed at
    /// cameraXLeft or cameraXRight, and after 1 s the landing trigger fires, the hidden renderers
    /// come back and the transition key is cleared. This path never sets the camera target to null.
    /// </summary>
    private IEnumerator PioggiaAppear(bool left)
    {
        if (left)
        {
            currentPlayer.gameObject.transform.position = new Vector3(cameraXLeft,
                                                            currentPlayer.gameObject.transform.position.y,
                                                            currentPlayer.gameObject.transform.position.z);

            mainCamera.transform.position = new Vector3(cameraXLeft,
                                                        mainCamera.transform.position.y,
                                                        mainCamera.transform.position.z);
        }
        else
        {
            currentPlayer.gameObject.transform.position = new Vector3(cameraXRight,
                                                            currentPlayer.gameObject.transform.position.y,
                                                            currentPlayer.gameObject.transform.position.z);

            mainCamera.transform.position = new Vector3(cameraXRight,
                                                        mainCamera.transform.position.y,
                                                        mainCamera.transform.position.z);
        }

        // This 1 s delay is how long Pioggia stays hidden.
        yield return new WaitForSeconds(1f);

        currentPlayer.TriggerAnimator(GameCommonVariables.FineSaltoAndroid);

        currentPlayer.gameObject.GetComponent<SpriteRenderer>().enabled = true;

        SpriteRenderer[] childRenderers = currentPlayer.transform.FindChild("TeletrasportoFulmine").GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer renderer in childRenderers)
        {
            renderer.enabled = true;
        }

        // Clearing the key stops the entry from playing again on a later load that has no new
        // transition.
        PlayerPrefs.DeleteKey("TransitionMode");
    }

     /// <summary>
     /// Plays the entry walk. After 1.25 s the hero is moved 30 units, one step per frame. A jump
     /// moves at 25 units/s, about 1.2 s for the full distance; a walk moves at 8 units/s, about
     /// 3.75 s. When the walk ends, the camera follows the player again, the run or jump finish
     /// animation plays, and the "TransitionMode" key is deleted. The key is read again on every
     /// frame of the walk, so it must not be deleted earlier.
     /// </summary>
     IEnumerator walkingIn(bool left)
     {
        Brain.isExitingLevel = true;
        // Gives the landing or run-start animation time to play before the hero starts moving.
        yield return new WaitForSeconds(1.25f);

        // Walk entries switch to the running animation; jump entries keep their landing animation.
        if (PlayerPrefs.GetInt("TransitionMode") == TransitionMode.walkLeft || PlayerPrefs.GetInt("TransitionMode") == TransitionMode.walkRight)
        {
            currentPlayer.StartRunning();
        }

        currentPlayer.isAnimating = true;

        if (left)
        {
            // Only the leftward walk flips the sprite. A rightward entry keeps the current facing.
            currentPlayer.Flip(true);

            var startingX = currentPlayer.transform.position.x;
            // Measures the distance from where the walk started. The last frame can overshoot 30
            // by up to one frame's step.
            while (Mathf.Abs(startingX - currentPlayer.transform.position.x) < 30f)
            {
                // Set again on every frame, which keeps the spot controllers from acting on taps
                // during the walk.
                currentPlayer.isMoving = true; 
                if (PlayerPrefs.GetInt("TransitionMode") == TransitionMode.jump)
                {
                    currentPlayer.transform.Translate(Vector3.left * Time.deltaTime * 25f);
                }
                else
                {
                    currentPlayer.transform.Translate(Vector3.left * Time.deltaTime * 8f); 
                }

                yield return null;
            }
        }
        else
        {
            var startingX = currentPlayer.transform.position.x;
            while (Mathf.Abs(currentPlayer.transform.position.x - startingX) < 30f)
            {
                currentPlayer.isMoving = true;
                if (PlayerPrefs.GetInt("TransitionMode") == TransitionMode.jump)
                {
                    currentPlayer.transform.Translate(Vector3.right * Time.deltaTime * 25f);
                }
                else
                {
                    currentPlayer.transform.Translate(Vector3.right * Time.deltaTime * 8f);
                }

                yield return null;
            }
        }
        
        Brain.isExitingLevel = false;

        // Hands the camera back to the player once the walk has finished.
        mainCamera.target = currentPlayer.transform;

        if (PlayerPrefs.GetInt("TransitionMode") == TransitionMode.walkLeft || PlayerPrefs.GetInt("TransitionMode") == TransitionMode.walkRight)
        {
            currentPlayer.StopRunning();
        }
        else if(PlayerPrefs.GetInt("TransitionMode") == TransitionMode.jump)
        {
            // Each hero name gets its own finish trigger after a jump. A name not listed here gets
            // no finish trigger.
            switch(currentPlayer.name)
            {
                case "Fulmine":
                    currentPlayer.TriggerAnimator(GameCommonVariables.Fulmine_supercorsaC);
                    break;
                case "Pioggia":
                    currentPlayer.TriggerAnimator(GameCommonVariables.Pioggia_trasportoB);
                    break;
                case "Neve":
                    currentPlayer.TriggerAnimator("FineJump");
                    break;
                case "Nuvola":
                    currentPlayer.TriggerAnimator(GameCommonVariables.Nuvola_trasportoC);
                    break;
                case "Vento":
                    currentPlayer.TriggerAnimator(GameCommonVariables.Vento_tornadoC);
                    break;
                case "Termo":
                    currentPlayer.TriggerAnimator(GameCommonVariables.Termo_surfC);
                    break;
            }
        }

        PlayerPrefs.DeleteKey("TransitionMode");
     }

    /// <summary>
    /// Counts the card keys missing from PlayerPrefs, out of twelve. Only whether a key exists
    /// matters, not its value. Example: if only two of the twelve keys are stored, missingCards is
    /// 10.
    /// </summary>
    private void CountMissingCards()
    {
        missingCards = 0;

        if (!PlayerPrefs.HasKey(GameCommonVariables.CardPHnuvola))
        {
            missingCards++;
        }
        if (!PlayerPrefs.HasKey(GameCommonVariables.CardPHfulmine))
        {
            missingCards++;
        }
        if (!PlayerPrefs.HasKey(GameCommonVariables.CardPHneve))
        {
            missingCards++;
        }
        if (!PlayerPrefs.HasKey(GameCommonVariables.CardPHpioggia))
        {
            missingCards++;
        }
        if (!PlayerPrefs.HasKey(GameCommonVariables.CardPHtermo))
        {
            missingCards++;
        }
        if (!PlayerPrefs.HasKey(GameCommonVariables.CardPHvento))
        {
            missingCards++;
        }
        if (!PlayerPrefs.HasKey(GameCommonVariables.CardFulmine))
        {
            missingCards++;
        }
        if (!PlayerPrefs.HasKey(GameCommonVariables.CardPioggia))
        {
            missingCards++;
        }
        if (!PlayerPrefs.HasKey(GameCommonVariables.CardVento))
        {
            missingCards++;
        }
        if (!PlayerPrefs.HasKey(GameCommonVariables.CardNeve))
        {
            missingCards++;
        }
        if (!PlayerPrefs.HasKey(GameCommonVariables.CardNuvola))
        {
            missingCards++;
        }
        if (!PlayerPrefs.HasKey(GameCommonVariables.CardTermo))
        {
            missingCards++;
        }
    }
	
	/// <summary>
	/// Subscribes to TransitionKit's screen-obscured event while the object is enabled. OnDisable
	/// removes the handler so a disabled manager gets no calls.
	/// </summary>
	void OnEnable()
	{
		TransitionKit.onScreenObscured += onScreenObscured;
	}


	void OnDisable()
	{
		TransitionKit.onScreenObscured -= onScreenObscured;
	}


	/// <summary>
	/// Called when a TransitionKit transition covers the screen. The handler does nothing.
	/// </summary>
	void onScreenObscured()
	{
	}

    /// <summary>
    /// Passes on the current hero's hotspot block flag, so it follows the hero after a swap.
    /// </summary>
    public bool PlayerIsBlocked()
    {
        return currentPlayer.isBlockedByHotspot;
    }
	
	/// <summary>
	/// Starts the swap and returns at once. The new hero exists only after the asynchronous load in
	/// addHero has finished.
	/// </summary>
	public void addAMeteoHeroToTheScene(int indexHero)
	{
		StartCoroutine(addHero(indexHero));
	}

    /// <summary>
    /// Call this after a card key is written to PlayerPrefs so MissingCards stays current.
    /// </summary>
    public void RefreshCardsCount()
    {
        CountMissingCards();
    }
	
	/// <summary>
	/// Swaps the hero. The new one keeps the old hero's x, while its y comes from the prefab or, on
	/// the bridge, from BridgeController. The old hero is destroyed and the new one is created at z
	/// = 2; then the GUI, camera and listeners are pointed at it. Three seconds later unused assets
	/// are unloaded.
	/// </summary>
	private IEnumerator addHero(int indexHero)
	{	
		// Sends Tempus away before the swap if it is in the scene.
		if (TempusHandler.Tempus.isInTheScene)
		{
			TempusHandler.Tempus.sendAway();
		}

		isChangingHero = true;
		
		float heroX = currentHero.transform.position.x;
		float heroY = 0f;

		bool onBridge = false;

		string heroName = UsefulFunction.GetHeroNameFromIndex(indexHero);
		
		// Loads "HeroesGame/" plus the name for this index from Resources, and yields until the
		// load completes.
		ResourceRequest asyncRequest = Resources.LoadAsync("HeroesGame/" + heroName);
	    yield return asyncRequest;
	    GameObject hero = asyncRequest.asset as GameObject;

        // The selected index is saved before the GUI refresh, which comes next.
        PlayerPrefs.SetInt(GameCommonVariables.SelectedHero, indexHero);
        
		buttonGUI.refreshMultiButton();

		// Off the bridge, the new hero takes its y from the prefab's stored position.
		if (currentPlayer.isOnTheBridge == false)
		{
			heroY = hero.transform.position.y;

			Destroy(currentHero);
		}
		else
		{
			onBridge = true;

			// On the bridge, each index sets the bridge's YHero and then asks the matching
			// BridgeController method for the y at the old hero's x and z. An index outside 0 to 5
			// leaves heroY at 0.
			GameObject bridge = GameObject.Find("02-ponte-fronte");
			BridgeController bridgeScript = bridge.GetComponent<BridgeController>();

            switch (indexHero)
            {
                case 0:
                    bridgeScript.YHero = -1;
                    heroY = bridgeScript.BridgeFulmine(new Vector3(currentHero.transform.position.x,
                                                            0,
                                                            currentHero.transform.position.z));
                    break;
                case 1:
                    bridgeScript.YHero = -2.38f;
                    heroY = bridgeScript.BridgePioggia(new Vector3(currentHero.transform.position.x,
                                                            0,
                                                            currentHero.transform.position.z));
                    break;
                case 2:
                    bridgeScript.YHero = -1.35f;
                    heroY = bridgeScript.BridgeVento(new Vector3(currentHero.transform.position.x,
                                                            0,
                                                            currentHero.transform.position.z));
                    break;
                case 3:
                    bridgeScript.YHero = -2.6f;
                    heroY = bridgeScript.BridgeNuvola(new Vector3(currentHero.transform.position.x,
                                                            0,
                                                            currentHero.transform.position.z));
                    break;
                case 4:
                    bridgeScript.YHero = -1;
                    heroY = bridgeScript.BridgeTermo(new Vector3(currentHero.transform.position.x,
                                                            0,
                                                            currentHero.transform.position.z));
                    break;
                case 5:
                    bridgeScript.YHero = -2.3f;
                    heroY = bridgeScript.BridgeNeve(new Vector3(currentHero.transform.position.x,
                                                            0,
                                                            currentHero.transform.position.z));
                    break;
            }

			Destroy(currentHero);
		}
		
		currentHero = Instantiate(hero, new Vector3(heroX, heroY, 2f), Quaternion.Euler(0, 0, 0)) as GameObject;

		currentPlayer = currentHero.GetComponent<PlayerHandler>();

		// yValue always comes from the prefab's y, even when the hero is placed on the bridge at a
		// different heroY.
		currentPlayer.yValue = hero.transform.position.y;

		// The GameObject is renamed to CharacterName because the hero name checks in Awake and
		// walkingIn read GameObject.name.
		currentHero.name = currentPlayer.CharacterName;

		if (onBridge)
		{  
			// Carries the bridge state over to the new hero. Off the bridge the prefab's own value
			// stays.
			currentPlayer.isOnTheBridge = onBridge;
		}
		
		mainCamera.target = currentHero.transform;
        GUIOpen = false;
		// The null check skips the event when nothing is subscribed.
		if (onChangeCharacter != null)
		{
			onChangeCharacter();
		}

        // The 3 s delay gives the destroyed hero time to be released before unused assets are
        // unloaded.
        yield return new WaitForSeconds(3f);
        
        Resources.UnloadUnusedAssets();

	}
	
	/// <summary>
	/// Opens the first two black bars and passes the hotspot state to the camera. blackBars must
	/// have at least two entries.
	/// </summary>
	public void AddBlackBarsToTheScene(Hotspot hotspot, bool isHotspot)
	{
		blackBars[0].setIsOpen(true);
		blackBars[1].setIsOpen(true);
		mainCamera.setIsHotspot(hotspot, isHotspot);
	}
	
	/// <summary>
	/// Closes the first two black bars and passes the hotspot state to the camera.
	/// </summary>
	public void RemoveBlackBarsToTheScene(Hotspot hotspot, bool isHotspot)
	{
		blackBars[0].setIsOpen(false);
		blackBars[1].setIsOpen(false);
		
		mainCamera.setIsHotspot(hotspot, isHotspot);
	}

    /// <summary>
    /// Read-only; its value changes only through CountMissingCards.
    /// </summary>
    public int MissingCards
    {
        get
        {
            return missingCards;
        }
    }
}
