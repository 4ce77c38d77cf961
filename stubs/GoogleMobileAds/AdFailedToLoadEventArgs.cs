// Stand-in for the Google Mobile Ads plugin's AdFailedToLoadEventArgs: the failure message of a load.
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}
}
