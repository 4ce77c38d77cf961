// Stand-in for Prime31's EtceteraAndroidManager: the alert button event; EtceteraAndroid raises it.
using System;
using UnityEngine;

public class EtceteraAndroidManager : MonoBehaviour
{
	static EtceteraAndroidManager()
	{
		Engine.Resetting += () => { alertButtonClickedEvent = null; };
	}

	public static event Action<string> alertButtonClickedEvent;

	internal static void RaiseAlertButtonClicked(string buttonText)
	{
		if (alertButtonClickedEvent != null)
		{
			alertButtonClickedEvent(buttonText);
		}
	}
}
