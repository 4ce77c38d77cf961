/*
 * Shows leaderboard scores as HighScoreMonitor objects lined up with food items, and fills in each
 * score owner's profile image once it loads. Monitors are created through ObjectManager, and those
 * in spawnedMonitors are disposed through it when the game returns to the main menu. shownScores
 * maps each monitor to the score it currently shows, so late image callbacks can check it.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendScoreObjectSpawner : MonoBehaviour
{
	public HighScoreMonitor highScoreMonitorPrefab;

	static FriendScoreObjectSpawner friendScoreObjectSpawner = null;
	public static FriendScoreObjectSpawner Instance {
		get {
			if (friendScoreObjectSpawner == null) {
				friendScoreObjectSpawner = GameObject.FindObjectOfType<FriendScoreObjectSpawner>();
			}
			return friendScoreObjectSpawner;
		}
	}

	LeaderboardData.Score[] scores;
	[HideInInspector]
	public HashSet<HighScoreMonitor> spawnedMonitors = new HashSet<HighScoreMonitor>();
	Dictionary<HighScoreMonitor, LeaderboardData.Score> shownScores = new Dictionary<HighScoreMonitor, LeaderboardData.Score>();

	public void Awake() {
		// Awake sets the instance directly, so the lookup in Instance matters only if it is read
		// before Awake runs.
		friendScoreObjectSpawner = this;

		GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
	}

	void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState) {
		if (newState == GameController.GameState.MainMenu) {
			ClearAllSpawnedMonitor();
		}
	}

	void ClearAllSpawnedMonitor() {
		// Loops over a copy, so the loop still works if disposing a monitor removes it from the
		// set.
		var monitorsArray = new HighScoreMonitor[spawnedMonitors.Count];
		spawnedMonitors.CopyTo(monitorsArray);
		foreach (var monitor in monitorsArray) {
			ObjectManager.Instance.Dispose(monitor);
		}
	}

	public void SpawnScoreForFood(Food food, LeaderboardData.Score score) {
		HighScoreMonitor monitor = ObjectManager.Instance.Create (highScoreMonitorPrefab, Vector3.zero, Quaternion.identity) as HighScoreMonitor;
		monitor.transform.parent = this.transform;
		Vector3 monitorPos = food.transform.position;
		// Only x follows the food; a food at (12, 3, 5) puts the monitor at (12, 0, 0) in world
		// space.
		monitorPos.y = 0;
		monitorPos.z = 0;
		monitor.transform.position = monitorPos;
		// Stored before the null check, so a null score also replaces the entry of a reused
		// monitor, and older pending image callbacks for it then fail their check.
		shownScores[monitor] = score;

		// With a null score the monitor is placed but gets no value or image.
		if (score == null) {
			return;
		}
		
		monitor.SetScore(score.value);
		// Both callbacks arrive later, so the monitor may by then be disposed or reused for
		// another score; the texture is applied only if the player and image both load and the
		// monitor still shows this score.
		PluginManager.Instance.GamePlatform.LoadPlayerData(score.playerId, (player, error) => {
			if (player != null) {
				player.LoadProfileImage((texture) => {
					if (texture != null && shownScores[monitor] == score) {
						monitor.SetTexture(texture);
					}
				});
			} else {
				DebugIf.Log("Játékos letöltése sikertelen.");
			}	
		});
	}
}
