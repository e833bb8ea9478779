/*
 * Tests Tempus's speech balloon, the map's welcome message, the music switching on the camera and
 * the camera's follow and zoom. Each test builds its objects with the GameTest helpers and then
 * moves simulated time forward with Host.Frame or Host.Run. It checks the visible state
 * afterwards: the balloon, isInTheScene, the playing clip, the camera's position and field of
 * view.
 */
using UnityEngine;
using Xunit;

public class TempusAndCameraTests : GameTest
{
    [Fact]
    public void TempusSaysTheHotspotPhraseInThePlayersLanguageAndLeavesAfterTheSeconds()
    {
        var tempus = Tempus();
        Assert.False(tempus.balloon.activeSelf);

        // The same key is asked for in two language codes, and the texts must differ. The true and
        // 8f arguments make Tempus leave after 8 seconds, which is checked further down.
        tempus.callByDictionary("IT", "HS_1", true, 8f);
        string italian = tempus.testo.text;
        Assert.True(tempus.balloon.activeSelf);
        Assert.True(tempus.isInTheScene);

        tempus.callByDictionary("EN", "HS_1", true, 8f);
        Assert.NotEqual(italian, tempus.testo.text);
        Assert.Contains("fire", tempus.testo.text);
        Assert.Contains("fuoco", italian);

        // Seven seconds is just under the 8-second stay, so Tempus is still present. The extra 1.5
        // seconds brings the total to 8.5 and crosses it.
        Host.Run(7f);
        Assert.True(tempus.isInTheScene);
        Host.Run(1.5f);
        Assert.False(tempus.isInTheScene);
        Assert.False(tempus.balloon.activeSelf);
    }

    [Fact]
    public void TempusStaysUntilSentAwayAndANewPhraseCancelsAPendingLeave()
    {
        var tempus = Tempus();
        tempus.callWithMessage("Ciao", true, 2f);
        // The first call schedules a leave after 2 seconds. The second call, with false, replaces
        // the text, and Tempus is still present 3 seconds later, so the pending leave was
        // cancelled.
        tempus.callWithMessage("Resto", false, 2f);
        Host.Run(3f);
        Assert.True(tempus.isInTheScene);
        Assert.Equal("Resto", tempus.testo.text);

        // With a 1-second delay, Tempus is still there at 0.5 seconds and gone by 1.5 seconds.
        tempus.sendAwayWithDelay(1f);
        Host.Run(0.5f);
        Assert.True(tempus.isInTheScene);
        Host.Run(1f);
        Assert.False(tempus.isInTheScene);

        tempus.callWithMessage("Ancora", false, 0f);
        // sendAway hides the balloon at once, with no frame run in between.
        tempus.sendAway();
        Assert.False(tempus.balloon.activeSelf);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void TheMapWelcomesThePlayerOnlyWhenTheWelcomeIsDue(int welcome, bool shown)
    {
        PlayerPrefs.SetString("Lingua", "EN");
        PlayerPrefs.SetInt("TempusWelcomeMessage", welcome);
        MainCamera();
        var tempus = Tempus();
        new GameObject("Welcome").AddComponent<TempusWelcomeMessageHandler>();
        new GameObject("LevelMover").AddComponent<TWLevelMover2D>().currentLevels = new System.Collections.Generic.List<GameObject>();
        Host.Frame();

        Assert.Equal(shown, tempus.isInTheScene);
        Assert.Equal(1, PlayerPrefs.GetInt("TempusWelcomeMessage"));
        if (shown)
            Assert.Contains("Tempus", tempus.testo.text);
    }

    [Fact]
    public void TheMusicSwitchesToTheHotspotsAndBack()
    {
        var camera = MainCamera();
        // Both clips last 60 seconds, far longer than the few frames run here.
        var world = new AudioClip { name = "mondo", length = 60f };
        var hotspot = new AudioClip { name = "hotspot", length = 60f };
        Host.AddAsset("Sounds/Mondo", world);
        Host.AddAsset("Sounds/Hotspot", hotspot);
        var music = new GameObject("SoundManager").AddComponent<SoundManager>();
        Host.Frame();
        // The SoundManager plays nothing until isEnabled is set.
        Assert.Null(Playing(camera));

        music.isEnabled = true;
        Host.Frame();
        Assert.Same(world, Playing(camera));

        music.EnterHotspot();
        Host.Frame();
        Assert.Same(hotspot, Playing(camera));

        music.ExitHotspot();
        Host.Frame();
        Assert.Same(world, Playing(camera));
    }

    /// <summary>
    /// Returns the clip of the one AudioSource on the camera that is playing, or null if none is.
    /// The inner Assert.Null fails the test if two sources play together, so a switch must stop the
    /// previous music.
    /// </summary>
    static AudioClip Playing(GameObject camera)
    {
        AudioClip playing = null;
        foreach (var source in camera.GetComponents<AudioSource>())
            if (source.isPlaying)
            {
                Assert.Null(playing);
                playing = source.clip;
            }
        return playing;
    }

    [Fact]
    public void TheCameraFollowsItsTargetAndZoomsOnAHotspot()
    {
        var camera = MainCamera();
        var controller = camera.AddComponent<CameraController>();
        var target = new GameObject("Hero");
        // The camera ends at the target's x of 30 but keeps y at 0 rather than -4, so it follows
        // only horizontally.
        target.transform.position = new Vector3(30f, -4f, 2f);
        controller.target = target.transform;
        Host.Run(3f);
        Assert.Equal(30f, camera.transform.position.x, 1);
        Assert.Equal(0f, camera.transform.position.y, 3);

        float normal = camera.GetComponent<Camera>().fieldOfView;
        // Entering the grotta hotspot sets isZoomed and neveHotspot and narrows the field of view.
        // Leaving it clears both flags and restores the field of view to one decimal.
        controller.setIsHotspot(Hotspot.grotta, true);
        Host.Run(2f);
        Assert.True(controller.isZoomed);
        Assert.True(controller.neveHotspot);
        Assert.True(camera.GetComponent<Camera>().fieldOfView < normal);

        controller.setIsHotspot(Hotspot.grotta, false);
        Host.Run(3f);
        Assert.False(controller.isZoomed);
        Assert.False(controller.neveHotspot);
        Assert.Equal(normal, camera.GetComponent<Camera>().fieldOfView, 1);

        // With no target, the camera stays at x 30 although the hero moves to 60.
        controller.target = null;
        target.transform.position = new Vector3(60f, -4f, 2f);
        Host.Run(1f);
        Assert.Equal(30f, camera.transform.position.x, 1);
    }
}
