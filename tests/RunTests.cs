/*
 * Plays real runs to check the core loop: starting, taps that flip obstacles, the robot flying to
 * and eating energy cells, scrolling by the speed curve, pooled modules, stage gates and tints,
 * killer hits, slides and the order of cell spawn points. Several tests set a fixed obstacle
 * sequence through overridePattern, switch off killing or pin speedOverride so the scene under
 * test stays predictable. LiveObstacles returns the spawned obstacles in the order ObstacleManager
 * sorts them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Name = ObstaclePattern.ObstaceNameType;

public class RunTests
{
    static Obstacle[] LiveObstacles()
    {
        return ObstacleManager.Instance.SortSpawnedObstacles().ToArray();
    }

    [Fact]
    public void StartGameButton_StartsARun()
    {
        Play.Boot();
        int runs = Play.Game.GetNumerOfRuns();
        Transform camera = GameCamera.Instance.transform;

        string status = Play.Do("tap StartGameButton");

        Assert.StartsWith("state=Playing", status);
        Assert.Equal(runs + 1, Play.Game.GetNumerOfRuns());
        Assert.False(MainMenuController.Instance.menuWidget.gameObject.activeInHierarchy);
        Assert.True(GamePanelController.Instance.widget.gameObject.activeInHierarchy);
        // At the start only the touch area is tappable; the pause button joins it within 2.5
        // seconds.
        Assert.Contains("TouchController", Host.Tappable());
        Play.Do("wait 2.5");
        Assert.Contains("PauseAndPlayButton", Host.Tappable());
        // The camera sits exactly on its parent's position, with no offset.
        Assert.Equal(camera.parent.position, camera.position);
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void Tap_FlipsEveryLiveObstacle_AndLaterOnesFollowTheTaps()
    {
        Play.Boot();
        // Six kinds in a fixed order, so the first six obstacles are known.
        ObstacleRepository.Instance.overridePattern = new[] { Name.eLavaDropOn, Name.eSlideFromDownOn, Name.eSlideFromUpOn,
            Name.hBoxSlideUp, Name.xSlitSlideUp, Name.mRotatingColumnUp };
        Play.Do("tap StartGameButton");
        Dragon.Instance.canBeKilled = false;
        // An unkillable robot and a speed pinned at 12 keep the six on screen long enough to
        // compare their states.
        Play.Run.speedOverride = 12;
        Play.Until(() => LiveObstacles().Length >= 6);
        Play.Do("wait 0.1");
        // Each obstacle's center-lane state is recorded so that one tap can be shown to flip every
        // one of them.
        Dictionary<Obstacle, bool> first = LiveObstacles().ToDictionary(o => o, o => o.IsCenterLaneClear());

        Play.Do("tap");
        Play.Do("wait 0.5");

        Assert.All(first, o => Assert.NotEqual(o.Value, o.Key.IsCenterLaneClear()));

        // Spawned after one tap, the next kinds start one step from their pattern state; a second tap flips them too.
        ObstacleRepository.Instance.overridePattern = new[] { Name.mRotatingCubesUp, Name.lSwitchBallDownSparkUp,
            Name.mSwitchTwoSparkCenter, Name.uRobotUp, Name.hVerticalLasersLeft, Name.lSwitchBallUpSparkUp };
        // Center-lane state of each kind as its pattern defines it; spawned after a tap, each
        // should show the opposite.
        var clearInPatternState = new Dictionary<string, bool> { { "TwoBoxRotate", true }, { "SwitchObstacle", false }, { "SwitchTwoSpark", false }, { "EnemyRobot", true } };
        Play.Until(() => LiveObstacles().OfType<Ball>().Any() && LiveObstacles().OfType<VerticalLaserObstacle>().Any()
            && clearInPatternState.Keys.All(kind => LiveObstacles().Any(o => o.GetType().Name == kind)));
        Play.Do("wait 0.1");
        Obstacle[] later = LiveObstacles().Where(o => clearInPatternState.ContainsKey(o.GetType().Name)).ToArray();
        Assert.All(later, o => Assert.NotEqual(clearInPatternState[o.GetType().Name], o.IsCenterLaneClear()));
        VerticalLaserObstacle lasers = LiveObstacles().OfType<VerticalLaserObstacle>().First();
        // The lasers' change is seen through the first laser's local x rather than a lane check.
        float laserX = lasers.laserObjectOne.transform.localPosition.x;

        Play.Do("tap");
        Play.Do("wait 0.5");

        Assert.All(later, o => Assert.Equal(clearInPatternState[o.GetType().Name], o.IsCenterLaneClear()));
        Assert.NotEqual(laserX, lasers.laserObjectOne.transform.localPosition.x);
        // Two taps counted since the start; the count is unsigned.
        Assert.Equal(2u, TouchController.Instance.NumberOfClicksSinceStart);
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void TheRobotFliesToEachCellAndEatsIt_TheHudFollows_AndFullEnergyGivesAShield()
    {
        Play.Start();
        // With a maximum of 3, eating 4 cells fills the bar, earns a shield and leaves current
        // energy at 3.
        Play.Game.ConfigValues.maximumEnergy = 3;
        var lane = new Dictionary<Food, float>();
        var eaten = new List<float>();
        // Each cell's height is stored at spawn and compared with the robot's when eaten; within
        // 0.1 means the robot flew to its lane.
        Play.Game.FoodManager.FoodSpawnedHandler += food => lane[food] = food.transform.position.y;
        Play.Game.FoodManager.FoodEatenHandler += food => eaten.Add(lane[food] - Dragon.Instance.transform.position.y);

        Play.Until(() => Play.Run.totalEnergyEaten >= 4);

        Assert.All(eaten, offset => Assert.InRange(offset, -0.1f, 0.1f));
        Assert.Equal(3, Play.Run.currentEnergy);
        Assert.True(Dragon.Instance.ExistsShield());
        Assert.Equal(Play.Run.totalEnergyEaten.ToString(), GamePanelController.Instance.energyLabel.text);
        Assert.Equal(1f, GamePanelController.Instance.energySlider.value);
        Assert.Equal(1f, GamePanelController.Instance.shieldFullIcon.alpha);
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void TheLevelScrollsWithTheSpeedCurve_ModulesComeAndGoThroughThePools_AndStagesBringGatesAndTints()
    {
        Play.Boot();
        // Lava drops alternating with empty obstacles give a steady stream of one module kind to
        // count.
        ObstacleRepository.Instance.overridePattern = new[] { Name.eLavaDropOff, Name.oEmpty };
        Play.Do("tap StartGameButton");
        Dragon.Instance.canBeKilled = false;
        Transform mover = Mover.Instance.transform;
        float x = mover.position.x;
        // After one frame, speed equals the curve at the elapsed time and the mover advances by
        // speed times the smoothed frame time, for example 10 per second over 0.02 s moves it 0.2.
        Engine.Step();
        Assert.Equal(Play.Game.ConfigValues.speedByTime.Evaluate(Play.Run.eplasedTime), Play.Run.CurrentSpeed, 3);
        Assert.Equal(x + Play.Run.CurrentSpeed * Time.smoothDeltaTime, mover.position.x, 3);

        Play.Do("wait 35");
        Assert.True(Play.Run.CurrentSpeed > Play.Game.ConfigValues.speedByTime.Evaluate(0));
        // After 35 seconds the curve has climbed; speed is then pinned at 12 for 20 more seconds.
        Play.Run.speedOverride = 12;
        Play.Do("wait 20");

        // A module is checked every 3 s, so it goes back to its pool within about 3 s of passing the left border.
        Assert.All(ObstacleSpawner.Instance.GetComponentsInChildren<Modul>(),
            m => Assert.True(m.GetEndPoint().transform.position.x > Mover.Instance.leftBorder.position.x - 3 * Play.Run.CurrentSpeed));
        // More than 20 drops passed while fewer than 10 exist, pooled and live together, which
        // means drops are reused.
        int lavaDropsPassed = Play.Run.harmlessObstacles[(int)ModulNames.ModulName.LavaDrop];
        int lavaDropsMade = Object.FindObjectOfType<ObjectManager>().GetComponentsInChildren<LavaDrop>(true).Length
            + ObstacleSpawner.Instance.GetComponentsInChildren<LavaDrop>().Length;
        Assert.True(lavaDropsPassed > 20 && lavaDropsMade < 10, lavaDropsPassed + " passed, " + lavaDropsMade + " made");
        Assert.NotEmpty(Object.FindObjectOfType<BackgroundSpawner>().GetComponentsInChildren<Background>());
        Assert.NotEmpty(Object.FindObjectOfType<SceneryManager>().Sceneries);

        // A gate for the next stage is up, and a background past it carries the tint for its x.
        SectionGate gate = StageController.Instance.spawnedGate;
        Assert.NotNull(gate);
        Assert.Equal((StageController.Instance.CurrentStage + 1).ToString(), gate.stageNumberLabel.text);
        Background after = Object.FindObjectOfType<BackgroundSpawner>().GetComponentsInChildren<Background>()
            .Last(b => b.transform.position.x > gate.transform.position.x);
        Assert.Equal(TintManager.Instance.GetTintColor(after.transform.position.x), after.GetComponentInChildren<Renderer>().material.color);
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void AKillerHit_BreaksTheShield_OrElseKillsTheRobot()
    {
        Play.Start();
        Killer slider = null;
        Play.Until(() => (slider = ObstacleSpawner.Instance.GetComponentsInChildren<Killer>().FirstOrDefault(k => k.GetComponentInParent<Slide>() != null)) != null);
        Play.Do("wait 0.1");
        Transform killer = slider.transform;
        // With a shield and 5 energy, the first hit breaks the shield, empties energy and shakes
        // the camera, but the run goes on.
        Dragon.Instance.ActivateShield();
        Play.Run.currentEnergy = 5;

        killer.position = Dragon.Instance.transform.position;
        Play.Do("wait 0.1");

        Assert.False(Dragon.Instance.ExistsShield());
        Assert.Equal(0, Play.Run.currentEnergy);
        Assert.NotEqual(Vector3.zero, GameCamera.Instance.transform.localPosition);
        Assert.Equal(GameController.GameState.Playing, Play.Game.State);

        // Moving the killer away for a frame makes the second contact a fresh one.
        killer.position += new Vector3(0, 50, 0);
        Engine.Step();
        killer.position = Dragon.Instance.transform.position;
        Play.Do("wait 0.1");

        Assert.Equal(GameController.GameState.End, Play.Game.State);
        Assert.False(Dragon.Instance.canBeKilled);
        // Once dead, the level stops: the mover's x is the same a second later.
        float x = Mover.Instance.transform.position.x;
        Play.Do("wait 1");
        Assert.Equal(x, Mover.Instance.transform.position.x);
    }

    [Fact]
    public void AnOpenedSlideLeavesTheRobotsLaneClear_AClosedOneKills()
    {
        Play.Start();
        // Four opened slides and then one closed; only the last may end the run.
        foreach (bool open in new[] { true, true, true, true, false })
        {
            Play.Do("tap RobotCollaiderConfigButton.Off");
            // The next slide, once the robot is past the module before it; from there only the slide can hit.
            Slide slide = null;
            Play.Until(() => (slide = ObstacleSpawner.Instance.GetComponentsInChildren<Slide>().FirstOrDefault(s => !(s is Ball)
                && s.transform.position.x - 2 < RobotX() && RobotX() < s.transform.position.x)) != null, 120);
            Play.Do("tap RobotCollaiderConfigButton.On");
            // A tap flips the slide, so it is tapped only when its lane isn't already in the
            // wanted state.
            if (slide.IsCenterLaneClear() != open)
            {
                Play.Do("tap");
            }
            if (!open)
            {
                // The cells eaten on the way fill up a shield, which would take the hit.
                Dragon.Instance.DeactivateShield();
            }
            // The slide is passed once the robot is 4.5 beyond it, or the run has ended.
            Play.Until(() => RobotX() > slide.transform.position.x + 4.5f || Play.Game.State == GameController.GameState.End);

            Assert.Equal(open ? GameController.GameState.Playing : GameController.GameState.End, Play.Game.State);
        }
    }

    /// <summary>
    /// Robot's current x, used for the windows around each slide above.
    /// </summary>
    static float RobotX() { return Dragon.Instance.transform.position.x; }

    [Fact]
    public void FoodLocationsAreSortedLeftToRight_SoTheLastCellEndsTheObstacle()
    {
        Play.Boot();
        Obstacle cubes = ObstacleRepository.Instance.prefabs.First(p => p.name == Name.mRotatingCubesUp).prefab;
        // The rotating cubes prefab is created at x 40 and carries two cell spawn points.
        Obstacle spawned = (Obstacle)ObjectManager.Instance.Create(cubes, new Vector3(40, 0, 0), Quaternion.identity);

        float[] xs = spawned.FoodSpawnLocations.Select(l => l.transform.position.x).ToArray();
        Assert.Equal(2, xs.Length);
        Assert.True(xs[0] < xs[1]);
        // Spawn points come out sorted by x, so the cell at the larger x is the one marked as
        // ending the obstacle.
        Play.Game.FoodManager.SpawnNextFood(spawned);
        Food[] foods = Play.Game.FoodManager.GetAllFood();
        Assert.True(foods[1].isNotEmptyObstacleEnd);
        Assert.False(foods[0].isNotEmptyObstacleEnd);
    }
}
