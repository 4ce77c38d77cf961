using UnityEngine;

/// <summary>
/// The scores of a leaderboard as the game platform returned them, best first.
/// </summary>
public class LeaderboardData
{
	public Score[] scores = new Score[0];

	public LeaderboardData(Score[] scores)
	{
		this.scores = scores;
	}

	public enum TimeScope
	{
		AllTime
	}

	public class Score
	{
		public string playerId;
		public long value;

		public Score(string playerId, long value)
		{
			this.playerId = playerId;
			this.value = value;
		}
	}
}
