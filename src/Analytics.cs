/*
 * Defines the contract for analytics backends: Initialize does nothing unless a subclass overrides
 * it, and StartSession and both LogEvent forms must be implemented.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base for analytics adapters.
/// </summary>
public abstract class Analytics
{
	public virtual void Initialize()
	{

	}

	public abstract void StartSession(string apiKey);

	public abstract void LogEvent(string eventName);

	public abstract void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed);
}
