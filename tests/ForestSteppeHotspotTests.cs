using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The hotspots of the forest (the fire, Pioggia) and of the steppe (the brambles, Fulmine), and the spots after them.</summary>
public class ForestSteppeHotspotTests : GameTest
{
    // ---------- the objects the scenes hold ----------

    static GameObject SpotObject(string name, Vector3 position, GameObject parent = null)
    {
        var go = Inactive(name, parent);
        go.tag = "Spot";
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 2f);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static T Spot<T>(string name, Vector3 position, bool active = true) where T : ActivableSpot
    {
        var go = SpotObject(name, position);
        var spot = go.AddComponent<T>();
        spot.animator = go.AddComponent<Animator>();
        go.SetActive(active);
        return spot;
    }

    /// <summary>A MeteoCard lying in the world, and the game UI its Start looks up.</summary>
    static CardScript Card(string key, Vector3 position)
    {
        if (GameObject.Find("CanvasGameUI") == null)
        {
            var canvas = new GameObject("CanvasGameUI");
            var view = Inactive("CardsView", canvas);
            view.AddComponent<Animator>();
            new GameObject("C_Card").AddComponent<Animator>().transform.parent = view.transform;
        }
        var card = Spot<CardScript>("Card" + key, position, false);
        card.TriggerPotere = key;
        card.gameObject.SetActive(true);
        return card;
    }

    class Forest
    {
        public BoscoHotspotController Hotspot;
        public List<Flames_Controller> Flames = new List<Flames_Controller>();
        public GameObject Post;
        public CardScript Card;
    }

