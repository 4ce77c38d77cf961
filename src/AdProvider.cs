/*
 * Defines the contract each ad network implements for AdManager: load calls report success through
 * a bool callback, and reward video shows report whether the video was Dismissed or Completed.
 */
using System;
using UnityEngine;

public abstract class AdProvider
{
    public bool onlyShowLoadedAds = true;

    public virtual void Initialize()
    {

    }

    public abstract void LoadInterstitial(string location, Action<bool> result = null);
    public abstract bool IsInterstitialLoaded(string location);
    public abstract void ShowInterstitial(string location);

    public abstract void LoadRewardVideo(string location, Action<bool> result = null);
    public abstract bool IsRewardVideoLoaded(string location);
	public abstract void ShowRewardVideo(string location, Action<VideoFinishedResult> result = null);
	
	public enum VideoFinishedResult
	{
		Dismissed,
		Completed
	}
}
