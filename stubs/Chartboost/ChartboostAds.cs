// Stand-in for the Chartboost SDK (what ChartboostAdProvider calls): caches interstitials and rewarded videos per location and shows them, reporting through its static events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Chartboost
{
	public enum ChartboostAdType
	{
		Interstitial,
		RewardedVideo
	}

	public static class ChartboostAds
	{
		/// <summary>
		/// Frames a shown ad stays on screen.
		/// </summary>
		const int ShowFrames = 30;

		static HashSet<string> cached = new HashSet<string>();

		/// <summary>
		/// Host knob: while set, the network has no ad to give and every cache fails.
		/// </summary>
		public static bool NoFill;

		static ChartboostAds()
		{
			Engine.Resetting += () =>
			{
				cached.Clear();
				NoFill = false;
				Cached = null;
				CacheFailed = null;
				Displayed = null;
				Dismissed = null;
				VideoCompleted = null;
			};
		}

		/// <summary>
		/// An ad finished caching: (type, location).
		/// </summary>
		public static event Action<ChartboostAdType, string> Cached;

		/// <summary>
		/// An ad could not be cached: (type, location, error).
		/// </summary>
		public static event Action<ChartboostAdType, string, string> CacheFailed;

		/// <summary>
		/// An ad came on screen: (type, location).
		/// </summary>
		public static event Action<ChartboostAdType, string> Displayed;

		/// <summary>
		/// An ad left the screen: (type, location).
		/// </summary>
		public static event Action<ChartboostAdType, string> Dismissed;

		/// <summary>
		/// A rewarded video was watched to the end: (location). Raised before its Dismissed.
		/// </summary>
		public static event Action<string> VideoCompleted;

		/// <summary>
		/// Caches an ad for the location; the answer comes on the next frame.
		/// </summary>
		public static void Cache(ChartboostAdType type, string location)
		{
			Engine.Print("[chartboost] Cache " + type + " " + location);
			Engine.Later(() =>
			{
				if (string.IsNullOrEmpty(location) || NoFill)
				{
					if (CacheFailed != null)
					{
						CacheFailed(type, location, NoFill ? "No fill" : "No location");
					}
					return;
				}

				cached.Add(Key(type, location));
				if (Cached != null)
				{
					Cached(type, location);
				}
			});
		}

		public static bool IsCached(ChartboostAdType type, string location)
		{
			return cached.Contains(Key(type, location));
		}

		/// <summary>
		/// Shows the cached ad of the location, which uses it up: it is displayed on the next frame and
		/// dismissed 30 frames later; a rewarded video is completed just before its dismissal.
		/// </summary>
		public static void Show(ChartboostAdType type, string location)
		{
			if (!cached.Remove(Key(type, location)))
			{
				Engine.Print("[chartboost] Show " + type + " " + location + ": nothing cached");
				return;
			}

			Engine.Print("[chartboost] Show " + type + " " + location);
			Engine.Later(() =>
			{
				if (Displayed != null)
				{
					Displayed(type, location);
				}

				Engine.Later(() =>
				{
					if (type == ChartboostAdType.RewardedVideo && VideoCompleted != null)
					{
						VideoCompleted(location);
					}
					if (Dismissed != null)
					{
						Dismissed(type, location);
					}
				}, ShowFrames);
			});
		}

		static string Key(ChartboostAdType type, string location)
		{
			return type + "/" + location;
		}
	}
}
