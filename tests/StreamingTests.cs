/*
 * Tests for world streaming. Each world prefab is registered under "World/<name>" with a floor 223
 * units wide, and the tests drive the level's Streamer: it loads the starting worlds, adds worlds
 * to the left or right, and drops worlds when the hero, walked by a held finger, crosses
 * RemoveLevel triggers. Expected positions are multiples of Width, since worlds sit edge to edge.
 * Further tests cover the PlayerPrefs scene keys, the cave light triggers, and the special penguin
 * carried through a map load and a world load by a sceneLoaded handler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StreamingTests : GameTest
{
    /// <summary>
    /// Expected positions assume each world is exactly this wide. With Bosco centred at 0 and
    /// Grotta at -223, the world starts at -1.5 × 223 = -334.5 (Grotta's left edge) and its far
    /// point is 0.5 × 223 = 111.5 (Bosco's right edge).
    /// </summary>
    const float Width = 223f;

    /// <summary>A world prefab as the host adds it: "World/name", a child "floor" with its BoxCollider2D.</summary>
    static GameObject World(string name)
    {
        var world = Host.NewPrefab(name);
        var floor = new GameObject("floor");
        floor.transform.parent = world.transform;
        floor.AddComponent<BoxCollider2D>().size = new Vector2(Width, 2f);
        // The tests fetch this same object back through Resources.Load and add removers to it
        // before the streamer places it.
        Host.AddAsset("World/" + name, world);
        return world;
    }

    static void AllWorlds()
    {
        foreach (var name in new[] { "Bosco", "Steppa", "Mare", "Artico", "Grotta" })
            World(name);
    }

    /// <summary>A RemoveLevel trigger inside a world prefab, at localX from its centre, across the hero's path.</summary>
    static void Remover(GameObject world, string levelName, float localX)
    {
        var trigger = new GameObject("Remove" + levelName);
        trigger.transform.parent = world.transform;
        // localX counts from the world's centre. With Steppa at x 223, a remover at localX -100
        // sits at 123 and one at 50 sits at 273.
        trigger.transform.localPosition = new Vector3(localX, -15.73539f, 2f);
        trigger.AddComponent<BoxCollider>().size = new Vector3(1f, 4f, 1f);
        trigger.AddComponent<RemoveLevel>().levelNameToRemove = levelName;
    }

    /// <summary>The finger held a little ahead of the hero until he is past x; then he brakes.</summary>
    static void WalkTo(PlayerHandler hero, float x)
    {
        // The sign of ahead picks the direction. The finger is moved 4 units ahead of the hero
        // each frame until he passes x, and the loop stops after 3000 frames so a stuck hero ends
        // the walk instead of hanging the test.
        float ahead = x > hero.transform.position.x ? 4f : -4f;
        Host.TouchDown(Host.ScreenPoint(hero.transform.position));
        Host.Frame();
        for (int i = 0; i < 3000 && (ahead > 0 ? hero.transform.position.x < x : hero.transform.position.x > x); i++)
        {
            Host.TouchMove(Host.ScreenPoint(hero.transform.position + new Vector3(ahead, 0, 0)));
            Host.Frame();
        }
        Release();
        hero.SendMessage("UnlockTapAction"); // the end of his "Frenata" clip
        Host.Frame();
    }

    static float X(string name)
    {
        // GameObject.Find only returns active objects and gives null for a missing name, so this
        // is used only for worlds expected to be present.
        return GameObject.Find(name).transform.position.x;
    }

    [Fact]
    public void TheWorldsFollowTheHeroAroundTheRing()
    {
        AllWorlds();
        var steppa = (GameObject)Resources.Load("World/Steppa");
        Remover(steppa, "Grotta", -100f);
        Remover(steppa, "Bosco", 50f);
        var level = Level.Build("Fulmine");
        Host.Frame();
        level.Streamer.SendMessage("LoadWord");
        Host.Run(0.5f);

        Assert.False(level.Streamer.loadingImage.activeSelf);
        // The first load must place Bosco and Grotta and hide the loading image.
        Assert.Equal(new List<string> { "Bosco", "Grotta" }, level.Streamer.currentLevels);
        Assert.Equal(0f, X("Bosco"));
        Assert.Equal(-Width, X("Grotta"));
        Assert.Equal(-1.5f * Width, level.Streamer.GetWorldStartX());
        Assert.Equal(0.5f * Width, level.Streamer.GetWorldFarXPoint());

        level.Streamer.AddRightLevel("Steppa");
        Host.Run(0.5f);
        Assert.Equal(Width, X("Steppa"));
        // Adding Steppa on the right moves the far point one width out, to Steppa's right edge at
        // 1.5 × 223.
        Assert.Equal(1.5f * Width, level.Streamer.GetWorldFarXPoint());

        // Walking to 133 crosses the Grotta remover at 123, so Grotta goes and the world now
        // starts at Bosco's left edge.
        WalkTo(level.Hero, Width - 90f);
        Assert.Equal(new List<string> { "Bosco", "Steppa" }, level.Streamer.currentLevels);
        Assert.Null(GameObject.Find("Grotta"));
        Assert.Equal(-0.5f * Width, level.Streamer.GetWorldStartX());

        // Walking to 283 crosses the Bosco remover at 273. Bosco then becomes the left neighbour
        // reference and Mare the right one, while only Steppa stays loaded.
        WalkTo(level.Hero, Width + 60f);
        Assert.Equal(new List<string> { "Steppa" }, level.Streamer.currentLevels);
        Assert.Null(GameObject.Find("Bosco"));
        Assert.Equal("Bosco", level.Streamer.LeftScene.name);
        Assert.Equal("Mare", level.Streamer.RightScene.name);
        level.Streamer.AddRightLevel("Mare");
        Host.Run(0.5f);
        Assert.Equal(2 * Width, X("Mare"));
        // With Steppa at 223 and Mare at 446, the world spans from 111.5 to 557.5.
        Assert.Equal(0.5f * Width, level.Streamer.GetWorldStartX());
        Assert.Equal(2.5f * Width, level.Streamer.GetWorldFarXPoint());
    }

    [Fact]
    public void TwoWorldsLeftBehindAtOnceAreBothTakenAway()
    {
        AllWorlds();
        var steppa = (GameObject)Resources.Load("World/Steppa");
        Remover(steppa, "Bosco", -100f);
        // Both removers sit at the same point, so one crossing must remove both worlds.
        Remover(steppa, "Grotta", -100f);   // crossed with Bosco's, while the worlds beside Bosco load
        var level = Level.Build("Fulmine");
        Host.Frame();
        level.Streamer.SendMessage("LoadWord");
        Host.Run(0.5f);
        level.Streamer.AddRightLevel("Steppa");
        Host.Run(0.5f);

        WalkTo(level.Hero, Width - 90f);
        Assert.Equal(new List<string> { "Steppa" }, level.Streamer.currentLevels);
        Assert.Null(GameObject.Find("Bosco"));
        Assert.Null(GameObject.Find("Grotta"));
    }

    [Fact]
    public void TheSceneKeysPlaceTheWorldsOnceAndAreConsumed()
    {
        AllWorlds();
        var keys = new[] { GameCommonVariables.MainScene, GameCommonVariables.LeftScene, GameCommonVariables.RightScene, GameCommonVariables.NearLeft };
        // MainScene Steppa, LeftScene Bosco, RightScene Mare and NearLeft 1 must give Steppa and
        // Bosco loaded, Bosco one width to the left, Mare only as the right reference, and every
        // key deleted.
        PlayerPrefs.SetString(keys[0], "Steppa");
        PlayerPrefs.SetString(keys[1], "Bosco");
        PlayerPrefs.SetString(keys[2], "Mare");
        PlayerPrefs.SetInt(keys[3], 1);
        var level = Level.Build("Neve");
        Host.Frame();
        level.Streamer.SendMessage("LoadWord");
        Host.Run(0.5f);

        Assert.Equal(new List<string> { "Steppa", "Bosco" }, level.Streamer.currentLevels);
        Assert.Equal(-Width, X("Bosco"));
        Assert.Equal("Mare", level.Streamer.RightScene.name);
        foreach (var key in keys)
            Assert.False(PlayerPrefs.HasKey(key), key);

        // a world already in place is not put again
        level.Streamer.AddRightLevel("Bosco");
        Host.Run(0.5f);
        // Asking again for Bosco, which is already placed, leaves the count at 2 and the far point
        // at Steppa's right edge.
        Assert.Equal(2, level.Streamer.currentLevels.Count);
        Assert.Equal(0.5f * Width, level.Streamer.GetWorldFarXPoint());

        // a world that is not the one preloaded is fetched by its name, once even if asked again while it loads
        level.Streamer.AddLeftLevel("Grotta");
        level.Streamer.AddLeftLevel("Grotta");
        Host.Run(0.5f);
        // The duplicate request must not place a second Grotta. Grotta lands at -446, so the world
        // starts at its left edge, -557.5.
        Assert.Equal(-2 * Width, X("Grotta"));
        Assert.Equal(-2.5f * Width, level.Streamer.GetWorldStartX());
        level.Streamer.AddRightLevel("Artico");
        level.Streamer.AddRightLevel("Artico");
        Host.Run(0.5f);
        // currentLevels keeps the order in which worlds were loaded, not their left-to-right
        // order. Artico, placed once at 223, makes the far point 334.5.
        Assert.Equal(new List<string> { "Steppa", "Bosco", "Grotta", "Artico" }, level.Streamer.currentLevels);
        Assert.Equal(1.5f * Width, level.Streamer.GetWorldFarXPoint());
    }

    /// <summary>A trigger across the hero's path at x, with the cave's light controller T.</summary>
    static T CaveTrigger<T>(float x, GameObject wall) where T : MonoBehaviour
    {
        // The trigger is built inactive and its parete field is set before activation, so the
        // controller has its wall when it starts. T must have a public instance field named
        // parete, or GetField returns null and the call throws.
        var trigger = Inactive(typeof(T).Name);
        trigger.transform.position = new Vector3(x, -4f, 2f);
        trigger.AddComponent<BoxCollider>().size = new Vector3(1f, 4f, 1f);
        var controller = trigger.AddComponent<T>();
        typeof(T).GetField("parete").SetValue(controller, wall);
        trigger.SetActive(true);
        return controller;
    }

    [Fact]
    public void TheCaveLightFollowsTheHeroInAndOut()
    {
        // Starting with Grotta at 1 means the cave light must be on and the wall hidden. Walking
        // to -8 crosses the remove trigger at -6, which turns both around and writes 0; walking to
        // 8 crosses the add trigger at 6 and restores them with 1.
        PlayerPrefs.SetInt("Grotta", 1);
        var level = Level.Build("Termo");
        var light = level.Streamer.occhioDiBue.AddComponent<Animator>();
        var wall = new GameObject("Parete");
        CaveTrigger<OcchioDiBueRemoveController>(-6f, wall);
        CaveTrigger<OcchioDiBueAddController>(6f, wall);
        Host.Run(0.5f);
        Assert.True(light.GetBool("Active"));
        Assert.False(wall.activeSelf);

        WalkTo(level.Hero, -8f);
        Host.Run(0.5f);
        Assert.False(light.GetBool("Active"));
        Assert.True(wall.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Grotta"));

        WalkTo(level.Hero, 8f);
        Host.Run(0.5f);
        Assert.True(light.GetBool("Active"));
        Assert.False(wall.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Grotta"));
    }

    /// <summary>The special penguin as a world scene holds him: a spot with its collider and Animator.</summary>
    static GameObject SpecialPenguin()
    {
        var penguin = Inactive("PinguinoSpeciale");
        penguin.tag = "Spot";
        penguin.transform.position = new Vector3(5f, -3f, 2f);
        penguin.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        penguin.AddComponent<PinguinoSpeciale>().animator = penguin.AddComponent<Animator>();
        penguin.SetActive(true);
        return penguin;
    }

    [Fact]
    public void TheSpecialPenguinFoundInAWorldShowsOnTheMap()
    {
        var hero = Level.Build("Vento").Hero;
        var penguin = SpecialPenguin();
        var gui = new GameObject("GUI").AddComponent<TWGUIHandler>();
        Host.Frame();
        Tap(penguin.transform.position);
        // Tapping the penguin fires "tap" on it and records PinguinoSpeciale as 1 in PlayerPrefs.
        Assert.Contains("tap", Host.Triggers(penguin.GetComponent<Animator>()));
        Assert.Equal(1, PlayerPrefs.GetInt("PinguinoSpeciale"));
        penguin.SendMessage("UnlockTapAction"); // the end of his clip: he leaves
        Host.Frame();
        // The comparison uses Unity's overloaded equality, which treats a destroyed object as
        // null.
        Assert.True(penguin == null);
        WalkTo(hero, -6f); // and the hero walks again
        Assert.True(hero.transform.position.x <= -6f);

        Pinguino onMap = null;
        GameObject again = null;
        // The handler stays subscribed for both loads that follow. Build index 1 gets a map
        // Pinguino with an inactive child and a new GUI; any other scene gets a Pioggia level and
        // a new special penguin.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.buildIndex == 1)
            {
                var map = Inactive("Pinguino");
                onMap = map.AddComponent<Pinguino>();
                onMap.pinguino = Inactive("PinguinoSpeciale", map);
                map.SetActive(true);
                // The handler is replaced so that the later playScene call goes through one
                // created in the map scene.
                gui = new GameObject("GUI").AddComponent<TWGUIHandler>();
            }
            else
            {
                Level.Build("Pioggia");
                again = SpecialPenguin();
            }
        };
        gui.backToCentraleFromGame();
        Host.Run(0.2f);
        // The found penguin must now be shown on the map, and in the world scene the newly placed
        // one must be hidden.
        Assert.True(onMap.pinguino.activeSelf);

        gui.playScene((int)SceneNumber.boscoPioggia);
        Host.Run(0.2f);
        Assert.False(again.activeSelf);
    }
}
