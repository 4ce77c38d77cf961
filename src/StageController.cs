/*
 * Decides when a new stage begins as level modules are about to spawn. Each ModulWillSpawn call
 * checks whether stageTimePeriod seconds of elapsed game time have passed since the last change,
 * or whether a new stage was forced. If so, it replaces the single gate at the given position,
 * advances the stage and starts a new tint color stage. LockStage pauses elapsed time and blocks
 * changes; UnlockStage resumes time and forces the next spawn to start a stage. A start from the
 * main menu resets the counters, and returning to the menu disposes the gate.
 */
using UnityEngine;

public class StageController : MonoBehaviour
{
	private static StageController instance = null;
	public static StageController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<StageController>();
			}
			return instance;
		}
	}
	public int CurrentStage { get { return currentStage; } }

	public SectionGate gatePrefab;

	[HideInInspector]
	public SectionGate spawnedGate;

	public float stageTimePeriod = 30.0f;

	/// <summary>
	/// Starting at -1 means the first change comes once elapsed time exceeds stageTimePeriod - 1,
	/// e.g. above 29 with the default 30.
	/// </summary>
	private float lastStageChangeTime = -1;
	private int currentStage = 1;

	private bool stageLocked = false;
	private bool forceNewStage = false;

	public void Start()
	{
		GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
	}

	void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState)
	{
		if (oldState == GameController.GameState.MainMenu && newState == GameController.GameState.Playing)
		{
			Initialize();
		}
		if (newState == GameController.GameState.MainMenu)
		{
			// Unpausing here keeps a stage lock from carrying its paused time into the menu.
			GameController.Instance.PauseEplasedTime = false;
			ClearAllSpawnedGates();
		}
	}

	public void LockStage()
	{
		DebugIf.Log("Stage locked");
		GameController.Instance.PauseEplasedTime = true;
		stageLocked = true;
	}

	public void UnlockStage()
	{
		DebugIf.Log("Stage unlocked");
		GameController.Instance.PauseEplasedTime = false;
		stageLocked = false;
		forceNewStage = true;
	}

	void ClearAllSpawnedGates()
	{
		if (spawnedGate != null)
		{
			ObjectManager.Instance.Dispose(spawnedGate);
		}

		spawnedGate = null;
	}

	void Initialize()
	{
		lastStageChangeTime = -1;
		// Initialize starts the count at 0, so the first new stage makes it 1.
		currentStage = 0;
		stageLocked = false;
		forceNewStage = false;
	}

	public void ModulWillSpawn(Vector3 distance)
	{
		if (stageLocked)
			return;

		// A forced stage ignores the timer, and the flag is used once.
		if (forceNewStage || GameController.Instance.GameVariables.eplasedTime > lastStageChangeTime + stageTimePeriod)
		{
			if (forceNewStage)
			{
				forceNewStage = false;
			}

			// The timer restarts from the moment of this change, not from the earlier deadline.
			lastStageChangeTime = GameController.Instance.GameVariables.eplasedTime;
			StartNewStage(distance);
		}
	}

	void StartNewStage(Vector3 distance)
	{
		if (spawnedGate != null)
		{
			ObjectManager.Instance.Dispose(spawnedGate);
		}

		// Only one gate exists at a time; the previous one goes back to the pool first.
		spawnedGate = ObjectManager.Instance.Create(gatePrefab, distance, Quaternion.identity) as SectionGate;
		spawnedGate.transform.parent = transform;

		currentStage++;
		// The label shows one more than the counter, e.g. after the first change the stage is 1
		// and the gate reads 2.
		spawnedGate.SetStageNumber(currentStage + 1);

		// The gate's x position becomes the distance where the new tint color begins.
		TintManager.Instance.StartNewColorStage(distance.x);
	}
}
