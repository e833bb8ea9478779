// The host's part of a start of the game: builds the objects each scene would hold and gives the touches.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Set by BuildMap when scene 1 loads and read by Main after the frame loop, so Main needs
    /// scene 1 to have loaded within those frames.
    /// </summary>
    static TempusHandler tempus;

    static void Main()
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioManager>();
        new GameObject("VideoController").AddComponent<VideoController>();
        Console.WriteLine("Scene 0: VideoController");
        // Registered before any frame runs: a load happens at the end of Host.Frame, which first
        // destroys every live root object and then raises this handler, so index 1 gets a fresh
        // map.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("Scene loaded: " + scene.buildIndex);
            if (scene.buildIndex == 1) BuildMap();
        };

        int frames = 0;
        // Runs at most 300 frames (10 seconds at the default 1/30 s step) and stops early once a
        // frame ends with a scene other than 0 active.
        while (SceneManager.GetActiveScene().buildIndex == 0 && frames++ < 300)
            Host.Frame();
        Console.WriteLine("Language: " + PlayerPrefs.GetString("Lingua"));

        // The map was built at the end of the last frame, so its behaviours get Start only in this
        // frame, before the Tempus text is read.
        Host.Frame();
        Console.WriteLine("Tempus: " + tempus.testo.text);
        // Camera.main is now the map camera, because the load destroyed the scene-0 camera.
        Vector2 eco = Host.ScreenPoint(GameObject.Find("EcoMappa").transform.position);
        Console.WriteLine("Tap on EcoMappa (selected hero " + PlayerPrefs.GetInt("selectedHero") + ")");
        // Press and release fall in separate frames, so the touch is seen as begun one frame
        // before it ends.
        Host.TouchDown(eco);
        Host.Frame();
        Host.TouchUp();
        Host.Frame();
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().buildIndex + ", spawnPoint " + PlayerPrefs.GetInt("spawnPoint"));
    }

    // Scene 1, the map: its camera, Tempus, the parental gate, the Target, the manager, the panorama and the EcoMappa icon.
    static void BuildMap()
    {
        var camera = new GameObject("Main Camera");
        // Objects are built inactive and switched on only once their fields are wired, so Awake
        // and OnEnable, deferred as in Unity, see the references already set.
        camera.SetActive(false);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -20);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioManager>();
        var cameraCentrale = camera.AddComponent<CentraleCamera>();

        var tempusObject = new GameObject("Tempus");
        tempusObject.SetActive(false);
        var balloon = new GameObject("Balloon");
        balloon.transform.parent = tempusObject.transform;
        tempus = tempusObject.AddComponent<TempusHandler>();
        tempus.balloon = balloon;
        tempus.testo = balloon.AddComponent<Text>();
        tempusObject.SetActive(true);

        var gate = new GameObject("ParentalGate").AddComponent<ParentalGate>();
        gate.gameObject.AddComponent<GestureRecognizer>().parentalGate = gate;

        var target = new GameObject("Target");
        target.SetActive(false);
        target.transform.position = new Vector3(0, -2, 5);
        var targetScript = target.AddComponent<TargetScript>();
        targetScript.eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
        targetScript.parentalGate = gate;
        targetScript.cameraCentrale = cameraCentrale;
        target.SetActive(true);
        // Must be set before the camera is activated, because CentraleCamera.LateUpdate reads
        // target without a null check.
        cameraCentrale.target = target.transform;
        camera.SetActive(true);

        var manager = new GameObject("CentraleLevelManager").AddComponent<CentraleLevelManager>();
        manager.parentalGate = gate;
        manager.cameraCentrale = cameraCentrale;
        new GameObject("TempusWelcome").AddComponent<TempusWelcomeMessageHandler>();
        var mover = new GameObject("LevelMover");
        mover.SetActive(false);
        mover.AddComponent<TWLevelMover2D>().currentLevels = new List<GameObject>();
        mover.SetActive(true);

        var eco = new GameObject("EcoMappa");
        eco.SetActive(false);
        eco.tag = "ActiveObject";
        eco.transform.position = new Vector3(4, 2, 0);
        // Main taps the screen point of this object's position, which is the centre of this 2 by 2
        // collider.
        eco.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        eco.AddComponent<EcoMappa>().animator = eco.AddComponent<Animator>();
        eco.SetActive(true);
    }
}
