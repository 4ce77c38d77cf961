/*
 * Picks an ad provider for each named location and remembers which one has an ad ready. Loading
 * walks the adProviders list in order. Each provider's asynchronous callback either records its
 * index in a per-location dictionary or moves on to the next provider. Showing looks up that
 * index, hands the call to that provider and drops the entry, so each successful load allows one
 * show. Interstitials and reward videos keep separate dictionaries but follow the same path, and
 * Initialize forwards to every provider.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AdManager : MonoBehaviour
{
	
	/// <summary>
	/// Gets the Ad Manager instance. Finds the instance in the scene if the instance is null and this is the first access from code.
	/// </summary>
	static AdManager instance = null;
	/// <summary>
	/// Falls back to a scene search only while no instance has been set, and caches what it finds
	/// in the static field.
	/// </summary>
	public static AdManager Instance {
		get {
			if( object.ReferenceEquals( instance, null ) )
				instance = FindObjectOfType<AdManager>();
			return instance;
		}
	}
	
	public void Awake()
	{
		// The first AdManager to wake becomes the instance; any later ones leave it unchanged.
		if (instance == null) {
			instance = this;
		}
	}

	/// <summary>
	/// Order matters: loading tries providers from index 0 upwards, and stored indices point into
	/// this list, so it must not be reordered between a load and its show.
	/// </summary>
	public List<AdProvider>    adProviders = new List<AdProvider>();

	public Action	interstitialShown;
	public Action	interstitialHidden;

	/// <summary>
	/// Maps a location to the index of the provider whose load succeeded; a later success
	/// overwrites the entry, and a failed attempt does not remove an earlier one.
	/// </summary>
	private Dictionary<string, int>	interstitialLoadedForLocation = new Dictionary<string, int>();
	private Dictionary<string, int>	rewardVideoLoadedForLocation = new Dictionary<string, int>();

	public void Initialize()
	{
		foreach(var provider in adProviders)
		{
			provider.Initialize();
		}
	}

	public void LoadInterstitial(string location)
	{
		DebugIf.Log( "Admanager interstitial betöltése a helyre: " + location );
		
		// With an empty list there is no provider at index 0 to start from.
		if (adProviders == null || adProviders.Count <= 0) {
			DebugIf.Log("Nincs egy AdProvider sem felvéve.");
			return;
		}

		TryLoadInterstitial(location, 0);
	}
	
	public void ShowInterstitial(string location)
	{
		DebugIf.Log( "Admanager interstitial megjelenítése a helyre: " + location );
		
		int provider = 0;
		
		if (interstitialLoadedForLocation.TryGetValue(location, out provider))
		{
			DebugIf.Log( "Admanager talált betöltött interstitialt: " + provider );
			adProviders[provider].ShowInterstitial(location);
			// Removing the entry after showing means another LoadInterstitial is needed before the
			// next show for this location.
			interstitialLoadedForLocation.Remove(location);
		}
		else
		{
			DebugIf.Log( "Admanager nem talált egyetlen providert sem a helyre: " + location  );
		}
	}
	
	/// <summary>
	/// Tries one provider and, through its callback, the ones after it. With three providers: index
	/// 0 reports false, so provider becomes 1 and index 1 is tried; if that reports true, the
	/// location maps to 1. If all three fail, nothing is recorded.
	/// </summary>
	private void TryLoadInterstitial(string location, int provider)
	{
		DebugIf.Log( "Admanager interstitial betöltése, hely: " + location + ", provider: " + provider );
		
		adProviders[provider].LoadInterstitial(location, (success) => {
			if (success)
			{
				DebugIf.Log( "Admanager interstitial betöltés sikeres, hely: " + location + ", provider: " + provider );
				interstitialLoadedForLocation[location] = provider;
			}
			else
			{
				DebugIf.Log( "Admanager interstitial betöltése sikertelen, hely: " + location + ", provider: " + provider );
				
				provider ++;
				
				// After the last provider fails, the chain stops without further notice.
				if (provider < adProviders.Count)
				{
					DebugIf.Log( "Folytatás a követkeő provider-rel: " + provider );
					TryLoadInterstitial(location, provider);
				}
			}
		});
	}

	
	public void LoadRewardVideo(string location)
	{
		DebugIf.Log( "Admanager reward video betöltése a helyre: " + location );
		
		if (adProviders == null || adProviders.Count <= 0) {
			DebugIf.Log("Nincs egy AdProvider sem felvéve.");
			return;
		}
		
		TryLoadRewardVideo(location, 0);
	}
	
	public bool IsRewardVideoLoaded(string location)
	{
		// Only the recorded success is checked, not the provider's own IsRewardVideoLoaded.
		return rewardVideoLoadedForLocation.ContainsKey(location);
	}
	
	public void ShowRewardVideo(string location, Action<AdProvider.VideoFinishedResult> result = null)
	{
		DebugIf.Log( "Admanager reward video megjelenítése a helyre: " + location );
		
		int provider = 0;
		
		if (rewardVideoLoadedForLocation.TryGetValue(location, out provider))
		{
			DebugIf.Log( "Admanager talált betöltött reward videót: " + provider );
			// The caller's callback is passed on unchanged; when nothing is loaded for the
			// location, it is never invoked.
			adProviders[provider].ShowRewardVideo(location, result);
			rewardVideoLoadedForLocation.Remove(location);
		}
		else
		{
			DebugIf.Log( "Admanager nem talált egyetlen betöltött reward videót sem a helyre: " + location  );
		}
	}
	
	/// <summary>
	/// Same waterfall as TryLoadInterstitial, recording into rewardVideoLoadedForLocation instead.
	/// </summary>
	private void TryLoadRewardVideo(string location, int provider)
	{
		DebugIf.Log( "Admanager reward videó betöltése, hely: " + location + ", provider: " + provider );
		
		adProviders[provider].LoadRewardVideo(location, (success) => {
			if (success)
			{
				DebugIf.Log( "Admanager reward videó betöltés sikeres, hely: " + location + ", provider: " + provider );
				rewardVideoLoadedForLocation[location] = provider;
			}
			else
			{
				DebugIf.Log( "Admanager reward videó betöltése sikertelen, hely: " + location + ", provider: " + provider );
				
				provider ++;
				
				if (provider < adProviders.Count)
				{
					DebugIf.Log( "Folytatás a követkeő provider-rel: " + provider );
					TryLoadRewardVideo(location, provider);
				}
			}
		});
	}
	
}
