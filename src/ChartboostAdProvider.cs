/*
 * Adapts the static ChartboostAds API to AdProvider by turning its global, location-keyed events
 * into per-call callbacks. Initialize attaches the event handlers, and it must run before any load
 * or show, because without it no callback ever fires. Each load stores the caller's callback under
 * its location and starts caching, and OnCached or OnCacheFailed later removes that callback and
 * reports the result. A reward video stores its result callback when shown. OnVideoCompleted marks
 * the location, and OnDismissed reports Completed or Dismissed depending on that mark.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Chartboost;

/// <summary>
/// Ad provider over Chartboost: interstitials and reward videos per location. While an interstitial is
/// on screen, AdManager's interstitialShown and interstitialHidden tell the game.
/// </summary>
public class ChartboostAdProvider : AdProvider
{
	/// <summary>
	/// Guards the subscription so that repeated Initialize calls don't attach the handlers twice
	/// and report every result twice.
	/// </summary>
	private bool subscribed;

	/// <summary>
	/// The pending load callback of each location; only the latest load's result is reported.
	/// </summary>
	private Dictionary<string, Action<bool>> interstitialLoads = new Dictionary<string, Action<bool>>();
	/// <summary>
	/// This map is kept apart from interstitialLoads because the same location string can be cached
	/// for both ad types, and ReportLoad picks the map by ad type.
	/// </summary>
	private Dictionary<string, Action<bool>> rewardVideoLoads = new Dictionary<string, Action<bool>>();

	/// <summary>
	/// The result callback of each reward video on screen, and the locations whose video was watched.
	/// </summary>
	private Dictionary<string, Action<VideoFinishedResult>> rewardVideoResults = new Dictionary<string, Action<VideoFinishedResult>>();
	private HashSet<string> completedVideos = new HashSet<string>();

	public override void Initialize()
	{
		base.Initialize();

		DebugIf.Log("Chartboost provider indítás");

		if (!subscribed)
		{
			subscribed = true;
			ChartboostAds.Cached += OnCached;
			ChartboostAds.CacheFailed += OnCacheFailed;
			ChartboostAds.Displayed += OnDisplayed;
			ChartboostAds.Dismissed += OnDismissed;
			ChartboostAds.VideoCompleted += OnVideoCompleted;
		}
	}

	/// <summary>
	/// A null result is still stored, so the location has a pending entry that is removed when the
	/// load reports.
	/// </summary>
	public override void LoadInterstitial(string location, Action<bool> result = null)
	{
		DebugIf.Log("Chartboost interstitial betöltése a helyre: " + location);
		interstitialLoads[location] = result;
		ChartboostAds.Cache(ChartboostAdType.Interstitial, location);
	}

	public override bool IsInterstitialLoaded(string location)
	{
		return ChartboostAds.IsCached(ChartboostAdType.Interstitial, location);
	}

	public override void ShowInterstitial(string location)
	{
		DebugIf.Log("Chartboost interstitial megjelenítése a helyre: " + location);

		// When nothing is cached, nothing is shown, so interstitialShown and interstitialHidden
		// never fire for this call.
		if (IsInterstitialLoaded(location))
		{
			ChartboostAds.Show(ChartboostAdType.Interstitial, location);
		}
		else
		{
			DebugIf.Log("Chartboost interstitial nincs betöltve: " + location);
		}
	}

	public override void LoadRewardVideo(string location, Action<bool> result = null)
	{
		DebugIf.Log("Chartboost reward videó betöltése a helyre: " + location);
		rewardVideoLoads[location] = result;
		ChartboostAds.Cache(ChartboostAdType.RewardedVideo, location);
	}

	public override bool IsRewardVideoLoaded(string location)
	{
		return ChartboostAds.IsCached(ChartboostAdType.RewardedVideo, location);
	}

	/// <summary>
	/// A video that is not loaded reports Dismissed at once, so the caller grants no reward.
	/// </summary>
	public override void ShowRewardVideo(string location, Action<VideoFinishedResult> result = null)
	{
		DebugIf.Log("Chartboost reward videó megjelenítése a helyre: " + location);

		if (!IsRewardVideoLoaded(location))
		{
			DebugIf.Log("Chartboost reward videó nincs betöltve: " + location);
			if (result != null)
			{
				result(VideoFinishedResult.Dismissed);
			}
			return;
		}

		// The callback is stored only after the video is known to be cached, and OnDismissed takes
		// it out, so a second dismissal at this location finds nothing to report.
		rewardVideoResults[location] = result;
		// Clearing the mark before showing stops a completion left over from an earlier video at
		// this location from turning this video's dismissal into Completed.
		completedVideos.Remove(location);
		ChartboostAds.Show(ChartboostAdType.RewardedVideo, location);
	}

	private void OnCached(ChartboostAdType type, string location)
	{
		ReportLoad(type, location, true);
	}

	private void OnCacheFailed(ChartboostAdType type, string location, string error)
	{
		DebugIf.Log("Chartboost betöltése sikertelen: " + location + " - " + error);
		ReportLoad(type, location, false);
	}

	private void ReportLoad(ChartboostAdType type, string location, bool success)
	{
		// Every type other than Interstitial, rewarded video included, uses the reward map.
		Dictionary<string, Action<bool>> loads = type == ChartboostAdType.Interstitial ? interstitialLoads : rewardVideoLoads;
		Action<bool> result;
		// A location with no stored entry is ignored. The entry is removed before the callback
		// runs, so the callback may start a new load for the same location.
		if (location != null && loads.TryGetValue(location, out result))
		{
			loads.Remove(location);
			if (result != null)
			{
				result(success);
			}
		}
	}

	private void OnDisplayed(ChartboostAdType type, string location)
	{
		if (type == ChartboostAdType.Interstitial)
		{
			AdManager manager = AdManager.Instance;
			if (manager != null && manager.interstitialShown != null)
			{
				manager.interstitialShown();
			}
		}
	}

	/// <summary>
	/// This only marks the location; the result is reported when the video is dismissed.
	/// </summary>
	private void OnVideoCompleted(string location)
	{
		completedVideos.Add(location);
	}

	private void OnDismissed(ChartboostAdType type, string location)
	{
		if (type == ChartboostAdType.Interstitial)
		{
			AdManager manager = AdManager.Instance;
			if (manager != null && manager.interstitialHidden != null)
			{
				manager.interstitialHidden();
			}
			return;
		}

		Action<VideoFinishedResult> result;
		if (rewardVideoResults.TryGetValue(location, out result))
		{
			rewardVideoResults.Remove(location);
			// Remove returns whether the mark was present, so one call both reads and clears it.
			// For example, a completion followed by a dismissal gives Completed, while a dismissal
			// alone gives Dismissed.
			bool completed = completedVideos.Remove(location);
			if (result != null)
			{
				result(completed ? VideoFinishedResult.Completed : VideoFinishedResult.Dismissed);
			}
		}
	}
}
