// Builds the scene that the engine's scene and prefab assets would hold, with blank art: the game controller
// with all its prefabs, the UI with every panel and button, the level pieces, the robots and the plug-in and
// service objects. Objects a player taps are named after their component's class.
using System;
using System.Collections.Generic;
using UnityEngine;
using Name = ObstaclePattern.ObstaceNameType;

/// <summary>
/// Every helper is static and shares the two audio source fields below, which Build fills before
/// anything calls Sounds; the builders return their component so callers can keep wiring fields
/// onto it. Methods that go through Prefab make stand-alone assets that are referenced from fields,
/// while Node and Add make objects placed in the scene, under a parent when one is given.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// The vertical gap between the centre lane at y 0 and the up and down lanes. Positions puts
    /// its points at +2.5, 0 and -2.5, and killers, the ball and the floor are offset by this same
    /// value.
    /// </summary>
    public const float Lane = 2.5f;

    /// <summary>Builds and wakes the whole scene; Start runs on the first frame.</summary>
    public static void Build()
    {
        // The scene is opened before the first node or asset is made and is closed only at the
        // very end, so every object created below falls between these two calls.
        Engine.BeginScene();
        // Both sources must exist before the first Sounds call, since Sounds reads them through
        // the static fields; the robots, the camera and the buttons built further down each pass
        // one of them.
        soundSource = Source("SoundSource", 0);
        musicSource = Source("MusicSource", 2);

        // The game controller comes first, so its Start runs before its children's.
        GameController game = Node("GameController").AddComponent<GameController>();
        // Each field receives an asset made through Engine.MakeAsset, not a scene object. The
        // controller is handed these templates here, and nothing in this builder instantiates
        // them.
        game.versionPrefab = Prefab<ApplicationVersion>("ApplicationVersion");
        game.gameVariablesPrefab = Prefab<GameVariables>("GameVariables");
        game.persistentConfigsPrefab = Config();
        game.tintManagerPrefab = Tints();
        game.stageControllerPrefab = Stages();
        game.enemyRobotSpawnerPrefab = EnemyRobots();
        game.tutorialControllerPrefab = Tutorial();
        game.sceneryRepositoryPrefab = Sceneries();
        game.backgroundRepositoryPrefab = Backgrounds();
        game.obstacleRepositoryPrefab = Obstacles();
        game.gameUiPrefab = UserInterface();
        // Level places the mover, the menu corner, the module controller and the other level
        // objects under the game controller's transform, which makes them its children.
        Level(game.transform);

        // The service objects are scene roots with no parent, each holding a single component and
        // placed at the origin.
        Node("Plugins").AddComponent<Plugins>();
        // The plug-in manager's field gets a bare asset object rather than a node in the scene.
        Node("PluginManager").AddComponent<PluginManager>().chartboostObject = Engine.MakeAsset(new GameObject("Chartboost"));
        Node("AdManager").AddComponent<AdManager>();
        Node("SocialHandler").AddComponent<SocialHandler>();
        Node("FlurryController").AddComponent<FlurryController>();
        Node("UpsightController").AddComponent<UpsightController>();
        Node("InternetChecker").AddComponent<InternetChecker>();
        Node("SoundManager").AddComponent<SoundManager>();
        // The object manager gets its pool as an asset template and not as a scene object.
        Node("ObjectManager").AddComponent<ObjectManager>().objectPoolPrefab = Prefab<ObjectPool>("ObjectPool");
        Node("ObstacleManager").AddComponent<ObstacleManager>();
        Node("ObstacleBoundaryManager").AddComponent<ObstacleBoundaryManager>();
        Node("SceneryManager").AddComponent<SceneryManager>();
        Node("ApplicationController").AddComponent<ApplicationController>();
        Node("PrepopulateAllObstacles").AddComponent<PrepopulateAllObstacles>();

        Engine.EndScene();
    }

    // ------------------------------------------------------------------ helpers

    static GameObject Node(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        // When no parent is given, the object stays a root of the scene.
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        // The position is set after parenting, so x, y and z are always relative to the parent.
        // For a root object they are world coordinates.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Creates an asset object holding only the requested component and returns that component, so
    /// callers can reach its gameObject and transform to hang children on it.
    /// </summary>
    static T Prefab<T>(string name) where T : Component
    {
        return Engine.MakeAsset(new GameObject(name)).AddComponent<T>();
    }

    /// <summary>
    /// Same as Node, but it adds one component and returns that component instead of the object.
    /// </summary>
    static T Add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0) where T : Component
    {
        return Node(name, parent, x, y, z).AddComponent<T>();
    }

    static BoxCollider Box(GameObject go, float width, float height, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // The depth is always 1; only width and height vary, on x and y.
        box.size = new Vector3(width, height, 1);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A pressable object: named after its class (with a suffix where the class is used twice) and with a 1 x 1 collider.</summary>
    static T Button<T>(Transform parent, string suffix = null, float x = 0, float y = 0) where T : MonoBehaviour
    {
        // For example, Button<SwapRobotButton>(m, "Up") is named "SwapRobotButton.Up", and with no
        // suffix the name is plain "SwapRobotButton". When x and y are omitted, the button sits at
        // its parent's origin.
        GameObject go = Node(typeof(T).Name + (suffix == null ? "" : "." + suffix), parent, x, y);
        Box(go, 1, 1);
        return go.AddComponent<T>();
    }

    static UILabel Label(string name, Transform parent, string text = "")
    {
        // Text defaults to empty; callers that need fixed wording pass it in, and the rest leave
        // it to the controller that holds the label.
        UILabel label = Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Inside this class, the name Killer in an expression refers to this method, so the default
    /// value and the callers reach the type's enum through global::Killer. The collider is solid
    /// rather than a trigger, and the mesh renderer gives the killer something to draw.
    /// </summary>
    static Killer Killer(Transform parent, float x, float y, float width, float height, Killer.DamageType type = global::Killer.DamageType.Physical)
    {
        GameObject go = Node("Killer", parent, x, y);
        Box(go, width, height);
        go.AddComponent<MeshRenderer>();
        Killer killer = go.AddComponent<Killer>();
        killer.damageType = type;
        return killer;
    }

    static AudioClip Clip(string name)
    {
        // A blank clip that carries its group's name, so every group has exactly one clip.
        return new AudioClip(name, 0.5f);
    }

    /// <summary>
    /// These stay null until Build assigns them, so Sounds is only valid once that has happened.
    /// </summary>
    static AudioSourceObject soundSource, musicSource;

    /// <summary>An AudioPlayerController with one AudioClipPlayer holding the named groups (two levels below the owner, as the players expect).</summary>
    static AudioPlayerController Sounds(Transform owner, AudioSourceObject source, params string[] groups)
    {
        // The hierarchy is owner, then "Audio", then "Player". For example,
        // Sounds(dragon.transform, soundSource, "shield", "break", "pickup", "reborn") gives one
        // player with four groups, each holding one clip of the same name.
        AudioPlayerController controller = Add<AudioPlayerController>("Audio", owner);
        AudioClipPlayer player = Add<AudioClipPlayer>("Player", controller.transform);
        player.audioSourcePrefab = source;
        player.audioClipGroups = Array.ConvertAll(groups, g => new AudioClipGroup { name = g, clips = new[] { Clip(g) } });
        // The controller's list holds only this player. Level later replaces the camera's list to
        // add a second player.
        controller.audioPlayers = new[] { player };
        return controller;
    }

    static AudioSourceObject Source(string name, int layer)
    {
        // The AudioSource and the AudioSourceObject sit on the same asset object. Prefab returns
        // the AudioSource, and the second component is added through its gameObject.
        AudioSourceObject source = Prefab<AudioSource>(name).gameObject.AddComponent<AudioSourceObject>();
        source.layer = layer;
        return source;
    }

    // ------------------------------------------------------------------ configuration prefabs

    static ConfigValues Config()
    {
        ConfigValues config = Prefab<ConfigValues>("ConfigValues");
        // The speed is 3 at time 0, 8 at time 60 and 12 at time 180. The in and out tangents shape
        // the rise between keys, and the last key's zero out-tangent levels the curve off at 12.
        config.speedByTime = new AnimationCurve(new Keyframe(0, 3, 0, 0.08f), new Keyframe(60, 8, 0.08f, 0.04f), new Keyframe(180, 12, 0.02f, 0));
        config.maximumEnergy = 20;
        config.energyBundleAmount = 500;
        // Each cost table has three steps, and the free and paid tables are equal.
        config.freeReviveEnergyCosts = new[] { 10, 20, 40 };
        config.paidReviveEnergyCosts = new[] { 10, 20, 40 };
        // There are three entries, one for each of the three robots Level builds, and the first
        // costs 0.
        config.freeRobotCosts = new[] { 0, 150, 300 };
        config.paidRobotCosts = new[] { 0, 150, 300 };
        return config;
    }

    static TintManager Tints()
    {
        TintManager tints = Prefab<TintManager>("TintManager");
        // Three general tints, with a separate colour for enemy robot sections.
        tints.colors = new[] { new Color(0.4f, 0.6f, 0.9f), new Color(0.9f, 0.6f, 0.4f), new Color(0.5f, 0.9f, 0.5f) };
        tints.enemyRobotSectionColor = new Color(0.9f, 0.2f, 0.2f);
        return tints;
    }

    static StageController Stages()
    {
        StageController stages = Prefab<StageController>("StageController");
        // The gate is its own asset, referenced by the stage controller rather than placed under
        // it.
        SectionGate gate = Prefab<SectionGate>("SectionGate");
        gate.startPoint = Node("Start", gate.transform).transform;
        // The end point sits 8 along x from the start point, so the gate spans x 0 to 8.
        gate.endPoint = Node("End", gate.transform, 8).transform;
        gate.stageNumberLabel = Label("StageNumber", gate.transform, "1");
        stages.gatePrefab = gate;
        return stages;
    }

    static EnemyRobotSpawner EnemyRobots()
    {
        EnemyRobotSpawner spawner = Prefab<EnemyRobotSpawner>("EnemyRobotSpawner");
        // Each pattern lists five entries, with robots and empty modules alternating. Every name
        // used here is registered to a prefab in Obstacles, with all the robot names going to the
        // one EnemyRobot module.
        spawner.robotPatterns = new[]
        {
            new EnemyRobotSpawner.RobotPattern { robots = new[] { Name.uRobotUp, Name.oEmpty, Name.uRobotDown, Name.oEmpty, Name.uRobotMiddleToUp } },
            new EnemyRobotSpawner.RobotPattern { robots = new[] { Name.uRobotDown, Name.oEmpty, Name.uRobotMiddleToDown, Name.oEmpty, Name.uRobotUp } },
        };
        return spawner;
    }

    static TutorialController Tutorial()
    {
        TutorialController tutorial = Prefab<TutorialController>("TutorialController");
        tutorial.tutorialSpeed = 5;
        tutorial.tryAgainMessage = "Try again!";
        tutorial.shieldMessage = "Fill the bar to get a shield";
        tutorial.completedMessage = "Well done!";
        tutorial.tapAnywhereMessages = new[] { "Tap anywhere to open the way" };
        tutorial.praiseMessages = new[] { "Great!", "Nice!" };
        // Every name in the three sections is registered in Obstacles. TutorialStopPoint and
        // TutorialSection both resolve to the TutorialPoint module, at states 0 and 1, and each
        // section ends with TutorialSection.
        tutorial.firstSection = new[] { Name.oEmpty, Name.TutorialStopPoint, Name.eLavaDropOn, Name.oEmpty, Name.TutorialSection };
        tutorial.secondSection = new[] { Name.oEmpty, Name.TutorialStopPoint, Name.eSlideFromDownOn, Name.oEmpty, Name.TutorialSection };
        // The last section is six energy modules in a row, followed by the closing
        // TutorialSection.
        tutorial.lastSection = new[] { Name.oEmptyWithEnergy, Name.oEmptyWithEnergy, Name.oEmptyWithEnergy, Name.oEmptyWithEnergy,
            Name.oEmptyWithEnergy, Name.oEmptyWithEnergy, Name.TutorialSection };
        return tutorial;
    }

    // ------------------------------------------------------------------ level pieces

    static SceneryRepository Sceneries()
    {
        SceneryRepository repository = Prefab<SceneryRepository>("SceneryRepository");
        Scenery scenery = Prefab<Scenery>("Scenery");
        Node("Model", scenery.transform).AddComponent<MeshRenderer>();
        // Only the Default type is offered, and every ScenerySpawner that BackgroundModul places
        // asks for Default.
        repository.sceneryPrefabs = new[] { new SceneryRepository.SpawnableScenery { type = SceneryType.Default, prefab = scenery } };
        // A single group covers the window from 0 to 1000, and its module list is empty.
        repository.difficultyGroups = new[] { new SceneryRepository.ModulGroup { timeAfterSpawn = 0, timeUntilSpawn = 1000, modulPrefabs = new SpawnableModul[0] } };
        return repository;
    }

    static Background BackgroundModul(string name, float length)
    {
        Background background = Prefab<Background>(name);
        Node("Start", background.transform).AddComponent<ModulStartPoint>();
        // The end point sits at x = length, so the module's span equals the length passed in; the
        // wall is centred at half that, pushed back to z 5.
        Node("End", background.transform, length).AddComponent<ModulEndPoint>();
        Node("Wall", background.transform, length / 2, 0, 5).AddComponent<MeshRenderer>();
        background.gameObject.AddComponent<TintableObject>();
        for (int i = 0; i < 3; i++)
        {
            // The spawners sit at x = 2 + i * length / 3. For a length of 10 that gives 2, 5.33
            // and 8.67; for 12 it gives 2, 6 and 10; for the menu's 20 it gives 2, 8.67 and 15.33.
            // All of them are at y -4 and z 3.
            Add<ScenerySpawner>("ScenerySpawner", background.transform, 2 + i * length / 3, -4, 3).sceneryType = SceneryType.Default;
        }
        return background;
    }

    static BackgroundRepository Backgrounds()
    {
        BackgroundRepository repository = Prefab<BackgroundRepository>("BackgroundRepository");
        // The menu module is 20 long. The two in-game modules are 10 and 12 long and have equal
        // weights of 1.
        repository.mainMenuModul = BackgroundModul("MenuBackground", 20);
        repository.backgroundModulPrefabs = new[]
        {
            new SpawnableModul { modulPrefab = BackgroundModul("Background.A", 10), weight = 1 },
            new SpawnableModul { modulPrefab = BackgroundModul("Background.B", 12), weight = 1 },
        };
        return repository;
    }

    /// <summary>An obstacle module 6 long: start and end points, a food spot near the end, a boundary, tinting.</summary>
    static T Modul<T>(string name, ModulNames.ModulName kind, bool empty = false) where T : Obstacle
    {
        // The end point at x 6 makes every module 6 long. The middle, x 3, is where the boundary
        // and each moving part below are placed.
        T modul = Prefab<T>(name);
        modul.gameObject.AddComponent<ModulNames>().modulName = kind;
        modul.isObstacleEmpty = empty;
        Node("Start", modul.transform).AddComponent<ModulStartPoint>();
        Node("End", modul.transform, 6).AddComponent<ModulEndPoint>();
        // Every module gets this spawn point, empty ones included, and CenterFood depends on
        // finding it.
        Add<FoodSpawnLocation>("FoodSpawnLocation", modul.transform, 5);
        if (!empty)
        {
            // The boundary is 2 wide and 8 tall, centred at y 0, so it spans y -4 to 4, covering
            // all three lanes and meeting the floor's top edge at -4. Empty modules get no
            // boundary.
            GameObject boundary = Node("Boundary", modul.transform, 3);
            Box(boundary, 2, 8);
            boundary.AddComponent<ObstacleBoundary>();
        }
        modul.gameObject.AddComponent<TintableObject>();
        return modul;
    }

    static Obstacle EmptyModul(string name)
    {
        // Both empty prefabs use ModulName.None and differ only in their name, Empty versus
        // EmptyWithEnergy.
        return Modul<Obstacle>(name, ModulNames.ModulName.None, true);
    }

    static LavaDrop LavaDropModul()
    {
        LavaDrop lava = Modul<LavaDrop>("LavaDrop", ModulNames.ModulName.LavaDrop);
        // The 8-tall killer at x 3 spans y -4 to 4, so it covers the lanes at -2.5, 0 and +2.5
        // together.
        lava.killer = Killer(lava.transform, 3, 0, 1, 8).gameObject;
        return lava;
    }

    static Slide SlideModul(string name, ModulNames.ModulName kind, float offY)
    {
        Slide slide = Modul<Slide>(name, kind);
        // The on position is the origin and the off position is shifted by offY. It is -6 for the
        // slide from below and +6 for the slide from above.
        slide.isMovingY = true;
        slide.onPosition = new Vector3(0, 0, 0);
        slide.offPosition = new Vector3(0, offY, 0);
        slide.movingObject = Node("Slider", slide.transform, 3);
        // The killer is 8 tall. Centred 6 below the lane centre it would span y -10 to -2, which
        // covers the down lane at -2.5 but not the centre at 0.
        Killer(slide.movingObject.transform, 0, 0, 1, 8);
        // Open, the slide leaves the centre lane clear, and the energy stays there.
        CenterFood(slide);
        return slide;
    }

    static T BoxModul<T>(string name, ModulNames.ModulName kind) where T : SlideBox
    {
        T box = Modul<T>(name, kind);
        box.isMovingY = true;
        // A 1.5 square killer sits at the module's middle. The arrows are children of the moving
        // box, 1 above and 1 below it, so they travel with it.
        box.movingObject = Node("Box", box.transform, 3);
        Killer(box.movingObject.transform, 0, 0, 1.5f, 1.5f);
        box.upArrow = Node("UpArrow", box.movingObject.transform, 0, 1);
        box.downArrow = Node("DownArrow", box.movingObject.transform, 0, -1);
        return box;
    }

    static EnemyRobot EnemyRobotModul()
    {
        EnemyRobot robots = Modul<EnemyRobot>("EnemyRobot", ModulNames.ModulName.EnemyRobots);
        robots.isMovingY = true;
        // Two robots are made, each at x 3 with its own killer and arrows, and each starts
        // inactive.
        robots.robots = new EnemyRobot.EnemyRobots[2];
        for (int i = 0; i < robots.robots.Length; i++)
        {
            GameObject robot = Node("Robot" + i, robots.transform, 3);
            // This damage type differs from the other killers and matches the robot's
            // enemy_robot_killer clip.
            Killer(robot.transform, 0, 0, 1.5f, 1.5f, global::Killer.DamageType.EmenyRobot);
            robots.robots[i] = new EnemyRobot.EnemyRobots
            {
                obejct = robot,
                upArrow = Node("UpArrow", robot.transform, 0, 1),
                downArrow = Node("DownArrow", robot.transform, 0, -1),
            };
            robot.SetActive(false);
        }
        // The array must already be filled here, because the first robot becomes the moving
        // object.
        robots.movingObject = robots.robots[0].obejct;
        return robots;
    }

    static T RotateModul<T>(string name, ModulNames.ModulName kind) where T : OneBoxRotate
    {
        T rotate = Modul<T>(name, kind);
        // The rotator sits at the module's middle. killer1 rides on it at +Lane, so turning the
        // rotator swings the killer around the centre lane.
        rotate.rotateObject = Node("Rotator", rotate.transform, 3);
        // Only the killer's collider is kept, taken from the killer's own object.
        rotate.killer1 = Killer(rotate.rotateObject.transform, 0, Lane, 1, 1).collider;
        return rotate;
    }

    static T SwitchModul<T>(string name, ModulNames.ModulName kind) where T : SwitchObstacle
    {
        T sparks = Modul<T>(name, kind);
        // Both spark holders sit at x 3. The up holder carries one killer and the down holder
        // carries two.
        sparks.lightningUp = Node("LightningUp", sparks.transform, 3);
        sparks.lightningDown = Node("LightningDown", sparks.transform, 3);
        // The centre spark (state Center) or the side sparks (state Sides); the energy stays in the centre lane.
        Killer(sparks.lightningUp.transform, 0, 0, 1, 1.5f, global::Killer.DamageType.Electric);
        Killer(sparks.lightningDown.transform, 0, Lane, 1, 1.5f, global::Killer.DamageType.Electric);
        Killer(sparks.lightningDown.transform, 0, -Lane, 1, 1.5f, global::Killer.DamageType.Electric);
        CenterFood(sparks);
        return sparks;
    }

    static void CenterFood(Obstacle modul)
    {
        // Modul always adds a FoodSpawnLocation, so the lookup finds one. TwoBoxRotate adds a
        // second one, but CenterFood is never called on that module.
        FoodSpawnLocation food = modul.GetComponentInChildren<FoodSpawnLocation>();
        food.isOverridePosition = true;
        food.overridePosition = Positions.PositionType.Center;
    }

    static Ball BallModul()
    {
        // The ball is registered under ModulName.SwitchUpButton. Its on position is the down lane
        // at -2.5 and its off position is the up lane at +2.5.
        Ball ball = Modul<Ball>("Ball", ModulNames.ModulName.SwitchUpButton);
        ball.isMovingY = true;
        ball.onPosition = new Vector3(0, -Lane, 0);
        ball.offPosition = new Vector3(0, Lane, 0);
        ball.movingObject = Node("Ball", ball.transform, 3);
        Killer(ball.movingObject.transform, 0, 0, 1, 1, global::Killer.DamageType.Electric);
        return ball;
    }

    static VerticalLaserObstacle LaserModul()
    {
        VerticalLaserObstacle lasers = Modul<VerticalLaserObstacle>("VerticalLaserObstacle", ModulNames.ModulName.VerticalLasers);
        // The left stops at x 1 and 2 and the right stops at x 4 and 5 flank the module's middle
        // at 3. The two lasers start on the left stops.
        lasers.leftPositionOne = Node("LeftPositionOne", lasers.transform, 1);
        lasers.leftPositionTwo = Node("LeftPositionTwo", lasers.transform, 2);
        lasers.rightPositionOne = Node("RightPositionOne", lasers.transform, 4);
        lasers.rightPositionTwo = Node("RightPositionTwo", lasers.transform, 5);
        lasers.laserObjectOne = Node("LaserOne", lasers.transform, 1);
        lasers.laserObjectTwo = Node("LaserTwo", lasers.transform, 2);
        lasers.laserOne = lasers.laserObjectOne.AddComponent<VerticalLaser>();
        lasers.laserTwo = lasers.laserObjectTwo.AddComponent<VerticalLaser>();
        // The chained assignment sets positionIndex to 1 and then index to 1; laserOne keeps its
        // default values.
        lasers.laserTwo.index = lasers.laserTwo.positionIndex = 1;
        // Laser one's killer sits in the up lane and laser two's in the down lane, each 0.5 wide
        // and 2 tall.
        Killer(lasers.laserObjectOne.transform, 0, Lane, 0.5f, 2, global::Killer.DamageType.Electric);
        Killer(lasers.laserObjectTwo.transform, 0, -Lane, 0.5f, 2, global::Killer.DamageType.Electric);
        // The two tapes sit at y +4 and -4, which is the top and bottom edge of the 8-tall
        // boundary.
        lasers.laserTapeUp = Node("TapeUp", lasers.transform, 3, 4);
        lasers.laserTapeUp.AddComponent<MeshRenderer>();
        lasers.laserTapeDown = Node("TapeDown", lasers.transform, 3, -4);
        lasers.laserTapeDown.AddComponent<MeshRenderer>();
        CenterFood(lasers);
        return lasers;
    }

    static TutorialPoint TutorialPointModul()
    {
        // As an empty module it has no boundary. A trigger, 0.5 wide and 8 tall at x 1, spans
        // every lane instead.
        TutorialPoint point = Modul<TutorialPoint>("TutorialPoint", ModulNames.ModulName.None, true);
        GameObject trigger = Node("Trigger", point.transform, 1);
        Box(trigger, 0.5f, 8, true);
        trigger.AddComponent<TutorialPointTrigger>();
        return point;
    }

    static ObstacleRepository Obstacles()
    {
        ObstacleRepository repository = Prefab<ObstacleRepository>("ObstacleRepository");
        var prefabs = new List<ObstacleRepository.ObstaclePrefabType>();
        // Registers one name per state, numbering the states upward from firstState in the order
        // given. For example, eLavaDropOn gets state 0 and eLavaDropOff gets state 1, both
        // pointing at the same LavaDrop prefab.
        Action<Obstacle, int, Name[]> entries = (prefab, firstState, names) =>
        {
            for (int i = 0; i < names.Length; i++)
            {
                prefabs.Add(new ObstacleRepository.ObstaclePrefabType { name = names[i], prefab = prefab, state = firstState + i });
            }
        };
        entries(EmptyModul("Empty"), 0, new[] { Name.oEmpty });
        entries(EmptyModul("EmptyWithEnergy"), 0, new[] { Name.oEmptyWithEnergy });
        entries(LavaDropModul(), 0, new[] { Name.eLavaDropOn, Name.eLavaDropOff });
        entries(SlideModul("Slide.FromDown", ModulNames.ModulName.SlideFromDown, -6), 0, new[] { Name.eSlideFromDownOn, Name.eSlideFromDownOff });
        entries(SlideModul("Slide.FromUp", ModulNames.ModulName.SlideFromUp, 6), 0, new[] { Name.eSlideFromUpOn, Name.eSlideFromUpOff });
        entries(BoxModul<SlideBox>("SlideBox", ModulNames.ModulName.SlideBox), 0,
            new[] { Name.hBoxSlideUp, Name.hBoxSlideMiddleToUp, Name.hBoxSlideMiddleToDown, Name.hBoxSlideDown });
        // The slit prefab is registered three times. Its four main names take states 0 to 3.
        // WeakerSlitSlideUp reuses state 0 and WeakerSlitSlideDown reuses state 3, so the weaker
        // names share the same prefab and the same states as xSlitSlideUp and xSlitSlideDown.
        SlitSlide slit = BoxModul<SlitSlide>("SlitSlide", ModulNames.ModulName.SlitSlide);
        entries(slit, 0, new[] { Name.xSlitSlideUp, Name.xSlitSlideMiddleToUp, Name.xSlitSlideMiddleToDown, Name.xSlitSlideDown });
        entries(slit, 0, new[] { Name.WeakerSlitSlideUp });
        entries(slit, 3, new[] { Name.WeakerSlitSlideDown });
        entries(SwitchModul<SwitchObstacle>("SwitchObstacle", ModulNames.ModulName.SwitchDownButton), 0,
            new[] { Name.lSwitchBallDownSparkUp, Name.lSwitchBallDownSparkDown });
        entries(BallModul(), 0, new[] { Name.lSwitchBallUpSparkUp, Name.lSwitchBallUpSparkDown });
        entries(SwitchModul<SwitchTwoSpark>("SwitchTwoSpark", ModulNames.ModulName.SwitchTwoSpark), 0,
            new[] { Name.mSwitchTwoSparkCenter, Name.mSwitchTwoSparkSides });
        TwoBoxRotate cubes = RotateModul<TwoBoxRotate>("TwoBoxRotate", ModulNames.ModulName.RotateCubes);
        // The second killer sits opposite the first, at -Lane on the same rotator, so the two turn
        // together.
        cubes.killer2 = Killer(cubes.rotateObject.transform, 0, -Lane, 1, 1).collider;
        // This extra spawn point at x 4.4 is added after Modul's own one at x 5.
        Add<FoodSpawnLocation>("FoodSpawnLocation", cubes.transform, 4.4f);
        entries(cubes, 0, new[] { Name.mRotatingCubesUp, Name.mRotatingCubesRight });
        entries(RotateModul<OneBoxRotate>("OneBoxRotate", ModulNames.ModulName.RotateOneCube), 0,
            new[] { Name.mRotatingColumnUp, Name.mRotatingColumnRight, Name.mRotatingColumnDown, Name.mRotatingColumnLeft });
        entries(LaserModul(), 0, new[] { Name.hVerticalLasersLeft, Name.hVerticalLasersRight });
        entries(EnemyRobotModul(), 0, new[] { Name.uRobotUp, Name.uRobotMiddleToUp, Name.uRobotMiddleToDown, Name.uRobotDown });
        entries(TutorialPointModul(), 0, new[] { Name.TutorialStopPoint, Name.TutorialSection });
        // The list keeps the order of registration. Every name that the patterns, the tutorial
        // sections and the robot patterns use appears in it.
        repository.prefabs = prefabs.ToArray();

        // The windows are 0 to 20 for the first two patterns, 20 to 1000 for the next two, and 40
        // to 1000 for the last, so from 40 onward three patterns share the window. Each pattern
        // lists six or seven names.
        repository.patterns = new[]
        {
            Pattern(0, 20, Name.eLavaDropOff, Name.oEmpty, Name.eSlideFromDownOff, Name.oEmpty, Name.mSwitchTwoSparkSides, Name.oEmpty),
            Pattern(0, 20, Name.hVerticalLasersLeft, Name.oEmpty, Name.lSwitchBallDownSparkDown, Name.oEmpty, Name.eSlideFromUpOff, Name.oEmpty),
            Pattern(20, 1000, Name.hBoxSlideUp, Name.oEmpty, Name.xSlitSlideDown, Name.oEmpty, Name.mRotatingCubesUp, Name.oEmpty),
            Pattern(20, 1000, Name.eLavaDropOn, Name.lSwitchBallDownSparkUp, Name.oEmpty, Name.mRotatingColumnUp, Name.oEmpty, Name.lSwitchBallUpSparkUp, Name.oEmpty),
            Pattern(40, 1000, Name.hVerticalLasersRight, Name.eSlideFromDownOn, Name.oEmpty, Name.mRotatingColumnRight, Name.oEmpty, Name.WeakerSlitSlideUp),
        };
        return repository;
    }

    static ObstaclePattern Pattern(float start, float end, params Name[] obstacles)
    {
        // The params array is stored as given, in order.
        return new ObstaclePattern { startTime = start, endTime = end, obstacles = obstacles };
    }

    static Dragon Robot(int type, Shield shield)
    {
        // Robots are named Robot0 to Robot2 after their index, and all three share the one shield
        // prefab passed in.
        Dragon dragon = Prefab<Dragon>("Robot" + type);
        dragon.shieldPrefab = shield;
        dragon.drangonMoverInstance = dragon.gameObject.AddComponent<DragonMover>();
        dragon.audioPlayerController = Sounds(dragon.transform, soundSource, "shield", "break", "pickup", "reborn");
        dragon.randomRobiAnimationWihtMenuTriggerNames = new[] { "robi_wave", "robi_look" };

        GameObject model = Node("Model", dragon.transform);
        // The animator and its event receiver sit on the Model child. The receiver's dragon field
        // points back to the robot.
        dragon.animator = model.AddComponent<Animator>();
        dragon.dragonAnimationEventReceiver = model.AddComponent<DragonAnimationEventReceiver>();
        dragon.dragonAnimationEventReceiver.dragon = dragon;
        // The clip events that the robot's animation clips carry.
        dragon.animator.AddEvent("physical", 0.3f, "BeginFalling");
        dragon.animator.AddEvent("electric", 0.3f, "BeginFalling");
        dragon.animator.AddEvent("enemy_robot_killer", 0.3f, "BeginFalling");
        dragon.animator.AddEvent("robi_down_end_trigger", 1f, "DownEndAnimation");
        dragon.animator.AddEvent("robi_continue", 1f, "ContinueGameBegin");
        dragon.animator.AddEvent("robi_hide_bool", 0.5f, "HideRobot");

        GameObject detector = Node("HitDetector", dragon.transform);
        // The detector's box is a 0.8 square trigger. The kinematic Rigidbody is needed because
        // the engine reports trigger contacts only when one of the two colliders has a Rigidbody,
        // and the killers have none; being kinematic, it is never moved by physics.
        dragon.dragonCollider = Box(detector, 0.8f, 0.8f, true);
        detector.AddComponent<Rigidbody>().isKinematic = true;
        detector.AddComponent<DragonHitDetector>();

        Node("Swinger", dragon.transform).AddComponent<DragonSwinger>();
        dragon.powerUp2Trail = Node("Trail", dragon.transform);
        return dragon;
    }

    /// <summary>The moving level (borders, robot spawner, lanes, camera) under the Mover; the modules, menu and friend markers stay in the world.</summary>
    static void Level(Transform game)
    {
        Mover mover = Add<Mover>("Mover", game);
        // The level borders are at x -15 and 30, and the background borders lie wider, at -20 and
        // 40. All four are children of the mover, so they travel with it.
        mover.leftBorder = Node("LeftBorder", mover.transform, -15).transform;
        mover.rightBorder = Node("RightBorder", mover.transform, 30).transform;
        mover.backgroundLeftBorder = Node("BackgroundLeftBorder", mover.transform, -20).transform;
        mover.backgroundRightBorder = Node("BackgroundRightBorder", mover.transform, 40).transform;
        // The floor is centred at y -Lane - 2 = -4.5 and is 1 tall, so its top edge lies at -4,
        // level with the bottom of the obstacle boundaries. At 400 wide it stretches far beyond
        // the borders.
        GameObject floor = Node("Floor", mover.transform, 0, -Lane - 2);
        Box(floor, 400, 1);
        floor.AddComponent<FloorCollider>();

        Positions positions = Add<Positions>("Positions", mover.transform);
        // These points sit under the mover at +2.5, 0 and -2.5, so the lanes move with the level.
        positions.upPoint = Node("Up", positions.transform, 0, Lane).transform;
        positions.centerPoint = Node("Center", positions.transform).transform;
        positions.downPoint = Node("Down", positions.transform, 0, -Lane).transform;

        DragonSpawner spawner = Add<DragonSpawner>("DragonSpawner", mover.transform);
        // The spawner's in and out points are 8 above and 8 below the lane centre.
        spawner.inPosition = Node("InPosition", spawner.transform, 0, 8);
        spawner.outPosition = Node("OutPosition", spawner.transform, 0, -8);
        // This single shield asset is shared by all three robots.
        Shield shield = Prefab<Shield>("Shield");
        shield.animator = Node("Model", shield.transform).AddComponent<Animator>();
        shield.particlesToStart = new[] { Node("Sparks", shield.transform).AddComponent<ParticleSystem>() };
        // The guide to the next energy cell starts where the robot runs.
        GameObject guide = Node("ClosestEnergyIndicator", spawner.transform);
        guide.AddComponent<LineRenderer>();
        guide.AddComponent<ClosestEnergyIndicator>();
        ClosestEnergyArrows arrows = Add<ClosestEnergyArrows>("Arrows", guide.transform);
        arrows.arrows = new Renderer[] { Node("Arrow", arrows.transform).AddComponent<MeshRenderer>() };
        spawner.dragonPrefabs = new DragonSpawner.BuyableDragonType[3];
        for (int i = 0; i < spawner.dragonPrefabs.Length; i++)
        {
            // For i = 0 this gives the sprites "robot0" and "robot0_locked", with the prefab
            // Robot0.
            spawner.dragonPrefabs[i] = new DragonSpawner.BuyableDragonType { spriteName = "robot" + i, spriteNameLocked = "robot" + i + "_locked", prefab = Robot(i, shield) };
        }

        // The camera's slot is a child of the mover at x 10, z -15, so the camera follows the
        // level.
        GameObject slot = Node("CameraSlot", mover.transform, 10, 0, -15);
        GameObject cameraObject = Node("MainCamera", slot.transform);
        // The tag lets the engine's main-camera lookup find this camera.
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        GameCamera gameCamera = cameraObject.AddComponent<GameCamera>();
        gameCamera.gameCameraAudioListener = cameraObject.AddComponent<AudioListener>();
        // Eases from 0 to 1 over a span of 0 to 2.
        gameCamera.transitionCurve = AnimationCurve.EaseInOut(0, 0, 2, 1);
        gameCamera.soundPlayer = Sounds(cameraObject.transform, soundSource, "start", "ambient");
        AudioClipPlayer music = Sounds(cameraObject.transform, musicSource, "ingame_music").audioPlayers[0];
        // The camera gets two Audio children. Its sound controller's list is replaced so that it
        // holds its own player first and the music player second, while the second controller
        // still holds the music player too.
        gameCamera.soundPlayer.audioPlayers = new[] { gameCamera.soundPlayer.audioPlayers[0], music };

        // The menu corner: the aspect controller moves it to its slot's MenuSlot.
        GameObject menu = Node("Menu", game);
        // The menu corner sits under the game controller, outside the mover, so it stays where it
        // is while the level moves.
        Node("MenuCameraSlot", menu.transform, 0, 1, -8).AddComponent<MenuCameraSlot>();
        Node("MenuDragonPosition", menu.transform).AddComponent<MenuDragonPosition>();
        CameraAspectController aspects = cameraObject.AddComponent<CameraAspectController>();
        aspects.menu = menu;
        // Both slots are children of the camera. The narrower 4:3 slot places its MenuSlot at 18,
        // further than the 15 used for 16:9.
        aspects.cameras = new[] { Aspect(cameraObject.transform, "16:9", 16, 9, 15), Aspect(cameraObject.transform, "4:3", 4, 3, 18) };

        ModulController modules = Add<ModulController>("ModulController", game);
        // Both spawners are given the mover directly.
        Add<ObstacleSpawner>("ObstacleSpawner", modules.transform).mover = mover;
        Add<BackgroundSpawner>("BackgroundSpawner", modules.transform).mover = mover;

        FoodManager foods = Add<FoodManager>("FoodManager", game);
        // The energy cell is an asset. Its Model child raises FoodEatenAnimationFinished at 0.3 of
        // the food_eaten clip.
        Food food = Prefab<Food>("EnergyCell");
        food.gameObject.AddComponent<AutoMovingEnergy>();
        GameObject foodModel = Node("Model", food.transform);
        foodModel.AddComponent<Animator>().AddEvent("food_eaten", 0.3f, "FoodEatenAnimationFinished");
        foodModel.AddComponent<FoodAnimationEventReceiver>();
        foodModel.AddComponent<MeshRenderer>();
        foods.foodPrefab = food;

        // The line holder is an asset with its start and end lines on separate children.
        LineHolderObject line = Prefab<LineHolderObject>("LineHolder");
        line.startLine = Node("StartLine", line.transform).AddComponent<LineRenderer>();
        line.endLine = Node("EndLine", line.transform).AddComponent<LineRenderer>();
        Add<PathIndicatorAlways>("PathIndicatorAlways", game).lineHolderPrefab = line;

        FriendScoreObjectSpawner friends = Add<FriendScoreObjectSpawner>("FriendScoreObjectSpawner", game);
        // The monitor is an asset made for the friend spawner, holding a score label and a
        // picture.
        HighScoreMonitor monitor = Prefab<HighScoreMonitor>("HighScoreMonitor");
        monitor.scoreLabel = Label("Score", monitor.transform);
        monitor.pictureTexture = Add<UITexture>("Picture", monitor.transform);
        friends.highScoreMonitorPrefab = monitor;
    }

    /// <summary>An aspect slot whose MenuSlot sits the given distance in front of the camera; narrower screens need more.</summary>
    static CameraAspectController.CameraAspect Aspect(Transform camera, string name, float width, float height, float menuDistance)
    {
        AspectSlot slot = Add<AspectSlot>("AspectSlot." + name, camera);
        // MenuSlot sits at x -10 and at the given distance along the camera's z.
        Node("MenuSlot", slot.transform, -10, 0, menuDistance).AddComponent<MenuSlot>();
        // The slot and the width and height are stored as given, for example 16 and 9 for the 16:9
        // slot.
        return new CameraAspectController.CameraAspect { slot = slot, aspectWith = width, aspectHeight = height };
    }

    // ------------------------------------------------------------------ user interface

    static UIRoot UserInterface()
    {
        UIRoot root = Prefab<UIRoot>("UIRoot");
        GameUIController ui = root.gameObject.AddComponent<GameUIController>();
        // Each panel is its own asset, reached only through this list and not placed under the
        // root. Their order is menu, game, tutorial, block, no connection, loading.
        ui.gamePanels = new[] { MenuPanel(), GamePanel(), TutorialPanel(), BlockPanel(), NoConnectionPanel(), LoadingPanel() };
        MonitorMenuSpawner monitors = root.gameObject.AddComponent<MonitorMenuSpawner>();
        monitors.retryMonitorPrefab = RetryMonitor();
        monitors.pauseMonitorPrefab = PauseMonitorPrefab();
        return root;
    }

    static UIPanel Panel(string name)
    {
        // A panel keeps its default depth unless its builder sets one; only the block,
        // no-connection and loading panels do.
        return Prefab<UIPanel>(name);
    }

    static WarningAnimationWithLabel Warning(Transform parent, UILabel label)
    {
        WarningAnimationWithLabel warning = Add<WarningAnimationWithLabel>("Warning", parent);
        // The label is registered with red as its warning colour.
        warning.warningLabelList.Add(new WarningAnimationWithLabel.WarningLabel { label = label, warningColor = Color.red });
        return warning;
    }

    static UIPanel MenuPanel()
    {
        UIPanel panel = Panel("MenuPanel");
        MainMenuController main = panel.gameObject.AddComponent<MainMenuController>();
        main.menuWidget = Add<UIWidget>("MenuWidget", panel.transform);
        Transform widget = main.menuWidget.transform;

        MenuController menu = Add<MenuController>("MenuController", widget);
        Transform m = menu.transform;
        menu.energyLabel = Label("EnergyLabel", m);
        menu.bestScoreLabel = Label("BestScoreLabel", m);
        // The start button's text label is a sibling in the menu controller, not a child of the
        // button.
        Button<StartGameButton>(m).textPlaceholder = Label("Text", m, "Tap to start");

        // The two buttons share a class and are told apart by name: SwapRobotButton.Up at y 2 with
        // true, and SwapRobotButton.Down at y -2 with false.
        Button<SwapRobotButton>(m, "Up", 0, 2).plussDragonType = true;
        Button<SwapRobotButton>(m, "Down", 0, -2).plussDragonType = false;
        main.upArrowSprite = Add<UISprite>("NextRobot", m);
        main.downArrowSprite = Add<UISprite>("PreviousRobot", m);
        RobotScrollScript scroll = Add<RobotScrollScript>("RobotScrollScript", m);
        scroll.scroll = scroll.gameObject.AddComponent<UIScrollView>();

        // The buy button stands over the start button, in front of it.
        BuyNewRobotButton buy = Button<BuyNewRobotButton>(m);
        // The buy button stands at the same origin as StartGameButton, so this depth of 1 is what
        // puts it in front.
        buy.gameObject.AddComponent<UIWidget>().depth = 1;
        menu.buyRobotButton = buy.gameObject;
        menu.robotCostLabel = Label("RobotCostLabel", buy.transform);
        buy.audioPlayerController = Sounds(buy.transform, soundSource, "error", "buy");
        // The warning acts on the cost label, which is a child of the buy button.
        buy.warningAnimation = Warning(buy.transform, menu.robotCostLabel);

        Button<OptionsButton>(m, null, -3, -3);
        // The options menu sits one unit above its button, at (-3, -2). Its two check boxes are
        // placed at y 0 and y 1 within it.
        menu.optionsMenu = Node("OptionsMenu", m, -3, -2);
        CheckBox(menu.optionsMenu.transform, "Music", GameSettings.SettingsBool.IsMusic);
        CheckBox(menu.optionsMenu.transform, "Sound", GameSettings.SettingsBool.IsMusicAndSoundEnabled, 1);

        // Two GooglePlayButton objects sit side by side. They differ only in their suffix and
        // their type.
        Button<GooglePlayButton>(m, "Leaderboards", 3, -3).type = GooglePlayButton.Type.Leaderboards;
        Button<GooglePlayButton>(m, "Achievements", 4, -3).type = GooglePlayButton.Type.Achievements;
        FacebookShareButton share = Button<FacebookShareButton>(m, "Menu", 5, -3);
        share.isMainMenuShare = true;
        // The main-menu share button is the only element handed to the auto-disable controller.
        Add<FacebookAutoDisableControllert>("FacebookAutoDisable", m).elements = new[] { share.gameObject };
        Button<MoreGamesButton>(m, null, -5, -3);
        TutorialDebugButton tutorial = Button<TutorialDebugButton>(m, null, -5, 3);
        // The debug button's label is its own child, at the top-left corner (-5, 3).
        tutorial.text = Label("Text", tutorial.transform);
        return panel;
    }

    static void CheckBox(Transform parent, string suffix, GameSettings.SettingsBool type, float y = 0)
    {
        // Named MusicAndSoundCheckBox.Music or MusicAndSoundCheckBox.Sound from its suffix.
        MusicAndSoundCheckBox box = Button<MusicAndSoundCheckBox>(parent, suffix, 0, y);
        box.type = type;
        Transform t = box.transform;
        // There are six sprites, covering the icon and the off and on marks, each in a default and
        // a click form.
        box.iconTextureDefault = Add<UISprite>("Icon", t);
        box.iconTextureClick = Add<UISprite>("IconClick", t);
        box.chechOff = Add<UISprite>("Off", t);
        box.chechOffClick = Add<UISprite>("OffClick", t);
        box.chechOn = Add<UISprite>("On", t);
        box.chechOnClick = Add<UISprite>("OnClick", t);
    }

    static UIPanel GamePanel()
    {
        UIPanel panel = Panel("GamePanel");
        GamePanelController hud = panel.gameObject.AddComponent<GamePanelController>();
        hud.widget = Add<UIWidget>("GameWidget", panel.transform);
        // The energy bar widget holds the slider, the shield icon and the glow, while the energy
        // and fps labels sit directly on the game widget.
        hud.EnergyBarWidget = Add<UIWidget>("EnergyBar", hud.widget.transform);
        hud.energySlider = Add<UISlider>("EnergySlider", hud.EnergyBarWidget.transform);
        hud.energyLabel = Label("EnergyLabel", hud.widget.transform, "0");
        hud.fpsLabel = Label("FpsLabel", hud.widget.transform);
        hud.shieldFullIcon = Add<UISprite>("ShieldFullIcon", hud.EnergyBarWidget.transform);
        hud.energyGlowTween = Add<UITweener>("Glow", hud.EnergyBarWidget.transform);

        // The debug buttons a debug build has on its play screen, a column at the left edge in front of the touch area.
        UIWidget debugPanel = Add<UIWidget>("DebugPanel", hud.widget.transform, -5);
        // Depth 1 puts the debug column in front of the touch area.
        debugPanel.depth = 1;
        Transform debug = debugPanel.transform;
        Button<RestoreOldSpeedButton>(debug, null, 0, 2);
        // RobotCollaiderConfigButton.On sits at y 1 and RobotCollaiderConfigButton.Off at y 0, and
        // the two differ only in isOn.
        Button<RobotCollaiderConfigButton>(debug, "On", 0, 1).isOn = true;
        Button<RobotCollaiderConfigButton>(debug, "Off").isOn = false;
        Button<SpeedIncreaseButton>(debug, null, 0, -1).gameObject.AddComponent<UIToggle>();

        PauseGameMenuController pause = Add<PauseGameMenuController>("PauseMenu", panel.transform);
        pause.pauseButton = Add<UIWidget>("PauseButton", pause.transform, 5, 3);
        // Depth 1 keeps the pause button in front of the touch area, at the corner (5, 3).
        pause.pauseButton.depth = 1;
        Button<PauseAndPlayButton>(pause.pauseButton.transform);

        // The full-screen touch area, behind the buttons.
        GameObject touch = Node("TouchController", panel.transform);
        // The same 100 square box is handed to TouchPanelController as its collaider, and
        // TouchController shares the object.
        touch.AddComponent<TouchPanelController>().collaider = Box(touch, 100, 100);
        touch.AddComponent<TouchController>();
        return panel;
    }

    static UIPanel TutorialPanel()
    {
        UIPanel panel = Panel("TutorialPanel");
        TutorialPanelController tutorial = panel.gameObject.AddComponent<TutorialPanelController>();
        tutorial.tutorialWidget = Add<UIWidget>("TutorialWidget", panel.transform);
        tutorial.tutorialLabel = Label("TutorialLabel", tutorial.tutorialWidget.transform);
        tutorial.hand = Add<UIWidget>("Hand", tutorial.tutorialWidget.transform);
        return panel;
    }

    static UIPanel BlockPanel()
    {
        // Full screen, in front of everything but the loading screen.
        UIPanel panel = Panel("BlockPanel");
        // Depth 10 is above the no-connection popup at 5 and below the loading panel at 20.
        panel.depth = 10;
        BlockPanelController block = panel.gameObject.AddComponent<BlockPanelController>();
        block.panel = Node("Blocker", panel.transform);
        block.panel.AddComponent<UIWidget>();
        // The 100 square collider on the blocker is what covers the screen.
        Box(block.panel, 100, 100);
        return panel;
    }

    static UIPanel NoConnectionPanel()
    {
        // A popup in front of the menu and the play screen.
        UIPanel panel = Panel("NoConnectionPanel");
        // Depth 5 puts it above the panels left at default depth and below the block and loading
        // panels.
        panel.depth = 5;
        NoConnectionInternetPanelController popup = panel.gameObject.AddComponent<NoConnectionInternetPanelController>();
        popup.widget = Add<UIWidget>("Popup", panel.transform);
        Label("Message", popup.widget.transform, "No internet connection");
        Button<NoConnectionInternetOkButton>(popup.widget.transform);
        return panel;
    }

    static UIPanel LoadingPanel()
    {
        // Full screen, in front of everything.
        UIPanel panel = Panel("LoadingPanel");
        panel.depth = 20;
        // The collider sits on the panel object itself and covers the screen, like the blocker.
        Box(panel.gameObject, 100, 100);
        panel.gameObject.AddComponent<LoadingScreen>();
        GameObject bar = Node("LoadingWidget", panel.transform);
        bar.AddComponent<UIProgressBar>();
        bar.AddComponent<UISprite>();
        bar.AddComponent<LoadingWidget>().fullCircleTime = 1;
        // The Circle widget is a sibling of LoadingCircle under the panel, not a child of it.
        Add<LoadingCircle>("LoadingCircle", panel.transform).circle = Add<UIWidget>("Circle", panel.transform);
        return panel;
    }

    static UpSpinsAnimation Number(string name, Transform parent)
    {
        UpSpinsAnimation number = Add<UpSpinsAnimation>(name, parent);
        // The label shares the animation's own object, and the format shows the bare number.
        number.numberLabel = number.gameObject.AddComponent<UILabel>();
        number.format = "{0}";
        return number;
    }

    static GameObject RetryMonitor()
    {
        GameObject root = Engine.MakeAsset(new GameObject("RetryMonitor"));
        ContinueGamePanelController retry = root.AddComponent<ContinueGamePanelController>();
        // A blank 64 by 64 texture.
        retry.emptyProfilePicture = new Texture2D(64, 64);
        // Every widget and button of the monitor hangs under Mesh.
        retry.monitorMesh = Node("Mesh", root.transform);
        Transform mesh = retry.monitorMesh.transform;
        retry.timeLabel = Label("TimeLabel", mesh);
        retry.timeSlider = Add<UISlider>("TimeSlider", mesh);
        retry.saveLabel = Label("SaveLabel", mesh);
        // Its starting text carries a {0} placeholder.
        retry.costLabel = Label("CostLabel", mesh, "Revive for {0} energy");
        retry.friendScoreWidget = Add<UIWidget>("FriendScore", mesh);
        retry.friendScoreLabel = Label("FriendScoreLabel", retry.friendScoreWidget.transform);
        retry.friendNameLabel = Label("FriendNameLabel", retry.friendScoreWidget.transform);
        retry.friendProfileTexture = Add<UITexture>("FriendPicture", retry.friendScoreWidget.transform);
        retry.loadingWidget = Add<UIWidget>("FriendLoading", mesh);

        ContinueGameButton continueButton = Button<ContinueGameButton>(mesh);
        continueButton.audioPlayerController = Sounds(continueButton.transform, soundSource, "error");
        // The warning acts on the cost label, which is a sibling under the mesh.
        continueButton.warningAnimation = Warning(continueButton.transform, retry.costLabel);
        Button<MainMenuButton>(mesh);
        RewardVideoButton video = Button<RewardVideoButton>(mesh);
        video.label = Label("Text", video.transform);
        // The video button starts with two texts.
        video.texts = new[] { "Watch a video", "Free revive" };
        retry.videoAdButtonToHide = video.gameObject;
        // With no suffix this is plain FacebookShareButton; the main menu's button, named
        // FacebookShareButton.Menu, lives in a different asset.
        Button<FacebookShareButton>(mesh);

        RetryMonitorUpSpinsAnimationsController numbers = root.AddComponent<RetryMonitorUpSpinsAnimationsController>();
        // The three animated numbers sit under the mesh; the controller lives on the root.
        numbers.currentNumberAnimation = Number("RunScore", mesh);
        numbers.bestNumberAnimation = Number("BestScore", mesh);
        numbers.totalNumberAnimation = Number("BankedEnergy", mesh);
        return root;
    }

    static GameObject PauseMonitorPrefab()
    {
        GameObject root = Engine.MakeAsset(new GameObject("PauseMonitor"));
        PauseMonitor pause = root.AddComponent<PauseMonitor>();
        pause.animator = root.AddComponent<Animator>();
        pause.monitorMesh = Node("Mesh", root.transform);
        // Links the mesh, with false, to the pause_menu_reverse clip at 0.3.
        pause.animator.AddActivation("pause_menu_reverse", 0.3f, pause.monitorMesh, false);
        // Both buttons sit under the mesh, so they belong to the object tied to that clip.
        Button<ContinueInPauseMenu>(pause.monitorMesh.transform);
        Button<MainMenuButtonInPauseMenu>(pause.monitorMesh.transform);
        return root;
    }
}
