using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>The objects a world scene holds (DESIGN.md "Tests and the example"), built as the scene would hold them.</summary>
public class Level
{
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
        if (!PlayerPrefs.HasKey("Lingua"))
            PlayerPrefs.SetString("Lingua", "IT");
        if (tutorialDone)
            PlayerPrefs.SetInt("Tutorial", 1);

        var level = new Level();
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
        level.Hero = NewHero(hero, new Vector3(heroX, -4f, 2f), false);
        level.Hero.gameObject.SetActive(true);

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
        tutorial.SetActive(true);
        level.Streamer.tutorial = level.Tutorial;
        streamer.SetActive(true);
        return level;
    }

    /// <summary>A hero as his prefab holds him: his script, an Animator, a SpriteRenderer and a collider.</summary>
    public static PlayerHandler NewHero(string name, Vector3 position, bool prefab)
    {
        var hero = prefab ? Host.NewPrefab(name) : GameTest.Inactive(name);
        hero.transform.position = position;
        var animator = hero.AddComponent<Animator>();
        hero.AddComponent<SpriteRenderer>();
        hero.AddComponent<BoxCollider>().size = new Vector3(2f, 4f, 1f);
        var script = (PlayerHandler)hero.AddComponent(Type.GetType(name + "Script, Assembly-CSharp"));
        script.animator = animator;
        script.meteoheroesIndex = Array.IndexOf(Heroes, name);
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
        prefab.tag = "MHPower";
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<BoxCollider>().size = new Vector3(3f, 2f, 1f);
        var power = prefab.AddComponent<T>();
        power.animator = prefab.AddComponent<Animator>();
        return prefab;
    }
}
