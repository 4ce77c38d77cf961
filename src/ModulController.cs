/*
 * Finds the obstacle and background spawners among its children and logs any that is missing.
 * ResetLevel rebuilds the obstacle lane first and then the background lane.
 */
using UnityEngine;

public class ModulController : MonoBehaviour {
	ObstacleSpawner obstacleSpawner;
	BackgroundSpawner backgroundSpawner;

	public void Awake() {
		obstacleSpawner = GetComponentInChildren<ObstacleSpawner> ();
		if (obstacleSpawner == null) {
			DebugIf.LogError ("Nincs ObstacleSpawner.");
		}
		backgroundSpawner = GetComponentInChildren<BackgroundSpawner> ();
		if (backgroundSpawner == null) {
			DebugIf.LogError ("Nincs BackgroundSpawner.");			
		}
	}

	public void ResetLevel() {
		obstacleSpawner.InitialSpawn ();
		backgroundSpawner.InitialSpawn ();
	}	
}
