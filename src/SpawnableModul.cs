/*
 * A module prefab with a weight relative to the sum of all entries' weights.
 */
using UnityEngine;

[System.Serializable]
public class SpawnableModul {
	public Modul modulPrefab;
	public float weight = 1.0f;
}
