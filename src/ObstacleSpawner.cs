/*
 * Builds the obstacle lane as a chain of pooled obstacle modules to the right of the mover.
 * InitialSpawn fills the view with empty modules. After that, a timer callback appends the next
 * entry of the current pattern whenever the last module's end is left of the right border, and
 * places food on each one. At stage gates it may switch into an enemy robot wave, which locks the
 * stage until every robot has been passed, then fills with empty modules until the next gate.
 * SpawnPattern appends a given sequence directly.
 */
using UnityEngine;
using System.Collections;

public class ObstacleSpawner : MonoBehaviour {
	public int initialEmptyLegth = 3;
	private static ObstacleSpawner instance;
	public Mover mover;
	/// <summary>
	/// When set, the timer stops appending modules, so SpawnPattern becomes the only source of new
	/// ones.
	/// </summary>
	bool singlePatternMode;
	public bool SinglePatternMode {
		set {
			DebugIf.Log("Pályageneráló egypatternes módban van: " + value);
			singlePatternMode = value;
		}
	}

	Modul trailingModul;
	ObstacleRepository.ObstaclePrefabType[] currentPattern;
	NormalGameTimer updateTimer;
	/// <summary>
	/// Position of the next entry in currentPattern; reset to 0 whenever a new pattern is taken.
	/// </summary>
	int currentIndex;

	/// <summary>
	/// The wave state goes from NotSpawning to Spawning at a gate, to FillingWithEmpty once the
	/// wave pattern is used up, and back to NotSpawning at the next gate.
	/// </summary>
	enum EnemyRobotStateType {
		NotSpawning,
		Spawning,
		FillingWithEmpty
	}
	EnemyRobotStateType enemyRobotState;
	int enemyRobotsLeft;
	public static ObstacleSpawner Instance {
		get {
			if ( instance == null ) {
				instance = FindObjectOfType<ObstacleSpawner>();
			}
			return instance;
		}
	}


	public Transform GetDeletionPoint() {
		return mover.leftBorder;
	}

	void Awake() {
		updateTimer = new NormalGameTimer ();
		updateTimer.TimerHandler += OnUpdateTimer;
		updateTimer.StartTimer (0.1f);
		if (mover == null) {
			DebugIf.LogError ("Nincs mover!");
			enabled = false;
		}
		// Keeps the first instance that wakes; later instances leave the static unchanged.
		if (instance == null) {
			instance = this;
		}
	}

	void OnUpdateTimer(float arg1, bool arg2) {
		if (!singlePatternMode && trailingModul != null) {
			if (trailingModul.GetEndPoint ().transform.position.x < mover.rightBorder.position.x) {
				StartCoroutine(SpawnNextModul ());
			}
		}
	}
		
	/// <summary>
	/// Opens every child obstacle and sends every child food toward the center.
	/// </summary>
	public void DisabledAllObstaclesExceptLast() {
		var modulArray = GetComponentsInChildren<Modul> ();
		var foodsArray = GetComponentsInChildren<Food> ();

		foreach (var modul in modulArray) {
			var obs = modul.GetComponent<Obstacle> ();
			if (obs != null) {
				obs.OpenObstacleWithDeadRobi ();
			}
		}

		foreach (var food in foodsArray) {
			food.GetComponent<AutoMovingEnergy> ().MovingToCenter ();
		}
	}

	public void InitialSpawn () {
		enemyRobotState = EnemyRobotStateType.NotSpawning;
		var destroyingModuls = gameObject.GetComponentsInChildren<Modul> ();
		for (int distroyIndex = 0; distroyIndex < destroyingModuls.Length; distroyIndex++) {
			destroyingModuls [distroyIndex].DestroyModul ();
		}

		this.currentPattern = null;
		this.currentIndex = 0;
		this.trailingModul = null;
		var nextModulPrefab = ObstacleRepository.Instance.GetEmptyModul().prefab;
		var currentModul = SpawModulToPoint (nextModulPrefab, mover.leftBorder.position);
		// Chains modules in the same way as the background spawner, but every module is empty, and
		// at least one more always follows the first.
		while (true) {
			currentModul = SpawModulToPoint (ObstacleRepository.Instance.GetEmptyModul().prefab, trailingModul.GetEndPoint().transform.position);
			if (currentModul.GetEndPoint ().transform.position.x > mover.rightBorder.position.x) {
				break;
			}
		} 
	}

	public void SpawnPattern(ObstacleRepository.ObstaclePrefabType[] pattern, bool withFood = false) {
		StartCoroutine (SpawnPatternOneByOne (pattern, withFood));
	}

	/// <summary>
	/// Appends one entry per frame after the current last module, applying its state and, when
	/// asked, its food.
	/// </summary>
	IEnumerator SpawnPatternOneByOne(ObstacleRepository.ObstaclePrefabType[] pattern, bool withFood = false) {
		int index = 0;
		for (index = 0; index < pattern.Length; index++) {
			var newObstacle = SpawModulToPoint (pattern [index].prefab, trailingModul.GetEndPoint().transform.position);
			newObstacle.SetState (pattern[index].state);
			if (withFood) {
				FoodManager.Instance.SpawnNextFood (newObstacle);
			}
			yield return null;
		}
	}

