/*
 * Tracks live obstacles by a running number assigned on spawn, so they can be looked up, sorted
 * and checked against the dragon's x position. KillObstacleNameRefresh records the module the
 * dragon is inside and counts obstacles behind it as harmless. RemoveObstace counts any obstacle
 * not yet counted and then drops it. Obstacles flagged isObstacleEmpty are never numbered or
 * counted.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleManager : MonoBehaviour
{

    private static ObstacleManager instance;
    /// <summary>
    /// Keyed by obstacleNumber; RemoveObstace uses the stored number to find the entry.
    /// </summary>
    private Dictionary<int,Obstacle> spawnedObstacles = new Dictionary<int, Obstacle>();
    /// <summary>
    /// Obstacles already counted in harmlessObstacles. Each one is removed from this set when it is
    /// removed, so a reused instance can be counted again in a later spawn.
    /// </summary>
    private HashSet<Obstacle> countedHarmless = new HashSet<Obstacle>();

    /// <summary>
    /// Next number to assign. After three non-empty obstacles are added, it holds 3 and the
    /// obstacles carry 0, 1 and 2.
    /// </summary>
    public int currentObstacle = 0;

    public static ObstacleManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ObstacleManager>();
            }

            return instance;
        }
    }

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
   
    public void Start()
    {
        GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
    }

    private void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState)
    {
        // Numbering restarts when a run starts from the main menu.
        if (oldState == GameController.GameState.MainMenu && newState == GameController.GameState.Playing)
        {
            currentObstacle = 0;
        }
    }

    public void AddObstacle(Obstacle obstacle)
    {
        if (!obstacle.isObstacleEmpty)
        {
            obstacle.obstacleNumber = currentObstacle;
            spawnedObstacles.Add(currentObstacle, obstacle);
            currentObstacle++;
        }
    }

    /// <summary>
    /// Counts per module name how many obstacles of that kind were passed without harm, each live
    /// obstacle once.
    /// </summary>
    private void AddHarmlessObstacle(Obstacle obstacle)
    {
        if (!obstacle.isObstacleEmpty && countedHarmless.Add(obstacle))
        {
            ModulNames.ModulName harmlessModulName = obstacle.modulName.modulName;
            if (!GameVariables.Instance.harmlessObstacles.ContainsKey((int) harmlessModulName))
            {
                GameVariables.Instance.harmlessObstacles.Add((int)harmlessModulName, 1);
            }
            else
            {
                GameVariables.Instance.harmlessObstacles[(int) harmlessModulName]++;
                
            }
        }
    }

    /// <summary>
    /// Walks all live obstacles on each call. When the dragon is strictly between an obstacle's
    /// start x and end x, KillModul is set to that obstacle's module; if several match, the last
    /// one enumerated wins.
    /// </summary>
    public void KillObstacleNameRefresh()
    {
        foreach (KeyValuePair<int, Obstacle> spawnedObstacle in spawnedObstacles)
        {
            if (spawnedObstacle.Value.GetStartPoint().transform.position.x < Dragon.Instance.transform.position.x)
            {
                if (spawnedObstacle.Value.GetEndPoint().transform.position.x > Dragon.Instance.transform.position.x)
                {
                    GameVariables.Instance.KillModul = spawnedObstacle.Value.modulName.modulName;
                }
            }

            // Runs on every call; an obstacle already counted is not counted again.
            if (spawnedObstacle.Value.GetEndPoint().transform.position.x < Dragon.Instance.transform.position.x)
            {
                AddHarmlessObstacle(spawnedObstacle.Value);
            }
        }
    }

    public void RemoveObstace(Obstacle obstacle)
    {

        if (!obstacle.isObstacleEmpty)
        {
            // Removal counts the obstacle as harmless, unless already counted, before forgetting it.
            AddHarmlessObstacle(obstacle);
            countedHarmless.Remove(obstacle);
            spawnedObstacles.Remove(obstacle.obstacleNumber);
        }

    }

    /// <summary>
    /// Uses Obstacle's own ordering through the default comparer of List.Sort.
    /// </summary>
    public List<Obstacle> SortSpawnedObstacles()
    {
        List<Obstacle> listForSort = new List<Obstacle>(spawnedObstacles.Values);
        listForSort.Sort();
        return listForSort;
    }

    /// <summary>
    /// Returns the first obstacle in sorted order whose NextObstacle() is true, or null when none
    /// is.
    /// </summary>
    public Obstacle FirstDangerObstacle()
    {
        List<Obstacle> sortedObstacles = SortSpawnedObstacles();
        foreach (Obstacle sortedObstacle in sortedObstacles)
        {
            if (sortedObstacle.NextObstacle())
            {
                return sortedObstacle;
            }
        }

        return null;
    }

    public Obstacle GetObstacle(int obstacleNumber)
    {
        if (spawnedObstacles.ContainsKey(obstacleNumber))
        {
            return spawnedObstacles[obstacleNumber];
        }
        else
        {
            return null;
        }
    }

}
