/*
 * Reads console lines and turns each into a game action on the objects of the current scene, then
 * advances the engine so that Start, Update and coroutines react to it. Main prints the help and
 * builds the menu scene. It then loops until input ends and catches every exception, so a bad
 * command prints "error: …" and the loop goes on. Do dispatches on the first word; most cases fall
 * through to one EngineHost.Frame, while key, wait, show, blank and unknown lines return early.
 * Find only sees objects active in the hierarchy and throws when there are none.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The example host: does Unity's part (loads a scene, runs frames) and turns each typed line into
/// a player's action.
/// </summary>
public static class Commands
{
    public const string Help = "commands: menu | level N [SERIES] | click NAME | sound on|off | music on|off | popup | task N | kill | key K | alert | wait S | show";

    public static void Main()
    {
        Console.WriteLine(Help);
        Do("menu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try { Do(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    public static void Do(string line)
    {
        // RemoveEmptyEntries turns a blank or all-space line into no words, so FirstOrDefault
        // gives null and the null case returns without running a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            case null: return;
            case "menu": Scenes.Menu(); break;
            // A missing N leaves arg as "", and int.Parse throws, which Main reports; the series
            // word is optional and null when absent.
            case "level": Scenes.Level(int.Parse(arg), words.ElementAtOrDefault(2)); break;
            case "click": Find<ButtonClickActions>().actionOfButton(arg); break;
            case "sound": Find<ButtonClickActions>().setSound(arg == "on"); break;
            case "music": Find<ButtonClickActions>().setMusic(arg == "on"); break;
            // Passing true takes the last match, which in this engine's creation-ordered list is
            // the most recently created active popup.
            case "popup": Find<GenericPopUp>(true).ButtonAction(); break;
            // N is one-based, so "task 1" presses dailyTasks[0]; 0 or a number past the row count
            // throws.
            case "task": Find<GameController>().dailyTasks[int.Parse(arg) - 1].ActionBtn(); break;
            case "kill": Kill(); break;
            case "key":
                // The parse ignores case, so "c" gives KeyCode.C; the case returns because Press
                // runs its own frame.
                if (!Enum.TryParse(arg, true, out KeyCode key)) { Console.WriteLine("key " + arg + " does nothing in this game"); return; }
                EngineHost.Press(key);
                return;
            // Find is called only for its throw when no animal is on screen; Alert is static, so
            // one assignment reaches every animal.
            case "alert": Find<Animal>(); Animal.Alert = true; break;
            // The invariant culture makes "0.5" parse the same on every machine's locale.
            case "wait": EngineHost.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return;
            case "show": Show(); return;
            default: Console.WriteLine("unknown command: " + line + "\n" + Help); return;
        }
        EngineHost.Frame();
    }

    // The weapons are outside this program: a shot kills the first enemy of the wave in sight.
    static void Kill()
    {
        KS_GameController gc = Find<KS_GameController>();
        // Only enemies active in the hierarchy are found, so an enemy under an inactive wave is
        // not in sight.
        SniperEnemies enemy = Object.FindObjectOfType<SniperEnemies>();
        if (enemy == null) { Console.WriteLine("no enemy in sight"); return; }
        // Deactivating the enemy itself is what Show later reports as "dead".
        enemy.gameObject.SetActive(false);
        gc.EnemyDie();
    }

    static T Find<T>(bool last = false) where T : Object
    {
        T[] found = Object.FindObjectsOfType<T>();
        if (found.Length == 0) throw new InvalidOperationException("no " + typeof(T).Name + " on the screen");
        return last ? found[found.Length - 1] : found[0];
    }

    static void Show()
    {
        GameController menu = Object.FindObjectOfType<GameController>();
        if (menu != null)
        {
            Console.WriteLine("menu " + Open(menu.menus) + ", panel " + Open(menu.tasks));
        }
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine("  " + text.gameObject.name + ": " + text.text);
        }
        Console.WriteLine("cash " + PlayerPrefs.GetInt("Cash") + ", gold " + PlayerPrefs.GetInt("Gold") + ", xp " + PlayerPrefs.GetInt("XP"));
        KS_GameController gc = Object.FindObjectOfType<KS_GameController>();
        if (gc == null)
        {
            return;
        }
        Console.WriteLine("control " + gc.playerType + ", step " + gc.CurrentStep + ", player at " + gc.Player.transform.position
            + ", play follows " + Object.FindObjectOfType<GamePlayController>().playerTransform?.name);
        foreach (SniperEnemies enemy in gc.GetCurrentGameLevel().Enemies.SelectMany(wave => wave.GetComponentsInChildren<SniperEnemies>()))
        {
            // activeInHierarchy gives "alive"; an enemy that is active itself under an inactive
            // parent is "waiting"; one switched off, as Kill does, is "dead".
            string state = enemy.gameObject.activeInHierarchy ? "alive" : enemy.gameObject.activeSelf ? "waiting" : "dead";
            Console.WriteLine("  " + enemy.name + ": " + state + (enemy.isAlert ? ", alerted, targets " + enemy.player?.name : "") + ", aims at " + enemy.playerHead.name);
        }
        Console.WriteLine("tank engine " + (gc.controls.tankControls.player.GetComponent<RTC_TankController>().engineRunning ? "running" : "off")
            + ", fade alpha " + gc.GetComponent<Fading>().alpha.ToString("F2"));
        foreach (Animal animal in Object.FindObjectsOfType<Animal>())
        {
            Console.WriteLine("  " + animal.TypeOfAnimal + ": " + animal.GetComponent<Animation>().playing + ", speed "
                + animal.agent.speed.ToString("F1") + ", at " + animal.transform.position);
        }
    }

    static string Open(GameObject[] panels)
    {
        // Names the first panel that is active in the hierarchy, or "none" when there is none.
        return panels.FirstOrDefault(panel => panel.activeInHierarchy)?.name ?? "none";
    }
}
