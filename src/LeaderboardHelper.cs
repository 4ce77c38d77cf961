using UnityEngine;
using System.Collections.Generic;

public static class LeaderboardHelper
{
	/// <summary>
	/// Finds the other players' scores next to a score. Returns two entries, either of which may be null:
	/// [0] the highest score below it, [1] the lowest score at or above it. The player's own entry and
	/// null entries are skipped. playersBeaten gets the ids of the other players below the score.
	/// A null leaderboard gives null and an empty list.
	/// </summary>
	public static LeaderboardData.Score[] FindNeighbouringScoreInLeaderboard(LeaderboardData leaderboard, string playerId, int score, out List<string> playersBeaten)
	{
		playersBeaten = new List<string>();

		if (leaderboard == null)
		{
			return null;
		}

		LeaderboardData.Score lower = null;
		LeaderboardData.Score higher = null;

		if (leaderboard.scores != null)
		{
			foreach (LeaderboardData.Score entry in leaderboard.scores)
			{
				if (entry == null || entry.playerId == playerId)
				{
					continue;
				}

				if (entry.value < score)
				{
					if (!playersBeaten.Contains(entry.playerId))
					{
						playersBeaten.Add(entry.playerId);
					}

					if (lower == null || entry.value > lower.value)
					{
						lower = entry;
					}
				}
				else if (higher == null || entry.value < higher.value)
				{
					higher = entry;
				}
			}
		}

		return new LeaderboardData.Score[] { lower, higher };
	}
}
