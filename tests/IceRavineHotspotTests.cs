/*
 * Builds the ice and ravine hotspots in code, wired the way a scene would hold them, and plays
 * them through Host with simulated taps, drags and elapsed time. Each test then checks animator
 * triggers, Tempus's phrase, PlayerPrefs keys, the black bars and the camera's music. World has to
 * run first: it sets the language, registers the two music clips and builds the Level for a hero
 * and a place, and only then are the hotspot objects built. The Ice and Ravine holders keep every
 * wired piece so the assertions can reach them. Where a clip would end with an animation event,
 * the tests send "StopStepBack" or "UnlockTapAction" by hand, so the hero accepts the next touch.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The hotspots of the ice (J16) and of the ravine (J17), and the spots that wake after the ravine.</summary>
public class IceRavineHotspotTests : GameTest
{
    // ---------- the scene's pieces ----------

    /// <summary>A spot as the scene holds it: its collider tagged "Spot", named as the code looks it up, its Animator.</summary>
    static T Spot<T>(string name, Vector3 position, bool active = true) where T : ActivableSpot
    {
        // The object starts inactive so that Awake and OnEnable of T do not run until the tag,
        // collider and animator are in place; Unity runs them only when the object is activated.
        var go = Inactive(name);
        go.tag = "Spot";
        go.transform.position = position;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        var spot = go.AddComponent<T>();
        spot.animator = go.AddComponent<Animator>();
        // With active set to false the spot stays dormant until the game turns it on, as
        // BuildRavine does with PostHotspotNeve.
        go.SetActive(active);
        return spot;
    }


    /// <summary>
    /// Builds the world for one hero at one place after setting the language to "EN", the key Says
    /// uses to look up phrases, and registering the "mondo" and "hotspot" clips that Music tells
    /// apart by name.
    /// </summary>
    static Level World(string hero, WorldPlace place)
    {
        PlayerPrefs.SetString("Lingua", "EN");
        Host.AddAsset("Sounds/Mondo", new AudioClip { name = "mondo", length = 60f });
        Host.AddAsset("Sounds/Hotspot", new AudioClip { name = "hotspot", length = 60f });
        return Level.Build(hero, place);
    }

    static bool Bars(Level level)
    {
        // Both bars must agree, so each test reads the pair as a single boolean, which is taken
        // from the first bar's "isOpen".
        Assert.Equal(level.Bars[0].animator.GetBool("isOpen"), level.Bars[1].animator.GetBool("isOpen"));
        return level.Bars[0].animator.GetBool("isOpen");
    }

    static string Music(Level level)
    {
        var playing = level.Camera.GetComponents<AudioSource>().Where(s => s.isPlaying && s.clip != null).Select(s => s.clip.name);
        // "hotspot" wins when both clips play, so a hotspot track still counts even if the world
        // music is also playing. Null means neither clip is playing on any of the camera's
        // sources.
        return playing.Contains("hotspot") ? "hotspot" : playing.Contains("mondo") ? "mondo" : null;
    }

    /// <summary>The step-back clip ends: the hero is free again (its animation event).</summary>
    static void StepBackEnds(Level level)
    {
        // Gives the step-back clip 0.3 seconds to play before its end event is sent by hand.
        Host.Run(0.3f);
        level.Hero.SendMessage("StopStepBack");
        Host.Frame();
    }

    /// <summary>A finger on a spot, lifted; the power's clip runs and ends with the hero's UnlockTapAction.</summary>
    static void TapSpot(Level level, Component spot, float seconds)
    {
        // The seconds cover the power's clip (4.5 in these tests). UnlockTapAction then stands for
        // the clip's end event, and the extra frame lets the game process the unlock before the
        // next tap.
        Tap(spot.transform.position);
        Host.Run(seconds);
        level.Hero.SendMessage("UnlockTapAction");
        Host.Frame();
    }

    /// <summary>The finger drags the hero nine units to the left.</summary>
    static void WalkLeft(Level level)
    {
        // The start is read once, and each of the 30 moves places the finger 0.3 units further
        // left of it. The last move is 30 × 0.3 = 9 units left, with one frame per step so every
        // move is seen.
        Vector3 hero = level.Hero.transform.position;
        Host.TouchDown(Host.ScreenPoint(hero));
        Host.Frame();
        for (int i = 1; i <= 30; i++)
        {
            Host.TouchMove(Host.ScreenPoint(hero + Vector3.left * (i * 0.3f)));
            Host.Frame();
        }
        // One more second lets the hero follow the finger before it lifts.
        Host.Run(1f);
        Release();
    }

    // ---------- J16 the ice ----------

    class Ice
    {
        /// <summary>
        /// The holder keeps each wired piece of the ice so the test can tap and check it.
        /// </summary>
        public ArticoHotspotController Hotspot;
        public PortaGhiacciata Door;
        public ActivableSpot[] Boulders;
        /// <summary>
        /// Indexed by boulder, from 0 to 3. Pieces[b] holds that boulder's ice pieces in tap order.
        /// </summary>
        public List<PezzoScioglie>[] Pieces = new List<PezzoScioglie>[4];
        public GameObject[] Fallen = new GameObject[4];
        public CardScript Card;
    }

    static Ice BuildIce()
    {
        var ice = new Ice();
        // The controller stays inactive until the door, the four boulders, their fallen twins and
        // the card are assigned, so its start sees every reference set.
        var go = Inactive("ArticoHotspot");
        var hotspot = ice.Hotspot = go.AddComponent<ArticoHotspotController>();
        ice.Door = Spot<PortaGhiacciata>("PortaGhiacciata", new Vector3(5.95f, -2f, 4f));
        ice.Door.artico = hotspot;
        hotspot.porta = ice.Door.gameObject;
        // The boulders get 5, 4, 5 and 5 ice pieces. The count decides how many "step_successivo"
        // triggers each boulder shows in the melting test.
        var m1 = Boulder<Masso1Caduta>(ice, 0, 5);
        var m2 = Boulder<Masso2Caduta>(ice, 1, 4);
        var m3 = Boulder<Masso3Caduta>(ice, 2, 5);
        var m4 = Boulder<Masso4Caduta>(ice, 3, 5);
        hotspot.masso1 = m1;
        hotspot.masso2 = m2;
        hotspot.masso3 = m3;
        hotspot.masso4 = m4;
        ice.Boulders = new ActivableSpot[] { m1, m2, m3, m4 };
        // Boulder fills Fallen as it builds each boulder, so these four assignments have to come
        // after the four Boulder calls.
        hotspot.massoCaduto1 = ice.Fallen[0];
        hotspot.massoCaduto2 = ice.Fallen[1];
        hotspot.massoCaduto3 = ice.Fallen[2];
        hotspot.massoCaduto4 = ice.Fallen[3];
        ice.Card = Card(GameCommonVariables.CardTermo, new Vector3(-8f, 3f, 4f));
        hotspot.card = ice.Card;
        go.SetActive(true);
        return ice;
    }

    /// <summary>A boulder, its fallen twin, and the ice pieces that hold it (its controllerGhiaccio1..n, as the inspector sets them).</summary>
    static T Boulder<T>(Ice ice, int index, int pieces) where T : ActivableSpot
    {
        // Boulders sit 0.5 apart, at x 7, 7.5, 8 and 8.5. Their fields are set by reflection
        // because the names are built from strings.
        var boulder = Spot<T>("Masso" + (index + 1), new Vector3(7f + index * 0.5f, 2f, 5f));
        Set(boulder, "artico", ice.Hotspot);
        Set(boulder, "controllerAnimator", boulder.animator);
        // The fallen twin is created inactive. The loaded-solved test expects all four to be
        // active once the ice counts as solved.
        ice.Fallen[index] = Inactive("MassoCaduto" + (index + 1));
        ice.Pieces[index] = new List<PezzoScioglie>();
        for (int i = 0; i < pieces; i++)
        {
            // Pieces form a grid with x = −3 + 1.5·i and y = −1 + 1.2·index. For example, the
            // third piece of the second boulder (index 1, i 2) sits at (0, 0.2).
            var piece = Spot<PezzoScioglie>("Ghiaccio" + (index + 1) + "_" + (i + 1), new Vector3(-3f + i * 1.5f, -1f + index * 1.2f, 4f));
            piece.artico = ice.Hotspot;
            // The piece's Animator goes into controllerGhiaccio1, 2, … in order, so piece i + 1
            // fills the field numbered i + 1.
            Set(boulder, "controllerGhiaccio" + (i + 1), piece.animator);
            ice.Pieces[index].Add(piece);
        }
        return boulder;
    }

    static void Set(object o, string field, object value)
    {
        // GetField(string) finds only public fields. If a type has no field of that name, the
        // lookup returns null and the SetValue call throws.
        o.GetType().GetField(field).SetValue(o, value);
    }

    [Fact]
    public void TermoMeltsTheDoorAndTheIceAndTheFourBouldersFall()
    {
        // The Termo hero at the ice place is the one whose power solves it.
        var level = World("Termo", WorldPlace.artico);
        var ice = BuildIce();
        Host.Frame();

        // One frame is enough for the controller to wake, block the hero and bring Tempus in with
        // "HS_5", before the step-back ends.
        Assert.True(ice.Hotspot.ObjectIsActive);
        Assert.True(level.Hero.isBlockedByHotspot);
                Says(level, "HS_5");
        StepBackEnds(level);
        // Once the step-back is over the bars are closed, the camera is zoomed and the hotspot
        // music plays.
        Assert.True(Bars(level));
        Assert.True(level.CameraController.isZoomed);
        Assert.Equal("hotspot", Music(level));

        // Melting the door hides it and makes the first boulder the current stone.
        TapSpot(level, ice.Door, 4.5f);
        Assert.Contains("termo", Host.Triggers(ice.Door.animator));
        Assert.False(ice.Door.gameObject.activeSelf);
        Assert.Same(ice.Boulders[0].gameObject, ice.Hotspot.currentStone);

        for (int b = 0; b < 4; b++)
        {
            foreach (var piece in ice.Pieces[b])
            {
                TapSpot(level, piece, 4.5f);
                Assert.Contains("sciolto", Host.Triggers(piece.animator));
                // Called directly, as the melt clip's end event would call it.
                piece.GhiaccioEliminato();
            }
            // Gives the boulder's animation 2.5 seconds before its triggers are counted.
            Host.Run(2.5f);
            // Each boulder gets one "step_successivo" fewer than it has pieces: 5 pieces give 4,
            // and the second boulder's 4 pieces give 3.
            Assert.Equal(b == 1 ? 3 : 4, Host.Triggers(ice.Boulders[b].animator).Count(t => t == "step_successivo"));
            // The current stone moves to the next boulder after every boulder except the last.
            if (b < 3)
                Assert.Same(ice.Boulders[b + 1].gameObject, ice.Hotspot.currentStone);
        }

        // After the fourth boulder the hero cheers and Tempus speaks. Both solved keys are saved,
        // the card is tapped, the bars open and the world music returns.
        Assert.Contains(GameCommonVariables.Termo_yeah, Host.Triggers(level.HeroAnimator));
        Says(level, "HS_5_Thermo_1");
        Assert.Equal(1, PlayerPrefs.GetInt(GameCommonVariables.HotspotArtico));
        Assert.Equal(1, PlayerPrefs.GetInt(GameCommonVariables.HotspotArticoMappa));
        Assert.True(ice.Card.animator.GetBool("tap"));
        Assert.False(Bars(level));
        Assert.Equal("mondo", Music(level));
    }

    /// <summary>Tempus is saying the phrase of this key.</summary>
    static void Says(Level level, string key)
    {
        // Reads the private "dictionary" field of TempusHandler by reflection. It maps a language,
        // then a key, to a phrase; a key that is not there throws KeyNotFoundException.
        var phrases = (Dictionary<string, Dictionary<string, string>>)typeof(TempusHandler)
            .GetField("dictionary", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(level.Tempus);
        Assert.True(level.Tempus.isInTheScene);
        // Compares the phrase with what Tempus's text shows right now.
        Assert.Equal(phrases["EN"][key], level.Tempus.testo.text);
    }

    [Theory]
    [InlineData("Neve", "HS_5_Nix_2", "Neve_Sotterrata")]
    [InlineData("Pioggia", "HS_5_Pluvia_2", "Pioggia_Ghiaccio")]
    [InlineData("Fulmine", "HS_5_Fulmen_1", "Fulminato")]
    [InlineData("Vento", "HS_5_Ventum_1", "Scoreggia")]
    [InlineData("Nuvola", "HS_5_Nubes_1", "Drago")]
    public void AnotherHeroFailsOnTheFrozenDoorGetsAHintAndCanWalkAway(string hero, string hint, string failure)
    {
        // Every hero except Termo fails at the frozen door, each with its own failure trigger and
        // hint.
        var level = World(hero, WorldPlace.artico);
        var ice = BuildIce();
        Host.Frame();
        StepBackEnds(level);

        Tap(ice.Door.transform.position);
        // The tap goes straight to the door without TapTapSpot's unlock. The six seconds let the
        // failure clip and the hint play out.
        Host.Run(6f);

        Assert.Contains(failure, Host.Triggers(level.HeroAnimator));
        Says(level, hint);
        Assert.True(ice.Door.gameObject.activeSelf);
        // A failure leaves the door, the five-stone count, the solved key and the card untouched.
        Assert.Equal(5, ice.Hotspot.stoneLeft);
        Assert.False(PlayerPrefs.HasKey(GameCommonVariables.HotspotArtico));
        Assert.False(ice.Card.animator.GetBool("tap"));

        // Frees the hero by hand so the drag in WalkLeft can move it.
        level.Hero.SendMessage("UnlockTapAction");
        // Walking nine units left takes the hero away from the hotspot, which switches off the
        // controller, opens the bars, dismisses Tempus and brings back the world music.
        WalkLeft(level);
        Assert.False(ice.Hotspot.ObjectIsActive);
        Assert.False(Bars(level));
        Assert.False(level.Tempus.isInTheScene);
        Assert.Equal("mondo", Music(level));
    }

    // ---------- J17 the ravine ----------

    class Ravine
    {
        /// <summary>
        /// The holder keeps the ravine's wired pieces, along with the edge and the two cards.
        /// </summary>
        public GrottaHotspotController Hotspot;
        public PallaDiNeveController Ball;
        public TroncoHandler Log;
        public GameObject DryTree, Tree, Bridge, Exit;
        public PostHotspotNeve PostHotspot;
        public BordoCheck Edge;
        public CardScript Card, BlizzardCard;
    }

    static Ravine BuildRavine()
    {
        var r = new Ravine();
        // As with the ice, the controller and the edge are activated last, after all their
        // references are set.
        var go = Inactive("GrottaHotspot");
        r.Hotspot = go.AddComponent<GrottaHotspotController>();
        r.DryTree = new GameObject("AlberoSecco");
        r.DryTree.transform.position = new Vector3(5.95f, 0f, 4f);
        r.Tree = Inactive("AlberoSecco2");
        // The ball sits at (6.5, 1). The dry tree is a plain active object at x 5.95; its
        // replacement tree starts inactive.
        r.Ball = Spot<PallaDiNeveController>("PallaDiNeve", new Vector3(6.5f, 1f, 4f));
        r.Ball.grotta = r.Hotspot;
        r.Log = Spot<TroncoHandler>("Tronco", new Vector3(3f, -1f, 4f));
        r.Log.grotta = r.Hotspot;
        // The post-hotspot spot starts inactive and owns the PHvento card, which the Vento test
        // expects to be tapped.
        r.PostHotspot = Spot<PostHotspotNeve>("PostHotspotNeve", new Vector3(8f, 3f, 4f), false);
        r.BlizzardCard = Card(GameCommonVariables.CardPHvento, new Vector3(-8f, 3f, 4f));
        r.PostHotspot.card = r.BlizzardCard;
        // Both cards are placed at the same point, (−8, 3, 4).
        r.Card = Card(GameCommonVariables.CardNeve, new Vector3(-8f, 3f, 4f));
        r.Hotspot.alberoSecco = r.DryTree;
        r.Hotspot.alberoSecco2 = r.Tree;
        r.Hotspot.palladiNeve = r.Ball;
        r.Hotspot.card = r.Card;
        r.Hotspot.postHotspot = r.PostHotspot.gameObject;

        // The edge uses a 3D BoxCollider at (30, 20, 0), far from the other spots. Its bridge and
        // exit start inactive.
        var edge = Inactive("BordoBurrone");
        edge.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        edge.transform.position = new Vector3(30f, 20f, 0f);
        r.Edge = edge.AddComponent<BordoCheck>();
        r.Bridge = Inactive("Ponte");
        r.Exit = Inactive("BordoExit");
        r.Edge.bridge = r.Bridge;
        r.Edge.bordoExit = r.Exit;
        edge.SetActive(true);
        go.SetActive(true);
        return r;
    }

    [Fact]
    public void NeveRollsTheSnowballDownTheRavineAndTheBridgeOpens()
    {
        // Neve at the ravine place is the hero whose power solves it.
        var level = World("Neve", WorldPlace.grotta);
        var r = BuildRavine();
        Host.Frame();

        Assert.True(r.Hotspot.ObjectIsActive);
                Says(level, "HS_6");
        // On the first frame the ball's animator is already "active", while Tempus says "HS_6".
        Assert.True(r.Ball.animator.GetBool("active"));
        StepBackEnds(level);
        Assert.True(Bars(level));
        Assert.True(level.CameraController.neveHotspot);
        Assert.Equal("hotspot", Music(level));

        // Three taps, each followed by unlocking both the ball and the hero, make the ball play
        // "tap" three times without solving anything.
        for (int i = 0; i < 3; i++)
        {
            Tap(r.Ball.transform.position);
            Host.Run(5f);
            r.Ball.UnlockTapAction();
            level.Hero.SendMessage("UnlockTapAction");
            Host.Frame();
        }
        Assert.Equal(3, Host.Triggers(r.Ball.animator).Count(t => t == "tap"));
        Assert.False(PlayerPrefs.HasKey(GameCommonVariables.HotspotBurrone));
        Assert.False(r.Bridge.activeSelf);

        // The fourth tap sets off "swipe" and Tempus's "HS_6_Nix_1" on the same frame.
        Tap(r.Ball.transform.position);
        Assert.Contains("swipe", Host.Triggers(r.Ball.animator));
        Says(level, "HS_6_Nix_1");
        // After 2.5 seconds the ravine counts as solved. The tree swaps, the post-hotspot spot and
        // the bridge appear, the keys are saved, the edge switches off and the world music
        // returns.
        Host.Run(2.5f);
        Assert.Contains(GameCommonVariables.Neve_yeah, Host.Triggers(level.HeroAnimator));
        Assert.False(r.DryTree.activeSelf);
        Assert.True(r.Tree.activeSelf);
        Assert.True(r.PostHotspot.gameObject.activeSelf);
        Assert.True(r.Card.animator.GetBool("tap"));
        Assert.Equal(1, PlayerPrefs.GetInt(GameCommonVariables.HotspotBurrone));
        Assert.Equal(1, PlayerPrefs.GetInt(GameCommonVariables.HotspotBurroneMappa));
        Assert.False(Bars(level));
        Assert.Equal("mondo", Music(level));
        Assert.True(r.Bridge.activeSelf);
        Assert.True(r.Exit.activeSelf);
        Assert.False(r.Edge.gameObject.activeSelf);

        // Six seconds more and Tempus has left the scene.
        Host.Run(6f);
        Assert.False(level.Tempus.isInTheScene);
    }

    [Fact]
    public void AnotherHeroFailsOnTheSnowballAndWalkingAwayLiftsTheBars()
    {
        var level = World("Termo", WorldPlace.grotta);
        var r = BuildRavine();
        // A trigger on the left with a 1 × 10 × 10 collider, tied to the ball, which the test
        // expects to open the bars once the hero walks left.
        var trigger = new GameObject("RemoveBlackBar");
        trigger.transform.position = new Vector3(-3f, -4f, 2f);
        trigger.AddComponent<BoxCollider>().size = new Vector3(1f, 10f, 10f);
        trigger.AddComponent<RemoveBlackBar>().pallaDiNeve = r.Ball;
        Host.Frame();
        StepBackEnds(level);

        Tap(r.Ball.transform.position);
        Host.Run(5f);
        // Termo's failure keeps tapToFall at 3, so the ball's countdown is not spent.
        Assert.Contains(GameCommonVariables.Termo_deluso, Host.Triggers(level.HeroAnimator));
        Says(level, "HS_6_Thermo_2");
        Assert.Equal(3, r.Ball.tapToFall);
        level.Hero.SendMessage("UnlockTapAction");
        Host.Frame();

        // The drag leaves the hotspot inactive and the ball no longer activated, without saving
        // the solved key.
        WalkLeft(level);

        Assert.False(Bars(level));
        Assert.False(r.Hotspot.ObjectIsActive);
        Assert.False(r.Ball.activated);
        Assert.Equal("mondo", Music(level));
        Assert.False(PlayerPrefs.HasKey(GameCommonVariables.HotspotBurrone));
    }

    [Fact]
    public void VentoRaisesTheBlizzardAfterTheRavineAndThePHVentoCardAppears()
    {
        // The key is saved before the world is built, so the post-hotspot spot is active from the
        // first frame.
        PlayerPrefs.SetInt(GameCommonVariables.HotspotBurrone, 1);
        var level = World("Vento", WorldPlace.grotta);
        var r = BuildRavine();
        Host.Frame();
        Assert.True(r.PostHotspot.gameObject.activeSelf);

        Tap(r.PostHotspot.transform.position);
        // Three seconds cover the blizzard, Vento's cheer and the tap on the PHvento card.
        Host.Run(3f);

        Assert.Contains("bufera", Host.Triggers(r.PostHotspot.animator));
        Assert.Contains(GameCommonVariables.Vento_yeah, Host.Triggers(level.HeroAnimator));
        Assert.True(r.BlizzardCard.animator.GetBool("tap"));
    }

    [Fact]
    public void NeveShapesThePenitentesAndThePHNeveCardAppearsLater()
    {
        var level = World("Neve", WorldPlace.artico);
        // A standalone spot at the ice place that owns the PHneve card.
        var penitentes = Spot<PenitentesController>("Penitentes", new Vector3(4f, 1f, 4f));
        penitentes.card = Card(GameCommonVariables.CardPHneve, new Vector3(-8f, 3f, 4f));
        Host.Frame();

        Tap(penitentes.transform.position);
        Host.Run(4.5f);
        Assert.Contains("penitentes", Host.Triggers(penitentes.animator));
        Assert.Contains(GameCommonVariables.Neve_yeah, Host.Triggers(level.HeroAnimator));
        // The card is not tapped 4.5 seconds after the tap. After 8 more seconds it is, so the
        // delay falls somewhere between those two times.
        Assert.False(penitentes.card.animator.GetBool("tap"));

        Host.Run(8f);
        Assert.True(penitentes.card.animator.GetBool("tap"));
    }

    [Fact]
    public void SolvedHotspotsLoadSolved()
    {
        // With both solved keys set before the world is built, both hotspots load in their solved
        // state.
        PlayerPrefs.SetInt(GameCommonVariables.HotspotArtico, 1);
        PlayerPrefs.SetInt(GameCommonVariables.HotspotBurrone, 1);
        var level = World("Neve", WorldPlace.grotta);
        var ice = BuildIce();
        var r = BuildRavine();
        Host.Frame();
        Host.Frame();

        // Loaded solved, both controllers are off and the fallen boulders show. The ball and dry
        // tree are gone; the new tree, the post-hotspot spot, the bridge and the exit all show,
        // and the hero is not blocked.
        Assert.False(ice.Hotspot.gameObject.activeSelf);
        Assert.True(ice.Fallen.All(f => f.activeSelf));
        Assert.False(r.Hotspot.gameObject.activeSelf);
        Assert.False(r.Ball.gameObject.activeSelf);
        Assert.False(r.DryTree.activeSelf);
        Assert.True(r.Tree.activeSelf);
        Assert.True(r.PostHotspot.gameObject.activeSelf);
        Assert.True(r.Bridge.activeSelf && r.Exit.activeSelf);
        Assert.False(level.Hero.isBlockedByHotspot);
        Assert.False(Bars(level));
        Assert.StartsWith("Keep up with the training!", level.Tempus.testo.text); // the missing cards, no hotspot
    }

    [Theory]
    [InlineData("piece")]
    [InlineData("log")]
    [InlineData("ball")]
    public void AnIcePieceTheLogOrTheSnowballTappedWhileANewHeroComesInLeavesHimFree(string spotName)
    {
        // "piece" uses the ice place and its first ice piece. "log" and "ball" build the ravine
        // and take its log or its ball.
        bool ice = spotName == "piece";
        var level = World("Neve", ice ? WorldPlace.artico : WorldPlace.grotta);
        var r = ice ? null : BuildRavine();
        var spot = ice ? BuildIce().Pieces[0][0] : spotName == "log" ? (ActivableSpot)r.Log : r.Ball;
        Host.Frame();
        StepBackEnds(level);

        // A Fulmine hero comes in at the spot's position after Neve's step-back has ended.
        var fulmine = level.HeroComesIn("Fulmine", spot.transform.position);
        if (ice)
        {
            // At the ice, tapping the piece under the new hero plays Fulmine's "Fulminato".
            Tap(spot.transform.position);
            Host.Run(1f);
            Assert.Contains("Fulminato", Host.Triggers(fulmine.animator));
        }
        else   // the log and the snowball do not wait for a free tap: the one they kept would leave Fulmine deaf to every touch
        {
            // The hold is four units above the spot, off its 0.8-unit collider. Fulmine must still
            // answer with "Fulmina".
            Hold(spot.transform.position + new Vector3(0f, 4f, 0f), 1f);
            Assert.Contains("Fulmina", Host.Triggers(fulmine.animator));
        }
    }
}
