// Stand-in for the Flurry analytics SDK (what FlurryAnalyticsAndroid calls): each call prints its name and parameters.
using System.Collections.Generic;
using UnityEngine;

namespace Flurry
{
	public static class FlurrySession
	{
		public static void Start(string apiKey)
		{
			// Unlike the Flurry SDK, this stub only prints the call and sends nothing.
			Engine.Print("[flurry] Start " + apiKey);
		}

		public static void Log(string eventName)
		{
			Engine.Print("[flurry] Log " + eventName);
		}

		public static void Log(string eventName, IDictionary<string, string> parameters, bool timed)
		{
			string line = "[flurry] Log " + eventName;
			if (parameters != null)
			{
				List<string> pairs = new List<string>();
				foreach (KeyValuePair<string, string> parameter in parameters)
				{
					pairs.Add(parameter.Key + "=" + parameter.Value);
				}
				line += " {" + string.Join(", ", pairs) + "}";
			}
			if (timed)
			{
				line += " (timed)";
			}
			Engine.Print(line);
		}
	}
}
