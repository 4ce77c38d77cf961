/*
 * Singleton holding the set of currently enabled ObstacleBoundary components. Instance falls back
 * to a scene search when no instance has registered yet, and Awake keeps the first one assigned.
 * Adding the same boundary twice has no effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleBoundaryManager : MonoBehaviour
{
    private static ObstacleBoundaryManager instance;

    public HashSet<ObstacleBoundary> spawnedObstacles = new HashSet<ObstacleBoundary>();

    public static ObstacleBoundaryManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ObstacleBoundaryManager>();
            }

            return instance;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void AddObstacleBoundary(ObstacleBoundary obstacle)
    {
        spawnedObstacles.Add(obstacle);
    }

    public void RemoveObstaceBoundary(ObstacleBoundary obstacle)
    {
        spawnedObstacles.Remove(obstacle);
    }

}
