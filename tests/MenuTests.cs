/*
 * Tests for the menu-side components. Each test adds one component (VideoController, TWGUIHandler,
 * MenuScript, DropdownButton, CreditsHandler or LoadingScreenMessageRandom) to a fresh GameObject
 * and advances the host by frames or seconds. It then checks what that component left behind:
 * PlayerPrefs keys, the active scene's build index, an animator parameter, a transform, a sprite
 * or a text. The culture test swaps CurrentUICulture for its run and puts it back afterwards.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Theory]
    [InlineData("it-IT", "IT")]
    [InlineData("en-GB", "EN")]
    public void TheStartResetsProgressAndLoadsTheMapInTheSystemLanguage(string culture, string lingua)
    {
        // The current UI culture is saved so the finally block can restore it; without that, later
        // tests in the same process would keep running under it-IT or en-GB.
        var previous = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            // A progress key is set first so the later HasKey check proves the start deletes it
            // rather than passing because it was never there.
            PlayerPrefs.SetInt("hotspotBosco", 1);
            MainCamera();
            new GameObject("VideoController").AddComponent<VideoController>();
            // Half a second is the time the test gives the start sequence to write the prefs and
            // reach build index 1.
            Host.Run(0.5f);

            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            // The data rows give the expected mapping: culture it-IT must store "IT", en-GB must
            // store "EN".
            Assert.Equal(lingua, PlayerPrefs.GetString("Lingua"));
            Assert.False(PlayerPrefs.HasKey("hotspotBosco"));
            // The start leaves TempusWelcomeMessage at 0, while choosing a hero sets it to 1.
            Assert.Equal(0, PlayerPrefs.GetInt("TempusWelcomeMessage"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = previous;
        }
    }

    [Fact]
    public void PlayingWithAHeroStoresHimAndLoadsTheHeroScene()
    {
        var gui = new GameObject("GUI").AddComponent<TWGUIHandler>();
        // Hero 4 must be stored under selectedHero and the game must land on build index 3.
        gui.playWithCharacter(4);
        Host.Frame();

        Assert.Equal(4, PlayerPrefs.GetInt("selectedHero"));
        Assert.Equal(1, PlayerPrefs.GetInt("TempusWelcomeMessage"));
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheMenuButtonsLoadTheirScenes()
    {
        var gui = new GameObject("GUI").AddComponent<TWGUIHandler>();
        gui.loadCredits();
        Host.Frame();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

        // Each call gets a new handler on a new GameObject rather than reusing the one from before
        // the previous scene load.
        gui = new GameObject("GUI").AddComponent<TWGUIHandler>();
        gui.backToCentrale();
        Host.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        gui = new GameObject("GUI").AddComponent<TWGUIHandler>();
        // playScene takes the build index itself: 21 in, 21 active.
        gui.playScene(21);
        Host.Frame();
        Assert.Equal(21, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheSideMenuSlidesOpenAndClosed()
    {
        var container = new GameObject("Container");
        container.AddComponent<RectTransform>();
        var menu = new GameObject("Menu");
        var animator = menu.AddComponent<Animator>();
        var script = menu.AddComponent<MenuScript>();
        script.container = container.GetComponent<RectTransform>();
        script.animator = animator;

        // setIsOpen toggles the menu. The first call must end with the container at Screen.width +
        // 198 and isOpen true, the second with Screen.width + 500 and isOpen false; each side is
        // given 3 s to finish sliding.
        script.setIsOpen();
        Host.Run(3f);
        // With precision 0 both values are rounded to whole units, so the slide only has to end
        // within half a unit of the target.
        Assert.Equal(Screen.width + 198, container.transform.position.x, 0);
        Assert.True(animator.GetBool("isOpen"));

        script.setIsOpen();
        Host.Run(3f);
        Assert.Equal(Screen.width + 500, container.transform.position.x, 0);
        Assert.False(animator.GetBool("isOpen"));
    }

    [Fact]
    public void TheDropdownOpensItsContainer()
    {
        var button = new GameObject("Dropdown");
        var container = new GameObject("Container");
        container.AddComponent<RectTransform>();
        // The container is parented under the button; that is the only link the test gives
        // DropdownButton to it.
        container.transform.parent = button.transform;
        var dropdown = button.AddComponent<DropdownButton>();

        dropdown.setIsOpen();
        Host.Run(2f);
        // Open means a y scale of 1 and closed a y scale of 0, each compared to two decimals after
        // 2 s.
        Assert.Equal(1f, container.transform.localScale.y, 2);

        dropdown.setIsOpen();
        Host.Run(2f);
        Assert.Equal(0f, container.transform.localScale.y, 2);
    }

    [Theory]
    [InlineData("IT", "crediti")]
    [InlineData("EN", "credits")]
    public void TheCreditsAreInThePlayersLanguage(string lingua, string shown)
    {
        PlayerPrefs.SetString("Lingua", lingua);
        var credits = new GameObject("Credits");
        var renderer = credits.AddComponent<SpriteRenderer>();
        var handler = credits.AddComponent<CreditsHandler>();
        // The sprites are named after the expected result, so the renderer's sprite name shows
        // which field was picked: IT selects italianCredits ("crediti") and EN selects
        // englishCredits ("credits").
        handler.italianCredits = new Sprite { name = "crediti" };
        handler.englishCredits = new Sprite { name = "credits" };
        Host.Frame();

        Assert.Equal(shown, renderer.sprite.name);
    }

    [Theory]
    [InlineData("EN", new[] { "Never waste", "Save energy", "Non-polluting", "Fight pollution", "Respect Nature" })]
    [InlineData("IT", new[] { "L’acqua", "Risparmia", "Esiste", "Combatti", "Rispetta" })]
    public void TheLoadingScreenShowsATipInThePlayersLanguageAndANewOneAfterTenSeconds(string lingua, string[] tips)
    {
        PlayerPrefs.SetString("Lingua", lingua);
        var loading = new GameObject("Message");
        var text = loading.AddComponent<Text>();
        loading.AddComponent<LoadingScreenMessageRandom>();
        Host.Frame();
        // Tips are matched only by their opening words, so the rest of the sentence may change
        // without breaking the test.
        Assert.Contains(tips, tip => text.text.StartsWith(tip));

        // Clearing the text shows whether the component writes again. The text must still be empty
        // at 5 s and hold a tip by 11 s, so the new tip has to come between those two times.
        text.text = "";
        Host.Run(5f);
        Assert.Equal("", text.text);
        Host.Run(6f);
        Assert.Contains(tips, tip => text.text.StartsWith(tip));
    }
}
