/*
 * Plays missions through the scene commands and checks the mission controller, its enemy waves,
 * the switch between the on-foot player and the tank, and the wildlife. Waves are GameObjects in
 * the level's Enemies array and become active one after another as each is cleared. Timing checks
 * bracket each event between two waits. The animal tests sample each animal's playing clip and
 * navigation speed over time.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using PlayerType = KS_GameController.PlayerType;

public class GameplayTests : SceneTests
{
    /// <summary>
    /// Gathers the SniperEnemies components under the GameObject of wave number step in the current
    /// level.
    /// </summary>
    static SniperEnemies[] Wave(KS_GameController gc, int step)
    {
        return gc.GetCurrentGameLevel().Enemies[step].GetComponentsInChildren<SniperEnemies>();
    }

    [Fact]
    public void MissionRunsWaveByWaveToCompletion()
    {
        Run("level 0");
        KS_GameController gc = Find<KS_GameController>();
        GamePlayController gpc = Find<GamePlayController>();
        GameObject[] waves = gc.GetCurrentGameLevel().Enemies;
        Assert.Equal(gc.GetCurrentGameLevel().PlayerStartingPoint.position, gc.Player.transform.position);
        // Level 0 holds five enemies, two in the first wave and three in the second.
        Assert.Equal("Enemies Left: 5", gpc.pressText.text);
        Assert.True(waves[0].activeSelf);
        Assert.False(waves[1].activeSelf);
        Run("wait 3.5");
        Assert.True(gc.Player.transform.position.z > 0f);
        // The next wave waits a moment after the first is cleared: it is still inactive 1.4
        // seconds after the last kill and active by 1.6.
        Run("kill", "kill", "wait 1.4");
        Assert.Equal("Enemies Left: 3", gpc.pressText.text);
        Assert.False(gpc.messagePanel.activeSelf);
        Assert.False(waves[1].activeSelf);
        Run("wait 0.2");
        Assert.True(waves[1].activeSelf);
        Assert.Equal(1, gc.CurrentStep);
        // The second wave turns alert between 2.7 and 2.9 seconds after it appears.
        Run("wait 2.7");
        Assert.DoesNotContain(Wave(gc, 1), enemy => enemy.isAlert);
        Run("wait 0.2");
        Assert.All(Wave(gc, 1), enemy => Assert.True(enemy.isAlert));
        Run("wait 3");
        // Three seconds later the player stands at the position for step 1.
        Assert.Equal(gc.GetCurrentGameLevel().PlayerPosition[1].position, gc.Player.transform.position);
        Run("kill", "kill", "kill");
        // Clearing the last wave shows the completed message and stores 1 in the Level key.
        Assert.Equal("Mission Completd", gpc.messageTitle.text);
        Assert.Equal("NEXT", gpc.messageButton.text);
        Assert.Equal("Enemies Left: 0", gpc.pressText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void OnlyLaterMissionsAlertTheFirstWave()
    {
        // After the same 5.5 seconds, level 0 leaves its first wave unalerted while level 1 alerts
        // all of it.
        Run("level 0", "wait 5.5");
        Assert.DoesNotContain(Wave(Find<KS_GameController>(), 0), enemy => enemy.isAlert);
        Run("level 1", "wait 5.5");
        Assert.All(Wave(Find<KS_GameController>(), 0), enemy => Assert.True(enemy.isAlert));
    }

    [Fact]
    public void KeyCSwitchesBetweenPlayerAndTank()
    {
        Run("level 0", "wait 3.5");
        KS_GameController gc = Find<KS_GameController>();
        KS_GameController.Controls controls = gc.controls;
        RTC_TankController tank = controls.tankControls.player.GetComponent<RTC_TankController>();
        Fading fader = gc.GetComponent<Fading>();
        Assert.False(controls.tankControls.player.activeSelf);
        // Switching to the tank starts the fade, shows the tank camera and UI, hides every FPS
        // object and starts the engine. It also points the enemies and the gameplay aim transform
        // at the tank.
        Run("key C");
        Assert.Equal(PlayerType.Tank, gc.playerType);
        Assert.True(fader.enabled);
        Assert.True(controls.tankControls.camera.activeSelf && controls.tankControls.UI.activeSelf);
        Assert.False(controls.fpsControls.player.activeSelf || controls.fpsControls.camera.activeSelf || controls.fpsControls.UI.activeSelf
            || controls.fpsControls.Body.activeSelf || controls.fpsControls.Weapons.activeSelf);
        Assert.True(tank.engineRunning);
        Assert.All(Wave(gc, 0), enemy => Assert.Same(controls.tankControls.player, enemy.playerHead));
        Assert.Same(controls.tankControls.mainGunParent, Find<GamePlayController>().playerTransform);
        // The fade ends within 1.3 seconds at full alpha, and the Fading component is disabled
        // again.
        Run("wait 1.3");
        Assert.Equal(1f, fader.alpha);
        Assert.False(fader.enabled);
        // Reading z before switching back lets the test show the player moves on again after
        // leaving the tank.
        float z = gc.Player.transform.position.z;
        Run("key C", "wait 1");
        Assert.Equal(PlayerType.FPS, gc.playerType);
        Assert.False(tank.engineRunning);
        // On foot, enemies look at the first child of the player object.
        Assert.All(Wave(gc, 0), enemy => Assert.Same(gc.Player.transform.GetChild(0).gameObject, enemy.playerHead));
        Assert.True(gc.Player.transform.position.z > z);
    }

    [Fact]
    public void TankStepsSwitchBackOnlyWhereTheStepAsksForThePlayer()
    {
        // In level 1 the tank stays in use through step 1, and one kill clears that step. Step 2
        // asks for the player, so the switch back to FPS happens without a key and the engine
        // stops.
        Run("level 1", "wait 3.5", "key C", "kill", "kill", "wait 1.6");
        KS_GameController gc = Find<KS_GameController>();
        Assert.Equal(1, gc.CurrentStep);
        Assert.Equal(PlayerType.Tank, gc.playerType);
        Run("kill", "wait 1.6");
        Assert.Equal(2, gc.CurrentStep);
        Assert.Equal(PlayerType.FPS, gc.playerType);
        Assert.False(gc.controls.tankControls.player.GetComponent<RTC_TankController>().engineRunning);
    }

    [Fact]
    public void AlertedEnemiesTargetTheControlInUse()
    {
        // Alerted enemies target the FPS player, or the tank when key C was pressed before they
        // were alerted.
        Run("level 1", "wait 5.5");
        KS_GameController gc = Find<KS_GameController>();
        Assert.All(Wave(gc, 0), enemy => Assert.Same(gc.controls.fpsControls.player, enemy.player));
        Run("level 1", "key C", "wait 5.5");
        gc = Find<KS_GameController>();
        Assert.All(Wave(gc, 0), enemy => Assert.Same(gc.controls.tankControls.player, enemy.player));
    }

    [Fact]
    public void AnimalsWanderWithinTheSeriesRadius()
    {
        // Each weapon series sets a wander radius: 30 for rifle, 15 for shotgun and 5 for pistol.
        // The current target must lie within it, with half a unit of slack.
        foreach ((string series, float radius) in new[] { ("rifle", 30f), ("shotgun", 15f), ("pistol", 5f) })
        {
            Run("level 0 " + series);
            foreach (Animal animal in Object.FindObjectsOfType<Animal>())
            {
                Assert.Equal(radius, animal.walkRadius);
                Assert.True(Vector3.Distance(animal.currTarget, animal.transform.position) <= radius + 0.5f);
            }
            Animal deer = Object.FindObjectsOfType<Animal>().Single(animal => animal.TypeOfAnimal == Animal.Animals.Deer);
            Assert.Contains(deer.Skin.materials[0], deer.Mats);
        }
    }

    [Fact]
    public void AnimalsWalkAtTheirKindsSpeedAndIdleOnArrival()
    {
        // Walking speeds are indexed by the TypeOfAnimal value; any clip other than the walk clip
        // must come with zero speed.
        var speeds = new[] { 0.4f, 1f, 1f, 0.35f };
        Run("level 0");
        Animal[] animals = Object.FindObjectsOfType<Animal>();
        var idled = new bool[animals.Length];
        // 80 samples half a second apart cover 40 seconds, in which each animal has to play its
        // idle clip at least once.
        for (int check = 0; check < 80; check++)
        {
            for (int i = 0; i < animals.Length; i++)
            {
                string clip = animals[i].GetComponent<Animation>().playing;
                idled[i] |= clip == animals[i].idleAnim[0];
                Assert.Equal(clip == animals[i].walkAnim[0] ? speeds[(int)animals[i].TypeOfAnimal] : 0f, animals[i].agent.speed);
            }
            Run("wait 0.5");
        }
        Assert.All(idled, Assert.True);
    }

    [Fact]
    public void StartledAnimalsFleeOrChargeThePlayer()
    {
        Run("level 0", "alert", "wait 0.5");
        Animal[] animals = Object.FindObjectsOfType<Animal>();
        // Lowest run speed per TypeOfAnimal value; a deer may run up to 1 faster, other kinds up
        // to 3.
        var slowest = new[] { 2.5f, 3f, 3f, 0.5f };
        foreach (Animal animal in animals)
        {
            Assert.Equal(animal.runAnim[0], animal.GetComponent<Animation>().playing);
            Assert.InRange(animal.agent.speed, slowest[(int)animal.TypeOfAnimal], slowest[(int)animal.TypeOfAnimal] + (animal.TypeOfAnimal == Animal.Animals.Deer ? 1f : 3f));
        }
        // After 35 seconds the bears and rhinos are attacking and the mission has failed.
        Run("wait 35");
        foreach (Animal animal in animals.Where(animal => animal.TypeOfAnimal == Animal.Animals.Bear || animal.TypeOfAnimal == Animal.Animals.Rhino))
        {
            Assert.Equal(animal.attackAnim, animal.GetComponent<Animation>().playing);
        }
        Assert.Equal("Mission Failed", Find<GamePlayController>().messageTitle.text);
    }

    [Fact]
    public void PlayerPositionSwitcherStartsAtOneOfItsPoints()
    {
        Run("level 0");
        PlayerPositionSwitcher switcher = Find<PlayerPositionSwitcher>();
        // The switcher sits within 0.1 units of one of its randomPoints.
        Assert.Contains(switcher.randomPoints, point => Vector3.Distance(point.position, switcher.transform.position) < 0.1f);
    }

    [Fact]
    public void Testing2PrintsThroughTheTestingController()
    {
        string output = Run("level 0");
        // The static instance is the controller found in the scene, and loading the level prints
        // four lines, each ending in a newline.
        Assert.Same(Find<testing_gameCnotroller>(), testing_gameCnotroller.instance);
        Assert.Contains("printThisCall by instance\n", output);
        Assert.Contains("printThiscall by new instance\n", output);
        Assert.Contains("printThisCall by instance again\n", output);
        Assert.Contains("printThiscall by new instance agian\n", output);
    }
}
