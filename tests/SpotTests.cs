/*
 * Touch tests for spots. Each builds a level for one hero and places spots shaped as the scene
 * holds them, then drives a finger through the host. The power is a finger held on the ground and
 * slid onto a spot; a tap is a finger held on the spot and lifted. Results are read from the
 * triggers recorded on the spot's animators and the hero's animator, from animator bools, from
 * weather effects and from the hero's flags. The Reactions table feeds one test that resets the
 * host and rebuilds the level for every spot type, every hero and both gestures, collecting all
 * mismatches before a single assertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J11: a touch on a spot with the current hero shows that hero's reaction.</summary>
public class SpotTests : GameTest
{
    // Where the finger starts the hero's power: the ground, away from the hero and the spots.
    static readonly Vector3 Ground = new Vector3(-5f, -6f, 2f);

    /// <summary>
    /// Build keeps the latest level here as well as returning it.
    /// </summary>
    Level level;

    Level Build(string hero, bool tutorialDone = true)
    {
        // Passing tutorialDone false gives the case where no reaction is expected even with the
        // power.
        level = Level.Build(hero, tutorialDone: tutorialDone);
        return level;
    }

    /// <summary>A spot as the scene holds it: tagged "Spot", a BoxCollider2D, an Animator, the script; its other animators as children.</summary>
    static ActivableSpot Spot(Type type, string name, float x = 4f)
    {
        // The object is created inactive and only activated once every component and field is set,
        // because Unity runs Awake and OnEnable when it becomes active, so the spot's script
        // starts with its animators already wired.
        var go = Inactive(name);
        go.tag = "Spot";
        go.transform.position = new Vector3(x, 0f, 4f);
        go.AddComponent<SpriteRenderer>();
        // A 2×2 collider centred on x means a touch within one unit of the spot hits it. Spots at
        // 4 and 7 span 3–5 and 6–8, so they do not overlap.
        go.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        var spot = (ActivableSpot)go.AddComponent(type);
        spot.animator = go.AddComponent<Animator>();
        // Reflection finds every public Animator field other than "animator" and gives each one
        // its own child object with an Animator. This keeps fields such as
        // GranchioController.controllerAnimator or MassiTermo.MassoIncandescente from being null.
        foreach (var field in type.GetFields())
            if (field.FieldType == typeof(Animator) && field.Name != "animator")
            {
                var child = new GameObject(field.Name);
                child.transform.parent = go.transform;
                field.SetValue(spot, child.AddComponent<Animator>());
            }
        go.SetActive(true);
        return spot;
    }

    static T Spot<T>(string name, float x = 4f) where T : ActivableSpot
    {
        return (T)Spot(typeof(T), name, x);
    }

    static Vector3 On(Component spot)
    {
        return spot.transform.position;
    }

    /// <summary>The power: a finger held still on the ground, then slid onto the point and kept there.</summary>
    static void PowerOnto(Vector3 point, float hold = 1.5f, float after = 4f)
    {
        // The finger first rests on Ground for the hold time, then slides onto the point. One
        // frame lets the move register before the remaining time runs, and the finger stays down
        // afterwards, so callers release it themselves where they need to.
        Hold(Ground, hold);
        Host.TouchMove(Host.ScreenPoint(point));
        Host.Frame();
        Host.Run(after);
    }

    static List<string> SpotTriggers(Component spot)
    {
        // GetComponentsInChildren includes the spot's own Animator as well as its children, so a
        // reaction on any of its animators is counted.
        return spot.GetComponentsInChildren<Animator>().SelectMany(a => Host.Triggers(a)).ToList();
    }

    [Fact]
    public void PowerHeldOntoASpotShowsTheSpotsAndTheHerosReactionWithItsSound()
    {
        var level = Build("Fulmine");
        var albero = Spot<AlberoSeccoController>("AlberoSecco");
        // The clip is registered under the resource path the spot loads its sound from; the final
        // assertion checks that one of the camera's AudioSources is playing exactly this clip.
        var sound = new AudioClip { length = 2f };
        Host.AddAsset("Sounds/SPOT/Albero secco_fulmine-01", sound);

        PowerOnto(On(albero));

        // With 4 s after the slide, the spot must record "fulmine" twice and the hero "Fulmina"
        // twice, ending on "Fulmina_Base".
        Assert.Equal(new[] { "fulmine", "fulmine" }, Host.Triggers(albero.animator));
        var hero = Host.Triggers(level.HeroAnimator);
        Assert.Equal("Fulmina_Base", hero.Last());
        Assert.Equal(2, hero.Count(t => t == "Fulmina"));
        // A lightning effect must be playing within 0.1 units of the spot's x.
        Assert.Contains(level.Weather.fulmini, f => f.isPlaying && Mathf.Abs(f.transform.position.x - On(albero).x) < 0.1f);

        // The engine's animation event of the spot's clip plays its sound.
        albero.SendMessage("PlayFulmineSound");
        Assert.Contains(level.Camera.GetComponents<AudioSource>(), s => s.isPlaying && s.clip == sound);
    }

    [Fact]
    public void RainOnlySpotReactsOnceTheRainFallsOnIt()
    {
        var level = Build("Pioggia");
        var cactus = Spot<Cactus2Controller>("Cactus2");

        // With only 0.3 s of hold and 0.3 s after the slide, the rain has not started and the
        // cactus must not react yet. This shows the reaction waits for the rain, not for the
        // touch.
        PowerOnto(On(cactus), 0.3f, 0.3f);
        Assert.False(level.Weather.Rain.isPlaying);
        Assert.Empty(Host.Triggers(cactus.animator));

        Host.Run(1.5f);
        Assert.True(level.Weather.Rain.isPlaying);
        // The rain's x is compared to one decimal against the cactus's x.
        Assert.Equal(On(cactus).x, level.Weather.CurrentRain.transform.position.x, 1);
        Assert.Equal(new[] { "pioggia" }, Host.Triggers(cactus.animator));
        Assert.True(level.Hero.mainAction);
    }

    [Fact]
    public void CrabStaysLockedUntilItsAnimationCallsBackThroughGranchioUtility()
    {
        var level = Build("Fulmine");
        var granchio = Spot<GranchioController>("Granchio");
        var utility = new GameObject("GranchioAnim").AddComponent<GranchioUtility>();
        utility.controller = granchio;

        PowerOnto(On(granchio));
        Assert.Equal(new[] { "fulmine" }, Host.Triggers(granchio.animator));
        // While the crab's own animation runs, its controllerAnimator is switched off.
        Assert.False(granchio.controllerAnimator.enabled);

        // The finger slides off and back: the crab is still in its animation.
        Host.TouchMove(Host.ScreenPoint(Ground));
        Host.Frame();
        Host.TouchMove(Host.ScreenPoint(On(granchio)));
        Host.Run(2f);
        // Re-entering the spot must not fire a second "fulmine", and the hero stays marked as
        // tapping a spot.
        Assert.Single(Host.Triggers(granchio.animator));
        Assert.True(level.Hero.IsTappingSpot);

        // The crab's clip ends: its event calls GranchioUtility.callback.
        utility.SendMessage("callback");
        // After the callback the controller animator is back on and the hero no longer counts as
        // tapping. Sliding off and back on then gives the second trigger, making two in all.
        Assert.True(granchio.controllerAnimator.enabled);
        Assert.False(level.Hero.IsTappingSpot);
        Host.TouchMove(Host.ScreenPoint(Ground));
        Host.Frame();
        Host.TouchMove(Host.ScreenPoint(On(granchio)));
        Host.Run(2f);
        Assert.Equal(2, Host.Triggers(granchio.animator).Count);
    }

    [Fact]
    public void StellalpinaStartsItsSequenceAndWaitsForTheNextStep()
    {
        Build("Pioggia");
        var stella = Spot<StellalpinaController>("Stellalpina");

        PowerOnto(On(stella));
        Assert.Equal(new[] { "jollytap" }, Host.Triggers(stella.animator));
        // A Pioggia power on a fresh stellalpina moves it from step_1 to step_2 and fires
        // "jollytap" once.
        Assert.False(stella.animator.GetBool("step_1"));
        Assert.True(stella.animator.GetBool("step_2"));

        // UnlockTapAction releases the spot's lock before the second attempt, so the missing
        // second trigger comes from the step rule and not from the lock.
        stella.SendMessage("UnlockTapAction");
        Host.TouchMove(Host.ScreenPoint(Ground));
        Host.Frame();
        Host.TouchMove(Host.ScreenPoint(On(stella)));
        Host.Run(2f);
        // At step 2 only Fulmine or Termo take it further.
        Assert.Single(Host.Triggers(stella.animator));
        Assert.True(stella.animator.GetBool("step_2"));
    }

    [Fact]
    public void TermosPowerHeldOnTheStonesHeatsThemOnceForEightSeconds()
    {
        Build("Termo");
        var massi = Spot<MassiTermo>("MassiTermo");

        PowerOnto(On(massi), 1.5f, 2f);
        // After a 1.5 s hold and 2 s on the stones, termo is on; 8 s later it must be off again.
        Assert.True(massi.MassoIncandescente.GetBool("termo"));
        Host.Run(8f);
        Assert.False(massi.MassoIncandescente.GetBool("termo"));
        Release();
    }

    [Fact]
    public void NoReactionWithoutThePowerOrDuringTheTutorial()
    {
        var level = Build("Fulmine", tutorialDone: false);
        var corvo = Spot<CorvoController>("Corvo");
        var gabbiano = Spot<GabbianoVolaController>("Gabbiano", 8f);
        // During the tutorial the power does not start: mainAction stays false, and neither the
        // crow nor the gull at x 8 reacts as the finger passes over both.
        PowerOnto(On(corvo));
        Assert.False(level.Hero.mainAction);
        Host.TouchMove(Host.ScreenPoint(On(gabbiano)));
        Host.Run(1f);
        Assert.Empty(SpotTriggers(corvo).Concat(SpotTriggers(gabbiano)));
        Release();

        // The second half starts again from a fresh host with the tutorial done.
        Host.Reset();
        level = Build("Fulmine");
        corvo = Spot<CorvoController>("Corvo");
        // A Tap, unlike the 0.5 s hold-and-release used by the table test, must leave the crow
        // untouched and the hero not tapping.
        Tap(On(corvo));
        Host.Run(1f);
        Assert.Empty(Host.Triggers(corvo.animator));
        Assert.False(level.Hero.IsTappingSpot);
    }

    [Fact]
    public void OnlyTheSpotUnderTheFingerReacts()
    {
        Build("Vento");
        var first = Spot<ScorpioneController>("Scorpione1", 4f);
        var second = Spot<ScorpioneController>("Scorpione2", 7f);
        // This object has a collider but no Spot tag and no spot script, so landing the power on
        // it must trigger nothing on either scorpion.
        var plain = Inactive("Roccia");
        plain.transform.position = new Vector3(10f, 0f, 4f);
        plain.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        plain.SetActive(true);

        PowerOnto(plain.transform.position);
        Assert.Empty(SpotTriggers(first).Concat(SpotTriggers(second)));

        Host.TouchMove(Host.ScreenPoint(On(second)));
        Host.Run(1f);
        Assert.Empty(Host.Triggers(first.animator));
        // Sliding on from the rock to the second scorpion fires "tap" only there; the first at x 4
        // stays silent.
        Assert.Equal(new[] { "tap" }, Host.Triggers(second.animator));
    }

    [Fact]
    public void AFingerHeldOnASpotWithoutPowerReachesItThroughDoTapAction()
    {
        var level = Build("Nuvola");
        var scheletro = Spot<ScheletroController>("Scheletro");

        // The finger goes straight onto the spot without passing the ground, so mainAction stays
        // false, yet both the skeleton and the hero react with the Nuvola reaction.
        Hold(On(scheletro), 2f);
        Assert.False(level.Hero.mainAction);
        Assert.Equal(new[] { "nuvola" }, Host.Triggers(scheletro.animator));
        Assert.Contains("Nuvola", Host.Triggers(level.HeroAnimator));
    }

    // Every spot of the issue with each hero, once with the power held onto it (the four plain tap spots: a tap), once
    // with a tap without the power (DoTapAction).
    // The first reaction per hero (Fulmine Pioggia Vento Nuvola Termo Neve): a trigger (or its prefix: "tap" for "tap2")
    // or a bool of the spot's animators; "-" none; "@X" only the hero's trigger X.
    static readonly Dictionary<Type, string> Reactions = new Dictionary<Type, string>
    {
        { typeof(AlberoSeccoController), "fulmine pioggia tap nuvola tap tap" },
        { typeof(CorvoController), "tap tap tap tap tap tap" },
        { typeof(SaliceController), "tap tap vento tap tap tap" },
        { typeof(ScheletroController), "fulmine tap vento nuvola tap tap" },
        { typeof(ClamidosauroController), "tap tap vento tap tap tap" },
        { typeof(ScorpioneController), "tap tap tap tap tap tap" },
        { typeof(RanaController), "fulmine tap vento tap tap neve" },
        { typeof(UccellinoController), "guarda guarda guarda guarda guarda guarda" },
        { typeof(Cactus1Controller), "fulmine pioggia vento nuvola termo @Neve_Deluso" },
        { typeof(Cactus2Controller), "tap pioggia tap tap tap tap" },
        { typeof(Cactus3Controller), "tap pioggia tap tap tap tap" },
        { typeof(Cristallo1Controller), "tap tap tap tap tap tap" },
        { typeof(Cristallo2Controller), "tap tap tap tap tap tap" },
        { typeof(CorvoAscensionale), "tap tap tap tap tap tap" },
        { typeof(GabbianoVolaController), "tap tap tap tap tap tap" },
        { typeof(GabbianoFermoController), "tap tap tap tap tap tap" },
        { typeof(GranchioController), "fulmine pioggia tap nuvola tap tap" },
        { typeof(OstricaController), "tap tap tap tap tap tap" },
        { typeof(PesciController), "tap tap tap tap tap tap" },
        { typeof(StellaController), "tap tap tap tap tap tap" },
        { typeof(CoccoController), "fulmine tap vento tap tap tap" },
        { typeof(PipistrelloController), "tap tap tap tap tap tap" },
        { typeof(AperturaIngresso), "- - - - termo -" },
        { typeof(MassiTermo), "- - - - termo neve" },
        { typeof(Bloccoghiaccio1Controller), "tap tap tap tap termo tap" },
        { typeof(Bloccoghiaccio2Controller), "tap tap tap tap termo tap" },
        { typeof(DinoController), "tap tap tap tap termo tap" },
        { typeof(PinguinoController), "tap pioggia tap tap termo tap" },
        { typeof(StellalpinaController), "step_1 jollytap jollytap jollytap step_1 jollytap" },
        { typeof(Cespuglio04Controller), "fulmine pioggia vento tap termo tap" },
        { typeof(CespuglioBaccheController), "fulmine pioggia vento tap tap tap" },
        { typeof(EcoSpotController), "@Rutto @Pioggia_Eco @Vento_Eco @Nuvola_Eco @Termo_Eco @Neve_Eco" },
        { typeof(FunghiController), "fulmine pioggia tap tap tap tap" },
        { typeof(MassoController), "- - - - termo -" },
        { typeof(PaperaController), "fulmine pioggia tap tap termo tap" },
        { typeof(Cespuglio03Controller), "@Fulmina - - - appassisce -" },
    };

    [Fact]
    public void EverySpotReactsToEveryHeroAsItsCodeSays()
    {
        // These four spots get a tap even in the power rounds, as the table's comment says, so
        // this array must list the same spots.
        var tapSpots = new[] { typeof(UccellinoController), typeof(PipistrelloController), typeof(Cristallo1Controller), typeof(Cristallo2Controller) };
        var wrong = new List<string>();
        foreach (var entry in Reactions)
        {
            var expected = entry.Value.Split(' ');
            // Rounds 0–5 use the power and rounds 6–11 use a tap. h % 6 picks both the hero from
            // Level.Heroes and the column of the row, so Level.Heroes must be in the column order.
            // For example, h = 10 gives Heroes[4] Termo in a tap round, checked against the fifth
            // column, which is "termo" for Bloccoghiaccio1Controller.
            for (int h = 0; h < 12; h++)
            {
                // Every round starts from an empty host, so the spots and levels of earlier rounds
                // cannot react or throw.
                Host.Reset();
                var level = Build(Level.Heroes[h % 6]);
                var spot = Spot(entry.Key, entry.Key.Name);
                int before = 0;
                if (h >= 6 || tapSpots.Contains(entry.Key))
                {
                    // A tap without the power: the finger held on the spot, then lifted.
                    Hold(On(spot), 0.5f);
                    Release();
                }
                else
                {
                    Hold(Ground, 1.5f);
                    // Hero triggers fired during the ground hold are skipped, so an "@" entry only
                    // counts triggers that come after the finger reaches the spot; in tap rounds
                    // before stays 0.
                    before = Host.Triggers(level.HeroAnimator).Count;
                    Host.TouchMove(Host.ScreenPoint(On(spot)));
                }
                Host.Run(4f);
                var animators = spot.GetComponentsInChildren<Animator>();
                var triggers = SpotTriggers(spot);
                string e = expected[h % 6];
                // "-" requires no spot trigger at all. "@X" requires no spot trigger and X among
                // the hero's later triggers, as with Cactus1Controller and Neve, which needs
                // "Neve_Deluso" from the hero. Any other entry passes on a spot trigger starting
                // with it ("tap" matches "tap2") or on a bool of that name set on any of the
                // spot's animators, as with Stellalpina's "step_1".
                bool ok = e == "-" ? triggers.Count == 0
                    : e[0] == '@' ? triggers.Count == 0 && Host.Triggers(level.HeroAnimator).Skip(before).Contains(e.Substring(1))
                    : triggers.Any(t => t.StartsWith(e)) || animators.Any(a => a.GetBool(e));
                // A round also fails when the host recorded any exception, even if the reaction
                // matched. Each message names the spot, hero, gesture, triggers and exceptions so
                // all failures show in the one assertion.
                if (!ok || Host.Exceptions.Count > 0)
                    wrong.Add(entry.Key.Name + " " + Level.Heroes[h % 6] + (h < 6 ? " power: " : " tap: ") + string.Join(",", triggers) + " " + string.Join(" ", Host.Exceptions));
            }
        }
        Assert.Empty(wrong);
    }
}
