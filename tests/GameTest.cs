using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world, as a fresh start of the player would, and ends with no error logged.</summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance of the test class for every test, so this runs before each one.
    /// Host is reached only through static members, so its state is shared by all tests; that is
    /// why the assembly turns off parallel tests.
    /// </summary>
    protected GameTest()
    {
        Host.Reset();
    }

    /// <summary>
    /// xUnit calls Dispose after every test, pass or fail. An exception logged during the test
    /// fails it here even when all of its own asserts held. Overrides should call this base.
    /// </summary>
    public virtual void Dispose()
    {
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>A new object, inactive until the host has set it up (as a scene's objects are before their Awake).</summary>
    public static GameObject Inactive(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        // Deactivated before any component is added, so Unity holds back Awake and OnEnable until
        // SetActive(true). Callers set the components' fields in between.
        go.SetActive(false);
        if (parent != null)
            go.transform.parent = parent.transform;
        return go;
    }

    public static GameObject MainCamera(Vector3 position)
    {
        // Left inactive so a caller can add more components first, as Level.Build does with
        // CameraController. The caller must activate it.
        var camera = Inactive("Main Camera");
        // Camera.main looks up this tag.
        camera.tag = "MainCamera";
        camera.transform.position = position;
        camera.AddComponent<Camera>();
        // Tests look for playing AudioSources among this object's components.
        camera.AddComponent<AudioManager>();
        return camera;
    }

    public static GameObject MainCamera()
    {
        // At z -20 the camera is in front of the world objects, which the tests place between z 2
        // and z 5.
        var camera = MainCamera(new Vector3(0, 0, -20));
        camera.SetActive(true);
        return camera;
    }

    /// <summary>Tempus with his balloon, as a scene holds him.</summary>
    public static TempusHandler Tempus()
    {
        var tempus = Inactive("Tempus");
        var balloon = Inactive("Balloon", tempus);
        // Active itself, but not active in the hierarchy until its parent is activated below.
        balloon.SetActive(true);
        var handler = tempus.AddComponent<TempusHandler>();
        // Both fields are set while Tempus is still inactive, so his handler has them when it
        // wakes.
        handler.balloon = balloon;
        handler.testo = balloon.AddComponent<UnityEngine.UI.Text>();
        tempus.SetActive(true);
        return handler;
    }

    /// <summary>The game UI's card view a MeteoCard opens: "CanvasGameUI/CardsView" (hidden) with "C_Card".</summary>
    public static GameObject CardsView()
    {
        // GameObject.Find sees only active objects, so it finds the canvas but never the hidden
        // view. Transform.Find also finds inactive children. Reusing the canvas keeps one view for
        // all cards, as in BuildRavine, where two cards share it.
        var canvas = GameObject.Find("CanvasGameUI");
        if (canvas != null)
            return canvas.transform.Find("CardsView").gameObject;
        canvas = new GameObject("CanvasGameUI");
        var view = Inactive("CardsView", canvas);
        view.AddComponent<Animator>();
        new GameObject("C_Card").transform.parent = view.transform;
        view.transform.Find("C_Card").gameObject.AddComponent<Animator>();
        return view;
    }

    /// <summary>A MeteoCard lying in the world, hidden until its animator gets "tap", and the card view it opens.</summary>
    public static CardScript Card(string key, Vector3 position)
    {
        // The view must exist before the card wakes at the end of this method.
        CardsView();
        var go = Inactive("Carta" + key);
        go.tag = "Spot";
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = new Vector2(2f, 3f);
        var card = go.AddComponent<CardScript>();
        card.animator = go.AddComponent<Animator>();
        card.TriggerPotere = key;
        go.SetActive(true);
        return card;
    }

    /// <summary>A finger down on a world point, held for a few frames.</summary>
    public static void Hold(Vector3 worldPoint, float seconds = 0.2f)
    {
        // The finger is still down when this returns, so the caller must Release it. One frame
        // sees the touch begin before the rest of the time runs.
        Host.TouchDown(Host.ScreenPoint(worldPoint));
        Host.Frame();
        Host.Run(seconds);
    }

    /// <summary>A tap: down, a frame, up, a frame.</summary>
    public static void Tap(Vector3 worldPoint)
    {
        // There is a frame after each change, so the down and the up fall on separate frames.
        Host.TouchDown(Host.ScreenPoint(worldPoint));
        Host.Frame();
        Host.TouchUp();
        Host.Frame();
    }

    /// <summary>Lifts the finger and lets the frame see it.</summary>
    public static void Release()
    {
        Host.TouchUp();
        Host.Frame();
    }
}

/// <summary>The objects a world scene holds (DESIGN.md "Tests and the example"), built as the scene would hold them.</summary>
public class Level
{
    /// <summary>
    /// The order gives each hero's index. NewHero stores it as meteoheroesIndex, and HeroComesIn
    /// passes it to addAMeteoHeroToTheScene. Termo is 4, the "selectedHero" HeroTests expects for
    /// him.
    /// </summary>
    public static readonly string[] Heroes = { "Fulmine", "Pioggia", "Vento", "Nuvola", "Termo", "Neve" };

    public GameObject Camera;
    public CameraController CameraController;
    public EventSystem EventSystem;
    public TempusHandler Tempus;
    public SoundManager Music;
    public BlackBarsController[] Bars;
    public WeatherSystem Weather;
    public PlayerHandler Hero;
    public MainSceneLevelManager Manager;
    public TWLevelStreamer2D Streamer;
    public TutorialScript Tutorial;

    public Animator HeroAnimator { get { return Hero.animator; } }

    /// <summary>A world scene with one hero at heroX. With tutorialDone the "Tutorial" key is 1, as after the first game.</summary>
    public static Level Build(string hero, WorldPlace place = WorldPlace.bosco, float heroX = 0f, bool tutorialDone = true)
    {
        // Set only when absent, so a language a test sets before Build (such as "EN") stands.
        if (!PlayerPrefs.HasKey("Lingua"))
            PlayerPrefs.SetString("Lingua", "IT");
        // With tutorialDone false the key is left as it is.
        if (tutorialDone)
            PlayerPrefs.SetInt("Tutorial", 1);

        var level = new Level();
        // The camera starts over the hero's x.
        var camera = GameTest.MainCamera(new Vector3(heroX, 0, -20));
        level.CameraController = camera.AddComponent<CameraController>();
        camera.SetActive(true);
        level.Camera = camera;

        level.EventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
        level.Tempus = GameTest.Tempus();
        level.Music = new GameObject("SoundManager").AddComponent<SoundManager>();

        level.Bars = new BlackBarsController[2];
        for (int i = 0; i < 2; i++)
        {
            var bar = GameTest.Inactive("BlackBar" + i);
            level.Bars[i] = bar.AddComponent<BlackBarsController>();
            level.Bars[i].animator = bar.AddComponent<Animator>();
            bar.SetActive(true);
        }

        level.Weather = BuildWeather();
        // The objects wake in the order they are activated: weather, hero, then the manager with
        // its fields set, then the tutorial and the streamer.
        level.Hero = NewHero(hero, new Vector3(heroX, -4f, 2f), false);
        level.Hero.gameObject.SetActive(true);

        // The manager stays inactive until every field it is given has been set.
        var manager = GameTest.Inactive("LevelManager");
        level.Manager = manager.AddComponent<MainSceneLevelManager>();
        level.Manager.mainCamera = level.CameraController;
        level.Manager.currentPlayer = level.Hero;
        level.Manager.eventSystem = level.EventSystem;
        level.Manager.blackBars = level.Bars;
        level.Manager.currentPlace = place;
        manager.SetActive(true);

        var streamer = GameTest.Inactive("LevelStreamer");
        level.Streamer = streamer.AddComponent<TWLevelStreamer2D>();
        // An empty list, not null.
        level.Streamer.currentLevels = new List<string>();
        level.Streamer.loadingImage = new GameObject("LoadingImage");
        level.Streamer.occhioDiBue = new GameObject("OcchioDiBue");
        var changer = new GameObject("ButtonChanger");
        changer.AddComponent<Animator>();
        level.Streamer.buttonChanger = changer;
        var tutorial = GameTest.Inactive("Tutorial");
        level.Tutorial = tutorial.AddComponent<TutorialScript>();
        level.Tutorial.animator = tutorial.AddComponent<Animator>();
        level.Tutorial.TutorialAnimatore = level.Tutorial.animator;
        level.Tutorial.ButtonChanger = changer;
        // The tutorial wakes before the streamer, which is given it while still inactive.
        tutorial.SetActive(true);
        level.Streamer.tutorial = level.Tutorial;
        streamer.SetActive(true);
        return level;
    }

    /// <summary>The hero comes in from the hero menu; the player taps the spot (if any) while his entrance clip plays,
    /// and the clip ends (finishedChangingHero). Returns the hero, who should now be free to act.</summary>
    public PlayerHandler HeroComesIn(string hero, Vector3? tapWhileComing = null)
    {
        Manager.buttonGUI = WorldJobsTests.HeroMenu();
        // The entering hero is built as a prefab at x 0 and registered at "HeroesGame/<name>"
        // before addAMeteoHeroToTheScene is called with his index.
        Host.AddAsset("HeroesGame/" + hero, NewHero(hero, new Vector3(0f, -4f, 2f), true).gameObject);
        // Array.IndexOf gives -1 for a name not in Heroes.
        Manager.addAMeteoHeroToTheScene(System.Array.IndexOf(Heroes, hero));
        // One frame for the new hero to appear. The optional tap then falls before his entrance
        // ends.
        Host.Frame();
        if (tapWhileComing.HasValue)
            GameTest.Tap(tapWhileComing.Value);
        Manager.currentPlayer.SendMessage("finishedChangingHero");   // the end of his entrance clip
        // Manager.currentPlayer is the new hero; the Hero field still holds the one Build made.
        return Manager.currentPlayer;
    }

    /// <summary>A hero as his prefab holds him: his script, an Animator, a SpriteRenderer and a collider.</summary>
    public static PlayerHandler NewHero(string name, Vector3 position, bool prefab)
    {
        // A scene hero starts inactive and the caller activates him.
        var hero = prefab ? Host.NewPrefab(name) : GameTest.Inactive(name);
        hero.transform.position = position;
        var animator = hero.AddComponent<Animator>();
        hero.AddComponent<SpriteRenderer>();
        hero.AddComponent<BoxCollider>().size = new Vector3(2f, 4f, 1f);
        // Type.GetType takes an assembly-qualified name and returns null for one it cannot find.
        // Each hero needs a class "<name>Script" in Assembly-CSharp that derives from
        // PlayerHandler, or the cast throws InvalidCastException.
        var script = (PlayerHandler)hero.AddComponent(Type.GetType(name + "Script, Assembly-CSharp"));
        script.animator = animator;
        // This is -1 for a name outside Heroes.
        script.meteoheroesIndex = Array.IndexOf(Heroes, name);
        // The hero's ground height is the y he is built at, which is -4 in every caller here.
        script.yValue = position.y;
        return script;
    }

    static WeatherSystem BuildWeather()
    {
        var go = GameTest.Inactive("WeatherSystem");
        var weather = go.AddComponent<WeatherSystem>();
        weather.fulmini = new List<ParticleSystem>();
        weather.pioggia = new List<GameObject>();
        weather.neve = new List<GameObject>();
        weather.nuvolaPower = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            var thunder = new GameObject("Fulmine" + i);
            thunder.AddComponent<Renderer>();
            weather.fulmini.Add(thunder.AddComponent<ParticleSystem>());
            weather.pioggia.Add(Precipitation("Pioggia" + i));
            weather.neve.Add(Precipitation("Neve" + i));
        }
        // HeroTests tells the spawned powers apart by the prefixes of these names: "TermoCaldo"
        // for Termo's default power, "TermoFreddo" on the ice.
        weather.MeteoHeroPower = new[]
        {
            Power<TermoPowerController>("TermoFreddo"),
            Power<TermoPowerController>("TermoCaldo"),
            Power<NuvolaPowerController>("Nuvola"),
            Power<VentoPowerController>("Vento"),
        };
        go.SetActive(true);
        return weather;
    }

    static GameObject Precipitation(string name)
    {
        var go = new GameObject(name);
        // Tests look up these two children by name, "Collider_PlaneTransform" and "PS_RainStreak".
        new GameObject("Collider_PlaneTransform").transform.parent = go.transform;
        var streak = new GameObject("PS_RainStreak");
        streak.transform.parent = go.transform;
        streak.AddComponent<Renderer>();
        streak.AddComponent<ParticleSystem>();
        return go;
    }

    static GameObject Power<T>(string name) where T : MeteoHeroPower
    {
        var prefab = Host.NewPrefab(name);
        // HeroTests counts the powers in play by this tag.
        prefab.tag = "MHPower";
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<BoxCollider>().size = new Vector3(3f, 2f, 1f);
        var power = prefab.AddComponent<T>();
        power.animator = prefab.AddComponent<Animator>();
        return prefab;
    }
}
