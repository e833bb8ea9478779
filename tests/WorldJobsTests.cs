/*
 * Integration tests of a world level's jobs: collecting a MeteoCard, the hero menu and swapping
 * heroes, leaving the level by the edge, the sea, a card exit or a bridge, and the tutorial. Each
 * test builds a level with Level.Build and adds the objects it needs. Many are created inactive
 * and activated only after their fields are set, so their Unity startup callbacks run with those
 * fields in place. Simulated touches (Tap, Hold, Drag, Release) and Host.Run drive the level. The
 * checks read PlayerPrefs, animator bools and triggers, Tempus's text and the active scene's build
 * index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs of a world scene: collecting a card, switching hero, leaving the level, the tutorial.</summary>
public class WorldJobsTests : GameTest
{
    /// <summary>
    /// Twelve card keys, six with the PH prefix and six without. Setting all of them to 1 marks
    /// every card as found.
    /// </summary>
    static readonly string[] AllCards = { "PHNuvola", "PHFulmine", "PHNeve", "PHPioggia", "PHTermo", "PHVento", "Fulmine", "Pioggia", "Vento", "Neve", "Nuvola", "Termo" };

    // ---- J18 collecting a MeteoCard ----

    [Fact]
    public void ATappedCardIsSavedAndShownInItalianAndTheBigCardClosesItAndCountsTheMissingOnes()
    {
        var level = Level.Build("Fulmine");
        var view = CardsView();
        var card = Card("PHTermo", new Vector3(6f, 0f, 2f));
        var big = BigCard(view, new Vector3(-6f, 2f, 1f));
        Host.Frame();

        // Tapping the card saves its key as 1, opens the cards view and sets the bool named after
        // the key plus IT. It also fires "active" on the C_Card animator and "rivela" on the card,
        // and marks the GUI as open.
        Tap(new Vector3(6f, 0f, 2f));
        Assert.Equal(1, PlayerPrefs.GetInt("PHTermo"));
        Assert.True(view.activeSelf);
        Assert.True(view.GetComponent<Animator>().GetBool("PHTermoIT"));
        Assert.Contains("active", Host.Triggers(view.transform.Find("C_Card").GetComponent<Animator>()));
        Assert.Contains("rivela", Host.Triggers(card.animator));
        Assert.True(level.Manager.GUIOpen);

        Tap(new Vector3(-6f, 2f, 1f));
        Assert.Contains("tap", Host.Triggers(big.animator));
        Assert.False(level.Manager.GUIOpen);
        // Only one of the twelve keys is saved, so 12 minus 1 leaves 11 missing, and Tempus does
        // not yet give the all-cards phrase.
        Assert.Equal(11, level.Manager.MissingCards);
        Assert.DoesNotContain("tutte le MeteoCard", level.Tempus.testo.text);
        // The close is completed by hand: the DisattivaGameObject message followed by
        // UnlockTapAction leaves the view inactive.
        big.SendMessage("DisattivaGameObject");
        big.UnlockTapAction();
        Assert.False(view.activeSelf);

        // the last card: Tempus congratulates
        foreach (var key in AllCards)
            PlayerPrefs.SetInt(key, 1);
        view.SetActive(true);
        Host.Frame();
        Tap(new Vector3(-6f, 2f, 1f));
        Assert.Equal(0, level.Manager.MissingCards);
        Assert.Contains("tutte le MeteoCard", level.Tempus.testo.text);
    }

    [Fact]
    public void TheCardCannotBeTakenWhileThePowerIsHeld()
    {
        var level = Level.Build("Fulmine");
        var view = CardsView();
        Card("Fulmine", new Vector3(6f, 0f, 2f));
        Host.Frame();

        // Holding for half a second sets the hero's mainAction. Sliding that finger onto the card
        // must not collect it: no key is saved and the view stays closed.
        Hold(new Vector3(-4f, -4f, 2f), 0.5f);
        Assert.True(level.Hero.mainAction);
        Host.TouchMove(Host.ScreenPoint(new Vector3(6f, 0f, 2f)));
        Host.Run(0.3f);
        Assert.False(PlayerPrefs.HasKey("Fulmine"));
        Assert.False(view.activeSelf);
        Release();
    }

    /// <summary>
    /// Builds the big card inside the cards view, tagged Spot with a 3 by 4 collider so a tap at
    /// its position hits it. It is activated only after its animator and view are assigned.
    /// </summary>
    static CardBigScript BigCard(GameObject view, Vector3 position)
    {
        var go = Inactive("CartaGrande", view);
        go.tag = "Spot";
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = new Vector2(3f, 4f);
        var big = go.AddComponent<CardBigScript>();
        big.animator = go.AddComponent<Animator>();
        big.ObjCardsView = view;
        go.SetActive(true);
        return big;
    }

    // ---- J19 switching hero ----

    [Fact]
    public void TheHeroMenuOpensAndAnotherHeroLoadsHisSceneOfThisWorld()
    {
        // The hero starts at x 7, and after choosing another hero the saved spawnPoint is expected
        // to be 7.
        var level = Level.Build("Fulmine", WorldPlace.steppa, heroX: 7f);
        var gui = HeroMenu();
        var neve = HeroButton(gui, "Bt_Neve", 5, new Vector3(-4f, 4f, 0f));
        Host.Frame();

        // The first tap opens the menu and the second closes it. GUIOpen stays true until 0.6
        // seconds after closing. UnlockTapAction follows each tap on the menu before the next tap
        // is made.
        Tap(MenuButton);
        Assert.True(gui.isOpened);
        Assert.True(gui.animator.GetBool("open"));
        Assert.True(gui.otherButton.GetComponent<Animator>().GetBool("active"));
        Assert.True(level.Manager.GUIOpen);
        gui.UnlockTapAction();
        Tap(MenuButton);
        Assert.False(gui.isOpened);
        Host.Run(0.6f);
        Assert.False(level.Manager.GUIOpen);
        gui.UnlockTapAction();

        Tap(MenuButton);
        gui.UnlockTapAction();
        // Choosing Neve (index 5) sets the hero's Exit bool, saves spawnPoint and closes the menu.
        // After 1.4 seconds the scene with build index 16 is active.
        Tap(neve.transform.position);
        Assert.True(level.HeroAnimator.GetBool("Exit"));
        Assert.Equal(7, PlayerPrefs.GetInt("spawnPoint"));
        Assert.False(gui.isOpened);
        Host.Run(1.4f);
        Assert.Equal(16, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheSameHerosButtonOnlyClosesTheMenuAndTheCentraleButtonGoesToTheMap()
    {
        var level = Level.Build("Fulmine");
        var gui = HeroMenu();
        // Index 0 is the button for Fulmine, the hero this level was built with. Tapping it only
        // closes the menu: no Exit, no spawnPoint, and the scene stays at index 0 even after 2
        // seconds.
        var fulmine = HeroButton(gui, "Bt_Fulmine", 0, new Vector3(-4f, 4f, 0f));
        var centrale = new GameObject("Button-Centrale");
        centrale.tag = "ActiveObject";
        centrale.transform.position = new Vector3(4f, 4f, 0f);
        centrale.AddComponent<BoxCollider2D>();
        // The test relies on the TWGUIHandler added to the camera to load scene index 1 when
        // Button-Centrale is tapped.
        level.Camera.AddComponent<TWGUIHandler>();
        Host.Frame();

        Tap(MenuButton);
        gui.UnlockTapAction();
        Tap(fulmine.transform.position);
        Assert.False(gui.isOpened);
        Assert.False(gui.animator.GetBool("open"));
        Assert.False(gui.otherButton.GetComponent<Animator>().GetBool("active"));
        Assert.False(level.Manager.GUIOpen);
        Assert.False(level.HeroAnimator.GetBool("Exit"));
        Assert.False(PlayerPrefs.HasKey("spawnPoint"));
        gui.UnlockTapAction();
        Host.Run(2f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        Tap(centrale.transform.position);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void AddingAHeroSwapsHimInPlaceAndTheCameraFollowsHim()
    {
        var level = Level.Build("Fulmine", heroX: 12f);
        level.Manager.buttonGUI = HeroMenu();
        // The Neve prefab is registered under HeroesGame/Neve for addAMeteoHeroToTheScene(5) to
        // load. The new hero is expected to keep the prefab's y of -3.5 but take the old hero's x
        // of 12.
        var prefab = Level.NewHero("Neve", new Vector3(0f, -3.5f, 2f), prefab: true);
        Host.AddAsset("HeroesGame/Neve", prefab.gameObject);
        int changed = 0;
        System.Action onChange = () => changed++;
        // The event is static, so the handler is removed straight after the swap to keep it from
        // counting changes in other tests.
        MainSceneLevelManager.onChangeCharacter += onChange;
        Host.Frame();

        level.Manager.addAMeteoHeroToTheScene(5);
        Host.Frame();
        MainSceneLevelManager.onChangeCharacter -= onChange;

        var neve = GameObject.Find("Neve");
        Assert.NotNull(neve);
        // Unity's overloaded == reports a destroyed object as null, which confirms the old hero
        // was removed. Assert.Null would not see this.
        Assert.True(level.Hero == null);
        Assert.Equal(new Vector3(12f, -3.5f, 2f), neve.transform.position);
        Assert.Same(neve.GetComponent<PlayerHandler>(), level.Manager.currentPlayer);
        Assert.Same(neve.transform, level.CameraController.target);
        Assert.Equal(5, PlayerPrefs.GetInt("selectedHero"));
        // The Nix icon becomes fully opaque and the Fulmen icon fully transparent, matching the
        // new hero.
        Assert.Equal(1f, GameObject.Find("Multi-button/Icone/Ico_Nix").GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(0f, GameObject.Find("Multi-button/Icone/Ico_Fulmen").GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(1, changed);
        Assert.False(level.Manager.GUIOpen);
    }

    [Fact]
    public void ASpotAnswersTheHeroAddedToTheScene()
    {
        var level = Level.Build("Fulmine");
        var masso = Inactive("Masso");
        masso.tag = "Spot";
        masso.transform.position = new Vector3(4f, 0f, 4f);
        masso.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        var spot = masso.AddComponent<MassoController>();
        spot.animator = masso.AddComponent<Animator>();
        masso.SetActive(true);
        Host.Frame();

        // Termo's power is held for 1.5 seconds, slid onto the boulder and kept there for 5
        // seconds, after which the boulder's animator must have received "termo".
        level.HeroComesIn("Termo");
        Hold(new Vector3(-5f, -6f, 2f), 1.5f);   // his power, slid onto the boulder
        Host.TouchMove(Host.ScreenPoint(masso.transform.position));
        Host.Run(5f);
        Assert.Contains("termo", Host.Triggers(spot.animator));
        Release();
    }

    [Fact]
    public void TheHeroScenesLoaderHidesTheLevelChangerAndStartsTheMusic()
    {
        MainCamera();
        var music = new GameObject("SoundManager").AddComponent<SoundManager>();
        // The loader is created inactive so that soundManager, changeLevel and indexHeroToLoad are
        // set before its startup. On the first frame it hides changeLevel and enables the music.
        var loader = Inactive("LoadCharacter").AddComponent<LoadCharacterPrefab>();
        loader.soundManager = music;
        loader.changeLevel = new GameObject("ChangeLevel");
        loader.indexHeroToLoad = 5;
        loader.gameObject.SetActive(true);
        Host.Frame();
        Assert.False(loader.changeLevel.activeSelf);
        Assert.True(music.isEnabled);
    }

    /// <summary>
    /// The hero menu button's position, shared by HeroMenu and the taps that open and close the
    /// menu.
    /// </summary>
    static readonly Vector3 MenuButton = new Vector3(-8f, 4f, 0f);

    /// <summary>The hero button (CharactersGUI) on its canvas, with the Multi-button icons and the other button.</summary>
    internal static CharactersGUI HeroMenu()
    {
        var multi = new GameObject("Multi-button");
        new GameObject("Mask").transform.parent = multi.transform;
        var icons = new GameObject("Icone");
        icons.transform.parent = multi.transform;
        foreach (var name in new[] { "Fulmen", "Pluvia", "Ventum", "Nubes", "Thermo", "Nix" })
        {
            var icon = new GameObject("Ico_" + name);
            icon.AddComponent<SpriteRenderer>();
            icon.transform.parent = icons.transform;
        }
        var canvas = new GameObject("CanvasGUI");
        canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(1280f, 720f);
        var button = Inactive("Button-Characters", canvas);
        button.tag = "ActiveObject";
        button.transform.position = MenuButton;
        button.AddComponent<BoxCollider2D>();
        var gui = button.AddComponent<CharactersGUI>();
        gui.animator = button.AddComponent<Animator>();
        gui.otherButton = new GameObject("Characters");
        gui.otherButton.AddComponent<Animator>();
        button.SetActive(true);
        return gui;
    }

    /// <summary>
    /// Each hero button is a child of the menu's otherButton, carries the hero index and refers
    /// back to the menu that it closes.
    /// </summary>
    static BtCharacter HeroButton(CharactersGUI gui, string name, int index, Vector3 position)
    {
        var go = Inactive(name, gui.otherButton);
        go.tag = "ActiveObject";
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>();
        var bt = go.AddComponent<BtCharacter>();
        bt.meteoIndex = index;
        bt.referenceCharacterGUI = gui;
        go.SetActive(true);
        return bt;
    }

    // ---- J20 leaving the level ----

    [Fact]
    public void WalkingIntoTheRightEdgeRunsTheHeroOutAndLoadsTheNextSceneRight()
    {
        var level = Level.Build("Fulmine");
        // An edge trigger at x 6 with BordoExit is placed between the hero and the drag target.
        // spawnPoint is set after the first frame, and leaving the level must delete it.
        level.Manager.nextSceneRight = SceneNumber.steppaFulmine;
        level.Manager.nextSceneLeft = SceneNumber.grottaFulmine;
        Trigger("Bordo", "Untagged", 6f).AddComponent<BordoExit>();
        Host.Frame();
        PlayerPrefs.SetInt("spawnPoint", 3);

        // Dragging to x 12 crosses the edge at x 6. This sets isExitingLevel and clears the
        // camera's target. After the release, the hero keeps running more than 7 units within a
        // second. Scene 15 loads 1.5 seconds later with TransitionMode 1.
        Drag(level.Hero, 12f, 1.5f);
        Assert.True(level.Manager.isExitingLevel);
        Assert.Null(level.CameraController.target);
        float x = level.Hero.transform.position.x;
        Release();
        Host.Run(1f);
        Assert.True(level.Hero.transform.position.x > x + 7f);
        Host.Run(1.5f);
        Assert.Equal(15, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, PlayerPrefs.GetInt("TransitionMode"));
        Assert.False(PlayerPrefs.HasKey("spawnPoint"));
    }

    [Fact]
    public void FulmineCrossesTheSeaOnlyFromHisOwnShoreWithHisJump()
    {
        var level = Level.Build("Fulmine", WorldPlace.mare);
        level.Manager.nextSceneRight = SceneNumber.articoFulmine;
        // The SeaLeft trigger is at x 5 and the SeaLeftTermo trigger at x 12.
        Trigger("Mare", "SeaLeft", 5f);
        Trigger("MareTermo", "SeaLeftTermo", 12f);
        Host.Frame();

        // Crossing only SeaLeft on the way to x 8 leaves TransitionMode unset and fires no
        // SuperCorsaA.
        Drag(level.Hero, 8f, 1.5f);
        Assert.False(PlayerPrefs.HasKey("TransitionMode"));
        Assert.DoesNotContain("SuperCorsaA", Host.Triggers(level.HeroAnimator));

        // Moving on to x 16 crosses SeaLeftTermo, which sets TransitionMode 2 and fires
        // SuperCorsaA. Scene 27 loads 2 seconds after the release.
        Host.TouchMove(Host.ScreenPoint(new Vector3(16f, -4f, 2f)));
        Host.Run(1.5f);
        Assert.Equal(2, PlayerPrefs.GetInt("TransitionMode"));
        Assert.Contains("SuperCorsaA", Host.Triggers(level.HeroAnimator));
        Release();
        Host.Run(2f);
        Assert.Equal(27, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheCardExitFadesIntoItsScene()
    {
        Level.Build("Fulmine");
        var exit = new GameObject("CardExit");
        exit.tag = "ActiveObject";
        exit.transform.position = new Vector3(5f, 2f, 1f);
        exit.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        exit.AddComponent<CardExitScene>().nextSceneIndex = 9;
        Host.Frame();

        Tap(exit.transform.position);
        // Half a second after the tap, the card exit's scene, index 9, is active.
        Host.Run(0.5f);
        Assert.Equal(9, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheBridgeLiftsTheHeroAlongItAndANewHeroStartsAtHisBridgeHeight()
    {
        var level = Level.Build("Fulmine");
        level.Manager.buttonGUI = HeroMenu();
        var bridge = Inactive("02-ponte-fronte");
        bridge.transform.position = new Vector3(20f, 0f, 3f);
        bridge.transform.localScale = new Vector3(3f, 1f, 1f);
        // The sprite's 10 by 2 bounds, scaled by 3 in x, make a bridge 30 units wide centred on x
        // 20.
        bridge.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(10f, 2f, 0f)) };
        var controller = bridge.AddComponent<BridgeController>();
        controller.bridgeTransform = bridge;
        bridge.SetActive(true);
        Host.AddAsset("HeroesGame/Neve", Level.NewHero("Neve", new Vector3(0f, -3.5f, 2f), prefab: true).gameObject);
        Host.Frame();

        // After 4 seconds at x 8 the hero stands above y -1. After 4 more at x 16 he is more than
        // one unit higher and marked as on the bridge.
        Drag(level.Hero, 8f, 4f);
        float y1 = level.Hero.transform.position.y;
        Host.TouchMove(Host.ScreenPoint(new Vector3(16f, -4f, 2f)));
        Host.Run(4f);
        float y2 = level.Hero.transform.position.y;
        Assert.True(level.Hero.isOnTheBridge);
        Assert.True(y1 > -1f);
        Assert.True(y2 > y1 + 1f);
        Release();

        // Neve, swapped in at the same spot, must start already on the bridge at y 0.25 instead of
        // the prefab's -3.5.
        level.Manager.addAMeteoHeroToTheScene(5);
        Host.Frame();
        var neve = level.Manager.currentPlayer;
        Assert.Equal("Neve", neve.name);
        Assert.True(neve.isOnTheBridge);
        Assert.Equal(0.25f, neve.transform.position.y, 2);
    }

    /// <summary>
    /// Builds a plain 3D box trigger, 1 wide and 10 tall, at a given x on the z 2 plane the tests
    /// use for the hero. Its tag selects the behaviour; BordoExit is added only where a test needs
    /// it.
    /// </summary>
    static GameObject Trigger(string name, string tag, float x)
    {
        var go = new GameObject(name);
        go.tag = tag;
        go.transform.position = new Vector3(x, -4f, 2f);
        go.AddComponent<BoxCollider>().size = new Vector3(1f, 10f, 4f);
        return go;
    }

    /// <summary>A finger put on the hero and dragged along the ground to toX, held there.</summary>
    static void Drag(PlayerHandler hero, float toX, float seconds)
    {
        // One frame passes between the press and the move, so the touch begins on the hero. The
        // finger then stays down, and callers must Release it.
        Host.TouchDown(Host.ScreenPoint(hero.transform.position));
        Host.Frame();
        Host.TouchMove(Host.ScreenPoint(new Vector3(toX, hero.transform.position.y, 2f)));
        Host.Run(seconds);
    }

    // ---- J21 the tutorial ----

    [Fact]
    public void TheFirstGameRunsTheTutorialPageByPageAndEndsWithTheMissingCards()
    {
        // Only the Fulmine card is marked found, and the level is built with the tutorial not
        // done. On the first frame the Tutorial key becomes 1, tutorialOn is set, "enabled" fires
        // and Tempus opens the training.
        PlayerPrefs.SetInt("Fulmine", 1);
        var level = Level.Build("Fulmine", tutorialDone: false);
        var arrow = Inactive("FrecciaTutorial", level.Tutorial.gameObject);
        arrow.tag = "Spot";
        arrow.transform.position = new Vector3(8f, 3f, 0f);
        arrow.AddComponent<BoxCollider2D>();
        arrow.AddComponent<TutorialArrow>().tutorial = level.Tutorial;
        arrow.SetActive(true);
        Host.Frame();

        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Assert.True(level.Manager.tutorialOn);
        Assert.Contains("enabled", Host.Triggers(level.Tutorial.animator));
        Assert.Contains("Iniziamo l'allenamento", level.Tempus.testo.text);

        // One held press on the arrow turns exactly one page, so exactly one "tap" trigger is
        // fired. The following pages are then called directly.
        Hold(arrow.transform.position);   // a finger held on the arrow turns one page
        Release();
        Assert.Single(Host.Triggers(level.Tutorial.animator), "tap");
        level.Tutorial.fraseTutorial2();
        Assert.Contains("tieni il dito fermo", level.Tempus.testo.text);
        level.Tutorial.fraseTutorial3();
        level.Tutorial.fraseTutorial4();
        Assert.Contains("cambi eroe", level.Tempus.testo.text);
        // Page 4 also fires "change" on the hero changer button's animator.
        Assert.Contains("change", Host.Triggers(level.Streamer.buttonChanger.GetComponent<Animator>()));

        // Ending the tutorial hides it and clears tutorialOn. With 1 of the 12 cards found, Tempus
        // says that 11 are still to be discovered.
        level.Tutorial.endTutorial();
        Assert.False(level.Manager.tutorialOn);
        Assert.False(level.Tutorial.gameObject.activeSelf);
        Assert.Equal("Forza con l’allenamento! Ci sono ancora 11 MeteoCard da scoprire.", level.Tempus.testo.text);
    }

    [Fact]
    public void AfterTheFirstGameTheTutorialIsHiddenAndEveryCardFoundIsSaid()
    {
        // With every card found and the tutorial left done by default, the tutorial is hidden and
        // Tempus gives the all-cards phrase instead.
        foreach (var key in AllCards)
            PlayerPrefs.SetInt(key, 1);
        var level = Level.Build("Fulmine");
        Host.Frame();
        Assert.False(level.Tutorial.gameObject.activeSelf);
        Assert.False(level.Manager.tutorialOn);
        Assert.Contains("tutte le MeteoCard", level.Tempus.testo.text);
    }
}
