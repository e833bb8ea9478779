using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs of a world scene: collecting a card, switching hero, leaving the level, the tutorial.</summary>
public class WorldJobsTests : GameTest
{
    static readonly string[] AllCards = { "PHNuvola", "PHFulmine", "PHNeve", "PHPioggia", "PHTermo", "PHVento", "Fulmine", "Pioggia", "Vento", "Neve", "Nuvola", "Termo" };

    // ---- J18 collecting a MeteoCard ----

    [Fact]
    public void ATappedCardIsSavedAndShownInItalianAndTheBigCardClosesItAndCountsTheMissingOnes()
    {
        var level = Level.Build("Fulmine");
        var view = CardsView();
        var card = Card(new Vector3(6f, 0f, 2f), "PHTermo");
        var big = BigCard(view, new Vector3(-6f, 2f, 1f));
        Host.Frame();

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
        Assert.Equal(11, level.Manager.MissingCards);
        Assert.False(level.Tempus.isInTheScene);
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
        Card(new Vector3(6f, 0f, 2f), "Fulmine");
        Host.Frame();

        Hold(new Vector3(-4f, -4f, 2f), 0.5f);
        Assert.True(level.Hero.mainAction);
        Host.TouchMove(Host.ScreenPoint(new Vector3(6f, 0f, 2f)));
        Host.Run(0.3f);
        Assert.False(PlayerPrefs.HasKey("Fulmine"));
        Assert.False(view.activeSelf);
        Release();
    }

    static GameObject CardsView()
    {
        var canvas = new GameObject("CanvasGameUI");
        var view = Inactive("CardsView", canvas);
        view.AddComponent<Animator>();
        Inactive("C_Card", view).AddComponent<Animator>();
        return view;
    }

    static CardScript Card(Vector3 position, string key)
    {
        var go = Inactive("Carta" + key);
        go.tag = "Spot";
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        var card = go.AddComponent<CardScript>();
        card.animator = go.AddComponent<Animator>();
        card.TriggerPotere = key;
        go.SetActive(true);
        return card;
    }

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
        var level = Level.Build("Fulmine", WorldPlace.steppa, heroX: 7f);
        var gui = HeroMenu(level);
        var neve = HeroButton(gui, "Bt_Neve", 5, new Vector3(-4f, 4f, 0f));
        Host.Frame();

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
        var gui = HeroMenu(level);
        var fulmine = HeroButton(gui, "Bt_Fulmine", 0, new Vector3(-4f, 4f, 0f));
        var centrale = new GameObject("Button-Centrale");
        centrale.tag = "ActiveObject";
        centrale.transform.position = new Vector3(4f, 4f, 0f);
        centrale.AddComponent<BoxCollider2D>();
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
        level.Manager.buttonGUI = HeroMenu(level);
        var prefab = Level.NewHero("Neve", new Vector3(0f, -3.5f, 2f), prefab: true);
        Host.AddAsset("HeroesGame/Neve", prefab.gameObject);
        int changed = 0;
        System.Action onChange = () => changed++;
        MainSceneLevelManager.onChangeCharacter += onChange;
        Host.Frame();

        level.Manager.addAMeteoHeroToTheScene(5);
        Host.Frame();
        MainSceneLevelManager.onChangeCharacter -= onChange;

        var neve = GameObject.Find("Neve");
        Assert.NotNull(neve);
        Assert.True(level.Hero == null);
        Assert.Equal(new Vector3(12f, -3.5f, 2f), neve.transform.position);
        Assert.Same(neve.GetComponent<PlayerHandler>(), level.Manager.currentPlayer);
        Assert.Same(neve.transform, level.CameraController.target);
        Assert.Equal(5, PlayerPrefs.GetInt("selectedHero"));
        Assert.Equal(1f, GameObject.Find("Multi-button/Icone/Ico_Nix").GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(0f, GameObject.Find("Multi-button/Icone/Ico_Fulmen").GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(1, changed);
        Assert.False(level.Manager.GUIOpen);
    }

    static readonly Vector3 MenuButton = new Vector3(-8f, 4f, 0f);

    /// <summary>The hero button (CharactersGUI) on its canvas, with the Multi-button icons and the other button.</summary>
    static CharactersGUI HeroMenu(Level level)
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
}