	IEnumerator SpawnNextModul () {
		// The gate checks use the last module's end, before the next module is chosen.
		if (IsSpawnPointInSectionEnd(trailingModul.GetEndPoint().transform.position)) {
			if (EnemyRobotSpawner.Instance.CanEnemyRobotsBeNext (StageController.Instance.CurrentStage)) {
				DebugIf.Log ("Ellenfél robotok jönnek mostantól");
				currentPattern = EnemyRobotSpawner.Instance.BeginRobotSpawn (StageController.Instance.CurrentStage);
				// Counts only entries whose prefab is an EnemyRobot, so empty or other modules in
				// the wave do not hold the stage lock.
				enemyRobotsLeft = System.Array.FindAll (currentPattern, robot => robot.prefab is EnemyRobot).Length;
				enemyRobotState = EnemyRobotStateType.Spawning;
				StageController.Instance.LockStage ();
				currentIndex = 0;
			} 
			if (enemyRobotState == EnemyRobotStateType.FillingWithEmpty) {
				DebugIf.Log("Elfogytak az ellenfél robotok, és szakaszhatár van");
				enemyRobotState = EnemyRobotStateType.NotSpawning;
			}
		}

		yield return null;

		var nextModul = NextModulInPattern ();

		var spawnPoint = GetSpawnPointCorrigatedWithSectionGate (trailingModul.GetEndPoint ().transform.position);
		// NextModulInPattern clears currentPattern after its last entry, so a null here means the
		// whole wave has been placed.
		if (enemyRobotState == EnemyRobotStateType.Spawning && currentPattern == null) {
			enemyRobotState = EnemyRobotStateType.FillingWithEmpty;
		}
		var modul = SpawModulToPoint (nextModul.prefab, spawnPoint);
		// The state is applied one frame after the spawn, and the food one frame after that.
		yield return null;
		modul.SetState (nextModul.state);
		yield return null;
		GameController.Instance.FoodManager.SpawnNextFood (modul);
	}

	/// <summary>
	/// Called by each robot of the wave that the player has flown past; the last one unlocks the stage.
	/// </summary>
	public void EnemyRobotPassed() {
		// In a wave of 3 robots, the third call brings the count to 0 and unlocks the stage.
		enemyRobotsLeft--;
		if (enemyRobotsLeft == 0) {
			OnLastEnemyRobotDestroyed ();
		}
	}

	void OnLastEnemyRobotDestroyed() {
		StageController.Instance.UnlockStage ();
	}

	bool IsSpawnPointInSectionEnd(Vector3 point) {
		if (StageController.Instance.spawnedGate == null) {
			return false;
		}
		var gate = StageController.Instance.spawnedGate;
		// Both bounds are strict, so an end point exactly on a gate marker counts as outside the
		// gate.
		if (point.x > gate.startPoint.transform.position.x) {
			if (point.x < gate.endPoint.transform.position.x) {
				return true;
			}
		}
		return false;
	}

	Vector3 GetSpawnPointCorrigatedWithSectionGate (Vector3 point) {
		if (StageController.Instance.spawnedGate == null) {
			return point;
		}
		var gate = StageController.Instance.spawnedGate;
		if (point.x > gate.startPoint.transform.position.x) {
			if (point.x < gate.endPoint.transform.position.x) {
				DebugIf.Log ("Point: " + point + " benne a kapuban, arrébbhelyezés: " + gate.endPoint.transform.position);
				// A point inside the gate is moved to the gate's end, so no module starts within
				// the gate.
				return gate.endPoint.transform.position;
			}
		}
		return point;
	}

	Obstacle SpawModulToPoint(Obstacle modulPrefab, Vector3 point) {
		var spawned = ObjectManager.Instance.Create(modulPrefab, point, Quaternion.identity) as Obstacle;
		spawned.transform.parent = transform;
		spawned.MoveToPoint(point, Modul.AttachPointType.START);
		trailingModul = spawned;
		return spawned;
	}

	ObstacleRepository.ObstaclePrefabType NextModulInPattern() {
		if (enemyRobotState == EnemyRobotStateType.FillingWithEmpty) {
			return ObstacleRepository.Instance.GetEmptyModul ();
		}
		if (currentPattern == null) {
			float elaplsedTime = GameController.Instance.GameVariables.eplasedTime;
			currentPattern = ObstacleRepository.Instance.GetObstaclesForTime (elaplsedTime);
			currentIndex = 0;
		}

		if (currentPattern == null || currentPattern.Length == 0) {
			DebugIf.LogError ("Egy Pattern null vagy nulla hosszú.");
			DebugIf.Break ();
		}
		var retVal = currentPattern [currentIndex];
		currentIndex++;

		// For a three-entry pattern, successive calls return entries 0, 1 and 2. The third call
		// clears the pattern, so the next call fetches a new one by elapsed time.
		if (currentIndex >= currentPattern.Length) {
			currentPattern = null;
			currentIndex = 0;
		}
		return retVal;
	}
}
