using UnityEngine;
using System.Collections.Generic;

public class SceneryManager : MonoBehaviour
{
    private static SceneryManager instance;
    public static SceneryManager Instance
	{
		get
		{
			if (instance==null)
			{
				instance = FindObjectOfType<SceneryManager>();
			}
			return instance;
		}
	}

    /// <summary>
    /// Returns a copy, so callers can enable or disable sceneries while iterating over it.
    /// </summary>
    public Scenery[] Sceneries
    {
        get
        {
            Scenery[] scenes = new Scenery[spawnedSceneries.Count];
            spawnedSceneries.CopyTo(scenes);
            return scenes;
        }
    }

    private HashSet<Scenery> spawnedSceneries = new HashSet<Scenery>();

    /// <summary>
    /// hozzaadjak a spawnolt scenenyt,
    /// onenable-ban van meghivva
    /// </summary>
    /// <param name="scenery"></param>
    public void AddScenery(Scenery scenery)
    {
        // A HashSet ignores duplicate adds.
        spawnedSceneries.Add(scenery);
    }

    /// <summary>
    /// ez itt hasonlo csak torlodik a listabol
    /// </summary>
    /// <param name="scenery"></param>
    public void RemoveScenery(Scenery scenery)
    {
        spawnedSceneries.Remove(scenery);
    }

}
