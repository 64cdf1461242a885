/*
 * Rebuilds the menu or the level scene by hand, setting the fields that an inspector would hold.
 * Each builder begins with Load, which clears the old scene and returns an inactive root. It then
 * hangs objects under the root through the Add helpers and fills the scripts' public fields. The
 * root is activated last. Activation runs Awake and OnEnable down every active branch, and
 * GameController.Awake, for example, already walks dailyTasks. Every field must therefore be set
 * before root.SetActive(true). Objects created inactive stay asleep until something switches them
 * on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using PlayerType = KS_GameController.PlayerType;

/// <summary>
/// Builds, from the game's own classes, the two scenes that Unity would load: the objects and the
/// values that their inspectors would hold. Each is built inactive, then switched on, as a load does.
/// </summary>
public static class Scenes
{
    public static void Menu()
    {
        GameObject root = Load("Menu");
        GameObject canvas = Add("Canvas", root);
        GameController gc = canvas.AddComponent<GameController>();
        // Only MainMenu starts active; the order fixes the indexes used below: menus[3] is Tasks
        // and menus[5] is Settings.
        gc.menus = new[] { "MainMenu", "GameStore", "SeasonSelection", "Tasks", "GunStore", "Settings" }
            .Select(menu => Add(menu, canvas, menu == "MainMenu")).ToArray();
        // DailyTasks becomes tasks[0] and starts shown, while the achievements panel is created
        // off.
        gc.tasks = new[] { Add("DailyTasks", gc.menus[3]), Add("GameAch", gc.menus[3], false) };
        // The row names "DailyTask1" and "DailyTask2" are also the PlayerPrefs keys that
        // GameController.Awake resets on a new day.
        gc.dailyTasks = new[] { Row("DailyTask1", "timer", gc.tasks[0]), Row("DailyTask2", "kill_target", gc.tasks[0]) };
        gc.cashText = Add<Text>("Cash", canvas);
        gc.goldText = Add<Text>("Gold", canvas);
        gc.xpText = Add<Text>("XP", canvas);
        // The popup is active itself, but its parent "Prefabs" is not, so it never wakes and
        // FindObjectsOfType skips it, like a prefab asset; copies made from it are what the popup
        // command finds.
        gc.popup = Add("PopUp", Add("Prefabs", root, false));
        GenericPopUp popup = gc.popup.AddComponent<GenericPopUp>();
        popup.title = Add<Text>("Title", gc.popup);
        popup.message = Add<Text>("Message", gc.popup);
        // The label sits on a child of the button object, with the Button component between it and
        // the popup.
        popup.buttonText = Add<Text>("ButtonLabel", Add<Button>("Button", gc.popup).gameObject);
        Add<IntegrationManager>("IntegrationManager", root);
        ButtonClickActions actions = Add<ButtonClickActions>("ButtonClickActions", root);
        actions.gameObject.AddComponent<AudioSource>();
        actions.ClickSound = new AudioClip { name = "click" };
        actions.Sounds = Toggle("Sounds", gc.menus[5]);
        actions.Musics = Toggle("Musics", gc.menus[5]);
        actions.MusicSource = Add<AudioSource>("MusicSource", root);
        actions.MusicSource.clip = new AudioClip { name = "menu music" };
        // One activation wakes the whole tree in a single pass; Start is left for the first Frame.
        root.SetActive(true);
    }

    static DailyTaskComponent Row(string key, string type, GameObject panel)
    {
        // The key names the row object and prefixes each child, giving names such as
        // "DailyTask1Title".
        DailyTaskComponent task = Add<DailyTaskComponent>(key, panel);
        task.gameObject.AddComponent<AudioSource>();
        task.taskType = type;
        task.TaskTitle = Add<Text>(key + "Title", task.gameObject);
        task.rewardText = Add<Text>(key + "Reward", task.gameObject);
        task.RewardIcon = Add<Image>(key + "RewardIcon", task.gameObject);
        task.taskStatus = Add<Text>(key + "Status", task.gameObject);
        task.bar = Add<Image>(key + "Bar", task.gameObject);
        task.btn = Add<Button>(key + "Button", task.gameObject);
        Add<Text>(key + "ButtonLabel", task.btn.gameObject);
        task.clicked = new AudioClip { name = "click" };
        task.Completed = new AudioClip { name = "task completed" };
        task.Collected = new AudioClip { name = "reward collected" };
        task.iconCash = new Sprite { name = "cash icon" };
        task.icooGold = new Sprite { name = "gold icon" };
        return task;
    }

    // A settings toggle with its "off" mark and its ON/OFF label.
    static Toggle Toggle(string name, GameObject panel)
    {
        Toggle toggle = Add<Toggle>(name, panel);
        Add<Image>(name + "Off", toggle.gameObject);
        Add<Text>(name + "Label", toggle.gameObject);
        return toggle;
    }

    public static void Level(int mission, string series)
    {
        // Level is stored before any object exists, so GamePlayController.Awake reads the new
        // mission at activation; without a series the stored one stays.
        PlayerPrefs.SetInt("Level", mission);
        if (series != null)
        {
            PlayerPrefs.SetString("CurrentSeries", series);
        }
        // Load destroys the menu scene's roots unless they were marked to survive.
        GameObject root = Load("Level");
        GamePlayController gpc = Add<GamePlayController>("GamePlayController", root);
        gpc.pressText = Add<Text>("EnemiesLeft", gpc.gameObject);
        // The message panel starts hidden, and ShowMessage turns it on.
        gpc.messagePanel = Add("MessagePanel", gpc.gameObject, false);
        gpc.messageTitle = Add<Text>("MessageTitle", gpc.messagePanel);
        gpc.messageText = Add<Text>("MessageText", gpc.messagePanel);
        gpc.messageButton = Add<Text>("MessageButton", gpc.messagePanel);
        Add<InputControl>("InputControl", root);

        GameObject player = Add("Player", root);
        // The tag lets scripts reach the player through GameObject.FindWithTag.
        player.tag = "Player";
        player.AddComponent<NavMeshAgent>();
        GameObject head = Add("Head", player);
        gpc.playerTransform = player.transform;
        GameObject tank = Add("Tank", root);
        // Both tank scripts start disabled, so Frame gives them no Start or Update until control
        // moves to the tank.
        tank.AddComponent<RTC_TankGunController>().enabled = false;
        tank.AddComponent<RTC_TankController>().enabled = false;
        GameObject tankCamera = Add("TankCamera", root, false);
        tankCamera.AddComponent<RTC_MainCamera>();

        KS_GameController gc = Add<KS_GameController>("GameController", root);
        // A disabled Fading gets no Update, so its alpha stays put until the component is enabled.
        gc.gameObject.AddComponent<Fading>().enabled = false;
        gc.Player = player;
        gc.Player_AllWeapons = Add("Player_AllWeapons", root);
        // The FPS set's player is the Player object itself, while the tank set points at the Tank
        // object and its inactive camera and UI.
        gc.controls = new KS_GameController.Controls
        {
            fpsControls = new KS_GameController.FPSControls
            {
                player = player, camera = Add("FPSCamera", root), UI = Add("FPSUI", root),
                Body = Add("Body", root), Weapons = Add("Weapons", root)
            },
            tankControls = new KS_GameController.TankControls
            {
                player = tank, camera = tankCamera, UI = Add("TankUI", root, false), mainGunParent = Add("MainGun", tank).transform
            }
        };
        // Mission0 has two FPS steps with waves of 2 and 3 enemies; Mission1 adds a tank point and
        // three steps with waves of 2, 1 and 2, the middle one played from the tank.
        gc.TotalLevel = new[]
        {
            Mission("Mission0", root, head, KS_GameController.LevelTypes.FPS, false, new[] { 2, 3 }, PlayerType.FPS, PlayerType.FPS),
            Mission("Mission1", root, head, KS_GameController.LevelTypes.FPS_Tank, true, new[] { 2, 1, 2 }, PlayerType.FPS, PlayerType.Tank, PlayerType.FPS)
        };

        // The four animals stand at the corners (±8, ±6) around the origin.
        Animal deer = Beast(root, Animal.Animals.Deer, 8, 6);
        deer.Mats = new[] { new Material { name = "brown coat" }, new Material { name = "spotted coat" } };
        deer.Skin = deer.gameObject.AddComponent<SkinnedMeshRenderer>();
        deer.Skin.materials = new[] { new Material { name = "default coat" } };
        Beast(root, Animal.Animals.Bear, -8, 6);
        Beast(root, Animal.Animals.Rhino, 8, -6);
        // Only the rabbit gets a position switcher, with three burrow points to pick from.
        PlayerPositionSwitcher switcher = Beast(root, Animal.Animals.Rabit, -8, -6).gameObject.AddComponent<PlayerPositionSwitcher>();
        switcher.randomPoints = new[] { Add("Burrow1", root, -6, -4).transform, Add("Burrow2", root, -4, -8).transform, Add("Burrow3", root, -9, -9).transform };

        Add<testing_gameCnotroller>("testing_gameCnotroller", root);
        Add<testing2>("testing2", root);
        // Activating the root wakes every script of the level at once, in tree order.
        root.SetActive(true);
    }

    // A mission's ground, its start and tank points, and its waves of enemies with the player's
    // position for each step; the enemies aim at the player's head.
    static KS_GameController.Levels Mission(string name, GameObject root, GameObject head, KS_GameController.LevelTypes type, bool tank, int[] waves, params PlayerType[] steps)
    {
        GameObject ground = Add(name, root);
        // The step list and the wave counts are indexed together; both calls pass as many player
        // types as waves, so playerTypeOnSteps[s] matches Enemies[s].
        var level = new KS_GameController.LevelSteps
        {
            CurrentLevel = ground, levelType = type, playerTypeOnSteps = steps,
            PlayerStartingPoint = Add("Start", ground).transform,
            TankTransform = tank ? Add("TankPoint", ground, 4, 0).transform : null,
            Enemies = new GameObject[waves.Length], PlayerPosition = new Transform[waves.Length]
        };
        for (int step = 0; step < waves.Length; step++)
        {
            // Step s puts the player at z = 10(s+1) and its enemies in a row at x = 6i, z =
            // 10s+40; in Mission1, step 1 has one enemy, "Enemy1_0", at (0, 0, 50), facing a
            // player point at (0, 0, 20).
            level.PlayerPosition[step] = Add("Step" + step, ground, 0, 10 * (step + 1)).transform;
            level.Enemies[step] = Add("Wave" + step, ground);
            for (int i = 0; i < waves[step]; i++)
            {
                Add<SniperEnemies>("Enemy" + step + "_" + i, level.Enemies[step], 6 * i, 10 * step + 40).playerHead = head;
            }
        }
        return new KS_GameController.Levels { LevelName = name, Level = level };
    }

    static Animal Beast(GameObject root, Animal.Animals kind, float x, float z)
    {
        // The enum name is the object name and, in lower case, the clip prefix, so Rabit gives the
        // clips "rabit_walk", "rabit_run", "rabit_idle" and "rabit_attack".
        Animal animal = Add<Animal>(kind.ToString(), root, x, z);
        animal.gameObject.AddComponent<NavMeshAgent>();
        animal.gameObject.AddComponent<Animation>();
        string clip = kind.ToString().ToLower();
        animal.TypeOfAnimal = kind;
        animal.walkAnim = new[] { clip + "_walk" };
        animal.runAnim = new[] { clip + "_run" };
        animal.idleAnim = new[] { clip + "_idle" };
        animal.attackAnim = clip + "_attack";
        return animal;
    }

    /// <summary>
    /// Clear destroys each root not kept by DontDestroyOnLoad and drops every coroutine; the
    /// inactive root keeps new children asleep while fields are filled.
    /// </summary>
    static GameObject Load(string scene)
    {
        EngineHost.Clear();
        GameObject root = new GameObject(scene);
        root.SetActive(false);
        return root;
    }

    /// <summary>
    /// An active child under an inactive parent does not wake here; it wakes later, when the root
    /// is activated.
    /// </summary>
    static GameObject Add(string name, GameObject parent, bool active = true)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.SetActive(active);
        return child;
    }

    static GameObject Add(string name, GameObject parent, float x, float z)
    {
        GameObject child = Add(name, parent);
        child.transform.position = new Vector3(x, 0, z);
        return child;
    }

    /// <summary>
    /// AddComponent wakes the component at once only when its object is already live; under the
    /// inactive root, Awake waits until every field is set.
    /// </summary>
    static T Add<T>(string name, GameObject parent, float x = 0, float z = 0) where T : Component, new()
    {
        return Add(name, parent, x, z).AddComponent<T>();
    }
}
