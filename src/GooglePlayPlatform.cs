/*
 * Adapts the static PlayGamesService API to GamePlatform by wrapping its (success, error)
 * callbacks in Result and LeaderboardResult objects. Leaderboard and achievement names are
 * translated through GetLeaderboardId and GetAchievementId. A null id ends the call before the
 * service is contacted. Player lookups become GooglePlayPlayerData objects, whose LoadProfileImage
 * calls back into the service. Most methods accept a null callback, but GetLoggedInPlayer and
 * LoadLeaderboardData return before doing any work when it is null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PlayGames;

/// <summary>
/// Game platform over the Google Play games service. Names that were never added are answered with a
/// failed result that names them.
/// </summary>
public class GooglePlayPlatform : GamePlatform
{
	public override void Login(Action<Result> callback)
	{
		DebugIf.Log("GooglePlay login...");
		PlayGamesService.SignIn((success, error) =>
		{
			if (callback != null)
			{
				callback(new Result(success, error));
			}
		});
	}

	public override bool IsSignedIn()
	{
		return PlayGamesService.IsSignedIn;
	}

	/// <summary>
	/// The callback gets null when no player is signed in.
	/// </summary>
	public override void GetLoggedInPlayer(Action<PlayerData> callback)
	{
		if (callback == null)
		{
			return;
		}

		if (!PlayGamesService.IsSignedIn)
		{
			callback(null);
			return;
		}

		// The lookup's error string is dropped, so a failed lookup reaches the caller as null, the
		// same as not being signed in.
		LoadPlayerData(PlayGamesService.LocalPlayerId, (player, error) =>
		{
			callback(player);
		});
	}

	public override void LoadPlayerData(string playerId, Action<PlayerData, string> callback)
	{
		PlayGamesService.LoadPlayer(playerId, (player, error) =>
		{
			// The null check sits inside the service callback, so the lookup still runs even when
			// nobody will receive the answer.
			if (callback == null)
			{
				return;
			}

			if (player == null)
			{
				// An empty or null service error is replaced by a message naming the id, so a null
				// player always comes with an error text.
				callback(null, string.IsNullOrEmpty(error) ? "Player not found: " + playerId : error);
			}
			else
			{
				callback(new GooglePlayPlayerData(player.id, player.name), null);
			}
		});
	}

	public override void SubmitScore(string leaderboard, long score, Action<Result> callback)
	{
		// The id is resolved before anything else, so an unknown name fails even when no player is
		// signed in.
		string id = GetLeaderboardId(leaderboard);
		if (id == null)
		{
			DebugIf.Log("GooglePlay unknown leaderboard: " + leaderboard);
			if (callback != null)
			{
				callback(new Result(false, "Unknown leaderboard: " + leaderboard));
			}
			return;
		}

		PlayGamesService.SubmitScore(id, score, (success, error) =>
		{
			if (callback != null)
			{
				callback(new Result(success, error));
			}
		});
	}

	public override void LoadLeaderboardData(string leaderboard, LeaderboardData.TimeScope timeScope, bool friendsOnly, bool playerCentered, Action<LeaderboardResult> callback)
	{
		if (callback == null)
		{
			return;
		}

		string id = GetLeaderboardId(leaderboard);
		if (id == null)
		{
			DebugIf.Log("GooglePlay unknown leaderboard: " + leaderboard);
			callback(new LeaderboardResult(false, "Unknown leaderboard: " + leaderboard, null));
			return;
		}

		// The service only keeps all-time scores, so timeScope needs no mapping.
		PlayGamesService.LoadScores(id, friendsOnly, playerCentered, (scores, error) =>
		{
			if (scores == null)
			{
				callback(new LeaderboardResult(false, error, null));
				return;
			}

			// Scores are copied in the order the service returned them. An empty array still
			// reports success with empty data.
			LeaderboardData.Score[] data = new LeaderboardData.Score[scores.Length];
			for (int i = 0; i < scores.Length; i++)
			{
				data[i] = new LeaderboardData.Score(scores[i].playerId, scores[i].value);
			}
			callback(new LeaderboardResult(true, null, new LeaderboardData(data)));
		});
	}

	public override void ShowAllLeaderboards(LeaderboardData.TimeScope timeScope)
	{
		// timeScope is not used here; the service's own leaderboard UI opens.
		PlayGamesService.ShowLeaderboardsUI();
	}

	public override void UnlockAchievent(string achievement, Action<Result> callback)
	{
		string id = GetAchievementId(achievement);
		if (id == null)
		{
			DebugIf.Log("GooglePlay unknown achievement: " + achievement);
			if (callback != null)
			{
				callback(new Result(false, "Unknown achievement: " + achievement));
			}
			return;
		}

		PlayGamesService.UnlockAchievement(id, (success, error) =>
		{
			if (callback != null)
			{
				callback(new Result(success, error));
			}
		});
	}

	public override void RevealAchievement(string achievement)
	{
		string id = GetAchievementId(achievement);
		if (id == null)
		{
			DebugIf.Log("GooglePlay unknown achievement: " + achievement);
			return;
		}

		// No callback is passed, so the outcome of the reveal is never seen.
		PlayGamesService.RevealAchievement(id, null);
	}

	public override void ShowAllAchievements()
	{
		PlayGamesService.ShowAchievementsUI();
	}

	/// <summary>
	/// A Google Play player, whose picture comes from the service.
	/// </summary>
	class GooglePlayPlayerData : PlayerData
	{
		public GooglePlayPlayerData(string playerId, string name) : base(playerId, name)
		{

		}

		public override void LoadProfileImage(Action<Texture2D> callback)
		{
			PlayGamesService.LoadPlayerImage(PlayerId, callback);
		}
	}
}
