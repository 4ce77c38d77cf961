// Stand-in for a play games service (what GooglePlayPlatform calls): a local player, scores kept in memory; each call prints and answers at once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PlayGames
{
	/// <summary>
	/// A score as the service holds it.
	/// </summary>
	public class PlayGamesScore
	{
		public readonly string playerId;
		public readonly long value;

		public PlayGamesScore(string playerId, long value)
		{
			this.playerId = playerId;
			this.value = value;
		}
	}

	/// <summary>
	/// A player as the service knows them.
	/// </summary>
	public class PlayGamesPlayer
	{
		public readonly string id;
		public readonly string name;

		public PlayGamesPlayer(string id, string name)
		{
			this.id = id;
			this.name = name;
		}
	}

	public static class PlayGamesService
	{
		public const string LocalPlayerId = "local_player";
		public const string LocalPlayerName = "Player";

		const string NotSignedIn = "Not signed in";

		static bool signedIn;
		// Leaderboard id -> player id -> best score.
		static Dictionary<string, Dictionary<string, long>> scores = new Dictionary<string, Dictionary<string, long>>();
		// Player id -> name, for the players other than the local one.
		static Dictionary<string, string> players = new Dictionary<string, string>();

		static PlayGamesService()
		{
			Engine.Resetting += () =>
			{
				signedIn = false;
				scores.Clear();
				players.Clear();
			};
		}

		public static bool IsSignedIn
		{
			get { return signedIn; }
		}

		/// <summary>
		/// Signs in the local player. The callback gets (success, error).
		/// </summary>
		public static void SignIn(Action<bool, string> callback)
		{
			Engine.Print("[playgames] SignIn");
			signedIn = true;
			Answer(callback, true, null);
		}

		/// <summary>
		/// Submits a score of the local player; the leaderboard keeps the player's best.
		/// </summary>
		public static void SubmitScore(string leaderboardId, long value, Action<bool, string> callback)
		{
			Engine.Print("[playgames] SubmitScore " + leaderboardId + " " + value);
			if (!signedIn)
			{
				Answer(callback, false, NotSignedIn);
				return;
			}

			Keep(leaderboardId, LocalPlayerId, value);
			Answer(callback, true, null);
		}

		public static void UnlockAchievement(string achievementId, Action<bool, string> callback)
		{
			Engine.Print("[playgames] UnlockAchievement " + achievementId);
			if (!signedIn)
			{
				Answer(callback, false, NotSignedIn);
				return;
			}

			Answer(callback, true, null);
		}

		public static void RevealAchievement(string achievementId, Action<bool, string> callback)
		{
			Engine.Print("[playgames] RevealAchievement " + achievementId);
			if (!signedIn)
			{
				Answer(callback, false, NotSignedIn);
				return;
			}

			Answer(callback, true, null);
		}

		/// <summary>
		/// Loads a leaderboard's scores, best first. The callback gets (scores, error); the scores are null
		/// on an error. Every player counts as a friend, and the whole board is returned.
		/// </summary>
		public static void LoadScores(string leaderboardId, bool friendsOnly, bool playerCentered, Action<PlayGamesScore[], string> callback)
		{
			Engine.Print("[playgames] LoadScores " + leaderboardId + " friendsOnly: " + friendsOnly + " playerCentered: " + playerCentered);
			if (callback == null)
			{
				return;
			}
			if (!signedIn)
			{
				callback(null, NotSignedIn);
				return;
			}

			List<PlayGamesScore> list = new List<PlayGamesScore>();
			Dictionary<string, long> board;
			if (scores.TryGetValue(leaderboardId, out board))
			{
				foreach (KeyValuePair<string, long> entry in board)
				{
					list.Add(new PlayGamesScore(entry.Key, entry.Value));
				}
			}
			// OrderByDescending is stable: equal scores keep the order they were first held in.
			PlayGamesScore[] sorted = list.OrderByDescending(score => score.value).ToArray();
			callback(sorted, null);
		}

		/// <summary>
		/// Loads a player by id. The callback gets (player, error); the player is null for an unknown id.
		/// </summary>
		public static void LoadPlayer(string playerId, Action<PlayGamesPlayer, string> callback)
		{
			Engine.Print("[playgames] LoadPlayer " + playerId);
			if (callback == null)
			{
				return;
			}

			string name;
			if (signedIn && playerId == LocalPlayerId)
			{
				callback(new PlayGamesPlayer(LocalPlayerId, LocalPlayerName), null);
			}
			else if (playerId != null && players.TryGetValue(playerId, out name))
			{
				callback(new PlayGamesPlayer(playerId, name), null);
			}
			else
			{
				callback(null, "Unknown player: " + playerId);
			}
		}

		/// <summary>
		/// Loads a player's picture: always a blank one.
		/// </summary>
		public static void LoadPlayerImage(string playerId, Action<Texture2D> callback)
		{
			Engine.Print("[playgames] LoadPlayerImage " + playerId);
			if (callback != null)
			{
				callback(new Texture2D(64, 64));
			}
		}

		public static void ShowAchievementsUI()
		{
			Engine.Print("[playgames] ShowAchievementsUI");
		}

		public static void ShowLeaderboardsUI()
		{
			Engine.Print("[playgames] ShowLeaderboardsUI");
		}

		/// <summary>
		/// Host: another player's score as the service would hold it; the player becomes known by name.
		/// </summary>
		public static void AddScore(string leaderboardId, string playerId, string name, long value)
		{
			players[playerId] = name;
			Keep(leaderboardId, playerId, value);
		}

		static void Keep(string leaderboardId, string playerId, long value)
		{
			Dictionary<string, long> board;
			if (!scores.TryGetValue(leaderboardId, out board))
			{
				board = new Dictionary<string, long>();
				scores[leaderboardId] = board;
			}

			long best;
			if (!board.TryGetValue(playerId, out best) || value > best)
			{
				board[playerId] = value;
			}
		}

		static void Answer(Action<bool, string> callback, bool success, string error)
		{
			if (callback != null)
			{
				callback(success, error);
			}
		}
	}
}
