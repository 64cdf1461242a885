/*
 * Provides the shared base for the scene tests and checks the main menu. The checks cover which
 * panel each button opens, the analytics and sound lines it prints, the currency buttons, the
 * sound and music settings and the rewarded video popup. Every test starts from empty PlayerPrefs,
 * sends commands one after another through Run, and reads the printed output, scene objects and
 * on-screen texts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in, PlayerPrefs and the console are one per process: the tests run one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes with its own commands, from a new player each time.</summary>
public abstract class SceneTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so clearing PlayerPrefs here gives every test a
    /// new player.
    /// </summary>
    protected SceneTests()
    {
        PlayerPrefs.DeleteAll();
    }

    protected static string Run(params string[] commands)
    {
        var output = new StringWriter();
        // Console output is redirected on every call, so the returned string holds only what these
        // commands print.
        Console.SetOut(output);
        foreach (string command in commands)
        {
            Commands.Do(command);
        }
        return output.ToString();
    }

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    // The text on the screen under that object name, the newest first.
    protected static string Text(string name)
    {
        // Returns null when no Text has that name.
        return Object.FindObjectsOfType<Text>().LastOrDefault(text => text.name == name)?.text;
    }
}

public class MenuTests : SceneTests
{
    static string Open(GameObject[] panels)
    {
        // Single throws unless exactly one panel is active, so this also checks that opening a
        // screen closes the others.
        return panels.Single(panel => panel.activeSelf).name;
    }

    [Fact]
    public void ButtonsOpenTheirScreens()
    {
        Run("menu");
        GameController gc = Find<GameController>();
        string output = Run("click play_to_levels");
        Assert.Equal("SeasonSelection", Open(gc.menus));
        Assert.Contains("[analytics] MissionSelectionScreen", output);
        Assert.Contains("[sound] click", output);
        Run("click back");
        Assert.Equal("MainMenu", Open(gc.menus));
        Run("click game_tasks");
        Assert.Equal("Tasks", Open(gc.menus));
        Assert.Equal("DailyTasks", Open(gc.tasks));
        Assert.Contains("[analytics] Game Achevements Screen", Run("click achievements"));
        Assert.Equal("GameAch", Open(gc.tasks));
        Assert.Contains("[analytics] Daily Task Screen", Run("click daily_tasks"));
        Assert.Equal("DailyTasks", Open(gc.tasks));
        // The store is reached from the gun store, and back returns to the gun store rather than
        // the main menu.
        Assert.Contains("[analytics] GunStore Screen", Run("click GunStore", "click store"));
        Assert.Equal("GameStore", Open(gc.menus));
        Run("click back");
        Assert.Equal("GunStore", Open(gc.menus));
        output = Run("click settings");
        Assert.Equal("Settings", Open(gc.menus));
        Assert.Contains("[analytics] settings Screen", output);
        // Opening settings also shows an interstitial ad.
        Assert.Contains("[ads] interstitial ad shown", output);
        Assert.Contains("[analytics] Home Screen", Run("click back_to_main"));
        Assert.Equal("MainMenu", Open(gc.menus));
        // An unknown button name prints nothing and leaves the menu as it was.
        Assert.Equal("", Run("click nothing"));
        Assert.Equal("MainMenu", Open(gc.menus));
    }

    [Fact]
    public void LeaderboardAndRateUsLeaveTheGame()
    {
        Assert.Contains("[scene] loads scene 3", Run("menu", "click leaderboard"));
        Assert.Contains("[browser] opens https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier, Run("click rateus"));
    }

    [Fact]
    public void CurrencyButtonsAddToTotalsThatAreKept()
    {
        // Cash is clicked twice and reads 100, so each cash click adds 50, while one click adds
        // 100 gold and 10 XP. The second menu load shows the totals survive a reload.
        Run("menu", "click cash", "click gold", "click xp", "click energy", "click cash", "menu");
        Assert.Equal("100", Text("Cash"));
        Assert.Equal("100", Text("Gold"));
        Assert.Equal("10", Text("XP"));
    }

    [Fact]
    public void SoundAndMusicSettingsAreShownAppliedAndKept()
    {
        Run("menu");
        ButtonClickActions actions = Find<ButtonClickActions>();
        Assert.True(actions.MusicSource.isPlaying);
        Assert.Equal("ON", actions.Sounds.GetComponentInChildren<Text>().text);
        Assert.Equal("ON", actions.Musics.GetComponentInChildren<Text>().text);
        // The image under the sound toggle marks the off state: it is hidden while sound is on and
        // shown once it is off.
        Assert.False(actions.Sounds.GetComponentInChildren<Image>().enabled);
        Assert.DoesNotContain("[sound]", Run("sound off", "click store"));
        Assert.Equal("OFF", actions.Sounds.GetComponentInChildren<Text>().text);
        Assert.True(actions.Sounds.GetComponentInChildren<Image>().enabled);
        Assert.Contains("[music] menu music stops", Run("music off"));
        Assert.Equal("OFF", actions.Musics.GetComponentInChildren<Text>().text);
        // Loading the menu again shows both settings were stored: the music does not play and the
        // sound toggle is off.
        Run("menu");
        actions = Find<ButtonClickActions>();
        Assert.False(actions.MusicSource.isPlaying);
        Assert.False(actions.Sounds.isOn);
        Assert.Equal("OFF", actions.Musics.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void RewardedVideoPopupPaysAndCloses()
    {
        Run("menu", "click PopUpBeforeVideo");
        Assert.Equal("Watch Video!", Text("Title"));
        Assert.Equal("Watch Video and get reward of 100 Cash", Text("Message"));
        Assert.Equal("Watch Now", Text("ButtonLabel"));
        // The popup command presses the popup's button. The ad stub reports the video finished,
        // which pays 100 cash and removes the popup.
        Assert.Contains("[ads] rewardedVideo shown to the end", Run("popup"));
        Assert.Equal("100", Text("Cash"));
        Assert.Null(Find<GenericPopUp>());
    }
}
