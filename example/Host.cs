// The host's part: loads the scene, runs frames and turns typed commands into what a player does on the
// device (taps, waits, the back key, dialog answers, swipes, going to the background), then reports a status line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
    /// <summary>Drops any earlier scene, loads a new one and runs its first frame; prefsFile null keeps saved settings in memory.</summary>
    public static void Load(string prefsFile = null, int seed = 0)
    {
        Reset(prefsFile, seed);
        Build();
    }

    /// <summary>Drops any earlier scene and opens the store of saved settings.</summary>
    public static void Reset(string prefsFile = null, int seed = 0)
    {
        Engine.Reset(seed);
        PlayerPrefs.FilePath = prefsFile;
        Screen.SetResolution(1280, 720, true);
    }

    /// <summary>Loads the scene and runs its first frame.</summary>
    public static void Build()
    {
        SceneBuilder.Build();
        Engine.Step();
    }

    /// <summary>Runs one command; returns the status line, or what was wrong with the command.</summary>
    public static string Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (command)
        {
            case "tap":
                if (!UICamera.Press(Find(argument == "" ? "TouchController" : argument)))
                {
                    return "nothing to tap: " + (argument == "" ? "the play area is off" : argument);
                }
                Engine.Step();
                break;
            case "wait":
                float seconds;
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    return "wait SECONDS";
                }
                Engine.Run(seconds);
                break;
            case "key":
                if (argument != "escape")
                {
                    return "key escape";
                }
                Engine.PressKey(KeyCode.Escape);
                Engine.Step();
                break;
            case "alert":
                if (!EtceteraAndroid.AnswerAlert(argument))
                {
                    return "no dialog is open";
                }
                Engine.Step();
                break;
            case "swipe":
                UIScrollView scroll = Engine.SceneObjects.Select(go => go.GetComponent<UIScrollView>()).FirstOrDefault(s => s != null);
                if ((argument != "up" && argument != "down") || scroll == null)
                {
                    return scroll == null ? "nothing to swipe" : "swipe up|down";
                }
                scroll.Drag(new Vector3(0, argument == "up" ? 1 : -1, 0));
                Engine.Step();
                break;
            case "focus":
                if (argument != "off" && argument != "on")
                {
                    return "focus off|on";
                }
                Engine.SetFocus(argument == "on");
                Engine.Step();
                break;
            default:
                return "commands: tap NAME, tap, wait SECONDS, key escape, alert TEXT, swipe up|down, focus off|on, quit";
        }
        return Status();
    }

    static GameObject Find(string name)
    {
        return Engine.SceneObjects.FirstOrDefault(go => go.name == name && UICamera.CanPress(go));
    }

    /// <summary>The names of the objects a tap reaches now.</summary>
    public static string[] Tappable()
    {
        return Engine.SceneObjects.Where(UICamera.CanPress).Select(go => go.name).Distinct().ToArray();
    }

    public static string Status()
    {
        GameController game = GameController.Instance;
        GameVariables run = GameVariables.Instance;
        ConfigValues config = ConfigValues.Instance;
        if (game == null || run == null || config == null)
        {
            return "no game in the scene";
        }
        return string.Format(CultureInfo.InvariantCulture,
            "state={0} time={1:F2} elapsed={2:F2} speed={3:F2} energy={4}/{5} run={6} bank={7} best={8} | tap: {9} | shows: {10}",
            game.State, Time.time, run.eplasedTime, run.CurrentSpeed, run.currentEnergy, config.maximumEnergy,
            run.totalEnergyEaten, game.GetAccumulatedEnergy(), game.GetLocalHighScore(), string.Join(" ", Tappable()), string.Join(", ", Shown()));
    }

    /// <summary>What the screen's labels say now: each active label of the user interface with some text.</summary>
    static string[] Shown()
    {
        return Engine.SceneObjects.Where(go => go.GetComponentInParent<UIRoot>() != null)
            .Select(go => go.GetComponent<UILabel>()).Where(label => label != null && label.text != "")
            .Select(label => label.name + "=" + label.text.Replace("\n", " ")).ToArray();
    }
}
