/*
 * Checks the two daily tasks and the bonus for finishing both. Each test plays levels with scene
 * commands, opens the tasks screen, and reads its texts and the PlayerPrefs keys behind them. Each
 * task is expected to go from in progress to Done to claimed, and to pay only once. Once both are
 * claimed, nothing more is offered until a new day resets the keys.
 */
using UnityEngine;
using Xunit;

public class DailyTaskTests : SceneTests
{
    [Fact]
    public void TimerTaskCountsDownPlayedTimeAndPaysOnce()
    {
        Run("menu", "level 0", "wait 30", "menu", "click game_tasks", "wait 1");
        Assert.Equal("Play for 1 minute", Text("DailyTask1Title"));
        Assert.Equal("Cash 200", Text("DailyTask1Reward"));
        // The waits add up to 31 seconds, so a one-minute countdown has at most 29 seconds left
        // and the status reads 0:2x.
        Assert.Matches("^0:2[0-9]$", Text("DailyTask1Status"));
        Run("task 1");
        Assert.Equal("Task is in progress!", Text("Title"));
        Assert.Equal("0", Text("Cash"));
        // Another 30 seconds take the total past the minute, so the timer task is stored as Done
        // and the completion sound plays.
        string output = Run("popup", "wait 30");
        Assert.Equal("Done", PlayerPrefs.GetString("DailyTask1"));
        Assert.Equal("Claim", Text("DailyTask1ButtonLabel"));
        Assert.Contains("[sound] task completed", output);
        Run("task 1");
        Assert.Equal("200", Text("Cash"));
        Assert.Equal("Task Completed!", Text("Title"));
        Assert.Equal("Claimed!", Text("DailyTask1ButtonLabel"));
        Run("popup", "task 1");
        Assert.Equal("Already Claimed", Text("Title"));
        Assert.Equal("200", Text("Cash"));
    }

    [Fact]
    public void KillTaskShowsTodaysKillsAndPaysOnceAtTheTarget()
    {
        Run("menu", "level 0", "wait 3", "kill", "kill", "menu", "click game_tasks", "wait 0.1");
        Assert.Equal("Kill 3 enemies", Text("DailyTask2Title"));
        Assert.Equal("2/3", Text("DailyTask2Status"));
        // dailyTasks is zero-based, so index 1 is the kill task; two of three kills fill two
        // thirds of its bar, compared to three decimals.
        Assert.Equal(2f / 3f, Find<GameController>().dailyTasks[1].bar.fillAmount, 3);
        Run("level 0", "kill", "menu", "click game_tasks", "wait 0.1");
        Assert.Equal("3/3", Text("DailyTask2Status"));
        Assert.Equal("Done", PlayerPrefs.GetString("DailyTask2"));
        Run("task 2", "popup", "task 2");
        Assert.Equal("Already Claimed", Text("Title"));
        Assert.Equal("20", Text("Gold"));
    }

    [Fact]
    public void AllTasksClaimedWaitForTheNextDay()
    {
        Run("menu", "level 0", "wait 3", "kill", "kill", "wait 1.6", "kill", "wait 60", "menu", "click game_tasks", "wait 0.1", "task 1", "popup", "task 2", "popup");
        Assert.Equal(0, PlayerPrefs.GetInt("TotalDailyTask"));
        Assert.Equal("Done", PlayerPrefs.GetString("DailyTaskAll"));
        Run("click back_to_main", "click game_tasks", "wait 0.1", "task 1");
        Assert.Equal(0, PlayerPrefs.GetInt("TotalDailyTask"));
        Assert.Contains("Come back tomorrow", Text("Message"));
        // An earlier date in Day makes the next menu load count as a new day, which puts every
        // task key back to NotDone with two open tasks, zero kills and no played time.
        PlayerPrefs.SetString("Day", "2000-01-01");
        Run("menu");
        Assert.Equal("NotDone", PlayerPrefs.GetString("DailyTask1"));
        Assert.Equal("NotDone", PlayerPrefs.GetString("DailyTask2"));
        Assert.Equal("NotDone", PlayerPrefs.GetString("DailyTaskAll"));
        Assert.Equal(2, PlayerPrefs.GetInt("TotalDailyTask"));
        Assert.Equal(0, GameConstants.getDailyChiefs());
        Assert.Equal(0f, PlayerPrefs.GetFloat("Timer"));
    }
}
