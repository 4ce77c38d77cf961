/*
 * Maps obstacle names to prefab entries and turns elapsed time into an obstacle sequence. Awake
 * builds the name lookup that GetEmptyModul, GetObstaclesForTime and PatternToPrefabArray depend
 * on, so none of them can be called before it.
 */
using UnityEngine;
using System.Collections.Generic;

/** Ebben a osztályban kétfajta battern létezik.
 * patterns: szimpla, időpontokhoz és valószínűséghez kötött patternek, csak ezek közül ál ki
 * overridePattern: ha itt szerepel valami, akkor azt lejátssza amíg a játék tart
 */
public class ObstacleRepository : MonoBehaviour {

	public ObstaclePrefabType[] prefabs;

	public ObstaclePattern.ObstaceNameType[] overridePattern;
	public ObstaclePattern[] patterns;

	/// <summary>
	/// Built from prefabs; Dictionary.Add throws if two entries share the same name.
	/// </summary>
	Dictionary<ObstaclePattern.ObstaceNameType, ObstaclePrefabType> nameToPrefab;

	[System.Serializable]
	public class ObstaclePrefabType {
		public ObstaclePattern.ObstaceNameType name;
		public Obstacle prefab;
		/// <summary>
		/// Passed to the spawned obstacle's SetState by the spawner.
		/// </summary>
		public int state;
	}

	public void Awake() {
		PrepareDictionary ();
	}

	public ObstaclePrefabType GetEmptyModul () {
		// Requires a prefab entry named oEmpty.
		return nameToPrefab [ObstaclePattern.ObstaceNameType.oEmpty];
	}

	public ObstaclePrefabType[] GetObstaclesForTime (float time) {
		// A non-empty override is returned on every call, whatever the time.
		if (overridePattern != null && overridePattern.Length > 0) {
			return PatternToPrefabArray (overridePattern);
		}
		var validPatterns = new List<ObstaclePattern> ();
		for (int i = 0; i < patterns.Length; i++) {
			var currPattern = patterns [i];
			if (currPattern.startTime <= time && currPattern.endTime >= time) {
				validPatterns.Add (currPattern);
			}
		}
		// If no pattern's window contains the time, the first pattern is used; otherwise one valid
		// pattern is picked with equal chance.
		if (validPatterns.Count == 0) {
			DebugIf.LogWarning ("Nincs az időnek megfelelő pattern: " + time);
			return PatternToPrefabArray (patterns [0].obstacles);
		}
		int index = Random.Range (0, validPatterns.Count);
		if (index >= patterns.Length) {
			DebugIf.LogError ("Nagyobb indexű pattern mint lehetséges: " + index);
			index = patterns.Length-1;
		}
		return PatternToPrefabArray (validPatterns[index].obstacles);
	}

	public ObstaclePrefabType[] PatternToPrefabArray ( ObstaclePattern.ObstaceNameType[] pattern) {
		var retArray = new ObstaclePrefabType[pattern.Length];
		for (int i = 0; i < pattern.Length; i++) {
			// A name with no prefab entry throws KeyNotFoundException.
			retArray [i] = nameToPrefab [pattern [i]];
		}
		return retArray;
	}

	void PrepareDictionary () {
		nameToPrefab = new Dictionary<ObstaclePattern.ObstaceNameType, ObstaclePrefabType> (prefabs.Length);

		foreach (var prefab in prefabs) {
			nameToPrefab.Add (prefab.name, prefab);
		}
	}

	static ObstacleRepository instance;
	public static ObstacleRepository Instance {
		get {
			if ( instance == null ) {
				instance = FindObjectOfType<ObstacleRepository>();
			}
			return instance;
		}
	}

}
