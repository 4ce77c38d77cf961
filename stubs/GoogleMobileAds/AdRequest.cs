// Stand-in for the Google Mobile Ads plugin's AdRequest and its Builder: keeps the test devices.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public readonly List<string> testDevices;

		AdRequest(List<string> testDevices)
		{
			this.testDevices = testDevices;
		}

		public class Builder
		{
			List<string> testDevices = new List<string>();

			public Builder AddTestDevice(string deviceId)
			{
				testDevices.Add(deviceId);
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest(new List<string>(testDevices));
			}
		}
	}
}
