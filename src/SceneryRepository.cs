/*
 * Supplies scenery prefabs by type and module groups by elapsed time, and finds itself through a
 * scene lookup on first access.
 */
using System;
using UnityEngine;

public class SceneryRepository : MonoBehaviour {
  public SpawnableScenery debugSceneryOverride;
  
  public ModulGroup[] difficultyGroups;
	public SpawnableScenery[] sceneryPrefabs;

	static SceneryRepository instance;

	[System.Serializable]
	public class ModulGroup {
		public float timeAfterSpawn;
		public float timeUntilSpawn;
		public SpawnableModul[] modulPrefabs;
	}

  [System.Serializable]
  public class SpawnableScenery
  {
    public SceneryType type;
    public Scenery prefab;
  }

	public static SceneryRepository Instance {
		get {
			if ( instance == null ) {
				instance = FindObjectOfType<SceneryRepository>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Returns the first group whose window contains the time, inclusive. With groups 0–30 and
	/// 30–60, time 30 gives the first group, and time 90 falls back to the last group.
	/// </summary>
	public SpawnableModul[] GetObstaclesForTime (float time) {
		int diffIndex = 0;
		for (diffIndex = 0; diffIndex < difficultyGroups.Length; diffIndex++) {
			var currGroup = difficultyGroups [diffIndex];
			if (currGroup.timeAfterSpawn <= time && currGroup.timeUntilSpawn >= time) {
				break;
			}
		}
		if (diffIndex >= difficultyGroups.Length) {
			diffIndex = difficultyGroups.Length - 1;
		}
		return difficultyGroups[diffIndex].modulPrefabs;
	}

  public Scenery GetSceneryPrefabForType(SceneryType type)
  {
    // A debug override with a prefab set answers every type: it returns its prefab for the
    // matching type and null for all others.
    if (debugSceneryOverride.prefab != null)
    {
      if (debugSceneryOverride.type == type)
      {
        return debugSceneryOverride.prefab;
      }
      else
      {
        return null;
      }
    }

    var currentTypeScenery = new System.Collections.Generic.List<Scenery>();

    foreach (var prefab in sceneryPrefabs)
    {
      if (prefab.type == type)
      {
        currentTypeScenery.Add(prefab.prefab);
      }
    }

    // Picks uniformly among the prefabs of the type; at least one must exist, because an empty
    // list makes the indexing throw.
    var index = UnityEngine.Random.Range(0, currentTypeScenery.Count);
    
    return currentTypeScenery[index];
  }
}
