// Test helpers: a fresh scene through the example's builder, typed commands, and the printed output.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>A fresh scene with an empty store, booted to the main menu.</summary>
    public static void Boot()
    {
        Engine.Out = null;
        Host.Load();
        Do("wait 3");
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
