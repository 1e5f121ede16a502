// One test a job of JOBS.md, then the rules they rest on. The scenes are the example's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test gets a new instance, so the constructor starts each one from an empty engine, no save
/// file and scene 0; the assembly attribute keeps tests serial because they share the engine's
/// static state and this file.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The file PlayerPrefs reads and writes, so deleting it means no saved progress.
    /// </summary>
    static readonly string Prefs = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
    readonly List<int> built = new List<int>();
    /// <summary>
    /// Debug.Log writes to the console, so this captures audio, animation and log messages for the
    /// text checks.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    static Game_System_Logic Gsl => Game_System_Logic.GSL;

    public JobTests()
    {
        // Destroys what an earlier test left and drops its pending loads and coroutines.
        Engine.Reset();
        File.Delete(Prefs);
        Console.SetOut(log);
        Engine.BuildScene = n => { built.Add(n); Scenes.Build(n); };
        StartGame();
    }

    static void StartGame()
    {
        Application.LoadLevelAsync(0);
        Engine.Run(0.1f);
    }

    static void Mission(int n)
    {
        Gsl.MissionButtonPressed(n);
        Engine.Run(0.1f);
    }

    static int Count(string name) => Engine.Objects.Count(g => g.name == name);

    [Fact]
    public void GameStartKeepsOneSystemAndLoadsProgress()
    {
        var first = Gsl;
        Assert.Equal(1, Count("AudioManager(Clone)"));
        // With no save file, the test expects 20 unlocked in memory but 1 saved.
        Assert.Equal(20, Gsl.UnlockedMission);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedMission"));
        Assert.Contains("music playlist", log.ToString());
        // Reloading scene 0 builds a second GameSystem; the test expects the first kept as GSL and
        // only one left.
        Gsl.LoadMainMenu();
        Engine.Run(0.1f);
        Assert.Same(first, Gsl);
        Assert.Single(Engine.Objects, g => g.GetComponent<Game_System_Logic>() != null);
    }

    [Fact]
    public void ChoosingAMissionLoadsItsSceneThroughTheLoadingScreen()
    {
        Gsl.ObjectiveCount = 3;
        Gsl.MissionButtonPressed(7);
        // Three frames: scene 3 is expected built while the loading screen still lives, and two
        // more frames to remove it.
        Engine.Run(0.06f);
        Assert.True(Application.loadedLevel == 3 && LoadingScreen.LScreen != null);
        Engine.Run(0.04f);
        Assert.Equal(new[] { 0, 1, 3 }, built);
        Assert.Equal(7, Gsl.MissionId());
        Assert.Equal(0, Gsl.ObjectiveCount);
        Assert.True(LoadingScreen.LScreen == null);
        Assert.Contains("stops the music", log.ToString());
    }

    [Fact]
    public void ScenesHoldFiveMissionsAndALoadIgnoresNewRequests()
    {
        // Mission 5 is expected in scene 2 and 6 in scene 3; 21 is expected to land in scene 5
        // like 20.
        foreach (var (mission, scene) in new[] { (5, 2), (6, 3), (20, 5), (21, 5) })
        {
            Mission(mission);
            Assert.Equal(scene, Application.loadedLevel);
        }
        // No frame runs between the presses, and only the first, mission 1 in scene 2, is expected
        // to load.
        Gsl.MissionButtonPressed(1);
        Gsl.MissionButtonPressed(12);
        Engine.Run(0.2f);
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void RetryReloadsTheLastMission()
    {
        Mission(7);
        var plane = Fuel.FuelTank;
        Gsl.MissionReset();
        Engine.Run(0.1f);
        // A retry passes through the loading scene again before rebuilding scene 3.
        Assert.Equal(new[] { 0, 1, 3, 1, 3 }, built);
        Assert.True(plane == null);
    }

    [Fact]
    public void NextMissionSavesProgressAndStopsAtTheCap()
    {
        Mission(7);
        // With 8 unlocked, next is expected to reach mission 8 through scene 1 and save 8.
        Gsl.UnlockedMission = 8;
        Gsl.LoadNextMission();
        Engine.Run(0.1f);
        Assert.Equal(8, Gsl.MissionId());
        Assert.Equal(new[] { 0, 1, 3, 1, 3 }, built);
        Assert.Equal(8, PlayerPrefs.GetInt("UnlockedMission"));
        // From mission 20, next is expected to return to scene 0 and keep 20.
        Gsl.CurrentMission = 20;
        Gsl.LoadNextMission();
        Engine.Run(0.1f);
        Assert.Equal((0, 20, 20), (Application.loadedLevel, Gsl.MissionId(), Gsl.UnlockedMission));
        // From mission 3, mission 4 is expected in scene 2 again.
        Mission(3);
        Gsl.LoadNextMission();
        Engine.Run(0.1f);
        Assert.Equal((2, 4), (Application.loadedLevel, Gsl.MissionId()));
    }

    [Fact]
    public void MainMenuLoadsSceneZeroAtOnceWithMusic()
    {
        Mission(7);
        log.GetStringBuilder().Clear();
        Gsl.LoadMainMenu();
        Engine.Run(0.1f);
        Assert.Equal(new[] { 0, 1, 3, 0 }, built);
        Assert.Contains("music playlist", log.ToString());
    }

    [Fact]
    public void ProgressIsKeptFromOneRunToTheNext()
    {
        Gsl.UnlockedMission = 12;
        Gsl.CurrentMission = 9;
        Gsl.Save();
        // Reset destroys every object but leaves the save file, so the new start must read 9 and
        // 12 back.
        Engine.Reset();
        StartGame();
        Assert.Equal(9, Gsl.MissionId());
        Assert.Equal(12, PlayerPrefs.GetInt("UnlockedMission"));
    }

    [Fact]
    public void SaveWritesOnlyLoadsKeysAndTheOverrideWins()
    {
        // With no file, Save is expected to write neither key; with the override on, Load is
        // expected to report mission 4 yet save 9 as current.
        File.Delete(Prefs);
        Gsl.Save();
        Assert.False(PlayerPrefs.HasKey("UnlockedMission") || PlayerPrefs.HasKey("CurrentMission"));
        Gsl.OverRideMissionId = true;
        Gsl.OverRideMission = 4;
        Gsl.CurrentMission = 9;
        Gsl.Load();
        Assert.Equal(4, Gsl.MissionId());
        Assert.Equal(9, PlayerPrefs.GetInt("CurrentMission"));
    }

    [Fact]
    public void CompletingTheObjectivesShowsSuccessOnce()
    {
        Mission(7);
        Gsl.AddObjectCount();
        // Three frames after the objective is added the mission is not running yet; three more and
        // it is.
        Engine.Run(0.06f);
        Assert.False(Gsl.MissionRunning);
        Engine.Run(0.06f);
        Assert.True(Gsl.MissionRunning);
        Gsl.SubObjectCount();
        // 75 frames after the last objective is done, the success menu and one ad popup are
        // expected, with the tank still full.
        Engine.Run(1.5f);
        Assert.True(Scenes.Find("SuccessMenu").activeSelf);
        Assert.Equal(1, Count("houseadpop(Clone)"));
        Assert.Equal(100, Fuel.FuelTank.FuelRemaining);
    }

    [Fact]
    public void FuelBurnsClampsAndAnEmptyTankFailsOnce()
    {
        Mission(7);
        var fuel = Fuel.FuelTank;
        // 125 frames of burning are expected to use 2 units; fuel above 100 is clamped.
        Engine.Run(2.5f);
        Assert.Equal(98, fuel.FuelRemaining);
        fuel.AddFuel(30);
        Assert.Equal(100, fuel.FuelRemaining);
        fuel.CutEngine();
        Engine.Run(2);
        Assert.Equal(100, fuel.FuelRemaining);
        fuel.StartEngine();
        // 100 - 99 leaves 1, which a second of burning is expected to take to 0.
        fuel.AddFuel(-99);
        Engine.Run(1);
        Assert.Equal(0, fuel.FuelRemaining);
        Assert.False(Scenes.Find("FlightControls").activeSelf);
        Assert.True(Scenes.Find("FailedMenu").activeSelf);
        // Draining an empty tank keeps 0, and two more seconds still show one ad, so the failure
        // counts once.
        fuel.AddFuel(-5);
        Assert.Equal(0, fuel.FuelRemaining);
        Engine.Run(2);
        Assert.Equal(1, Count("houseadpop(Clone)"));
    }

    [Fact]
    public void ABalloonShowsInItsMissionAndChangesTheFuelOnce()
    {
        Mission(7);
        // Named by its default capacity; mission 6's balloon is expected hidden in mission 7.
        var balloon = Scenes.Find("Balloon7_-30");
        Assert.False(Scenes.Find("Balloon6_-30").activeSelf);
        Assert.True(balloon.activeSelf);
        Scenes.FlyInto(balloon);
        // 100 - 30 = 70, and the popped balloon is expected inactive.
        Assert.Equal(70, Fuel.FuelTank.FuelRemaining);
        Assert.False(balloon.activeSelf);
        Assert.Contains("Balloon7_-30 plays animation BallonPop", log.ToString());
        Assert.Contains("Balloon7_-30 plays its sound", log.ToString());
    }

    [Fact]
    public void EachDropIsANewItemAtTheOneHold()
    {
        Mission(1);
        var hold = Cargo.CargoHold.transform;
        hold.position = new Vector3(1, 2, 3);
        hold.rotation = new Quaternion { y = 1 };
        Cargo.CargoHold.DropCargo();
        Cargo.CargoHold.DropCargo();
        // Copying the hold runs Awake on the copy at once; no copy is expected to remain, so only
        // one hold exists.
        UnityEngine.Object.Instantiate(hold.gameObject);
        var items = Engine.Objects.Where(g => g.name == "CargoItem(Clone)").ToList();
        Assert.Equal(2, items.Count);
        Assert.All(items, g => Assert.Equal((hold.position, hold.rotation), (g.transform.position, g.transform.rotation)));
        Assert.Equal(0, Count("CargoHold(Clone)"));
    }

    [Fact]
    public void CargoButtonShowsOnlyInItsMissions()
    {
        Mission(2);
        Assert.True(Scenes.Find("CargoButton").activeSelf);
        Mission(3);
        Assert.False(Scenes.Find("CargoButton").activeSelf);
    }

    [Fact]
    public void AFastBodyHitBlowsThePlaneUpAndRestartsTheMission()
    {
        Mission(2);
        // Two seconds pass first, since a crash right after the start is expected to be ignored.
        Engine.Run(2);
        var plane = Scenes.Find("Plane");
        var fuel = Fuel.FuelTank.FuelRemaining;
        // Two body contacts at speed 80 are expected to make one explosion, parented to the plane,
        // and one ad.
        Scenes.Crash(80, "body", "body");
        Assert.Same(plane.transform, Scenes.Find("Explosion(Clone)").transform.parent);
        Assert.Equal(1, Count("houseadpop(Clone)"));
        // Two seconds later the plane is expected gone with no fuel burnt, and the next 0.1 s to
        // reload scene 2 through scene 1.
        Engine.Run(2);
        Assert.Equal(fuel, Fuel.FuelTank.FuelRemaining);
        Assert.True(plane == null);
        Assert.Equal(1, Count("FinalExplosion(Clone)"));
        Assert.Contains("plays Explosion_Plane", log.ToString());
        Engine.Run(0.1f);
        Assert.Equal(new[] { 0, 1, 2, 1, 2 }, built);
    }

    [Fact]
    public void OnlyAnArmedFastBodyContactCrashes()
    {
        Mission(2);
        // Before two seconds a hit does nothing; afterwards speed 50 and a wheel-only hit at 80
        // make no explosion.
        Scenes.Crash(80, "body");
        Engine.Run(2);
        Scenes.Crash(50, "body");
        Scenes.Crash(80, "wheel");
        Assert.Equal(0, Count("Explosion(Clone)"));
        Assert.Contains("wheels!", log.ToString());
        // With a wheel and a body contact, the one explosion is expected at the body's position.
        Scenes.Crash(80, "wheel", "body");
        Assert.Equal(Scenes.Find("body").transform.position, Assert.Single(Engine.Objects, g => g.name == "Explosion(Clone)").transform.position);
    }

    [Fact]
    public void ShowAdsSetsItsFlag()
    {
        Mission(1);
        Assert.Equal(2, PlayerPrefs.GetInt("ShowAdsBool"));
    }
}