    /// <summary>The forest on fire: seven flames lit by the hotspot, three more that flames 02, 03 and 06 light.</summary>
    static Forest BuildForest()
    {
        var forest = new Forest();
        var go = Inactive("HotspotBosco");
        forest.Hotspot = go.AddComponent<BoscoHotspotController>();
        forest.Hotspot.flames = new List<GameObject>();
        forest.Hotspot.additiveFlames = new List<GameObject>();
        for (int i = 1; i <= 10; i++)
        {
            var flame = Spot<Flames_Controller>("FIAMME_" + i.ToString("00"), new Vector3(10f + 1.5f * (i - 1), -3f, 4f), false);
            flame.hotspot_Bosco = forest.Hotspot;
            (i <= 7 ? forest.Hotspot.flames : forest.Hotspot.additiveFlames).Add(flame.gameObject);
            forest.Flames.Add(flame);
        }
        forest.Post = Inactive("PostHotspotBosco");
        forest.Hotspot.postHotspot = forest.Post;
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
    static Steppe BuildSteppe()
    {
        var steppe = new Steppe();
        var go = Inactive("HotspotSteppa");
        steppe.Hotspot = go.AddComponent<SteppaHotspotController>();
        steppe.Hotspot.rovi = new List<GameObject>();
        for (int i = 1; i <= 5; i++)
        {
            var bramble = Spot<RoviController>("Rovo" + i, new Vector3(8f + 1.5f * (i - 1), -3f, 2f));
            bramble.hotspot_Steppa = steppe.Hotspot;
            steppe.Hotspot.rovi.Add(bramble.gameObject);
            steppe.Brambles.Add(bramble);
        }
        steppe.Crow = new GameObject("Corvo").AddComponent<Animator>();
        steppe.TermoCard = Card("PHTermo", new Vector3(30f, 2f, 2f));
        steppe.Current = Spot<CorrentiAscensionali>("CorrentiAscensionali", new Vector3(18f, -2f, 2f), false);
        steppe.Current2 = Spot<CorrentiAscensionali2>("CorrentiAscensionali2", new Vector3(21f, -2f, 2f), false);
        steppe.Current.Corvo = steppe.Current2.Corvo = steppe.Crow;
        steppe.Current.card = steppe.Current2.card = steppe.TermoCard;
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
        Host.TouchMove(Host.ScreenPoint(new Vector3(x, hero.position.y, 2f)));
        for (int i = 1; i <= 300 && !level.Hero.isBlockedByHotspot && Mathf.Abs(hero.position.x - x) > 0.5f; i++)
            Host.Frame();
        Release();
        Host.Run(0.5f);
        level.Hero.SendMessage("UnlockTapAction");   // the end of his Arretra (or Frenata) clip
        for (int i = 0; i < 6; i++)
        {
            Host.Run(0.5f);
            level.Hero.SendMessage("StopStepBack");  // the event that ends his stepping back
        }
    }

    static bool Plays(Level level, string clip)
    {
        foreach (var source in level.Camera.GetComponents<AudioSource>())
            if (source.isPlaying && source.clip != null && source.clip.name == clip)
                return true;
        return false;
    }

    static Flames_Controller Lit(Forest forest)
    {
        foreach (var flame in forest.Flames)
            if (flame.gameObject.activeSelf)
                return flame;
        return null;
    }

    [Fact]
    public void PioggiaPutsOutTheForestFireAndTheCardAppears()
    {
        var level = Level.Build("Pioggia", WorldPlace.bosco, -6f);
        var forest = BuildForest();
        Host.Frame();
        Walk(level, 10f);
        Assert.True(forest.Hotspot.ObjectIsActive);
        Assert.True(level.Bars[0].animator.GetBool("isOpen"));
        Assert.True(level.CameraController.isZoomed);
        Assert.Equal(Phrase(level, "HS_1"), level.Tempus.testo.text);
        Assert.False(forest.Flames[7].gameObject.activeSelf);

        int putOut = 0;
        for (var flame = Lit(forest); flame != null; flame = Lit(forest))
        {
            Hold(flame.transform.position, 4f);      // Pioggia's rain falls on the flame
            Assert.True(flame.animator.GetBool("SpegniFiamma"));
            flame.RemoveFlame();                     // the end of the SpegniFiamma clip
            putOut++;
            Release();
            Host.Run(1f);
            if (putOut < 10)
            {
                level.Hero.SendMessage("UnlockTapAction");   // the end of Pioggia_Base
                Host.Frame();
            }
        }
        Assert.Equal(10, putOut);
        Assert.Equal(1, PlayerPrefs.GetInt("hotspotBosco"));
        Assert.Equal(1, PlayerPrefs.GetInt("hotspotBoscoMappa"));

        level.HeroAnimator.Play("Pioggia_Corsa");   // Corre is on: the animator runs
        for (int i = 0; i < 300 && level.HeroAnimator.GetBool("Corre"); i++)
            Host.Frame();
        level.HeroAnimator.Play("Pioggia_Frenata");
        Assert.True(level.Hero.transform.position.x >= 25f);
        Host.Run(1.1f);
        Assert.Contains("Pioggia_Yeah", Host.Triggers(level.HeroAnimator));
        Assert.Equal(Phrase(level, "HS_1_Pluvia_1"), level.Tempus.testo.text);
        Assert.False(level.Bars[1].animator.GetBool("isOpen"));
        Assert.False(level.CameraController.isZoomed);
        Assert.True(forest.Post.activeSelf);
        Assert.True(forest.Card.animator.GetBool("tap"));
        Host.Run(3f);
        Assert.Equal(Phrase(level, "primacard"), level.Tempus.testo.text);
    }

    [Fact]
    public void FulmineBurnsTheBramblesTheHiddenSpotsOpenAndTheCardAppears()
    {
        var level = Level.Build("Fulmine", WorldPlace.steppa, -6f);
        var steppe = BuildSteppe();
        Host.Frame();
        Walk(level, 8f);
        Assert.True(steppe.Hotspot.ObjectIsActive);
        Assert.True(level.CameraController.isZoomed);
        Assert.Equal(Phrase(level, "HS_2"), level.Tempus.testo.text);

        foreach (var bramble in steppe.Brambles)
            for (int tap = 1; tap <= 5; tap++)
            {
                Assert.True(bramble.gameObject.activeSelf);
                Tap(bramble.transform.position);
                Host.Run(1.1f);
                Assert.True(bramble.animator.GetBool("BruciaRovo"));
                bramble.animator.ResetTrigger("BruciaRovo");
                if (tap < 5)
                    bramble.SendMessage("UnlockTapAction");   // the end of the BruciaRovo clip
            }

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
        bool bosco = world == "bosco";
        var level = Level.Build(hero, bosco ? WorldPlace.bosco : WorldPlace.steppa, -6f);
        var forest = bosco ? BuildForest() : null;
        var steppe = bosco ? null : BuildSteppe();
        Host.Frame();
        Walk(level, 8f);
        var spot = bosco ? (ActivableSpot)forest.Flames[0] : steppe.Brambles[0];
        Hold(spot.transform.position, 0.3f);
        Release();
        Host.Run(4f);

        Assert.Contains(outcome, Host.Triggers(level.HeroAnimator));
        Assert.Equal(Phrase(level, hint), level.Tempus.testo.text);
        Assert.True(spot.gameObject.activeSelf);
        Assert.True(bosco ? forest.Hotspot.ObjectIsActive : steppe.Hotspot.ObjectIsActive);
        Assert.False(PlayerPrefs.HasKey(bosco ? "hotspotBosco" : "hotspotRovi"));
        Assert.Empty(Host.Triggers((bosco ? forest.Card : steppe.Card).animator));
        if (bosco && hero != "Neve" && hero != "Nuvola")
            Assert.True(spot.animator.GetBool("AlzaFiamma"));   // the fire grows
    }

    [Fact]
    public void WalkingAwayFromTheFireTakesOffTheBarsTempusAndTheHotspotMusic()
    {
        Host.AddAsset("Sounds/Mondo", new AudioClip { name = "mondo", length = 60f });
        Host.AddAsset("Sounds/Hotspot", new AudioClip { name = "hotspot", length = 60f });
        var level = Level.Build("Pioggia", WorldPlace.bosco, -6f);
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
        Host.TouchMove(Host.ScreenPoint(new Vector3(-10f, hero.position.y, 2f)));
        for (int i = 0; i < 200 && forest.Hotspot.ObjectIsActive; i++)
            Host.Frame();
        Release();
        Host.Frame();

        Assert.False(forest.Hotspot.ObjectIsActive);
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
        var level = Level.Build(bosco ? "Nuvola" : "Termo", bosco ? WorldPlace.bosco : WorldPlace.steppa, 6f);
        var forest = bosco ? BuildForest() : null;
        var steppe = bosco ? null : BuildSteppe();
        Host.Run(1f);

        Assert.False(level.Hero.isBlockedByHotspot);
        Assert.False(level.CameraController.isZoomed);
        Assert.False(level.Tempus.isInTheScene);
        if (bosco)
        {
            Assert.False(forest.Hotspot.gameObject.activeSelf);
            Assert.True(forest.Post.activeSelf);
            Assert.False(forest.Flames[0].gameObject.activeSelf);   // no wood was set on fire
        }
        else
        {
            Assert.False(steppe.Hotspot.gameObject.activeSelf);
            Assert.Equal("Spot", steppe.Current.tag);
            Assert.Equal("Spot", steppe.Current2.tag);
        }
    }
}
