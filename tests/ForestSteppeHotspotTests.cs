/*
 * Plays the forest fire (Pioggia) and the steppe brambles (Fulmine) through, together with the
 * rainbow and the thermal currents that follow them. Build keeps the level in a field for the
 * helpers, and BuildForest and BuildSteppe create each object inactive, fill the hotspot's lists
 * and activate the hotspot last. Walk drags the hero until the hotspot blocks him, then sends the
 * clip-end events by hand, since the Animator here runs no clips. Phrase reads Tempus's private
 * phrase table by reflection so balloon texts can be compared exactly. PlayerPrefs keys written
 * before a build make the scene load solved.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The hotspots of the forest (the fire, Pioggia) and of the steppe (the brambles, Fulmine), and the spots after them.</summary>
public class ForestSteppeHotspotTests : GameTest
{
    /// <summary>
    /// Build sets this field; xUnit makes a new class instance for each test, so no level carries
    /// over between tests.
    /// </summary>
    Level level;

    Level Build(string hero, WorldPlace place, float heroX)
    {
        level = Level.Build(hero, place, heroX);
        return level;
    }

    // ---------- the objects the scenes hold ----------

    GameObject SpotObject(string name, Vector3 position, GameObject parent = null)
    {
        var go = Inactive(name, parent);
        go.tag = "Spot";
        go.transform.position = position;
        // Every spot gets a 1.2 × 2 box and a SpriteRenderer, whatever its kind.
        go.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 2f);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>
    /// T can be any ActivableSpot. With active false the spot waits, either for the hotspot to
    /// switch it on (the flames) or for setup to finish (the currents).
    /// </summary>
    T Spot<T>(string name, Vector3 position, bool active = true) where T : ActivableSpot
    {
        var go = SpotObject(name, position);
        var spot = go.AddComponent<T>();
        spot.animator = go.AddComponent<Animator>();
        go.SetActive(active);
        return spot;
    }


    class Forest
    {
        public BoscoHotspotController Hotspot;
        public List<Flames_Controller> Flames = new List<Flames_Controller>();
        public GameObject Post;
        public BoscoPostHotspot Rainbow;
        public BoscoPostFunctionStop RainbowClip;
        public CardScript Card;
    }

    /// <summary>
    /// The child is switched on before its Animator is added.
    /// </summary>
    static Animator Child(string name, GameObject parent)
    {
        var go = Inactive(name, parent);
        go.SetActive(true);
        return go.AddComponent<Animator>();
    }

    /// <summary>The forest on fire: seven flames lit by the hotspot, three more that flames 02, 03 and 06 light.
    /// They burn on the rear ground (z 4), where Pioggia's rain lands for a touch on the ground.</summary>
    Forest BuildForest()
    {
        var forest = new Forest();
        var go = Inactive("HotspotBosco");
        forest.Hotspot = go.AddComponent<BoscoHotspotController>();
        forest.Hotspot.flames = new List<GameObject>();
        forest.Hotspot.additiveFlames = new List<GameObject>();
        for (int i = 1; i <= 10; i++)
        {
            // i.ToString("00") gives the names FIAMME_01 to FIAMME_10, and flame i stands at x 10
            // + 1.5(i - 1), from 10 to 23.5, all inactive. Flames 1 to 7 go to the hotspot's
            // flames and 8 to 10 to additiveFlames, so Flames[7] is FIAMME_08.
            var flame = Spot<Flames_Controller>("FIAMME_" + i.ToString("00"), new Vector3(10f + 1.5f * (i - 1), -3f, 4f), false);
            flame.hotspot_Bosco = forest.Hotspot;
            (i <= 7 ? forest.Hotspot.flames : forest.Hotspot.additiveFlames).Add(flame.gameObject);
            forest.Flames.Add(flame);
        }
        forest.Post = Inactive("PostHotspotBosco");
        forest.Hotspot.postHotspot = forest.Post;
        // The rainbow spot and its four animators sit under PostHotspotBosco, which stays
        // inactive. Activating the rainbow's own object therefore shows nothing until the post
        // object is switched on.
        var post = SpotObject("Arcobaleno", new Vector3(16f, 3f, 2f), forest.Post);
        forest.Rainbow = post.AddComponent<BoscoPostHotspot>();
        forest.Rainbow.animator = post.AddComponent<Animator>();
        forest.Rainbow.controllerRainbow = Child("Rainbow", forest.Post);
        forest.Rainbow.controllerPioggia = Child("PioggiaPH", forest.Post);
        forest.Rainbow.controllerNuvole = Child("Nuvole", forest.Post);
        forest.Rainbow.controllerRaggi = Child("Raggi", forest.Post);
        // BoscoPostFunctionStop on the rainbow's animator object receives the "callback" message
        // that the rainbow test sends as the clip's end.
        forest.RainbowClip = forest.Rainbow.controllerRainbow.gameObject.AddComponent<BoscoPostFunctionStop>();
        forest.RainbowClip.controller = forest.Rainbow;
        forest.Rainbow.card = Card("PHNuvola", new Vector3(32f, 0f, 2f));
        post.SetActive(true);
        // The card is named like the PlayerPrefs key "Pioggia", which the first test sets to mark
        // the card as collected.
        forest.Card = Card("Pioggia", new Vector3(26f, 0f, 2f));
        forest.Hotspot.card = forest.Card;
        go.SetActive(true);
        return forest;
    }

    class Steppe
    {
        public SteppaHotspotController Hotspot;
        public List<RoviController> Brambles = new List<RoviController>();
        public CorrentiAscensionali Current;
        public CorrentiAscensionali2 Current2;
        public Animator Crow;
        public CardScript Card, TermoCard;
    }

    /// <summary>The steppe: five brambles, and behind them the two thermal currents, hidden (untagged) until they burn.</summary>
    Steppe BuildSteppe()
    {
        var steppe = new Steppe();
        var go = Inactive("HotspotSteppa");
        steppe.Hotspot = go.AddComponent<SteppaHotspotController>();
        steppe.Hotspot.rovi = new List<GameObject>();
        for (int i = 1; i <= 5; i++)
        {
            // The brambles stand at x 8, 9.5 … 14, y -3, all active.
            var bramble = Spot<RoviController>("Rovo" + i, new Vector3(8f + 1.5f * (i - 1), -3f, 2f));
            bramble.hotspot_Steppa = steppe.Hotspot;
            steppe.Hotspot.rovi.Add(bramble.gameObject);
            steppe.Brambles.Add(bramble);
        }
        // The crow is a bare object with an Animator, and both currents share it.
        steppe.Crow = new GameObject("Corvo").AddComponent<Animator>();
        steppe.TermoCard = Card("PHTermo", new Vector3(30f, 2f, 2f));
        steppe.Current = Spot<CorrentiAscensionali>("CorrentiAscensionali", new Vector3(18f, -2f, 2f), false);
        steppe.Current2 = Spot<CorrentiAscensionali2>("CorrentiAscensionali2", new Vector3(21f, -2f, 2f), false);
        steppe.Current.Corvo = steppe.Current2.Corvo = steppe.Crow;
        steppe.Current.card = steppe.Current2.card = steppe.TermoCard;
        // Both currents are untagged while still inactive. Solving the brambles must tag them
        // "Spot", and before that a touch on them does nothing, as the last test checks.
        steppe.Current.tag = steppe.Current2.tag = "Untagged";
        steppe.Current.gameObject.SetActive(true);
        steppe.Current2.gameObject.SetActive(true);
        steppe.Hotspot.spotToReveal = new[] { steppe.Current.gameObject, steppe.Current2.gameObject };
        steppe.Card = Card("Fulmine", new Vector3(26f, 0f, 2f));
        steppe.Hotspot.card = steppe.Card;
        go.SetActive(true);
        return steppe;
    }

    static string Phrase(Level level, string key)
    {
        // This reads TempusHandler's private instance field "dictionary", a table from language to
        // key to phrase, and takes the "IT" entry; a key that is not there throws.
        var table = (Dictionary<string, Dictionary<string, string>>)typeof(TempusHandler)
            .GetField("dictionary", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(level.Tempus);
        return table["IT"][key];
    }

    /// <summary>The player drags the hero towards x until he stops (the hotspot blocks him) and lets go.</summary>
    static void Walk(Level level, float x)
    {
        var hero = level.Hero.transform;
        Host.TouchDown(Host.ScreenPoint(hero.position));
        Host.Frame();
        // The finger goes once to x at the hero's height. Frames then run (at most 300) until he
        // is blocked or within 0.5 of x, and reaching x without a block fails the assert below.
        Host.TouchMove(Host.ScreenPoint(new Vector3(x, hero.position.y, 2f)));
        for (int i = 1; i <= 300 && !level.Hero.isBlockedByHotspot && Mathf.Abs(hero.position.x - x) > 0.5f; i++)
            Host.Frame();
        Assert.True(level.Hero.isBlockedByHotspot);   // the hotspot stops him
        Release();
        Host.Run(0.5f);
        level.Hero.SendMessage("UnlockTapAction");   // the end of his Arretra (or Frenata) clip
        // Six rounds of 0.5 s, each ending with StopStepBack, give the step back 3 s.
        for (int i = 0; i < 6; i++)
        {
            Host.Run(0.5f);
            level.Hero.SendMessage("StopStepBack");  // the event that ends his stepping back
        }
    }

    static bool Plays(Level level, string clip)
    {
        // Sources are matched by clip name on any camera AudioSource, so clips created inside a
        // test are found as well.
        foreach (var source in level.Camera.GetComponents<AudioSource>())
            if (source.isPlaying && source.clip != null && source.clip.name == clip)
                return true;
        return false;
    }

    static Flames_Controller Lit(Forest forest)
    {
        // Returns the first active flame in list order, or null once all are out; the fire loop
        // stops on that null.
        foreach (var flame in forest.Flames)
            if (flame.gameObject.activeSelf)
                return flame;
        return null;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PioggiaPutsOutTheForestFireAndTheCardAppears(bool cardCollected)
    {
        if (cardCollected)
            PlayerPrefs.SetInt("Pioggia", 1);
        Build("Pioggia", WorldPlace.bosco, -6f);
        var forest = BuildForest();
        Host.Frame();
        Walk(level, 10f);
        Assert.True(forest.Hotspot.ObjectIsActive);
        Assert.True(level.Bars[0].animator.GetBool("isOpen"));
        Assert.True(level.CameraController.isZoomed);
        Assert.Equal(Phrase(level, "HS_1"), level.Tempus.testo.text);
        // FIAMME_08 is an additive flame and is still unlit when the hero arrives.
        Assert.False(forest.Flames[7].gameObject.activeSelf);

        int putOut = 0;
        // The loop takes whichever flame is lit, so flames that are lit later are reached too. A
        // count of 10 means every flame, the three additive ones included, was lit and then put
        // out.
        for (var flame = Lit(forest); flame != null; flame = Lit(forest))
        {
            Hold(flame.transform.position, 4f);      // Pioggia's rain falls on the flame
            Assert.True(flame.animator.GetBool("SpegniFiamma"));
            flame.RemoveFlame();                     // the end of the SpegniFiamma clip
            putOut++;
            Release();
            Host.Run(1f);
            // No UnlockTapAction is sent for Pioggia_Base after the tenth flame.
            if (putOut < 10)
            {
                level.Hero.SendMessage("UnlockTapAction");   // the end of Pioggia_Base
                Host.Frame();
            }
        }
        Assert.Equal(10, putOut);
        Assert.Equal(1, PlayerPrefs.GetInt("hotspotBosco"));
        Assert.Equal(1, PlayerPrefs.GetInt("hotspotBoscoMappa"));

        // Play only sets the current state name. Frames then run (at most 300) while Corre stays
        // on, and only then is the braking state set.
        level.HeroAnimator.Play("Pioggia_Corsa");   // Corre is on: the animator runs
        for (int i = 0; i < 300 && level.HeroAnimator.GetBool("Corre"); i++)
            Host.Frame();
        level.HeroAnimator.Play("Pioggia_Frenata");
        // The run must carry the hero to x 25 or beyond.
        Assert.True(level.Hero.transform.position.x >= 25f);
        Host.Run(1.1f);
        Assert.Contains("Pioggia_Yeah", Host.Triggers(level.HeroAnimator));
        Assert.Equal(Phrase(level, "HS_1_Pluvia_1"), level.Tempus.testo.text);
        Assert.False(level.Bars[1].animator.GetBool("isOpen"));
        Assert.False(level.CameraController.isZoomed);
        Assert.True(forest.Post.activeSelf);
        // The card taps only when it was not collected. Three seconds later Tempus says
        // "primacard" for a new card; otherwise the cheer phrase stays.
        Assert.Equal(!cardCollected, forest.Card.animator.GetBool("tap"));
        Host.Run(3f);
        Assert.Equal(Phrase(level, cardCollected ? "HS_1_Pluvia_1" : "primacard"), level.Tempus.testo.text);
    }

    [Fact]
    public void FulmineBurnsTheBramblesTheHiddenSpotsOpenAndTheCardAppears()
    {
        Build("Fulmine", WorldPlace.steppa, -6f);
        var steppe = BuildSteppe();
        Host.Frame();
        Walk(level, 8f);
        Assert.True(steppe.Hotspot.ObjectIsActive);
        Assert.True(level.CameraController.isZoomed);
        Assert.Equal(Phrase(level, "HS_2"), level.Tempus.testo.text);

        // 5 brambles × 5 taps: each tap must find the bramble still active, set BruciaRovo and
        // start one of the two lightning particle systems.
        foreach (var bramble in steppe.Brambles)
            for (int tap = 1; tap <= 5; tap++)
            {
                Assert.True(bramble.gameObject.activeSelf);
                Tap(bramble.transform.position);
                Host.Run(1.1f);
                Assert.True(bramble.animator.GetBool("BruciaRovo"));
                Assert.True(level.Weather.fulmini[0].isPlaying || level.Weather.fulmini[1].isPlaying);
                // A trigger here stays set until ResetTrigger, so clearing it means the next tap's
                // GetBool check sees a freshly set trigger.
                bramble.animator.ResetTrigger("BruciaRovo");
                // No clip end is sent after a bramble's fifth tap.
                if (tap < 5)
                    bramble.SendMessage("UnlockTapAction");   // the end of the BruciaRovo clip
            }

        // Once every bramble is gone the currents carry the "Spot" tag and the hotspot is saved; 3
        // s later Tempus has left.
        Assert.Equal(0, steppe.Hotspot.RoviRimasti);
        Assert.False(level.Bars[0].animator.GetBool("isOpen"));
        Assert.False(level.CameraController.isZoomed);
        Assert.Equal("Spot", steppe.Current.tag);
        Assert.Equal("Spot", steppe.Current2.tag);
        Assert.Contains("Fulmina_Yeah", Host.Triggers(level.HeroAnimator));
        Assert.Equal(Phrase(level, "HS_2_Fulmen_1"), level.Tempus.testo.text);
        Assert.Equal(1, PlayerPrefs.GetInt("hotspotRovi"));
        Assert.Equal(1, PlayerPrefs.GetInt("hotspotRoviMappa"));
        Assert.True(steppe.Card.animator.GetBool("tap"));
        Host.Run(3f);
        Assert.False(level.Tempus.isInTheScene);
    }

    [Theory]
    [InlineData("bosco", "Fulmine", "Fulmina_Imbarazzato", "HS_1_Fulmen_2")]
    [InlineData("bosco", "Vento", "Vento_Imbarazzato", "HS_1_Ventum_1")]
    [InlineData("bosco", "Termo", "Termo_Imbarazzato", "HS_1_Thermo_2")]
    [InlineData("bosco", "Neve", "Neve_Deluso", "HS_1_Nix_2")]
    [InlineData("bosco", "Nuvola", "Nuvola_Deluso", "HS_1_Nubes_1")]
    [InlineData("steppa", "Pioggia", "Pioggia_Imbarazzato", "HS_2_Pluvia_2")]
    [InlineData("steppa", "Vento", "Vento_Imbarazzato", "HS_2_Ventum_2")]
    [InlineData("steppa", "Termo", "Termo_Imbarazzato", "HS_2_Thermo_1")]
    [InlineData("steppa", "Neve", "Neve_Deluso", "HS_2_Nix_2")]
    [InlineData("steppa", "Nuvola", "Forbici", "HS_2_Nubes_1")]
    public void AWrongHeroGetsHisOutcomeAndAHintAndTheHotspotStaysUnsolved(string world, string hero, string outcome, string hint)
    {
        // In both places the hero starts at x -6 and walks towards x 8. The spot used is the first
        // flame or the first bramble.
        bool bosco = world == "bosco";
        Build(hero, bosco ? WorldPlace.bosco : WorldPlace.steppa, -6f);
        var forest = bosco ? BuildForest() : null;
        var steppe = bosco ? null : BuildSteppe();
        Host.Frame();
        Walk(level, 8f);
        var spot = bosco ? (ActivableSpot)forest.Flames[0] : steppe.Brambles[0];
        // After a 0.3 s hold and 4 s of play, the test checks the outcome and the hint, and that
        // the spot, the hotspot, the save key and the card are all untouched.
        Hold(spot.transform.position, 0.3f);
        Release();
        Host.Run(4f);

        Assert.Contains(outcome, Host.Triggers(level.HeroAnimator));
        Assert.Equal(Phrase(level, hint), level.Tempus.testo.text);
        Assert.True(spot.gameObject.activeSelf);
        Assert.True(bosco ? forest.Hotspot.ObjectIsActive : steppe.Hotspot.ObjectIsActive);
        Assert.False(PlayerPrefs.HasKey(bosco ? "hotspotBosco" : "hotspotRovi"));
        Assert.Empty(Host.Triggers((bosco ? forest.Card : steppe.Card).animator));
        // AlzaFiamma is required only of the other three forest heroes; for Neve and Nuvola it is
        // not checked.
        if (bosco && hero != "Neve" && hero != "Nuvola")
            Assert.True(spot.animator.GetBool("AlzaFiamma"));   // the fire grows
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AFlameOrABrambleTappedWhileANewHeroComesInLeavesHimFree(bool bosco)
    {
        Build("Pioggia", bosco ? WorldPlace.bosco : WorldPlace.steppa, -6f);
        var spot = bosco ? (ActivableSpot)BuildForest().Flames[0] : BuildSteppe().Brambles[0];
        Host.Frame();
        // Walk aims at the spot's own x but still asserts that the hotspot blocks him.
        Walk(level, spot.transform.position.x);

        // Fulmine comes in where the spot is. In the forest his tap must count as his own wrong
        // move, so the fire grows.
        var fulmine = level.HeroComesIn("Fulmine", spot.transform.position);
        if (bosco)
        {
            Tap(spot.transform.position);
            Host.Run(1f);
            Assert.True(spot.animator.GetBool("AlzaFiamma"));
        }
        else   // a bramble does not wait for a free tap: the one it kept would leave Fulmine deaf to every touch
        {
            // The hold is placed 6 units above the bramble.
            Hold(spot.transform.position + new Vector3(0f, 6f, 0f), 1f);
            Assert.Contains("Fulmina", Host.Triggers(fulmine.animator));
        }
    }

    [Fact]
    public void WalkingAwayFromTheFireTakesOffTheBarsTempusAndTheHotspotMusic()
    {
        // This test registers its own 60 s clips, and Plays finds them by name.
        Host.AddAsset("Sounds/Mondo", new AudioClip { name = "mondo", length = 60f });
        Host.AddAsset("Sounds/Hotspot", new AudioClip { name = "hotspot", length = 60f });
        Build("Pioggia", WorldPlace.bosco, -6f);
        var forest = BuildForest();
        Host.Frame();
        Assert.True(Plays(level, "mondo"));
        Walk(level, 10f);
        Assert.True(Plays(level, "hotspot"));
        Assert.False(Plays(level, "mondo"));
        Assert.True(level.Tempus.isInTheScene);

        var hero = level.Hero.transform;
        Host.TouchDown(Host.ScreenPoint(hero.position));
        Host.Frame();
        // The finger goes to x -10, and frames run (at most 200) until the hotspot closes.
        Host.TouchMove(Host.ScreenPoint(new Vector3(-10f, hero.position.y, 2f)));
        for (int i = 0; i < 200 && forest.Hotspot.ObjectIsActive; i++)
            Host.Frame();
        Release();
        Host.Frame();

        Assert.False(forest.Hotspot.ObjectIsActive);
        // The hero must end left of x -1 with bars, zoom, Tempus and music all back to the world,
        // and nothing saved.
        Assert.True(hero.position.x < -1f);
        Assert.False(level.Bars[0].animator.GetBool("isOpen"));
        Assert.False(level.CameraController.isZoomed);
        Assert.False(level.Tempus.isInTheScene);
        Assert.True(Plays(level, "mondo"));
        Assert.False(Plays(level, "hotspot"));
        Assert.False(PlayerPrefs.HasKey("hotspotBosco"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ASolvedHotspotLoadsSolved(bool bosco)
    {
        PlayerPrefs.SetInt(bosco ? "hotspotBosco" : "hotspotRovi", 1);
        // The hero starts at x 6 and is not the solver (Nuvola or Termo). After 1 s he must be
        // neither blocked nor zoomed.
        Build(bosco ? "Nuvola" : "Termo", bosco ? WorldPlace.bosco : WorldPlace.steppa, 6f);
        var forest = bosco ? BuildForest() : null;
        var steppe = bosco ? null : BuildSteppe();
        Host.Run(1f);

        Assert.False(level.Hero.isBlockedByHotspot);
        Assert.False(level.CameraController.isZoomed);
        Assert.StartsWith("Forza con l’allenamento!", level.Tempus.testo.text); // the missing cards, no hotspot
        if (bosco)
        {
            Assert.False(forest.Hotspot.gameObject.activeSelf);
            // The post-hotspot is shown in place of the fire.
            Assert.True(forest.Post.activeSelf);
            Assert.False(forest.Flames[0].gameObject.activeSelf);   // no wood was set on fire
        }
        else
        {
            Assert.False(steppe.Hotspot.gameObject.activeSelf);
            // The currents are tagged even though nothing burned in this run.
            Assert.Equal("Spot", steppe.Current.tag);
            Assert.Equal("Spot", steppe.Current2.tag);
        }
    }

    [Fact]
    public void AfterTheFireNuvolaMakesTheRainbowAndHerCardAppears()
    {
        PlayerPrefs.SetInt("hotspotBosco", 1);
        Build("Nuvola", WorldPlace.bosco, 6f);
        var forest = BuildForest();
        Host.Frame();
        var rainbow = forest.Rainbow.transform.position;
        // Nuvola taps the rainbow at (16, 3). Half a second later all four animators must be set,
        // she must have cheered and the PHNuvola card must have tapped.
        Tap(rainbow);
        Host.Run(0.5f);
        Assert.True(forest.Rainbow.controllerRainbow.GetBool("rainbow"));
        Assert.True(forest.Rainbow.controllerPioggia.GetBool("pioggia_stop"));
        Assert.True(forest.Rainbow.controllerNuvole.GetBool("Nuvola"));
        Assert.True(forest.Rainbow.controllerRaggi.GetBool("raggi"));
        Assert.Contains("Nuvola_Yeah", Host.Triggers(level.HeroAnimator));
        Assert.True(forest.Rainbow.card.animator.GetBool("tap"));

        Tap(rainbow);                                  // the rainbow is still showing: nothing new
        // Single fails if the second tap added a "rainbow" trigger.
        Assert.Single(Host.Triggers(forest.Rainbow.controllerRainbow));
        forest.RainbowClip.SendMessage("callback");   // the end of the rainbow clip
        level.Hero.SendMessage("UnlockTapAction");    // the end of Nuvola_Yeah
        // After the clip's callback and the end of Nuvola_Yeah, a tap counts again and brings the
        // "rainbow" triggers to two.
        Tap(rainbow);
        Assert.Equal(2, Host.Triggers(forest.Rainbow.controllerRainbow).Count);
    }

    [Theory]
    [InlineData("Termo")]
    [InlineData("Fulmine")]
    public void AfterTheBramblesTermoMakesTheCrowRiseOnTheThermalCurrents(string hero)
    {
        PlayerPrefs.SetInt("hotspotRovi", 1);
        // With the brambles saved as solved, the hero starts at x 10 and taps the first current at
        // x 18.
        Build(hero, WorldPlace.steppa, 10f);
        var steppe = BuildSteppe();
        Host.Frame();
        Tap(steppe.Current.transform.position);
        Host.Run(4.5f);

        bool termo = hero == "Termo";
        // Termo makes the crow fly ("vola", "action1"), heats the current and taps the PHTermo
        // card; Fulmine gets only his Deluso and none of these.
        Assert.Equal(termo, steppe.Crow.GetBool("vola"));
        Assert.Equal(termo, steppe.Crow.GetBool("action1"));
        Assert.Equal(termo, steppe.Current.animator.GetBool("termo"));
        Assert.Contains(termo ? "Termo_Yeah" : "Fulmina_Deluso", Host.Triggers(level.HeroAnimator));
        Assert.Equal(termo, steppe.TermoCard.animator.GetBool("tap"));
        if (!termo)
            return;

        steppe.Current.SendMessage("UnlockTapAction");   // the end of the current's clip
        level.Hero.SendMessage("UnlockTapAction");       // the end of Termo_Yeah
        Tap(steppe.Current2.transform.position);
        Host.Run(4.5f);
        // The second current heats too, but "action2" stays unset.
        Assert.True(steppe.Current2.animator.GetBool("termo"));
        Assert.False(steppe.Crow.GetBool("action2"));    // the crow is already up
    }

    [Fact]
    public void TheThermalCurrentDoesNothingBeforeTheBramblesAreGone()
    {
        // The brambles are unsolved and the hero at x -6 never walks in, so the current at x 18 is
        // still untagged.
        Build("Termo", WorldPlace.steppa, -6f);
        var steppe = BuildSteppe();
        Host.Frame();
        Hold(steppe.Current.transform.position, 1f);
        Release();
        Host.Run(4f);

        Assert.False(steppe.Hotspot.ObjectIsActive);
        Assert.Contains("Termo_Hot", Host.Triggers(level.HeroAnimator));   // his power fell on the ground
        Assert.False(steppe.Crow.GetBool("vola"));
        // Neither the current nor the PHTermo card received a trigger.
        Assert.Empty(Host.Triggers(steppe.Current.animator));
        Assert.Empty(Host.Triggers(steppe.TermoCard.animator));
    }
}
