/*
 * Holds scene-wide tuning values reached through Instance, which searches the scene on first
 * access and caches what it finds.
 */
using UnityEngine;

public class ConfigValues : MonoBehaviour {

    private static ConfigValues instance;

    public static ConfigValues Instance { get {

            if(instance == null) {
                // If no ConfigValues exists in the scene this stays null, and the search repeats
                // on every access until one is found.
                instance = GameObject.FindObjectOfType<ConfigValues>();
            }

            return instance;
        }
    }

    public AnimationCurve speedByTime;

    public int startingEnergy;

    public int energyBundleAmount = 0;

    public float zoomInSlowPowerUpValue = 35;
    public float zoomOutSlowPowerUpValue = 45;
    public float zoomInSlowPowerUpTime = 2;
    public float zoomOutSlowPowerUpTime = .1f;

    public int maximumEnergy = 20;

    public int[] paidReviveEnergyCosts;
    public int[] freeReviveEnergyCosts;
    public int[] paidRobotCosts;
    public int[] freeRobotCosts;

    /// <summary>
    /// ReviveEnergyCosts and RobotCosts both return the free arrays; the paid arrays are reachable
    /// only through their public fields.
    /// </summary>
    public int[] ReviveEnergyCosts {
        get { return freeReviveEnergyCosts; }
    }

    public int[] RobotCosts {
        get { return freeRobotCosts; }
    }
}
