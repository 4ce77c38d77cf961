// Test helpers: a fresh scene through the example's builder, typed commands, and the printed output.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>
    /// A fresh scene, offline, with an empty store in which the tutorial is done and the settings are saved before the
    /// scene loads.
    /// </summary>
    public static void Load(params System.Action[] settings)
    {
        Reload(null);
        GameSettings.Save(GameSettings.SettingsBool.TutorialCompleted, true);
        foreach (System.Action setting in settings)
        {
            setting();
        }
        Host.Build();
    }

    /// <summary>A new scene, offline, over the store kept in the file (a fresh store when null), run to the main menu.</summary>
    public static void Restart(string prefsFile)
    {
        Reload(prefsFile);
        Host.Build();
        Do("wait 3");
    }

    static void Reload(string prefsFile)
    {
        Engine.Out = null;
        Online.Off();
        Host.Reset(prefsFile);
    }

    /// <summary>A small scene of a test's own instead of the game's: the objects the action makes, then woken.</summary>
    public static void Scene(System.Action build)
    {
        Reload(null);
        Engine.BeginScene();
        build();
        Engine.EndScene();
    }

    /// <summary>For a small scene: the main camera, 10 in front of the origin, looking at it.</summary>
    public static void MainCamera()
    {
        GameObject main = new GameObject("Main");
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
        main.transform.position = new Vector3(0, 0, -10);
    }

    /// <summary>Load, then run to the main menu.</summary>
    public static void Boot(params System.Action[] settings)
    {
        Load(settings);
        Do("wait 3");
    }

    /// <summary>Boots and taps the start button: a run is on.</summary>
    public static void Start()
    {
        Boot();
        Do("tap StartGameButton");
    }

    /// <summary>The robot hits a killer without a shield; returns when the run has ended.</summary>
    public static void Die()
    {
        Dragon.Instance.KillerTouched(ObstacleRepository.Instance.prefabs.First(p => p.prefab is LavaDrop).prefab.GetComponentInChildren<Killer>());
        Until(() => Game.State == GameController.GameState.End);
    }

    /// <summary>Runs frames until the condition holds; fails after the given seconds of game time.</summary>
    public static void Until(System.Func<bool> condition, float seconds = 30)
    {
        for (int frames = (int)(seconds / Engine.FrameStep); !condition(); frames--)
        {
            Assert.True(frames > 0, "condition not reached in " + seconds + " s");
            Engine.Step();
        }
    }

    /// <summary>Runs a command as the example does; it must be understood.</summary>
    public static string Do(string command)
    {
        string status = Host.Execute(command);
        Assert.StartsWith("state=", status);
        return status;
    }

    public static GameController Game { get { return GameController.Instance; } }
    public static GameVariables Run { get { return GameVariables.Instance; } }

    /// <summary>Every error or exception line printed since the scene was loaded.</summary>
    public static string[] Errors()
    {
        return Engine.Output.Where(l => l.StartsWith("[error]") || l.StartsWith("[exception]")).ToArray();
    }
}
