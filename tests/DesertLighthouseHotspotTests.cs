/*
 * Plays the desert and lighthouse hotspots through from start to finish. The builders create every
 * object inactive, wire its fields by hand and activate it only at the end, so all references are
 * set before activation. The helpers act as the player, touching through Host. The Animator here
 * keeps parameters and a trigger history but runs no clips, so the tests send each clip-end event
 * themselves (UnlockTapAction, StopStepBack, DistruggiNebbia). Results are read from PlayerPrefs
 * keys, animator triggers, the music playing on the camera and the phrase in Tempus's balloon, and
 * writing a hotspot's key before the build makes its scene load solved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The desert's hotspot (the sun's rays, shaded by Nuvola's clouds), the lighthouse's fog (blown by Vento)
/// and the sea's spots after it (the storm, the fulgurite).</summary>
public class DesertLighthouseHotspotTests : GameTest
{
    // ---- the desert: six rays (x 10..17.5, in the sky), each with its cloud target (y 0, in front of them) ----

    class Desert
    {
        public Deserto_Hotspot Hotspot;
        /// <summary>
        /// Rays, Targets and Shades share one index: target i, with shade i, belongs to ray i, and
        /// the tests drag cloud i onto target i.
        /// </summary>
        public DesertoTapDetect[] Rays = new DesertoTapDetect[6];
        public DesertoController[] Targets = new DesertoController[6];
        public GameObject[] Shades = new GameObject[6];
        public CardScript Card;
    }

    /// <summary>
    /// Ray i stands at x 10 + 1.5i (10, 11.5 … 17.5) and y 5. Target i stands at x -8 + 4i (-8, -4
    /// … 12), y 0, z 0. Activation runs through the rays, then the targets, then the hotspot, whose
    /// raggi list is complete by then.
    /// </summary>
    static Desert BuildDesert(Level level)
    {
        level.Manager.isDeserto = true;
        var desert = new Desert();
        // The tests only look at this card's animator, for its "tap" trigger.
        desert.Card = Card(GameCommonVariables.CardNuvola, new Vector3(-40f, 0f, 4f));
        var hotspot = Inactive("Deserto_Hotspot");
        desert.Hotspot = hotspot.AddComponent<Deserto_Hotspot>();
        desert.Hotspot.raggi = new List<GameObject>();
        desert.Hotspot.card = desert.Card;
        for (int i = 0; i < 6; i++)
        {
            var ray = Spot("Raggio" + i, new Vector3(10f + 1.5f * i, 5f, 4f), new Vector2(1f, 6f));
            // Besides the 2D box from Spot, each ray gets a 3D box of the same 1 × 6 size, which
            // is handed to target i as its otherCollider.
            var otherCollider = ray.AddComponent<BoxCollider>();
            otherCollider.size = new Vector3(1f, 6f, 1f);
            desert.Rays[i] = ray.AddComponent<DesertoTapDetect>();
            desert.Rays[i].animator = ray.AddComponent<Animator>();
            desert.Rays[i].deserto = desert.Hotspot;
            desert.Hotspot.raggi.Add(ray);

            desert.Shades[i] = Inactive("NuvolaFissa" + i);
            var target = Inactive("BersaglioNuvola" + i);
            target.transform.position = new Vector3(-8f + 4f * i, 0f, 0f);
            var controller = target.AddComponent<DesertoController>();
            controller.myCollider = target.AddComponent<BoxCollider>();
            controller.myCollider.size = new Vector3(2f, 2f, 1f);
            controller.otherCollider = otherCollider;
            controller.deserto = desert.Hotspot;
            controller.nuvola = desert.Shades[i];
            controller.raysAnimator = desert.Rays[i];
            // This text is checked twice later: as a trigger on ray i's animator and as the value
            // saved under "Raggio" + i.
            controller.triggerText = "ombra" + i;
            desert.Targets[i] = controller;
        }
        foreach (var ray in desert.Rays)
            ray.gameObject.SetActive(true);
        foreach (var target in desert.Targets)
            target.gameObject.SetActive(true);
        hotspot.SetActive(true);
        return desert;
    }

    // ---- the lighthouse: two fog panels, each with its fog picture; the post-hotspot (the storm) and the fulgurite ----

    class Lighthouse
    {
        public Nebbia_Hotspot Hotspot;
        public NebbiaPic[] Fog = new NebbiaPic[2];
        public NebbiaPanelloPic[] Panels = new NebbiaPanelloPic[2];
        public TriggerPostHotspotMare Storm;
        public FolgoriteController Fulgurite;
        public CardScript VentoCard, StormCard, FulguriteCard;
    }

    /// <summary>
    /// The storm stays inactive, since Spot never activates it. The fulgurite is active itself but
    /// sits under the storm, so both show only once the storm is switched on, and the tests treat
    /// that as the hotspot's solved state.
    /// </summary>
    static Lighthouse BuildLighthouse(Level level)
    {
        var house = new Lighthouse();
        house.VentoCard = Card(GameCommonVariables.CardVento, new Vector3(-40f, 0f, 4f));
        house.StormCard = Card(GameCommonVariables.CardPHpioggia, new Vector3(-44f, 0f, 4f));
        house.FulguriteCard = Card(GameCommonVariables.CardPHfulmine, new Vector3(-48f, 0f, 4f));

        var storm = Spot("Tempesta", new Vector3(6f, 1f, 4f), new Vector2(4f, 4f));
        house.Storm = storm.AddComponent<TriggerPostHotspotMare>();
        house.Storm.animator = storm.AddComponent<Animator>();
        house.Storm.card = house.StormCard;
        // card2 is the Vento card as well; the Pioggia test checks that raising the storm taps
        // only StormCard and not this one.
        house.Storm.card2 = house.VentoCard;
        var fulgurite = Spot("Folgorite", new Vector3(-6f, -1f, 4f), new Vector2(3f, 3f));
        fulgurite.transform.parent = storm.transform;
        fulgurite.SetActive(true);
        house.Fulgurite = fulgurite.AddComponent<FolgoriteController>();
        house.Fulgurite.animator = fulgurite.AddComponent<Animator>();
        house.Fulgurite.card = house.FulguriteCard;

        var hotspot = Inactive("Nebbia_Hotspot");
        hotspot.transform.position = new Vector3(16f, 0f, 4f);
        house.Hotspot = hotspot.AddComponent<Nebbia_Hotspot>();
        house.Hotspot.animator = hotspot.AddComponent<Animator>();
        house.Hotspot.card = house.VentoCard;
        // postHotspot is the storm object: once the fog is cleared it must be active and the
        // hotspot inactive, as the Vento test checks.
        house.Hotspot.postHotspot = storm;
        for (int i = 0; i < 2; i++)
        {
            var panel = Inactive("PannelloNebbia" + i);
            // The panels sit at x 8 and 12, y 2. Each fog takes its panel's position and becomes
            // its child, so fog i is tapped where panel i is.
            panel.transform.position = new Vector3(8f + 4f * i, 2f, 4f);
            house.Panels[i] = panel.AddComponent<NebbiaPanelloPic>();
            house.Panels[i].Pannello = panel.AddComponent<Animator>();
            house.Panels[i].nebbia = house.Hotspot;
            var fog = Spot("Nebbia" + i, panel.transform.position, new Vector2(3f, 4f));
            fog.transform.parent = panel.transform;
            fog.SetActive(true);
            house.Fog[i] = fog.AddComponent<NebbiaPic>();
            house.Fog[i].animator = fog.AddComponent<Animator>();
            // The fog holds its panel's Animator. BlowAway counts the "conteggia" triggers there,
            // and a wrong hero must leave it with no triggers at all.
            house.Fog[i].PannelloNebbia = house.Panels[i].Pannello;
            house.Fog[i].nebbia = house.Hotspot;
        }
        // This is assigned after the loop because the array is filled inside it; the panels are
        // then activated before the hotspot.
        house.Hotspot.nebbia = house.Panels;
        foreach (var panel in house.Panels)
            panel.gameObject.SetActive(true);
        hotspot.SetActive(true);
        return house;
    }

    /// <summary>A tappable object as the scenes hold them: inactive until set up, tag "Spot", a 2D box.</summary>
    static GameObject Spot(string name, Vector3 position, Vector2 size)
    {
        var go = Inactive(name);
        go.tag = "Spot";
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = size;
        return go;
    }

    /// <summary>
    /// Both clips are shared by every test and compared by reference in Music; 600 seconds is
    /// longer than any test runs, so neither track ends mid-test.
    /// </summary>
    static readonly AudioClip WorldMusic = new AudioClip { name = "mondo", length = 600f };
    static readonly AudioClip HotspotMusic = new AudioClip { name = "hotspot", length = 600f };

    static Level World(string hero)
    {
        // The clips are registered before the level is built; World starts the hero at x -2 by the
        // sea and makes the camera follow him.
        Host.AddAsset("Sounds/Mondo", WorldMusic);
        Host.AddAsset("Sounds/Hotspot", HotspotMusic);
        var level = Level.Build(hero, WorldPlace.mare, -2f);
        level.CameraController.target = level.Hero.transform;
        return level;
    }

    /// <summary>The player drags the hero to the right until the hotspot stops him. The engine ends his "Arretra"
    /// clip (UnlockTapAction); the hotspot steps him back out of its reach, and the step back ends (StopStepBack).</summary>
    static void Approach(Level level)
    {
        var hero = level.Hero;
        // The finger first lands on the hero, then every frame moves to 2 units right of where he
        // is now, so he keeps walking right; after 300 frames with no block the assert fails.
        Host.TouchDown(Host.ScreenPoint(hero.transform.position));
        Host.Frame();
        for (int i = 0; i < 300 && !hero.isBlockedByHotspot; i++)
        {
            Host.TouchMove(Host.ScreenPoint(hero.transform.position + new Vector3(2f, 0f, 0f)));
            Host.Frame();
        }
        Assert.True(hero.isBlockedByHotspot);
        Release();
        // After the two events, 1 s and then 2 s of play are run.
        hero.SendMessage("UnlockTapAction");
        Host.Run(1f);
        hero.SendMessage("StopStepBack");
        Host.Run(2f);
    }

    static AudioClip Music(Level level)
    {
        // Single throws unless exactly one of the two tracks is playing, so this also checks that
        // world and hotspot music never overlap.
        var playing = level.Camera.GetComponents<AudioSource>().Where(a => a.isPlaying && (a.clip == WorldMusic || a.clip == HotspotMusic));
        return playing.Single().clip;
    }

    static bool Said(Level level, string key)
    {
        // Said records the balloon's text, then asks Tempus for key in the language saved under
        // "Lingua". An unchanged text means the phrase for key was already showing, and the
        // balloon must also be open.
        string shown = level.Tempus.testo.text;
        level.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), key, false, 0f);
        return level.Tempus.balloon.activeSelf && shown == level.Tempus.testo.text;
    }

    static bool Triggered(Animator animator, string trigger)
    {
        return Host.Triggers(animator).Contains(trigger);
    }

    /// <summary>Nuvola taps a ray: after her action clip a cloud is in the sky; the clip's end unlocks her.</summary>
    static GameObject MakeCloud(Level level, DesertoTapDetect ray)
    {
        // Counting first lets the assert require exactly one new cloud after 1.5 s; the newest
        // cloud, last in nuvolaPower, is returned.
        int clouds = level.Weather.nuvolaPower.Count;
        Tap(ray.transform.position);
        Host.Run(1.5f);
        Assert.Equal(clouds + 1, level.Weather.nuvolaPower.Count);
        level.Hero.SendMessage("UnlockTapAction");
        return level.Weather.nuvolaPower.Last();
    }

    /// <summary>A finger on the cloud drags it high over the world point "to", then down onto it, and lifts.</summary>
    static void DragCloud(GameObject cloud, Vector3 to)
    {
        Vector2 start = Host.ScreenPoint(cloud.transform.position);
        // offset is the world point under the finger (from GetWorldPositionOnPlane with 2) minus
        // the cloud's position. Adding it to each waypoint makes the cloud itself, not the finger,
        // reach that waypoint.
        Vector3 offset = UsefulFunction.GetWorldPositionOnPlane(start, 2f) - cloud.transform.position;
        Host.TouchDown(start);
        Host.Frame();
        // The finger goes first to a point 6 units high at the target's x and z, then to the
        // target itself. At each, frames run (at most 120) until the cloud is within 0.2 or no
        // longer exists, since a destroyed object tests false.
        foreach (var point in new[] { new Vector3(to.x, 6f, to.z), to })
        {
            Host.TouchMove(Host.ScreenPoint(point + offset));
            for (int i = 0; i < 120 && cloud && (cloud.transform.position - point).magnitude > 0.2f; i++)
                Host.Frame();
        }
        // One more frame passes with the finger still down before it is lifted.
        Host.Frame();
        Release();
    }

    [Fact]
    public void NuvolasSixCloudsShadeTheDesertsRaysAndTheNuvolaCardAppears()
    {
        var level = World("Nuvola");
        var desert = BuildDesert(level);
        Host.Frame();
        // Before the approach only the world track is playing.
        Assert.Same(WorldMusic, Music(level));
        Approach(level);
        Assert.True(desert.Hotspot.ObjectIsActive);
        Assert.True(level.CameraController.isZoomed);
        Assert.Same(HotspotMusic, Music(level));
        Assert.True(level.Bars.All(b => b.animator.GetBool("isOpen")));
        Assert.True(Said(level, "HS_3"));

        // Each round drops cloud i on target i, checks that the cloud is gone 0.5 s later and that
        // the fixed count has reached i + 1, then waits 1 s before the next round.
        for (int i = 0; i < 6; i++)
        {
            var cloud = MakeCloud(level, desert.Rays[i]);
            DragCloud(cloud, desert.Targets[i].transform.position);
            Host.Run(0.5f);
            Assert.False(cloud);
            Assert.True(desert.Rays[i].isFixed);
            Assert.True(desert.Shades[i].activeSelf);
            Assert.True(Triggered(desert.Rays[i].animator, "ombra" + i));
            Assert.Equal("ombra" + i, PlayerPrefs.GetString("Raggio" + i));
            Assert.Equal(i + 1, desert.Hotspot.NuvoleFixed);
            Host.Run(1f);
        }

        // After the sixth cloud (NuvoleFixed 6) the hotspot counts as solved: both keys are saved,
        // Nuvola cheers, the card taps, and zoom, music and Tempus return to the world.
        Assert.Equal(1, PlayerPrefs.GetInt("hotspotDeserto"));
        Assert.Equal(1, PlayerPrefs.GetInt("hotspotDesertoMappa"));
        Assert.True(Triggered(level.HeroAnimator, GameCommonVariables.Nuvola_yeah));
        Assert.True(Triggered(desert.Card.animator, "tap"));
        Assert.False(desert.Hotspot.ObjectIsActive);
        Assert.False(level.CameraController.isZoomed);
        Assert.Same(WorldMusic, Music(level));
        Assert.True(Said(level, "HS_3_Nubes_1"));
    }

    /// <summary>Vento holds his finger on a fog: he blows until the panel's count passes 30. The engine ends each
    /// "vento" clip of the fog (UnlockTapAction) and the panel's "conteggia" clip (UnlockTapAction). He lifts the
    /// finger, his clip back to the base pose ends, and the panel's "distruggi" clip ends (DistruggiNebbia).</summary>
    static void BlowAway(Level level, NebbiaPic fog, NebbiaPanelloPic panel)
    {
        // A hold of 0 seconds leaves the finger down on the fog through all 31 blows, until
        // Release.
        Hold(fog.transform.position, 0f);
        // 31 is the first count past 30. "distruggi" must still be unset before every blow, the
        // 31st included, and set only after it.
        for (int blow = 0; blow < 31; blow++)
        {
            Assert.False(panel.Pannello.GetBool("distruggi"));
            // The loop waits up to 60 frames for the fog's next "vento" clip to start; the two
            // UnlockTapAction calls then end that clip and the panel's "conteggia" clip.
            for (int i = 0; i < 60 && !fog.IsAnimating; i++)
                Host.Frame();
            Assert.True(fog.IsAnimating);
            fog.UnlockTapAction();
            panel.UnlockTapAction();
        }
        Assert.True(panel.Pannello.GetBool("distruggi"));
        Assert.Equal(31, Host.Triggers(fog.animator).Count(t => t == "vento"));
        Assert.Equal(31, Host.Triggers(panel.Pannello).Count(t => t == "conteggia"));
        // Lifting the finger leaves 1 s for the hero's return clip; its end and the end of the
        // panel's "distruggi" clip are then sent by hand.
        Release();
        Host.Run(1f);
        level.Hero.SendMessage("UnlockTapAction");
        panel.DistruggiNebbia();
        Host.Frame();
    }

    [Fact]
    public void VentoBlowsTheFogAwayFromTheLighthouseAndTheVentoCardAppears()
    {
        var level = World("Vento");
        var house = BuildLighthouse(level);
        // The storm is off while the fog still stands.
        Assert.False(house.Storm.gameObject.activeSelf);
        Approach(level);
        Assert.True(house.Hotspot.ObjectIsActive);
        Assert.True(level.CameraController.isZoomed);
        Assert.Same(HotspotMusic, Music(level));
        Assert.True(Said(level, "HS_4"));

        BlowAway(level, house.Fog[0], house.Panels[0]);
        // A destroyed panel tests false. With one of the two panels gone, the hotspot stays active
        // and nothing is saved.
        Assert.False(house.Panels[0]);
        Assert.True(house.Hotspot.ObjectIsActive);
        Assert.False(PlayerPrefs.HasKey("hotspotFaro"));

        BlowAway(level, house.Fog[1], house.Panels[1]);
        Host.Run(0.5f);
        Assert.True(Triggered(level.HeroAnimator, GameCommonVariables.Vento_yeah));
        Assert.Equal(1, PlayerPrefs.GetInt("hotspotFaro"));
        Assert.Equal(1, PlayerPrefs.GetInt("hotspotFaroMappa"));
        Assert.True(house.Storm.gameObject.activeSelf);
        Assert.False(house.Hotspot.gameObject.activeSelf);
        Assert.True(Triggered(house.VentoCard.animator, "tap"));
        Assert.False(level.CameraController.isZoomed);
        // Vento's power object must be cleared once the hotspot is solved.
        Assert.Null(level.Weather.ventoPower);
        Assert.Same(WorldMusic, Music(level));
        Assert.True(Said(level, "HS_4_Ventum_1"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ARayOrAFogTappedWhileANewHeroComesInLeavesHimFreeToTapIt(bool desert)
    {
        var level = World("Nuvola");
        // Both kinds of spot are typed as ActivableSpot, and the first hero is Nuvola in both
        // cases.
        var spot = desert ? (ActivableSpot)BuildDesert(level).Rays[0] : BuildLighthouse(level).Fog[0];
        Approach(level);

        // Fulmine arrives at the spot after the approach. The tap must reach him, and at either
        // place his wrong-hero outcome is Fulmina_Deluso.
        var fulmine = level.HeroComesIn("Fulmine", spot.transform.position);
        Tap(spot.transform.position);
        Host.Run(1f);
        Assert.True(Triggered(fulmine.animator, "Fulmina_Deluso"));
    }

    [Fact]
    public void ACloudDroppedAwayFromTheTargetsFixesNothingAndFadesAway()
    {
        var level = World("Nuvola");
        var desert = BuildDesert(level);
        Approach(level);
        var cloud = MakeCloud(level, desert.Rays[0]);
        // The drop point (-6, 4, 0) lies 2 units right of target 0 (x -8), 2 units left of target
        // 1 (x -4) and 4 units up, so it is outside both 2 × 2 boxes around y 0.
        DragCloud(cloud, new Vector3(-6f, 4f, 0f));
        // Two seconds after the drop the cloud still exists and nothing has changed; 8 s later it
        // is gone and nuvolaPower is empty, while the hotspot stays open.
        Host.Run(2f);
        Assert.True(cloud);
        Assert.Equal(0, desert.Hotspot.NuvoleFixed);
        Assert.DoesNotContain(desert.Rays, r => r.isFixed);
        Assert.DoesNotContain(desert.Shades, s => s.activeSelf);
        Assert.False(PlayerPrefs.HasKey("Raggio0"));
        Assert.False(level.Hero.draggingCloud);

        Host.Run(8f);
        Assert.False(cloud);
        Assert.Empty(level.Weather.nuvolaPower);
        Assert.True(desert.Hotspot.ObjectIsActive);
        Assert.False(PlayerPrefs.HasKey("hotspotDeserto"));
    }

    [Fact]
    public void ASolvedDesertLoadsSolvedWithEachRayInItsSavedState()
    {
        // Only rays 0 to 4 get saved states. Ray 5 has no "Raggio5" key, so it must show "step1"
        // instead of "ombra5".
        PlayerPrefs.SetInt("hotspotDeserto", 1);
        for (int i = 0; i < 5; i++)
            PlayerPrefs.SetString("Raggio" + i, "ombra" + i);
        var level = World("Nuvola");
        var desert = BuildDesert(level);
        Host.Frame();

        for (int i = 0; i < 6; i++)
        {
            Assert.True(desert.Rays[i].isFixed);
            Assert.False(desert.Rays[i].GetComponent<BoxCollider2D>().enabled);
            // Each ray gets exactly one trigger: i = 3 gives ["ombra3"], and i = 5 gives
            // ["step1"].
            Assert.Equal(new[] { i < 5 ? "ombra" + i : "step1" }, Host.Triggers(desert.Rays[i].animator));
            Assert.True(desert.Shades[i].activeSelf);
        }

        // With the desert solved, the drag 12 units right runs for 4 s with no block, taking the
        // hero from x -2 past x 4 with no zoom.
        Hold(level.Hero.transform.position, 0f);
        Host.TouchMove(Host.ScreenPoint(level.Hero.transform.position + new Vector3(12f, 0f, 0f)));
        Host.Run(4f);
        Release();
        Assert.False(desert.Hotspot.ObjectIsActive);
        Assert.False(level.Hero.isBlockedByHotspot);
        Assert.True(level.Hero.transform.position.x > 4f);
        Assert.False(level.CameraController.isZoomed);
    }

    /// <summary>After the fog: the lighthouse scene loads solved, and the hero holds a finger on a sea spot.</summary>
    static Lighthouse SolvedLighthouse(string hero, out Level level)
    {
        // The key is written before World, so the scene loads with the fog already cleared.
        PlayerPrefs.SetInt("hotspotFaro", 1);
        level = World(hero);
        var house = BuildLighthouse(level);
        Host.Frame();
        Assert.True(house.Storm.gameObject.activeSelf);
        Assert.False(house.Hotspot.gameObject.activeSelf);
        return house;
    }

    [Fact]
    public void PioggiaRaisesTheStormAndThePHPioggiaCardAppearsTwentySecondsLater()
    {
        Level level;
        var house = SolvedLighthouse("Pioggia", out level);
        // Releasing the 3 s hold raises the storm and makes Pioggia cheer. The card taps 20 s
        // later, and not yet at 19 s.
        Hold(house.Storm.transform.position, 3f);
        Release();
        Assert.True(Triggered(house.Storm.animator, "active"));
        Assert.True(Triggered(level.HeroAnimator, GameCommonVariables.Pioggia_yeah));
        Assert.False(Triggered(house.StormCard.animator, "tap"));

        Host.Run(19f);
        Assert.False(Triggered(house.StormCard.animator, "tap"));
        Host.Run(1f);
        Assert.True(Triggered(house.StormCard.animator, "tap"));
        Assert.False(Triggered(house.VentoCard.animator, "tap"));
    }

    [Fact]
    public void FulmineMakesTheFulguriteAndThePHFulmineCardAppears()
    {
        Level level;
        var house = SolvedLighthouse("Fulmine", out level);
        // A 1 s hold on the fulgurite taps its card straight away and leaves the storm unraised.
        Hold(house.Fulgurite.transform.position, 1f);
        Release();
        Assert.True(Triggered(house.Fulgurite.animator, "fulmine"));
        Assert.True(Triggered(level.HeroAnimator, GameCommonVariables.Fulmine_yeah));
        Assert.True(Triggered(house.FulguriteCard.animator, "tap"));
        Assert.False(Triggered(house.Storm.animator, "active"));
    }

    /// <summary>
    /// No row pairs a place with the hero who solves it: Nuvola is missing for the desert and Vento
    /// for the lighthouse.
    /// </summary>
    [Theory]
    [InlineData("desert", "Fulmine", "HS_3_Fulmen_2", "Fulmina_Deluso")]
    [InlineData("desert", "Pioggia", "HS_3_Pluvia_1", "Pioggia_Deluso")]
    [InlineData("desert", "Vento", "HS_3_Ventum_2", "Vento_Deluso")]
    [InlineData("desert", "Termo", "HS_3_Thermo_1", "Termo_Deluso")]
    [InlineData("desert", "Neve", "HS_3_Nix_1", "Neve_Deluso")]
    [InlineData("lighthouse", "Fulmine", "HS_4_Fulmen_2", "Fulmina_Deluso")]
    [InlineData("lighthouse", "Pioggia", "HS_4_Pluvia_1", "Pioggia_Deluso")]
    [InlineData("lighthouse", "Nuvola", "HS_4_Nubes_1", "Nuvola_Deluso")]
    [InlineData("lighthouse", "Termo", "HS_4_Thermo_2", "Termo_Deluso")]
    [InlineData("lighthouse", "Neve", "HS_4_Nix_1", "Neve_Deluso")]
    public void AnotherHeroFailsWithHisOwnOutcomeAndTempusGivesTheHint(string place, string hero, string hint, string outcome)
    {
        var level = World(hero);
        Desert desert = null;
        Lighthouse house = null;
        if (place == "desert")
            desert = BuildDesert(level);
        else
            house = BuildLighthouse(level);
        Approach(level);
        // The first ray or the first fog is tapped, and 5 s are left for the outcome and Tempus's
        // hint.
        Tap(desert != null ? desert.Rays[0].transform.position : house.Fog[0].transform.position);
        Host.Run(5f);

        Assert.True(Triggered(level.HeroAnimator, outcome));
        Assert.True(Said(level, hint));
        Assert.False(PlayerPrefs.HasKey(desert != null ? "hotspotDeserto" : "hotspotFaro"));
        if (desert != null)
        {
            Assert.False(desert.Rays[0].isFixed);
            Assert.True(desert.Hotspot.ObjectIsActive);
        }
        else
        {
            // Only Fulmine sets "fulmine" on the fog hotspot's animator; for every other hero it
            // must stay unset.
            Assert.Equal(hero == "Fulmine", Triggered(house.Hotspot.animator, "fulmine"));
            Assert.Empty(Host.Triggers(house.Fog[0].PannelloNebbia));
            Assert.True(house.Hotspot.ObjectIsActive);
        }
    }
}
