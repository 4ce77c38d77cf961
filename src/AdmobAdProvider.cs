/*
 * Serves AdMob interstitials per location and declines every reward video. Each location gets one
 * Interstitial wrapper holding an InterstitialAd and the latest load callback. The wrapper's AdMob
 * event handlers forward load success or failure to that callback, which is how AdManager learns
 * the outcome. Initialize builds the single AdRequest that every load reuses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobAdProvider : AdProvider
{
    /// <summary>
    /// Built in Initialize and passed to every LoadAd, so Initialize has to run before the first
    /// load.
    /// </summary>
    AdRequest    adRequest;

    /// <summary>
    /// Shared by every location; the location string only keys the ads dictionary.
    /// </summary>
    public string    adUnitId = string.Empty;

    Dictionary<string, Interstitial>    ads = new Dictionary<string, Interstitial>();

    public override void Initialize()
    {
        base.Initialize();

        DebugIf.Log("Admob provider indítás");

        adRequest = new AdRequest.Builder().AddTestDevice("SIMULATOR").Build();
    }

    public override void LoadInterstitial(string location, Action<bool> result = null)
    {
        DebugIf.Log("Admob interstitial betöltése a helyre: " + location);

        Interstitial interstitial = null;

        if (!ads.TryGetValue(location, out interstitial))
        {
            // Created on the first load for a location and reused afterwards, so its event
            // handlers are attached once per location.
            interstitial = new Interstitial(location, new InterstitialAd(adUnitId), null);
            ads.Add(location, interstitial);
        }

        // Replaces any earlier callback, so only the most recent caller is told the outcome.
        interstitial.result = result;

        interstitial.advert.LoadAd(adRequest);
    }

    public override bool IsInterstitialLoaded(string location)
    {
        Interstitial interstitial = null;

        if (ads.TryGetValue(location, out interstitial))
        {
            return interstitial.advert.IsLoaded();
        }

        return false;
    }

    public override void ShowInterstitial(string location)
    {
        DebugIf.Log("Admob interstitial megjelenítése a helyre: " + location);

        Interstitial interstitial = null;

        // An unknown location is ignored without a log.
        if (ads.TryGetValue(location, out interstitial))
        {
            if (interstitial.advert.IsLoaded())
            {
                interstitial.advert.Show();
            }
            else
            {
                DebugIf.Log("Admob ad nincs betöltve, mégis show volt rá hívva: " + location);
            }
        }
    }

    /// <summary>
    /// Reward videos are not served here: failure is reported at once, inside the call, so
    /// AdManager's waterfall moves straight on to the next provider.
    /// </summary>
    public override void LoadRewardVideo(string location, Action<bool> result = null)
    {
        if (result != null)
        {
            result(false);
        }
	}
	
	public override bool IsRewardVideoLoaded(string location)
    {
		return false;
    }
	
	public override void ShowRewardVideo(string location, Action<VideoFinishedResult> result = null)
    {
        if (result != null)
        {
            // Always reported as Dismissed, so callers never see Completed from this provider.
            result(VideoFinishedResult.Dismissed);
        }
    }

    public class Interstitial
    {
        public string       location;
        public InterstitialAd    advert;
        public Action<bool> result;

        public Interstitial(string location, InterstitialAd advert, Action<bool> result = null)
        {
            DebugIf.Log("Új Admob Interstitial példányosítása a helyre: " + location);

            this.location = location;
            this.advert = advert;
            this.result = result;

            // These subscriptions turn AdMob's load events into the bool callback given to
            // LoadInterstitial.
            advert.AdLoaded += AdLoaded;
            advert.AdFailedToLoad += AdFailedToLoad;
        }

        void AdLoaded(object sender, EventArgs e)
        {
            DebugIf.Log("Admob ad betöltve: " + location);

            if (result != null)
            {
                DebugIf.Log("Admob result visszajelezve igazzal");

                result(true);
            }
        }

        void AdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            DebugIf.Log("Admob betöltése sikertelen: " + location + " - " + e.Message);

            if (result != null)
            {
                DebugIf.Log("Admob result visszajelezve hamissal");

                result(false);
            }
        }
    }

}
