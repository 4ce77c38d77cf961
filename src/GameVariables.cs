using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The figures of the current run. ResetGameVariables starts a new run; EndGame closes it before
/// the figures are reported.
/// </summary>
public class GameVariables : MonoBehaviour
{
    private static GameVariables instance;
    public static GameVariables Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameVariables>();
            }
            return instance;
        }
    }

    public int totalEnergyEaten;
    public int numberOfObstaclesBeaten;
    public int numberOfRevivesUsed;
    public int enemiesDestroyed;
    public int currentEnergy;
    public int robotType;

    public float speedOverride;
    public float eplasedTime;
    public float highestSpeed;
    public float currentPathLength;

    public bool freshStart;
    public bool hasUsedVideoReward;

    /// <summary>
    /// Obstacles passed without harm, counted by (int)ModulNames.ModulName.
    /// </summary>
    public Dictionary<int, int> harmlessObstacles = new Dictionary<int, int>();

    public ModulNames.ModulName KillModul;

    private float currentSpeed;

    /// <summary>
    /// Set once per frame while playing. It also keeps the highest speed and adds this frame's
    /// distance (the same one the Mover moves) to the path length.
    /// </summary>
    public float CurrentSpeed
    {
        get { return currentSpeed; }
        set
        {
            currentSpeed = value;
            if (value > highestSpeed)
            {
                highestSpeed = value;
            }
            currentPathLength += value * Time.smoothDeltaTime;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ResetGameVariables()
    {
        totalEnergyEaten = 0;
        numberOfObstaclesBeaten = 0;
        numberOfRevivesUsed = 0;
        enemiesDestroyed = 0;
        harmlessObstacles.Clear();
        KillModul = ModulNames.ModulName.None;
        hasUsedVideoReward = false;
        speedOverride = 0;
        eplasedTime = 0;
        highestSpeed = 0;
        currentPathLength = 0;
        currentSpeed = 0;
        currentEnergy = ConfigValues.Instance.startingEnergy;
    }

    public void EndGame()
    {
        if (Dragon.Instance != null)
        {
            robotType = Dragon.Instance.DragonType;
        }
    }
}
