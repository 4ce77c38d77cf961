/*
 * Passes each Analytics call unchanged to FlurrySession. Initialize keeps the base class's empty
 * body, so the session begins only when StartSession is called.
 */
using UnityEngine;
using System.Collections.Generic;
using Flurry;

/// <summary>
/// Analytics through Flurry.
/// </summary>
public class FlurryAnalyticsAndroid : Analytics
{
	public override void StartSession(string apiKey)
	{
		FlurrySession.Start(apiKey);
	}

	public override void LogEvent(string eventName)
	{
		FlurrySession.Log(eventName);
	}

	public override void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed)
	{
		FlurrySession.Log(eventName, parameters, timed);
	}
}
