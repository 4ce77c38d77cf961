/*
 * Schedules enemy robot waves by track section. Starting a run from the main menu picks a target
 * section, and CanEnemyRobotsBeNext is true only for that section. BeginRobotSpawn then picks the
 * next target from the given section and returns prefabs for a random robot pattern.
 */
using UnityEngine;


public class EnemyRobotSpawner : MonoBehaviour
{
	private static EnemyRobotSpawner instance = null;
	public static EnemyRobotSpawner Instance {
		get {
			if (instance == null) {
				instance = GameObject.FindObjectOfType<EnemyRobotSpawner>();
			}
			return instance;
		}
	}

	[System.Serializable]
	public class RobotPattern {
		public ObstaclePattern.ObstaceNameType[] robots;
	}

	public bool disableEnemySpawn = false;
	public RobotPattern[] robotPatterns;

	public int minSectionBefore = 3;
	public int maxSectionBefore = 4;

	public int minSectionsBetween = 2;
	public int maxSectionsBetween = 3;
	int sectionWhereWillSpawn = -1;

	// Use this for initialization
	public void Start()
	{
		GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
	}

	void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState)
	{
		// Only a run started from the main menu schedules the first wave; a revive from End keeps
		// the previous schedule.
		if (oldState == GameController.GameState.MainMenu && newState == GameController.GameState.Playing) {
			Recalculate(0);
		}
	}

	void Recalculate(int lastSection)
	{
		// Random.Range with ints excludes its upper bound, hence the +1; with lastSection 0, min 2
		// and max 3 the target is section 2 or 3.
		sectionWhereWillSpawn = lastSection + UnityEngine.Random.Range(minSectionsBetween, maxSectionsBetween + 1);
		DebugIf.Log("Ellenfél robotok legközelebb ekkor jönnek: " + sectionWhereWillSpawn);
	}

	public bool CanEnemyRobotsBeNext(int section)
	{
		if (disableEnemySpawn) { //debugnak
			return false;
		}

		// Only an exact match counts; any other section returns false until Recalculate sets a new
		// target.
		if (section == sectionWhereWillSpawn) {
			return true;
		}
		return false;
	}

	public ObstacleRepository.ObstaclePrefabType[] BeginRobotSpawn(int section) {
		Recalculate(section);
		// Picks an index from 0 to Length - 1, so robotPatterns needs at least one entry.
		int randomPatternIndex = UnityEngine.Random.Range(0, robotPatterns.Length);
		return ObstacleRepository.Instance.PatternToPrefabArray(robotPatterns[randomPatternIndex].robots);
	}
}
