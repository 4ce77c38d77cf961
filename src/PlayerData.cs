using UnityEngine;
using System;

/// <summary>
/// A player of the game platform. The base knows no picture; a platform's own player loads it.
/// </summary>
public class PlayerData
{
	private string playerId;
	private string name;

	public PlayerData(string playerId, string name)
	{
		this.playerId = playerId;
		this.name = name;
	}

	public string PlayerId
	{
		get
		{
			return playerId;
		}
	}

	public string Name
	{
		get
		{
			return name;
		}
	}

	/// <summary>
	/// Loads the player's profile picture; the callback gets null when there is none.
	/// </summary>
	public virtual void LoadProfileImage(Action<Texture2D> callback)
	{
		if (callback != null)
		{
			callback(null);
		}
	}
}
