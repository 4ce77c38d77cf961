/*
 * Drives the debug tools, each in a small scene built inside Play.Scene or a started game. The
 * tests cover buttons that reset the speed override and switch the robot's hits, a timed
 * achievement banner, a row of level copies with a scrolling camera, an IMGUI editor and a list
 * loader for spawn groups, and a pool round trip. The tests set up state, advance time with
 * Engine.Step or Engine.Run, and assert on the objects afterwards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DebugToolTests
{
    [Fact]
    public void DebugButtons_ClearTheSpeedOverride_AndSwitchTheRobotsHits()
    {
        Play.Start();
        // A nonzero override is set first, so that the 0 read after the tap can only come from the
        // button.
        Play.Run.speedOverride = 9;
        Play.Do("tap RestoreOldSpeedButton");
        Assert.Equal(0, Play.Run.speedOverride);
        Play.Do("tap RobotCollaiderConfigButton.Off");
        Assert.False(Dragon.Instance.canBeKilled);
        Play.Do("tap RobotCollaiderConfigButton.On");
        Assert.True(Dragon.Instance.canBeKilled);
    }

    [Fact]
    public void DebugAchievementPanel_ShowsItsBannerForTheGivenSeconds()
    {
        DebugAchievementPanel panel = null;
        Play.Scene(() =>
        {
            panel = new GameObject("DebugAchievementPanel").AddComponent<DebugAchievementPanel>();
            panel.widget = new GameObject("Banner").AddComponent<UIWidget>();
            panel.label = panel.widget.gameObject.AddComponent<UILabel>();
        });
        // The banner starts hidden and shows only while ShowBanner's seconds last.
        Assert.False(panel.widget.gameObject.activeSelf);

        DebugAchievementPanel.Instance.ShowBanner("Five runs", 1);
        Assert.True(panel.widget.gameObject.activeSelf);
        Assert.Equal("Five runs", panel.label.text);
        // 1.1 seconds passes the one second given to ShowBanner, so the banner must be hidden
        // again.
        Engine.Run(1.1f);
        Assert.False(panel.widget.gameObject.activeSelf);
    }

    [Fact]
    public void DebugBuildLevel_LaysOutItsCopiesAlongX_AndDebugMoveCameraScrollsAndWraps()
    {
        DebugMoveCamera camera = null;
        Play.Scene(() =>
        {
            DebugBuildLevel level = new GameObject("Level").AddComponent<DebugBuildLevel>();
            level.prefab = Engine.MakeAsset(new GameObject("Piece"));
            level.number = 3;
            level.distance = 10;
            camera = new GameObject("Camera").AddComponent<DebugMoveCamera>();
            camera.max = 30;
        });

        // Three copies at a spacing of 10 give x = index * distance, which is 0, 10 and 20.
        Assert.Equal(new[] { 0f, 10f, 20f }, Engine.SceneObjects.Where(go => go.name == "Piece(Clone)").Select(go => go.transform.position.x));
        Engine.Run(1);
        // With max 30, the camera reads 20 after the first second and 10 after the second.
        Assert.Equal(20, camera.transform.position.x, 2);
        Engine.Run(1);
        Assert.Equal(10, camera.transform.position.x, 2);
    }

    [Fact]
    public void DebugModulSpawnInGroupGui_EditsTheGroupTimesAndWeights()
    {
        SceneryRepository repository = null;
        Play.Scene(() => repository = Spawnables());
        repository.gameObject.AddComponent<DebugModulSpawnInGroupGui>();
        Engine.Step();

        // The clicks open the spawn-rate view and press ">", and the edits that follow are
        // expected to land in group 1 only, because group 0 keeps a timeAfterSpawn of 0.
        GUI.Click("SpawnRates");
        Engine.Step();
        GUI.Click(">");
        Engine.Step();
        GUI.Type(0, "12");
        // A non-numeric entry for the second time field is expected to leave timeUntilSpawn at 0.
        GUI.Type(1, "oops");
        // The slider is moved to 9, yet the second module's weight is expected to be 5, the same
        // top as the 0 to 5 range the SpawnLoader test reads.
        GUI.Slide(1, 9);
        Engine.Step();

        SceneryRepository.ModulGroup group = repository.difficultyGroups[1];
        Assert.Equal(12, group.timeAfterSpawn);
        Assert.Equal(0, group.timeUntilSpawn);
        Assert.Equal(new[] { 1f, 5f }, group.modulPrefabs.Select(m => m.weight));
        Assert.Equal(0, repository.difficultyGroups[0].timeAfterSpawn);
    }

    [Fact]
    public void SpawnLoader_ListsTheSecondGroupsModulesWithTheirWeights()
    {
        SpawnLoader loader = null;
        Play.Scene(() =>
        {
            Spawnables();
            loader = new GameObject("SpawnLoader").AddComponent<SpawnLoader>();
            loader.scrollBar = loader.gameObject.AddComponent<UIScrollBar>();
            SpawnItem row = Engine.MakeAsset(new GameObject("Row")).AddComponent<SpawnItem>();
            row.obstacleName = row.gameObject.AddComponent<UILabel>();
            loader.prefab = row.gameObject;
        });
        Engine.Step();

        SpawnItem[] rows = loader.GetComponentsInChildren<SpawnItem>();
        // The rows follow the second group's modules in order, with weights i + 1 from Spawnables,
        // which gives 1 and 2.
        Assert.Equal(new[] { "A", "B" }, rows.Select(r => r.obstacleName.text));
        Assert.Equal(new[] { 1f, 2f }, rows.Select(r => r.Value));
        Assert.All(rows, r => Assert.Equal((0f, 5f), (r.MinValue, r.MaxValue)));
    }

    /// <summary>
    /// Builds two groups with the same two module assets, A with weight 1 and B with weight 2, so
    /// that a test can tell which group an edit or listing used.
    /// </summary>
    static SceneryRepository Spawnables()
    {
        SceneryRepository repository = new GameObject("SceneryRepository").AddComponent<SceneryRepository>();
        repository.difficultyGroups = new SceneryRepository.ModulGroup[2];
        for (int g = 0; g < 2; g++)
        {
            repository.difficultyGroups[g] = new SceneryRepository.ModulGroup
            {
                modulPrefabs = new[] { "A", "B" }.Select((name, i) => new SpawnableModul
                {
                    modulPrefab = Engine.MakeAsset(new GameObject(name)).AddComponent<Modul>(),
                    weight = i + 1,
                }).ToArray(),
            };
        }
        return repository;
    }

    [Fact]
    public void PoolTest_TakesACellFromThePool_AndGivesItBackAfterFiveSeconds()
    {
        PoolTest test = null;
        Play.Scene(() =>
        {
            new GameObject("ObjectManager").AddComponent<ObjectManager>().objectPoolPrefab = Engine.MakeAsset(new GameObject("Pool")).AddComponent<ObjectPool>();
            test = new GameObject("PoolTest").AddComponent<PoolTest>();
            test.foodPrefab = Engine.MakeAsset(new GameObject("Cell")).AddComponent<Food>();
            GameObject model = new GameObject("Model");
            model.AddComponent<Animator>();
            // The prefab gets a child holding an Animator, presumably because Food needs one under
            // it; the test only shows that this child is set up.
            model.transform.parent = test.foodPrefab.transform;
        });
        Engine.Step();

        Food cell = test.GetComponentInChildren<Food>();
        Assert.NotNull(cell);
        // After the five seconds have passed, the cell is expected to be deactivated and
        // reparented under the pool named after the prefab.
        Engine.Run(5.1f);
        Assert.False(cell.gameObject.activeSelf);
        Assert.Equal("ObjectPool - Cell", cell.transform.parent.name);
    }
}
