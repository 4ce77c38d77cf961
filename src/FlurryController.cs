/*
 * Sends end-of-run statistics to the analytics plugin held by PluginManager. Each statistic goes
 * as its own event with a single parameter, the stat as a string. UploadFlurryDatas reads the
 * run's values from GameVariables, so it must be called after a run ends and before those values
 * are reset. The harmless-obstacle counts follow as one event per obstacle key.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlurryController : MonoBehaviour
{
    private static FlurryController instance;
    /// <summary>
    /// Finds the scene instance lazily on first access and returns null if there is none; the
    /// setter lets another object replace it.
    /// </summary>
    public static FlurryController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (FlurryController)FindObjectOfType(typeof(FlurryController));
            }

            return instance;
        }
		set{instance = value; }
    }

    private void Awake()
    {
        // Keeps the first instance, so one already found by the getter is not overwritten.
        if (instance == null)
        {
            instance = this;
        }
    }

    public void UploadFlurryDatas()
    {
        UploadData(Plugins.GameEvents.DistanceReachedInOneRun, "distance", System.Convert.ToString(GameVariables.Instance.currentPathLength));
        UploadData(Plugins.GameEvents.EnergyCollectedInOneRun, "energy collected", System.Convert.ToString(GameVariables.Instance.totalEnergyEaten));
        UploadData(Plugins.GameEvents.RevivesUsedOnOneRun, "number of revives used", System.Convert.ToString(GameVariables.Instance.numberOfRevivesUsed));
        UploadData(Plugins.GameEvents.FastestSpeedReachedInONeRun, "highest speed", System.Convert.ToString(GameVariables.Instance.highestSpeed));
        UploadData(Plugins.GameEvents.TimeUntilDeathInOneRun, "eplased time", System.Convert.ToString(GameVariables.Instance.eplasedTime));
        UploadData(Plugins.GameEvents.RobotType, "robot type", System.Convert.ToString(GameVariables.Instance.robotType));
        UploadData(Plugins.GameEvents.ObstacleThatKilledTheRobot, "kill obstacle name", GameVariables.Instance.KillModul.ToString());
		
		UploadHarmlessObstaclesNameAndNumber();
    }

	private void UploadHarmlessObstaclesNameAndNumber()
	{
		Dictionary<string, string> param = new Dictionary<string, string>();

		foreach (KeyValuePair<int, int> obstacle in GameVariables.Instance.harmlessObstacles)
		{
			// A fresh dictionary for each event, so each obstacle's event carries only its own
			// count; e.g. key 4 with value 2 logs event "4" with number="2".
			param = new Dictionary<string, string> (); 
			param.Add("number", obstacle.Value.ToString());
			PluginManager.Instance.Analytics.LogEvent(obstacle.Key.ToString(), param, false);
		}
	}

    private void UploadData(Plugins.GameEvents gameEvent, string name, string value)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add(name, value);
        // The enum member's name becomes the event name, e.g. GameEvents.RobotType logs as
        // "RobotType".
        PluginManager.Instance.Analytics.LogEvent(gameEvent.ToString(), param, false);
    }

    private void UploadData(string gameEventName, string name, string value)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add(name, value);
        PluginManager.Instance.Analytics.LogEvent(gameEventName, param, false);
    }
}
