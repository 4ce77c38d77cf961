/*
 * Keeps the background lane filled with modules chained end to start up to the mover's background
 * right border. InitialSpawn clears the lane, places the main menu module at the left border and
 * chains random modules past the right border. After that, a timer callback appends one module
 * whenever the last module's end point is left of that border. Each new module becomes
 * trailingModul, the anchor for the next one.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundSpawner : MonoBehaviour {
	public int preSpawnNumber = 6;
	public Mover mover;
	public bool isNotPrevModul = true;

	Modul trailingModul;
	Modul prevModul;
	NormalGameTimer updateTimer;

	void Awake() {
		updateTimer = new NormalGameTimer ();
		updateTimer.TimerHandler += OnUpdateTimer;
		updateTimer.StartTimer (0.1f);

		// Without an assigned mover, the spawner falls back to the scene's Mover; if there is
		// none, the component disables itself.
		if (mover == null) {
			mover = Mover.Instance;
			if (mover == null) {
				DebugIf.LogError ("Nincs mover!");
				enabled = false;
			}
		}
	}

	void OnUpdateTimer(float arg1, bool arg2) {
		if (trailingModul != null) {
			if (trailingModul.GetEndPoint ().transform.position.x < mover.backgroundRightBorder.position.x) {
				SpawnNextModul ();
			}
		}
	}

	public void InitialSpawn() {
		var destroyingModuls = gameObject.GetComponentsInChildren<Modul> ();
		for (int distroyIndex = 0; distroyIndex < destroyingModuls.Length; distroyIndex++) {
			destroyingModuls [distroyIndex].DestroyModul ();
		}

		this.trailingModul = null;
		Modul nextModul = null;
		nextModul = BackgroundRepository.Instance.mainMenuModul;

		var currentModul = SpawModulToPoint (nextModul, mover.backgroundLeftBorder);
		// At least one random module always follows the main menu module. Each spawn updates
		// trailingModul, which the next iteration attaches to.
		while (true) {
			currentModul = SpawModulToPoint (RandomModul(), trailingModul.GetEndPoint().transform);
			if (currentModul.GetEndPoint ().transform.position.x > mover.backgroundRightBorder.position.x) {
				break;
			}
		} 
	}

	void SpawnNextModul() {
		StageController.Instance.ModulWillSpawn(trailingModul.GetEndPoint().transform.position);
		SpawModulToPoint (RandomModul (), trailingModul.GetEndPoint().transform);
	}

	Modul SpawModulToPoint(Modul modulPrefab, Transform point) {
		var spawned = ObjectManager.Instance.Create(modulPrefab, point.position, point.rotation) as Modul;
		spawned.transform.parent = transform;
		// Aligns the module's start marker with the point, so the module joins the previous
		// module's end.
		spawned.MoveToPoint(point.position, Modul.AttachPointType.START);
		trailingModul = spawned;
		return spawned;
	}

	Modul RandomModul() {
		SpawnableModul[] usedPrefabs = null;

		usedPrefabs = BackgroundRepository.Instance.backgroundModulPrefabs;

		// Excluding the previous pick avoids the same module twice in a row; with only one prefab
		// the exclusion is skipped.
		if (isNotPrevModul && usedPrefabs.Length > 1) {
			var diferentModuls = new List<SpawnableModul>();

			for (int modulIndex = 0; modulIndex < usedPrefabs.Length; modulIndex++) {
				if (usedPrefabs [modulIndex].modulPrefab != prevModul) {
					diferentModuls.Add (usedPrefabs [modulIndex]);
				}
			}

			usedPrefabs = new SpawnableModul[diferentModuls.Count];
			for (int index = 0; index < diferentModuls.Count; index++) {
				usedPrefabs[index] = diferentModuls.ToArray() [index];
			}
		}
		
		int repositoryModulNumber = usedPrefabs.Length;
		
		float totalWeight = 0;
		
		for (int index = 0; index < repositoryModulNumber; index++) {
			totalWeight += usedPrefabs[index].weight;
		}
		
		// Weighted pick: with weights 1, 2 and 1 the total is 4. A target of 2.5 becomes 1.5 after
		// the first entry and -0.5 at the second, so the second entry is chosen.
		float targetWeight = Random.Range(0, totalWeight);
		
		Modul retVal = null;
		for (int index = 0; index < repositoryModulNumber; index++) {
			targetWeight -= usedPrefabs[index].weight;
			
			if (targetWeight < 0) {
				retVal = usedPrefabs[index].modulPrefab;
				break;
			}
		}
		
		prevModul = retVal;
	    return retVal;
	}
}
