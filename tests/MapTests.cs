/*
 * Builds the map scene in code: a camera with CentraleCamera, Tempus, a parental gate with its
 * gesture recognizer, the Target, the level manager, a mover with three panorama pieces and the
 * card sheet. Tests drive the map with drags and taps. A drag moves the Target against the finger,
 * the camera follows it, and the mover shifts pieces round the ends. A tap on an icon either loads
 * a scene, checked through the build index and the "spawnPoint" key, or opens the card sheet,
 * whose Text fields Map keeps by name. PlayerPrefs are set before Map.Build and the first frame,
 * because the language and the unlock keys are read as the objects start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    /// <summary>The objects scene 1 (the map, "Centrale") holds, built as the scene would hold them.</summary>
    class Map
    {
        public GameObject Camera;
        public CentraleCamera CameraCentrale;
        public TempusHandler Tempus;
        public ParentalGate Gate;
        public GestureRecognizer Gestures;
        public TargetScript Target;
        public CentraleLevelManager Manager;
        public TWLevelMover2D Mover;
        public CardHandler Card;
        /// <summary>
        /// Every Text on the card sheet, keyed by its object's name, so tests can read a single
        /// card field.
        /// </summary>
        public Dictionary<string, Text> Texts = new Dictionary<string, Text>();

        public static Map Build(string lingua = "EN")
        {
            // The language is stored first, so every component built below starts with it.
            PlayerPrefs.SetString("Lingua", lingua);
            var map = new Map();
            map.Camera = MainCamera(new Vector3(0, 0, -20));
            map.CameraCentrale = map.Camera.AddComponent<CentraleCamera>();
            var eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
            map.Tempus = Tempus();

            var gate = new GameObject("ParentalGate");
            map.Gate = gate.AddComponent<ParentalGate>();
            map.Gestures = gate.AddComponent<GestureRecognizer>();
            map.Gestures.parentalGate = map.Gate;

            // The Target starts inactive at (0, −2, 5) and is activated once its event system,
            // gate and camera are set. Drags must leave its y at −2.
            var target = Inactive("Target");
            target.transform.position = new Vector3(0, -2, 5);
            target.AddComponent<BoxCollider2D>();
            map.Target = target.AddComponent<TargetScript>();
            map.Target.eventSystem = eventSystem;
            map.Target.parentalGate = map.Gate;
            map.Target.cameraCentrale = map.CameraCentrale;
            target.SetActive(true);
            // The camera is given its target before the camera object is activated.
            map.CameraCentrale.target = target.transform;
            map.Camera.SetActive(true);

            map.Manager = new GameObject("CentraleLevelManager").AddComponent<CentraleLevelManager>();
            map.Manager.parentalGate = map.Gate;
            map.Manager.cameraCentrale = map.CameraCentrale;
            new GameObject("TempusWelcome").AddComponent<TempusWelcomeMessageHandler>();

            var mover = Inactive("LevelMover");
            map.Mover = mover.AddComponent<TWLevelMover2D>();
            map.Mover.currentLevels = new List<GameObject>();
            // Three pieces at x 0, 20 and 40, each with a 20-wide floor, so together they cover x
            // −10 to 50 around their centres.
            for (int i = 0; i < 3; i++)
            {
                var piece = new GameObject("Panorama" + i);
                piece.transform.position = new Vector3(20f * i, 0, 0);
                var floor = new GameObject("floor");
                floor.transform.parent = piece.transform;
                floor.transform.localPosition = Vector3.zero;
                var box = floor.AddComponent<BoxCollider2D>();
                box.size = new Vector2(20f, 1f);
                box.enabled = false;   // only its width is read
                map.Mover.currentLevels.Add(piece);
            }
            mover.SetActive(true);

            var canvas = new GameObject("Canvas");
            // The sheet and its children start inactive under the canvas. Only the sheet itself is
            // activated at the end; the panel and the exit button wait for a card to open.
            var scheda = Inactive("SchedaCard", canvas);
            map.Card = scheda.AddComponent<CardHandler>();
            map.Card.animator = scheda.AddComponent<Animator>();
            map.Card.cardImage = Inactive("CardImage", scheda).AddComponent<SpriteRenderer>();
            map.Card.panel = Inactive("Panel", scheda);
            map.Card.buttonExit = Inactive("ButtonExit", scheda);
            map.Card.scroll = Inactive("Scroll", scheda).AddComponent<Scrollbar>();
            map.Card.sinossi = map.Text("sinossi", scheda);
            map.Card.titolo1 = map.Text("titolo1", scheda);
            map.Card.testo1 = map.Text("testo1", scheda);
            map.Card.titolo2 = map.Text("titolo2", scheda);
            map.Card.testo2 = map.Text("testo2", scheda);
            map.Card.titolo3 = map.Text("titolo3", scheda);
            map.Card.testo3 = map.Text("testo3", scheda);
            map.Card.titoloCarta = map.Text("titoloCarta", scheda);
            map.Card.Potenza = map.Text("Potenza", scheda);
            map.Card.Rarita = map.Text("Rarita", scheda);
            map.Card.Bellezza = map.Text("Bellezza", scheda);
            map.Card.Velocita = map.Text("Velocita", scheda);
            map.Card.PotenzaVal = map.Text("PotenzaVal", scheda);
            map.Card.RaritaVal = map.Text("RaritaVal", scheda);
            map.Card.BellezzaVal = map.Text("BellezzaVal", scheda);
            map.Card.VelocitaVal = map.Text("VelocitaVal", scheda);
            scheda.SetActive(true);
            return map;
        }

        Text Text(string name, GameObject parent)
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            // Registers the Text under its name. A second Text with the same name would replace
            // the first in the dictionary.
            return Texts[name] = go.AddComponent<Text>();
        }

        /// <summary>An icon of the map: its script, an Animator, and its "ActiveObject" collider, at (x, 2, 0).</summary>
        public static T Icon<T>(float x) where T : ActivableSpot
        {
            var icon = Inactive(typeof(T).Name);
            icon.tag = "ActiveObject";
            icon.transform.position = new Vector3(x, 2, 0);
            // A 2 × 2 box centred on (x, 2), so a tap at the icon's position hits it.
            icon.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            var spot = icon.AddComponent<T>();
            spot.animator = icon.AddComponent<Animator>();
            icon.SetActive(true);
            return spot;
        }

        /// <summary>The finger dragged by dx pixels, in steps, and lifted.</summary>
        public void Drag(float dx, int steps = 10)
        {
            // The finger starts at screen pixel (640, 200) and moves by dx / steps each frame. For
            // example, dx −100 in 10 steps moves 10 pixels left per frame and ends at (540, 200).
            var p = new Vector2(640, 200);
            Host.TouchDown(p);
            Host.Frame();
            for (int i = 1; i <= steps; i++)
            {
                Host.TouchMove(p + new Vector2(dx * i / steps, 0));
                Host.Frame();
            }
            Release();
        }
    }

    /// <summary>
    /// The world point where a tap on the icon lands.
    /// </summary>
    static Vector3 At(ActivableSpot icon) { return icon.transform.position; }

    [Fact]
    public void TheMapPlaysItsMusicTheFingerMovesTheTargetAndThePanoramaPiecesMoveToTheEnds()
    {
        // With the key set, the special penguin object is shown on the first frame.
        PlayerPrefs.SetInt("PinguinoSpeciale", 1);
        var cem = new AudioClip { name = "CEM", length = 60f };
        // The clip has to be registered before the map is built so the camera can play it.
        Host.AddAsset("Sounds/CEM", cem);
        var map = Map.Build();
        var pinguino = new GameObject("PinguinoCentrale").AddComponent<Pinguino>();
        pinguino.pinguino = Inactive("PinguinoSpeciale");
        Host.Frame();
        Assert.True(pinguino.pinguino.activeSelf);
        Assert.True(map.Tempus.isInTheScene);   // the welcome, due after the start
        var music = map.Camera.GetComponent<AudioSource>();
        Assert.Same(cem, music.clip);
        Assert.True(music.isPlaying && music.loop);

        map.Drag(-100f);   // finger to the left: the Target goes right, and the panorama moves right
        Assert.True(map.Target.transform.position.x > 5f);
        Assert.False(map.Mover.moveToLeft);
        Assert.Equal(-2f, map.Target.transform.position.y);
        Host.Run(3f);
        // After three seconds the camera's x matches the Target's to one decimal place.
        Assert.Equal(map.Target.transform.position.x, map.Camera.transform.position.x, 1);

        // pieces at 0, 20, 40 (20 wide): on into the last one, the first comes round past the far end
        map.Drag(-300f, 30);
        Assert.InRange(map.Target.transform.position.x, 30f, 50f);
        // The first piece moves from 0 to 60, one width beyond the last piece at 40. The list
        // keeps its order.
        Assert.Equal(new[] { 60f, 20f, 40f }, map.Mover.currentLevels.Select(l => l.transform.position.x));

        map.Drag(450f, 45);   // back past two ends: the last ones come round before the near end
        Assert.True(map.Mover.moveToLeft);
        Assert.InRange(map.Target.transform.position.x, -10f, 10f);
        // The first piece comes back from 60 to 0, and the third moves from 40 to −20, one width
        // before the near end at 0. Dragging right also turns moveToLeft on.
        Assert.Equal(new[] { 0f, 20f, -20f }, map.Mover.currentLevels.Select(l => l.transform.position.x));
    }

    [Fact]
    public void APanoramaSetToMoveLeftFromTheStartComesRoundOnTheLeft()
    {
        var map = Map.Build();
        map.Mover.moveToLeft = true;   // as the scene holds it
        Host.Frame();

        map.Drag(100f);   // finger to the right: the Target goes left, into the first piece
        // Only the third piece moves, from 40 to −20, so the first and second stay at 0 and 20.
        Assert.Equal(new[] { 0f, 20f, -20f }, map.Mover.currentLevels.Select(l => l.transform.position.x));
    }

    [Fact]
    public void TheEcoIconLoadsTheForestOfTheSelectedHeroAtItsSpawnPoint()
    {
        // Selected hero 1, together with the forest key, sends the eco icon's tap to build index
        // 12 at spawn point −105. The tap also removes the forest key.
        PlayerPrefs.SetInt(GameCommonVariables.SelectedHero, 1);
        PlayerPrefs.SetInt(GameCommonVariables.HotspotBosco, 1);
        Map.Build();
        var eco = Map.Icon<EcoMappa>(4f);
        Host.Frame();
        Assert.True(eco.animator.GetBool("active"));

        Tap(At(eco));
        Assert.Equal(12, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(-105, PlayerPrefs.GetInt("spawnPoint"));
        Assert.False(PlayerPrefs.HasKey(GameCommonVariables.HotspotBosco));
    }

    [Fact]
    public void AnIconOfAWorldNotSolvedYetDoesNothingAndASolvedOneForcesItsHero()
    {
        // Only the lighthouse's map key is set, so the bridge icon stays inactive and the
        // lighthouse icon works.
        PlayerPrefs.SetInt(GameCommonVariables.HotspotFaroMappa, 1);
        Map.Build();
        var ponte = Map.Icon<PonteHotspot>(-4f);
        var faro = Map.Icon<FaroHotspot>(4f);
        Host.Frame();
        Assert.False(ponte.animator.GetBool("active"));

        Tap(At(ponte));
        Host.Frame();
        // A tap on the inactive icon leaves scene 0 loaded and writes no spawn point.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.False(PlayerPrefs.HasKey("spawnPoint"));

        Tap(At(faro));
        Assert.Equal((int)SceneNumber.mareVento, SceneManager.GetActiveScene().buildIndex);
        // The lighthouse icon sets the selected hero to 2, spawn point −30 and the desert key to
        // 1.
        Assert.Equal(2, PlayerPrefs.GetInt(GameCommonVariables.SelectedHero));
        Assert.Equal(-30, PlayerPrefs.GetInt("spawnPoint"));
        Assert.Equal(1, PlayerPrefs.GetInt(GameCommonVariables.HotspotDeserto));
    }

    [Theory]
    [InlineData(typeof(BoscoMappa), "hotspotBoscoMappa", -80, (int)SceneNumber.boscoPioggia)]
    [InlineData(typeof(RoviHotspot), "hotspotRoviMappa", -110, (int)SceneNumber.steppaFulmine)]
    [InlineData(typeof(GrottaHotspot), "hotspotBurroneMappa", -111, (int)SceneNumber.grottaFulmine)]
    public void AnIconOpensWithItsWorldsKeyAndLeavesItsOwnSpawnPoint(System.Type icon, string key, int spawnPoint, int scene)
    {
        PlayerPrefs.SetInt(key, 1);
        // The old value of 36 has to be replaced by the icon's own spawn point.
        PlayerPrefs.SetInt("spawnPoint", 36);   // left by another area
        Map.Build();
        // The icon type is only known at run time, so the generic Icon method is built for it by
        // reflection and called with no instance, since it is static.
        var spot = (ActivableSpot)typeof(Map).GetMethod("Icon").MakeGenericMethod(icon).Invoke(null, new object[] { 4f });
        Host.Frame();

        Tap(At(spot));
        Assert.Equal(scene, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(spawnPoint, PlayerPrefs.GetInt("spawnPoint"));
    }

    [Fact]
    public void ThePioggiaCardOpensInEnglishAndCloses()
    {
        // The rain card is unlocked. Tempus is in the scene from the start and the card sends it
        // away.
        PlayerPrefs.SetInt(GameCommonVariables.CardPioggia, 1);
        var map = Map.Build();
        var icon = Map.Icon<PioggiaCardsMappa>(4f);
        Host.Frame();
        Assert.True(map.Tempus.isInTheScene);

        Tap(At(icon));
        Assert.True(map.Manager.isShowingCard);
        Assert.True(map.Card.panel.activeSelf);
        Assert.True(map.Card.buttonExit.activeSelf);
        Assert.True(map.Card.animator.GetBool("active"));
        Assert.False(map.Tempus.isInTheScene);
        // The sprite's name carries the language suffix "EN". The texts come out in English, with
        // the power, rarity, beauty and speed values 3, 1, 1 and 3.
        Assert.Equal("card_pluvia_pioggia_EN", map.Card.cardImage.sprite.name);
        Assert.Equal("Rain", map.Texts["titoloCarta"].text);
        Assert.Equal("Not tears", map.Texts["titolo1"].text);
        Assert.StartsWith("It's not true that raindrops", map.Texts["testo1"].text);
        Assert.StartsWith("Water on Earth's surface", map.Texts["sinossi"].text);
        Assert.Equal("Power Rarity Beauty Speed", string.Join(" ", map.Texts["Potenza"].text, map.Texts["Rarita"].text, map.Texts["Bellezza"].text, map.Texts["Velocita"].text));
        Assert.Equal("3 1 1 3", string.Join(" ", map.Texts["PotenzaVal"].text, map.Texts["RaritaVal"].text, map.Texts["BellezzaVal"].text, map.Texts["VelocitaVal"].text));

        // The scroll is moved off its start so the test can see it reset on dismissal.
        map.Card.scroll.value = 0.3f;
        map.Card.DismissCard();
        // Dismissing clears the manager's flag and the "active" bool at once. The panel and exit
        // button only hide within 1.1 seconds, and the scroll goes back to 1.
        Assert.False(map.Manager.isShowingCard);
        Assert.False(map.Card.animator.GetBool("active"));
        Host.Run(1.1f);
        Assert.False(map.Card.panel.activeSelf);
        Assert.False(map.Card.buttonExit.activeSelf);
        Assert.Equal(1f, map.Card.scroll.value);
    }

    [Fact]
    public void ACardWithFewerSectionsHidesTheEmptyOnes()
    {
        // Only the lightning card's key is set. Both card icons are placed, and the texts are in
        // Italian.
        PlayerPrefs.SetInt(GameCommonVariables.CardFulmine, 1);
        var map = Map.Build("IT");
        var fulmine = Map.Icon<FulmineCardsMappa>(-4f);
        var gransasso = Map.Icon<GransassoCardsMappa>(4f);
        Host.Frame();

        Tap(At(fulmine));
        Assert.Equal("card_fulmine_fulmine_IT", map.Card.cardImage.sprite.name);
        // The lightning card fills its third section.
        Assert.True(map.Texts["titolo3"].gameObject.activeSelf);
        Assert.Equal("That is hot!", map.Texts["titolo3"].text);
        map.Card.DismissCard();
        // The 1.1 seconds let the first card close completely before the second one opens.
        Host.Run(1.1f);

        Tap(At(gransasso));
        Assert.Equal("Il Gran Sasso", map.Texts["titoloCarta"].text);
        Assert.True(map.Texts["titolo2"].gameObject.activeSelf);
        // The Gran Sasso card shows two sections, hides the third title and text, and leaves the
        // power label and value empty.
        Assert.False(map.Texts["titolo3"].gameObject.activeSelf);
        Assert.False(map.Texts["testo3"].gameObject.activeSelf);
        Assert.Equal("", map.Texts["Potenza"].text + map.Texts["PotenzaVal"].text);
    }

    [Fact]
    public void NoTapGoesThroughWhileACardIsShownTheGateIsOnOrTheCameraPans()
    {
        var map = Map.Build();
        var eco = Map.Icon<EcoMappa>(4f);
        Host.Frame();

        // While a card is shown, taps and drags are both ignored, so the Target stays at x 0.
        map.Manager.isShowingCard = true;
        Tap(At(eco));
        map.Drag(-100f);
        Assert.Equal(0f, map.Target.transform.position.x);
        map.Manager.isShowingCard = false;

        map.Gate.ParentalGateOn = true;
        Tap(At(eco));
        // With the gate on, the recognizer still reads the tap as Swipe.Tap, yet the tap and the
        // drag do nothing on the map.
        Assert.Equal(Swipe.Tap, map.Gestures.GetSwipeDirection);
        map.Drag(-100f);
        Assert.Equal(0f, map.Target.transform.position.x);
        var from = new Vector2(640, 300);
        // Two fingers 80 pixels apart move 150 pixels up between frames, which the recognizer
        // reads as Swipe.Up.
        Host.SetTouches(Finger(0, from, TouchPhase.Began), Finger(1, from + new Vector2(80, 0), TouchPhase.Began));
        Host.Frame();
        Host.SetTouches(Finger(0, from + new Vector2(0, 150), TouchPhase.Ended), Finger(1, from + new Vector2(80, 150), TouchPhase.Ended));
        Host.Frame();
        Assert.Equal(Swipe.Up, map.Gestures.GetSwipeDirection);
        map.Gate.ParentalGateOn = false;
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        // A short drag of −20 pixels in two steps starts the camera panning, and a tap during the
        // pan loads nothing.
        map.Drag(-20f, 2);
        Assert.True(map.CameraCentrale.CameraMoving);
        Tap(At(eco));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        // Once the camera has settled for three seconds, the same tap loads build index 9.
        Host.Run(3f);
        Tap(At(eco));
        Assert.Equal(9, SceneManager.GetActiveScene().buildIndex);
    }

    static Touch Finger(int id, Vector2 position, TouchPhase phase)
    {
        // A Touch carrying only its finger id, its position and its phase.
        return new Touch { fingerId = id, position = position, phase = phase };
    }

    [Theory]
    [InlineData(6f, -100f, true)]    // the Target comes from the left into a "left" trigger
    [InlineData(-6f, 100f, false)]   // ... or from the right
    public void TempusExplainsTheMapOnlyToTheTargetComingFromItsSide(float triggerX, float dx, bool explained)
    {
        // With the welcome already shown once, Tempus stays out of the scene at the start.
        PlayerPrefs.SetInt("TempusWelcomeMessage", 1);
        var map = Map.Build("IT");
        var trigger = new GameObject("MappaTempus");
        trigger.transform.position = new Vector3(triggerX, -2f, 0);
        trigger.AddComponent<BoxCollider2D>().size = new Vector2(1f, 4f);
        // A trigger 1 × 4 in size on the Target's row at y −2, marked "left". The Target has to
        // pass it, reaching |x| > 6.
        trigger.AddComponent<MappaTempusHandler>().left = true;
        Host.Frame();
        Assert.False(map.Tempus.isInTheScene);

        map.Drag(dx);
        Assert.True(Mathf.Abs(map.Target.transform.position.x) > 6f);
        // Tempus explains the map only when the trigger is at +6 and the finger moves left, so the
        // Target reaches it from the left. The text is in Italian.
        Assert.Equal(explained, map.Tempus.isInTheScene);
        if (explained)
            Assert.StartsWith("Con questo terminale", map.Tempus.testo.text);
    }
}
