using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Base for game service adapters (sign-in, leaderboards, achievements). The game names its
/// leaderboards and achievements; AddLeaderboard and AddAchievement map each name to the platform's id.
/// </summary>
public abstract class GamePlatform
{
	private Dictionary<string, string> leaderboards = new Dictionary<string, string>();
	private Dictionary<string, string> achievements = new Dictionary<string, string>();

	public virtual void Initialize()
	{

	}

	public void AddLeaderboard(string name, string id)
	{
		leaderboards[name] = id;
	}

	public void AddAchievement(string name, string id)
	{
		achievements[name] = id;
	}

	/// <summary>
	/// The platform id of a leaderboard name, or null when the name was never added.
	/// </summary>
	protected string GetLeaderboardId(string name)
	{
		string id;
		if (name != null && leaderboards.TryGetValue(name, out id))
		{
			return id;
		}
		return null;
	}

	/// <summary>
	/// The platform id of an achievement name, or null when the name was never added.
	/// </summary>
	protected string GetAchievementId(string name)
	{
		string id;
		if (name != null && achievements.TryGetValue(name, out id))
		{
			return id;
		}
		return null;
	}

	public abstract void Login(Action<Result> callback);
	public abstract bool IsSignedIn();
	public abstract void GetLoggedInPlayer(Action<PlayerData> callback);
	public abstract void LoadPlayerData(string playerId, Action<PlayerData, string> callback);

	public abstract void SubmitScore(string leaderboard, long score, Action<Result> callback);
	public abstract void LoadLeaderboardData(string leaderboard, LeaderboardData.TimeScope timeScope, bool friendsOnly, bool playerCentered, Action<LeaderboardResult> callback);
	public abstract void ShowAllLeaderboards(LeaderboardData.TimeScope timeScope);

	public abstract void UnlockAchievent(string achievement, Action<Result> callback);
	public abstract void RevealAchievement(string achievement);
	public abstract void ShowAllAchievements();

	public class Result
	{
		public bool success;
		public string error;

		public Result(bool success, string error)
		{
			this.success = success;
			this.error = error;
		}
	}

	public class LeaderboardResult : Result
	{
		/// <summary>
		/// Null when the load failed.
		/// </summary>
		public LeaderboardData leaderboard;

		public LeaderboardResult(bool success, string error, LeaderboardData leaderboard) : base(success, error)
		{
			this.leaderboard = leaderboard;
		}
	}
}
