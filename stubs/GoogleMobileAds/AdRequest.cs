// Stand-in for the Google Mobile Ads plugin's AdRequest and its Builder: no ad is served, so the test devices go nowhere.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
