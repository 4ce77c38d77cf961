// Stand-in for the Google Mobile Ads plugin's InterstitialAd: prints each call; a load succeeds on the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Engine.Print("[admob] LoadAd " + adUnitId);
			Engine.Later(() =>
			{
				loaded = true;
				if (AdLoaded != null)
				{
					AdLoaded(this, EventArgs.Empty);
				}
			});
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			Engine.Print("[admob] Show " + adUnitId);
			loaded = false;
		}
	}
}
