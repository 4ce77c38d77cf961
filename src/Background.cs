/*
 * Fills a set of child scenery slots with a random number of non-overlapping sceneries each time
 * the object is enabled. Awake collects the ScenerySpawner children once. OnEnable restarts the
 * PopulateScenerySlots coroutine, which first clears every slot. Then, when the game controller
 * allows sceneries, it shuffles the slots and spawns into them in turn, returning to the pool any
 * scenery whose renderer bounds touch a kept scenery or a spawned obstacle boundary. The work is
 * spread over several frames with yields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Background : Modul {
	ScenerySpawner[] scenerySpawners;

  public int minimumAllowedSceneries = 1;
  public int maximumAllowedSceneries = 5;

  public Background() {
  }

  protected override void Awake() {
		base.Awake();
		scenerySpawners = GetComponentsInChildren<ScenerySpawner>();
	}

	protected override void OnEnable() {
    base.OnEnable();
		// Stopping first keeps a re-enable from running two populate passes over the same slots at
		// once.
		StopAllCoroutines();
		StartCoroutine(PopulateScenerySlots());
  }

  protected override void OnDisable() {
    base.OnDisable();
  }

	IEnumerator ClearScenerySlots() {
		foreach (var spawner in scenerySpawners) {
			spawner.Clear();
			yield return null;
		}
	}

	IEnumerator PopulateScenerySlots() {
		// Waits until every slot has been cleared, one slot per frame, before spawning anything.
		yield return StartCoroutine(ClearScenerySlots ());

		if (GameController.Instance.CanSceneriesSpawn) {
			// Shuffling changes which slots are tried first, and so which ones are most likely to
			// be kept, on each pass.
			ListShuffler.Shuffle(scenerySpawners);
			yield return null;

			int maxAmount = scenerySpawners.Length;
      if (maximumAllowedSceneries < scenerySpawners.Length)
      {
        maxAmount = maximumAllowedSceneries;
      }

      int minAmount = 0;
      if (minimumAllowedSceneries > 0 && minimumAllowedSceneries < maxAmount)
      {
        minAmount = minimumAllowedSceneries;
      }

			// Unity's integer Random.Range excludes its upper bound. With 8 slots, minimum 1 and
			// maximum 5, maxAmount is 5, minAmount is 1, and the target is 1 to 4.
			int amountToBeSpawned = Random.Range(minAmount, maxAmount);
			int currentlySpawned = 0;
			List<Scenery> spawnedSceneries = new List<Scenery> (amountToBeSpawned);

			for (int currentSpawnerIndex = 0; currentSpawnerIndex < scenerySpawners.Length && currentlySpawned < amountToBeSpawned; currentSpawnerIndex++) {
				var currentScenery = scenerySpawners [currentSpawnerIndex].SpawnIn();
				// A spawner may produce nothing; that slot is skipped and does not count toward
				// the target.
				if (currentScenery == null) {
					continue;
				}
				yield return null;

				var currentRenderer = currentScenery.GetComponentInChildren<Renderer> ();
				bool overlapWithScenery = IsOverlappingWithPreviousScenery (spawnedSceneries, currentRenderer);
				yield return null;

				bool overlapWithObstacle = IsOverlappingWithAnyObstacle (currentRenderer);
				
				// A rejected scenery goes back to the pool and the loop tries the next slot, so
				// fewer than the target may be kept when the slots run out.
				if (overlapWithScenery || overlapWithObstacle) {
					ObjectManager.Instance.Dispose (currentScenery);
				} else {
					currentlySpawned++;
					spawnedSceneries.Add (currentScenery);
				}

				// A target of zero spawns nothing; otherwise this stops once the target is kept.
				if (currentlySpawned >= amountToBeSpawned) {
					break;
				}

				yield return null;
			}					
		}	
	}

	bool IsOverlappingWithAnyObstacle(Renderer currentRenderer)
	{
		bool overlap = false;
    foreach (ObstacleBoundary boundary in ObstacleBoundaryManager.Instance.spawnedObstacles) {
			if (currentRenderer.bounds.Intersects (boundary.collider.bounds)) {
				overlap = true;
				break;
			}
		}
		return overlap;
	}

	static bool IsOverlappingWithPreviousScenery (List<Scenery> spawnedSceneries, Renderer currentRenderer)
	{
		bool overlap = false;
		// A kept scenery with no renderer is logged and treated as not overlapping.
		foreach (var spawned in spawnedSceneries) {
			var spawnedRenderer = spawned.GetComponentInChildren<Renderer> ();
			if (spawnedRenderer != null) {
				if (spawnedRenderer.bounds.Intersects (currentRenderer.bounds)) {
					overlap = true;
					break;
				}
			} else {
				DebugIf.LogWarning ("Scenerynek nincs rendererje! " + spawned.gameObject.name);
			}
		}
		return overlap;
	}
}
