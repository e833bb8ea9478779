/*
 * xUnit tests for the hero's start, movement and powers. Each test calls Build first, which stores
 * the scene in `level`; Triggered and ClipEnds read that field. Input reaches the hero only
 * through Host: touches given as screen points of world positions, then one or more frames. Checks
 * cover animator triggers and bools, transforms, PlayerPrefs keys, the WeatherSystem's objects,
 * objects tagged MHPower and the camera's AudioSources. Host.Reset in the base constructor gives
 * each test an empty world, and Dispose fails the test if Host recorded any exception.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level start, moving a hero and each hero's power (issue 4).</summary>
public class HeroTests : GameTest
{
    // A point on the ground, clear of the hero (he stands at x 0): the finger's ray meets the plane z 4 there.
    static readonly Vector3 Ground = new Vector3(6f, -4f, 4f);

    /// <summary>
    /// Null until Build runs; Triggered, ClipEnds and most asserts dereference it.
    /// </summary>
    Level level;

    Level Build(string hero, WorldPlace place = WorldPlace.bosco, float heroX = 0f, bool tutorialDone = true)
    {
        level = Level.Build(hero, place, heroX, tutorialDone);
        // One frame runs before returning, so the scene has had its first update before a test
        // touches or checks it.
        Host.Frame();
        return level;
    }

    bool Triggered(string trigger)
    {
        // True if the trigger was set on the hero's animator at any time Host recorded, not only
        // in the current frame.
        return Host.Triggers(level.HeroAnimator).Contains(trigger);
    }

    // The clip of the hero's pose ends: the engine calls its animation event.
    void ClipEnds()
    {
        // Sent by name, as the clip's animation event would be; the frame after it lets the hero
        // act on it.
        level.Hero.SendMessage("UnlockTapAction");
        Host.Frame();
    }

    static GameObject[] Powers()
    {
        // Power prefabs are tagged MHPower in Level.Power, so the scene's copies of them are
        // counted here.
        return GameObject.FindGameObjectsWithTag("MHPower");
    }

    [Fact]
    public void TheHeroStartsAtTheSpawnPointWhichIsConsumed()
    {
        PlayerPrefs.SetInt("spawnPoint", 40);
        PlayerPrefs.SetString("Lingua", "EN");
        Build("Termo");
        // The text follows the "Lingua" key set to EN just above; the language must be set before
        // Build.
        Assert.Equal("Keep up with the training! There are still 12 MeteoCards to find.", level.Tempus.testo.text);

        // The spawnPoint key (40) overrides heroX (0) and is deleted once used.
        Assert.Equal(40f, level.Hero.transform.position.x);
        Assert.False(PlayerPrefs.HasKey("spawnPoint"));
        // 4 is Termo's index in Level.Heroes: Fulmine 0, Pioggia 1, Vento 2, Nuvola 3, Termo 4.
        Assert.Equal(4, PlayerPrefs.GetInt("selectedHero"));
        Assert.False(level.Manager.tutorialOn);
        Assert.True(level.Music.isEnabled);
    }

    [Theory]
    [InlineData(1, WorldPlace.bosco, "Vento", 30f, "Frenata")]
    [InlineData(2, WorldPlace.mare, "Termo", -30f, "SurfC")]
    public void TheHeroWalksInFromTheWayHeCameAndThenTheCameraFollowsHim(int mode, WorldPlace place, string hero, float endX, string endTrigger)
    {
        // 1: from the world on the left; 2: by sea, into the sea world from the right
        PlayerPrefs.SetInt("TransitionMode", mode);
        // Although heroX is 50, the transition start places him at x 0, and the camera has no
        // target while he walks in.
        Build(hero, place, 50f);
        Assert.Equal(0f, level.Hero.transform.position.x);
        Assert.Null(level.CameraController.target);

        Host.Run(1.5f);
        Assert.Equal(mode == 1, level.HeroAnimator.GetBool("Corre"));
        // A positive product means he is on endX's side of 0: for endX -30 and x -5 it is 150,
        // inside the range; the wrong side gives a negative product.
        Assert.InRange(level.Hero.transform.position.x * endX, 1f, 900f);
        // flipX is set only when he walks toward negative x, as in mode 2.
        Assert.Equal(endX < 0, level.Hero.GetComponent<SpriteRenderer>().flipX);

        Host.Run(4f);
        Assert.InRange(level.Hero.transform.position.x, endX - 1f, endX + 1f);
        Assert.Same(level.Hero.transform, level.CameraController.target);
        Assert.False(level.HeroAnimator.GetBool("Corre"));
        Assert.True(Triggered(endTrigger));
        // The TransitionMode key is consumed once the walk-in ends, so the next start is a plain
        // one.
        Assert.False(PlayerPrefs.HasKey("TransitionMode"));
        Host.Run(2f);
        // Two more seconds after the target is set let the camera reach him.
        Assert.InRange(level.Camera.transform.position.x, endX - 1f, endX + 1f);
    }

    [Fact]
    public void DraggingLeftTheHeroRunsAfterTheFingerFacingLeftAndBrakesWhenItLifts()
    {
        Build("Pioggia");
        // The finger goes down on the hero himself, at his ground height and depth.
        Host.TouchDown(Host.ScreenPoint(new Vector3(0f, -4f, 2f)));
        Host.Frame();
        Host.TouchMove(Host.ScreenPoint(new Vector3(-8f, -4f, 2f)));
        Host.Frame();
        Host.Run(1f);

        Assert.True(level.HeroAnimator.GetBool("Corre"));
        Assert.True(level.Hero.GetComponent<SpriteRenderer>().flipX);
        Assert.InRange(level.Hero.transform.position.x, -8f, -1f);
        // The streamer's direction flag follows the hero's run.
        Assert.True(TWLevelStreamer2D.Instance.moveToLeft);

        Release();
        Assert.False(level.HeroAnimator.GetBool("Corre"));
        Assert.True(Triggered("Frenata"));
        float stopped = level.Hero.transform.position.x;
        Host.Run(0.5f);
        // After the brake he stays put, so the finger's lift stops all motion.
        Assert.Equal(stopped, level.Hero.transform.position.x);
    }

    [Fact]
    public void ADragWhileNuvolasShotPlaysLeavesHerWhereSheIsAndTheNextDragMovesHer()
    {
        Build("Nuvola");
        // While this shot state plays, a drag is ignored, not queued for later.
        level.HeroAnimator.Play("Nuvola_Spara_B");   // her shot's clip
        Host.TouchDown(Host.ScreenPoint(new Vector3(0f, -4f, 2f)));
        Host.Frame();
        Host.TouchMove(Host.ScreenPoint(new Vector3(-8f, -4f, 2f)));
        Host.Frame();
        Release();
        Assert.Equal(0f, level.Hero.transform.position.x);

        level.HeroAnimator.Play("Nuvola_Base");   // the clip is over
        Host.TouchDown(Host.ScreenPoint(new Vector3(0f, -4f, 2f)));
        Host.Frame();
        Host.TouchMove(Host.ScreenPoint(new Vector3(-8f, -4f, 2f)));
        Host.Run(1f);
        // Once the base state plays again, the same drag moves her left.
        Assert.InRange(level.Hero.transform.position.x, -8f, -1f);
    }

    [Fact]
    public void AHotspotInTheWayMakesTheRunningHeroStepBack()
    {
        Build("Neve");
        Host.TouchDown(Host.ScreenPoint(new Vector3(0f, -4f, 2f)));
        Host.Frame();
        Host.TouchMove(Host.ScreenPoint(new Vector3(8f, -4f, 2f)));
        Host.Run(0.5f);
        Assert.True(level.HeroAnimator.GetBool("Corre"));

        // The hotspot block replaces the brake with a step back and clears the running bool.
        level.Hero.BlockByHotspot(true);
        Assert.True(Triggered("Arretra"));
        Assert.False(Triggered("Frenata"));
        Assert.False(level.HeroAnimator.GetBool("Corre"));
    }

    [Theory]
    [InlineData("Fulmine", "Fulmina", "Fulmina_Base")]
    [InlineData("Pioggia", "Pioggia", "Pioggia_Base")]
    [InlineData("Neve", "Neve", "Neve_Base")]
    [InlineData("Nuvola", "Nuvola", "Nuvola_Base")]
    [InlineData("Termo", "Termo_Hot", "Termo_Base")]
    [InlineData("Vento", "Vento", "Vento_Base")]
    public void AFingerHeldOnTheGroundCallsTheHerosWeatherThereUntilItLifts(string hero, string action, string basePose)
    {
        Build(hero);
        Hold(Ground, 1.5f);

        Assert.True(Triggered(action));
        Assert.True(level.Hero.mainAction);
        var weather = level.Weather;
        var rain = weather.pioggia[0].transform;
        var snow = weather.neve[0].transform;
        switch (hero)
        {
            case "Fulmine":
                Assert.True(weather.fulmini[0].isPlaying);
                // The last argument is the decimal precision, so the effect must sit at Ground.x
                // to two places.
                Assert.Equal(Ground.x, weather.fulmini[0].transform.position.x, 2);
                break;
            case "Pioggia":
                Assert.True(rain.Find("PS_RainStreak").GetComponent<ParticleSystem>().isPlaying);
                Assert.Equal(Ground.x, rain.position.x, 2);
                Assert.Equal(Ground.y, rain.Find("Collider_PlaneTransform").position.y, 2);
                break;
            case "Neve":
                Assert.True(snow.Find("PS_RainStreak").GetComponent<ParticleSystem>().isPlaying);
                Assert.Equal(Ground.x, snow.position.x, 2);
                break;
            default:
                var power = Powers().Single();
                // Without isCold set, Termo calls the hot power, whose prefab is named TermoCaldo.
                Assert.StartsWith(hero == "Termo" ? "TermoCaldo" : hero, power.name);
                Assert.Equal(Ground.x, power.transform.position.x, 2);
                break;
        }

        Release();
        Host.Run(1f);
        Assert.False(level.Hero.mainAction);
        Assert.True(Triggered(basePose));
        // The effects stop only after the pose's clip event unlocks the hero, not on release
        // alone.
        ClipEnds();
        Assert.False(rain.Find("PS_RainStreak").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(snow.Find("PS_RainStreak").GetComponent<ParticleSystem>().isPlaying);
        // Nuvola's cloud outlives the release; every other hero's power object is gone.
        Assert.Equal(hero == "Nuvola" ? 1 : 0, Powers().Length);
    }

    [Theory]
    [InlineData("Neve", "Neve/Neve_Passi")]
    [InlineData("Nuvola", "Nuvola/Nuvola_Volo")]
    [InlineData("Pioggia", "Pioggia/Pioggia_Passi")]
    [InlineData("Fulmine", "Fulmine/Fulmine_Passi")]
    [InlineData("Vento", "Vento/Vento_Passi")]
    [InlineData("Termo", "Termo/Termo_Passi")]
    public void AHeroDisabledAndEnabledAgainStillSoundsHisRun(string hero, string clip)
    {
        // The clip is registered under the path the hero loads his step sound from, so the test
        // can recognise it on the camera.
        var steps = new AudioClip { length = 1f };
        Host.AddAsset("Sounds/Heroes/" + clip, steps);
        Build(hero);
        // Turning the hero off and on again must not lose his step sound.
        level.Hero.gameObject.SetActive(false);
        level.Hero.gameObject.SetActive(true);

        Host.TouchDown(Host.ScreenPoint(new Vector3(0f, -4f, 2f)));
        Host.Frame();
        Host.TouchMove(Host.ScreenPoint(new Vector3(8f, -4f, 2f)));
        Host.Run(0.5f);
        // The camera carries the AudioManager, and sounds play on AudioSources added to it.
        Assert.Contains(level.Camera.GetComponents<AudioSource>(), s => s.isPlaying && s.clip == steps);
        Release();
    }

    [Fact]
    public void FulminesSeaLoopSoundsAgainWhenHeCrossesBackAfterArrivingBySea()
    {
        var loop = new AudioClip { length = 1f };
        Host.AddAsset("Sounds/Heroes/Fulmine/Fulmine_attraversata_loop", loop);
        Build("Fulmine");
        // The events of his arrival clip, then of his leaving clip.
        level.Hero.SendMessage("PlayTrasportoB");
        level.Hero.SendMessage("PlayTrasportoC");
        Host.Run(1f);
        // His leaving clip's events must start the loop again even after the arrival had played
        // it.
        level.Hero.SendMessage("PlayTrasportoA");
        level.Hero.SendMessage("PlayTrasportoB");
        Assert.Contains(level.Camera.GetComponents<AudioSource>(), s => s.isPlaying && s.clip == loop);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NoPowerWhileTheTutorialIsOnOrAGuiIsOpen(bool tutorial)
    {
        // tutorialDone is the inverse of the case, so the Tutorial key is set to 1 only in the GUI
        // case.
        Build("Fulmine", WorldPlace.bosco, 0f, !tutorial);
        if (tutorial)
            Assert.True(level.Tempus.isInTheScene);
        else
            level.Manager.GUIOpen = true;
        Assert.True(level.Manager.tutorialOn == tutorial);

        Hold(Ground, 1f);
        Release();
        Assert.DoesNotContain(level.Weather.fulmini, f => f.isPlaying);
        // No trigger at all is recorded, not just no lightning.
        Assert.Empty(Host.Triggers(level.HeroAnimator));
    }

    [Fact]
    public void NuvolaKeepsFourCloudsAtMostEachLastingTenSeconds()
    {
        Build("Nuvola");
        var clouds = new System.Collections.Generic.List<GameObject>();
        // Five clouds are called, one more than the limit of four.
        foreach (float x in new[] { -18f, -12f, -6f, 6f, 12f })
        {
            Hold(new Vector3(x, -4f, 4f), 1.5f);
            Release();
            clouds.Add(level.Weather.nuvolaPower.Last());
            ClipEnds();
        }
        Host.Run(0.5f);
        // Unity's bool conversion of a destroyed object is false, so the oldest cloud was removed
        // to make room.
        Assert.False(clouds[0]);
        // The list keeps the four newest clouds in the order they were made.
        Assert.Equal(clouds.Skip(1), level.Weather.nuvolaPower);
        Assert.Equal(4, Powers().Length);

        // a cloud can be dragged
        var from = clouds[4].transform.position;
        Host.TouchDown(Host.ScreenPoint(from));
        Host.Frame();
        Host.TouchMove(Host.ScreenPoint(from + new Vector3(4f, 0f, 0f)));
        Host.Run(1f);
        Release();
        Assert.InRange(clouds[4].transform.position.x, from.x + 1f, from.x + 5f);

        // Ten more seconds pass each cloud's lifetime, so all four are removed from the scene and
        // the list.
        Host.Run(10f);
        Assert.Empty(Powers());
        Assert.Empty(level.Weather.nuvolaPower);
    }

    [Fact]
    public void NeveInTheDesertOnlyShowsHerDisappointment()
    {
        Build("Neve");
        // In the desert her hold plays only the disappointed trigger and starts no snow.
        level.Manager.isDeserto = true;
        Hold(Ground, 1.5f);
        Release();

        Assert.True(Triggered("Neve_Deluso"));
        Assert.DoesNotContain(level.Weather.neve, n => n.transform.Find("PS_RainStreak").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void OnTheIceTermoSwitchesToColdAndTheSpotChoosesHisEnding()
    {
        Build("Termo");
        // the spot (an ice block) asks for the cold power and calls it at the finger
        level.Hero.isCold = true;
        // Given isCold, a spot's call passes the power to cold, plays the cold trigger and never
        // the hot one.
        level.Hero.TriggerMainActionFromSpot(Ground);
        Host.Run(2f);
        Assert.True(Triggered("Passaggio_Potere"));
        Assert.True(Triggered("Termo_Cold"));
        Assert.False(Triggered("Termo_Hot"));
        Assert.StartsWith("TermoFreddo", Powers().Single().name);

        // The ending chosen by the spot keeps the power until the spot's clip ends below.
        level.Hero.TriggerMainActionStopFromSpot(EsitoHotspot.esitoImbarazzato);
        Host.Frame();
        Assert.Single(Powers());
        level.Hero.IsTappingSpot = false;   // the spot's clip ends
        Host.Run(0.2f);
        Assert.Empty(Powers());
        Assert.True(Triggered("Termo_Imbarazzato"));
    }

    [Fact]
    public void VentosGustFromASpotCanEndInAFart()
    {
        Build("Vento");
        level.Hero.TriggerMainActionFromSpot(Ground);
        Host.Run(2.5f);
        Assert.StartsWith("Vento", Powers().Single().name);

        // The fart ending replaces Vento's base pose.
        level.Hero.TriggerMainActionStopFromSpot(EsitoHotspot.scoreggia);
        level.Hero.IsTappingSpot = false;
        Host.Run(0.2f);
        Assert.Empty(Powers());
        Assert.True(Triggered("Scoreggia"));
        Assert.False(Triggered("Vento_Base"));
    }
}
