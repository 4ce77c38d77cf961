// Stand-in for the Upsight plugin calls: prints them; a content request is displayed on the next frame and dismissed 30 frames later.
using System.Collections.Generic;
using UnityEngine;

public static class Upsight
{
	/// <summary>
	/// Frames a displayed content stays on screen.
	/// </summary>
	const int ContentFrames = 30;

	public static void init(string appToken, string appSecret, string gcmProjectNumber)
	{
		Engine.Print("[upsight] init " + appToken);
	}

	public static void preloadContentRequest(string placementID, Dictionary<string, object> dimensions)
	{
		Engine.Print("[upsight] preloadContentRequest " + placementID);
	}

	public static void sendContentRequest(string placementID, bool showsOverlayImmediately, bool shouldAnimate, Dictionary<string, object> dimensions)
	{
		Engine.Print("[upsight] sendContentRequest " + placementID);
		Engine.Later(() =>
		{
			UpsightManager.RaiseContentDidDisplay(placementID);
			Engine.Later(() => UpsightManager.RaiseContentDismissed(placementID, "closed"), ContentFrames);
		});
	}
}
