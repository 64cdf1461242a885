using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// The menu canvas: shows one menu panel and one task panel at a time, keeps the player's cash,
/// gold and xp in PlayerPrefs, and sets up the daily task rows, which start anew each day.
/// </summary>
public class GameController : MonoBehaviour
{
    public GameObject popup;
    public GameObject[] menus;
    public GameObject[] tasks;
    public DailyTaskComponent[] dailyTasks;
    public Text cashText;
    public Text goldText;
    public Text xpText;

    // One entry per daily task row: its title, target (minutes for a timer row, kills for a kill
    // row) and reward.
    string[] taskTitles = { "Play for 1 minute", "Kill 3 enemies" };
    int[] taskTargets = { 1, 3 };
    string[] rewardTypes = { "cash", "gold" };
    int[] rewardValues = { 200, 20 };

    Stack<string> history = new Stack<string>();
    bool tasksShown;

    void Awake()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (PlayerPrefs.GetString("Day") != today)
        {
            foreach (DailyTaskComponent task in dailyTasks)
            {
                PlayerPrefs.SetString(task.gameObject.name, "NotDone");
            }
            PlayerPrefs.SetInt("TotalDailyTask", dailyTasks.Length);
            PlayerPrefs.SetString("DailyTaskAll", "NotDone");
            PlayerPrefs.SetFloat("Timer", 0f);
            PlayerPrefs.SetInt("DailyChiefs", 0);
            PlayerPrefs.SetString("Day", today);
        }
    }
    void Start()
    {
        UpdateCash(0);
        UpdateGold(0);
        UpdateXP(0);
    }
    public void OpenMenu(string name)
    {
        Show(menus, name, true);
    }
    public void Back()
    {
        if (history.Count > 0)
        {
            Show(menus, history.Pop(), false);
        }
    }
    /// <summary>
    /// Showing the daily tasks sets each row up; the rows count off the claimed ones from
    /// TotalDailyTask, a kill row in its own Start the first time and through UpdateRecords later.
    /// </summary>
    public void OpenTask(string name)
    {
        Show(tasks, name, false);
        if (name != "DailyTasks")
        {
            return;
        }
        PlayerPrefs.SetInt("TotalDailyTask", dailyTasks.Length);
        for (int i = 0; i < dailyTasks.Length; i++)
        {
            DailyTaskComponent task = dailyTasks[i];
            task.setTaskTitle(taskTitles[i]);
            task.setReward(rewardTypes[i], rewardValues[i]);
            if (task.taskType == "timer")
            {
                task.setTimerStatus(taskTargets[i]);
            }
            else
            {
                task.setKillStatus(taskTargets[i]);
                if (tasksShown)
                {
                    task.UpdateRecords();
                }
            }
        }
        tasksShown = true;
    }
    void Show(GameObject[] panels, string name, bool remember)
    {
        foreach (GameObject panel in panels)
        {
            if (remember && panel.activeSelf && panel.name != name)
            {
                history.Push(panel.name);
            }
            panel.SetActive(panel.name == name);
        }
    }
    public void UpdateCash(int n)
    {
        Add("Cash", n, cashText);
    }
    public void UpdateGold(int n)
    {
        Add("Gold", n, goldText);
    }
    public void UpdateXP(int n)
    {
        Add("XP", n, xpText);
    }
    void Add(string key, int n, Text total)
    {
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + n);
        total.text = PlayerPrefs.GetInt(key).ToString();
    }
}
