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
        Host.Run(2f);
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
}
