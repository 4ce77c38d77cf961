/*
 * Fills the object pools at load for every obstacle, background and scenery prefab in the
 * repositories, one prefab per frame, with sound layers 0 and 1 muted throughout. When all three
 * passes are done, it unmutes the layers, tells GameController that loading has finished and hides
 * the loading screen if one exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PrepopulateAllObstacles : MonoBehaviour
{
    public bool prepopulateOnStart = true;

    /// <summary>
    /// Instances requested per prefab in each category.
    /// </summary>
    public int obstacles = 4;
    public int backgrounds = 5;
    public int sceneries = 2;

    private ObjectManager objectManager;
    private ObstacleRepository.ObstaclePrefabType[] obstaclePrefabs;
    private SpawnableModul[] backgroundPrefabs;
    private SceneryRepository.SpawnableScenery[] sceneryPrefabs;

	/// <summary>
	/// Not cleared between calls, so a prefab listed more than once, or one handled by an earlier
	/// Prepopulate call, is requested only once.
	/// </summary>
	private HashSet<Obstacle> alreadySpawnedObstacle = new HashSet<Obstacle>();

    public void Start()
    {
        if (prepopulateOnStart)
        {
            Prepopulate();
        }
    }

    public void Prepopulate()
    {
        objectManager = ObjectManager.Instance;
        obstaclePrefabs = ObstacleRepository.Instance.prefabs;
        backgroundPrefabs = BackgroundRepository.Instance.backgroundModulPrefabs;
        sceneryPrefabs = SceneryRepository.Instance.sceneryPrefabs;

        StartCoroutine(PrepopulateCoroutine());
    }

    private IEnumerator PrepopulateCoroutine()
    {
        SoundManager.Instance.ForceMuteLayer(0, true);
        SoundManager.Instance.ForceMuteLayer(1, true);

        for (int i = 0; i < obstaclePrefabs.Length; i++)
        {
			if (!alreadySpawnedObstacle.Contains(obstaclePrefabs[i].prefab))
			{
				objectManager.Prepopulate(obstaclePrefabs[i].prefab, obstacles);

				alreadySpawnedObstacle.Add(obstaclePrefabs[i].prefab);
			}

            // Yields even for skipped duplicates, so each repository entry costs one frame.
            yield return null;
        }

        for (int i = 0; i < backgroundPrefabs.Length; i++)
        {
            objectManager.Prepopulate(backgroundPrefabs[i].modulPrefab, backgrounds);
            yield return null;
        }

		for (int i = 0; i < sceneryPrefabs.Length; i++)
		{
            objectManager.Prepopulate(sceneryPrefabs[i].prefab, sceneries);
			yield return null;
		}

        SoundManager.Instance.ForceMuteLayer(0, false);
        SoundManager.Instance.ForceMuteLayer(1, false);

        GameController.Instance.LoadingFullyFinished();
        LoadingScreen loadingScreen = LoadingScreen.Instance;
        if (loadingScreen != null)
        {
            loadingScreen.HideLoadingScreen();
        }
    }
}
