/*
 * Drives the main menu, its options panel, New game and the in-game menu with scripted clicks, key
 * presses and waits. It then checks the GameManager flags, PlayerPrefs keys, scene names and panel
 * positions they leave behind. A panel counts as shown at local y 0 and hidden at y 2000. NewGame
 * and Escape take a test into and out of the Dungeon scene, and NoErrors closes the longer runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Jobs 1-3: the main menu and its options, New game, the in-game menu.
public class MenuTests : GameTest
{
    /// <summary>
    /// Reads isOn from the Toggle on the named object, which is how the tests see the state the
    /// menu restored from the prefs.
    /// </summary>
    static bool IsOn(string toggle) => Find(toggle).GetComponent<Toggle>().isOn;

    [Fact]
    public void MainMenuOptionsChangeFlagsAndPrefsAndComeBackAfterASceneLoad()
    {
        // Each option click flips one setting from its starting value: ambient off, head bob on,
        // arrows hidden, small window on.
        Do("click OptionsButton", "click AmbientToggle", "click HeadBobToggle", "click ArrowsToggle", "click WinSmallToggle");

        Assert.True(GameManager.Instance.bobEnabled);
        Assert.True(GameManager.Instance.hideArrows);
        Assert.True(GameManager.Instance.winSmallEnabled);
        // Ambient is stored as a float that drops to 0 when switched off; the default of 1 would
        // show if the key had never been written.
        Assert.Equal(0f, PlayerPrefs.GetFloat("Ambient", 1f));
        Assert.Equal(1, PlayerPrefs.GetInt("HeadBob"));
        Assert.Equal(1, PlayerPrefs.GetInt("WinSmall"));
        // Choosing the small window makes the screen 1280 wide.
        Assert.Equal(1280, Screen.width);

        NewGame();
        // With hideArrows set, the on-screen arrow pad starts inactive in the Dungeon.
        Assert.False(Find("ArrowsPad").activeSelf);
        // Escape opens the in-game menu, and the 1.5 s wait lets the scene change back to the main
        // menu finish.
        Do("press Space", "press Escape", "click MainMenuButton", "wait 1.5");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // The reloaded main menu's toggles show the saved choices, not the starting ones.
        Assert.False(IsOn("AmbientToggle"));
        Assert.True(IsOn("HeadBobToggle") && IsOn("ArrowsToggle") && IsOn("WinSmallToggle"));
        NoErrors();
    }

    [Fact]
    public void TheThreeScreenTogglesExcludeEachOther()
    {
        Do("click OptionsButton");
        // Large window is the choice on at the start.
        Assert.True(IsOn("WinLargeToggle"));

        Do("click ScreenToggle");
        Assert.True(IsOn("ScreenToggle"));
        Assert.False(IsOn("WinLargeToggle") || IsOn("WinSmallToggle"));
        // Fullscreen is applied as FullScreenWindow mode.
        Assert.Equal(FullScreenMode.FullScreenWindow, Screen.fullScreenMode);

        // Clicking the chosen one again leaves it chosen.
        Do("click ScreenToggle");
        Assert.True(IsOn("ScreenToggle"));

        Do("click WinLargeToggle");
        Assert.True(IsOn("WinLargeToggle"));
        Assert.False(IsOn("ScreenToggle") || IsOn("WinSmallToggle"));
        // The prefs hold a single 1 among Screen, WinLarge and WinSmall, matching the one toggle
        // left on.
        Assert.Equal(new[] { 0, 1, 0 }, new[] { PlayerPrefs.GetInt("Screen"), PlayerPrefs.GetInt("WinLarge"), PlayerPrefs.GetInt("WinSmall") });
    }

    [Fact]
    public void PanelsCreditsEscapeLoadingTextAndQuit()
    {
        Do("wait 1.5");
        // The loading text cycles its dots, so both the three-dot and one-dot forms are logged
        // within 1.5 s.
        Assert.True(Said("text LoadingText: Loading...") && Said("text LoadingText: Loading."));
        Transform menu = Find("Menu").transform, options = Find("Options").transform;
        Do("click OptionsButton");
        // Opening options swaps the panels' heights, options to 0 and menu to 2000; Escape swaps
        // them back.
        Assert.Equal(0f, options.localPosition.y);
        Assert.Equal(2000f, menu.localPosition.y);
        Do("press Escape");
        Assert.Equal(0f, menu.localPosition.y);
        Assert.Equal(2000f, options.localPosition.y);

        Do("click CreditsButton");
        Assert.True(Find("Credits").activeSelf);
        Do("click CloseCredits");
        Assert.False(Find("Credits").activeSelf);

        Do("click Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void NewGameFadesIntoTheDungeonWithTheHeroAtTheStartAndTheHud()
    {
        Do("click NewGame");
        // The fade is logged at once, but the scene stays MainMenu until the wait lets the load
        // finish.
        Assert.True(Said("fade in black 1"));
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        Do("wait 1.5");
        Assert.Equal("Dungeon", SceneManager.GetActiveScene().name);
        // The hero starts on tile (1, 1): with 4 units per tile that is world x 4 and z 4, at y 2.
        Assert.Equal(new Vector3(4f, 2f, 4f), Hero.transform.position);
        Assert.Equal("20/20", Find("HealthText").GetComponent<Text>().text);
        Assert.Equal("20/20", Find("ManaText").GetComponent<Text>().text);
        NoErrors();
    }

    [Fact]
    public void InGameMenuFreezesInputAndItsButtonsWork()
    {
        NewGame();
        Transform menu = Find("GameMenu").transform;

        Do("press Escape");
        // While this menu is down, UpArrow leaves the hero at z 4 because input is frozen.
        Assert.Equal(0f, menu.localPosition.y);
        Do("press UpArrow", "wait 0.5");
        Assert.Equal(4f, Hero.transform.position.z);

        // The in-game options set the same GameManager flag as the main menu's.
        Do("click OptionsButton", "click HeadBobToggle");
        Assert.True(GameManager.Instance.bobEnabled);
        Do("click Back", "click Resume");
        Assert.Equal(2000f, menu.localPosition.y);
        Do("press UpArrow", "wait 0.5");
        // After Resume, the same key moves one tile, from z 4 to 8.
        Assert.Equal(8f, Hero.transform.position.z);

        // Opening and closing the menu with two Escapes must leave input unfrozen.
        Do("press Escape", "press Escape");
        Assert.False(GameManager.Instance.freezePlayerInput);
        Do("press Escape", "click MainMenuButton", "wait 1.5");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        // The next game starts unfrozen: the map key works at once.
        NewGame();
        // Forget comes before the M press so the PageTurn check below sees only this press.
        Forget();
        Do("press M");
        Assert.True(Said("sound PageTurn"));
        NoErrors();
    }
}
