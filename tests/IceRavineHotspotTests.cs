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
        var go = Inactive(name);
        go.tag = "Spot";
        go.transform.position = position;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        var spot = go.AddComponent<T>();
        spot.animator = go.AddComponent<Animator>();
        go.SetActive(active);
        return spot;
    }

    /// <summary>A MeteoCard lying in the world, hidden until its animator gets "tap"; the game's UI canvas it opens.</summary>
    static CardScript Card(string key)
    {
        if (GameObject.Find("CanvasGameUI") == null)
        {
            var canvas = new GameObject("CanvasGameUI");
            var view = new GameObject("CardsView");
            view.transform.parent = canvas.transform;
            view.AddComponent<Animator>();
            var card = new GameObject("C_Card");
            card.transform.parent = view.transform;
            card.AddComponent<Animator>();
            view.SetActive(false);
        }
        var spot = Spot<CardScript>("Card" + key, new Vector3(-8f, 3f, 4f));
        spot.TriggerPotere = key;
        return spot;
    }

    static Level World(string hero, WorldPlace place)
    {
        PlayerPrefs.SetString("Lingua", "EN");
        Host.AddAsset("Sounds/Mondo", new AudioClip { name = "mondo", length = 60f });
        Host.AddAsset("Sounds/Hotspot", new AudioClip { name = "hotspot", length = 60f });
        return Level.Build(hero, place);
    }

    static string Music(Level level)
    {
        var playing = level.Camera.GetComponents<AudioSource>().Where(s => s.isPlaying && s.clip != null).Select(s => s.clip.name);
        return playing.Contains("hotspot") ? "hotspot" : playing.Contains("mondo") ? "mondo" : null;
    }

    /// <summary>The step-back clip ends: the hero is free again (its animation event).</summary>
    static void StepBackEnds(Level level)
    {
        Host.Run(0.3f);
        level.Hero.SendMessage("StopStepBack");
        Host.Frame();
    }

    /// <summary>A finger on a spot, lifted; the power's clip runs and ends with the hero's UnlockTapAction.</summary>
    static void TapSpot(Level level, Component spot, float seconds)
    {
        Tap(spot.transform.position);
        Host.Run(seconds);
        level.Hero.SendMessage("UnlockTapAction");
        Host.Frame();
    }

    // ---------- J16 the ice ----------

    class Ice
    {
        public ArticoHotspotController Hotspot;
        public PortaGhiacciata Door;
        public ActivableSpot[] Boulders;
        public List<PezzoScioglie>[] Pieces = new List<PezzoScioglie>[4];
        public GameObject[] Fallen = new GameObject[4];
        public CardScript Card;
    }

    static Ice BuildIce()
    {
        var ice = new Ice();
        var go = Inactive("ArticoHotspot");
        var hotspot = go.AddComponent<ArticoHotspotController>();
        ice.Hotspot = hotspot;
        ice.Door = Spot<PortaGhiacciata>("PortaGhiacciata", new Vector3(5.95f, -2f, 4f));
        ice.Door.artico = hotspot;
        hotspot.porta = ice.Door.gameObject;
        var m1 = Boulder<Masso1Caduta>(ice, 0, 5);
        var m2 = Boulder<Masso2Caduta>(ice, 1, 4);
        var m3 = Boulder<Masso3Caduta>(ice, 2, 5);
        var m4 = Boulder<Masso4Caduta>(ice, 3, 5);
        m1.artico = m2.artico = m3.artico = hotspot;
        m4.artico = hotspot;
        m1.controllerAnimator = m1.animator; m2.controllerAnimator = m2.animator;
        m3.controllerAnimator = m3.animator; m4.controllerAnimator = m4.animator;
        Pieces(ice, 0, out m1.controllerGhiaccio1, out m1.controllerGhiaccio2, out m1.controllerGhiaccio3, out m1.controllerGhiaccio4, out m1.controllerGhiaccio5);
        Animator unused;
        Pieces(ice, 1, out m2.controllerGhiaccio1, out m2.controllerGhiaccio2, out m2.controllerGhiaccio3, out m2.controllerGhiaccio4, out unused);
        Pieces(ice, 2, out m3.controllerGhiaccio1, out m3.controllerGhiaccio2, out m3.controllerGhiaccio3, out m3.controllerGhiaccio4, out m3.controllerGhiaccio5);
        Pieces(ice, 3, out m4.controllerGhiaccio1, out m4.controllerGhiaccio2, out m4.controllerGhiaccio3, out m4.controllerGhiaccio4, out m4.controllerGhiaccio5);
        hotspot.masso1 = m1;
        hotspot.masso2 = m2;
        hotspot.masso3 = m3;
        hotspot.masso4 = m4;
        ice.Boulders = new ActivableSpot[] { m1, m2, m3, m4 };
        hotspot.massoCaduto1 = ice.Fallen[0];
        hotspot.massoCaduto2 = ice.Fallen[1];
        hotspot.massoCaduto3 = ice.Fallen[2];
        hotspot.massoCaduto4 = ice.Fallen[3];
        ice.Card = Card(GameCommonVariables.CardTermo);
        hotspot.card = ice.Card;
        go.SetActive(true);
        return ice;
    }

    static T Boulder<T>(Ice ice, int index, int pieces) where T : ActivableSpot
    {
        float x = 7f + index * 0.5f;
        var boulder = Spot<T>("Masso" + (index + 1), new Vector3(x, 2f, 5f));
        ice.Fallen[index] = Inactive("MassoCaduto" + (index + 1));
        ice.Pieces[index] = new List<PezzoScioglie>();
        for (int i = 0; i < pieces; i++)
        {
            var piece = Spot<PezzoScioglie>("Ghiaccio" + (index + 1) + "_" + (i + 1), new Vector3(-3f + i * 1.5f, -1f + index * 1.2f, 4f));
            piece.artico = ice.Hotspot;
            ice.Pieces[index].Add(piece);
        }
        return boulder;
    }

    static void Pieces(Ice ice, int index, out Animator a1, out Animator a2, out Animator a3, out Animator a4, out Animator a5)
    {
        var p = ice.Pieces[index];
        a1 = p[0].animator; a2 = p[1].animator; a3 = p[2].animator; a4 = p[3].animator;
        a5 = p.Count > 4 ? p[4].animator : null;
    }

    [Fact]
    public void TermoMeltsTheDoorAndTheIceAndTheFourBouldersFall()
    {
        var level = World("Termo", WorldPlace.artico);
        var ice = BuildIce();
        Host.Frame();

        Assert.True(ice.Hotspot.ObjectIsActive);
        Assert.True(level.Hero.isBlockedByHotspot);
        Assert.True(level.Bars.All(b => b.isOpen));
        Assert.Contains("melt", level.Tempus.testo.text);
        StepBackEnds(level);
        Assert.True(level.CameraController.isZoomed);
        Assert.Equal("hotspot", Music(level));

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
                piece.GhiaccioEliminato();
            }
            Host.Run(2.5f);
            Assert.True(ice.Boulders[b].animator.GetBool("Step_1"));
            if (b < 3)
                Assert.Same(ice.Boulders[b + 1].gameObject, ice.Hotspot.currentStone);
        }

        Assert.Contains(GameCommonVariables.Termo_yeah, Host.Triggers(level.HeroAnimator));
        Assert.Contains("Termo", level.Tempus.testo.text);
        Assert.Equal(1, PlayerPrefs.GetInt(GameCommonVariables.HotspotArtico));
        Assert.Equal(1, PlayerPrefs.GetInt(GameCommonVariables.HotspotArticoMappa));
        Assert.True(ice.Card.animator.GetBool("tap"));
        Assert.DoesNotContain(level.Bars, b => b.isOpen);
        Assert.Equal("mondo", Music(level));
    }
}
