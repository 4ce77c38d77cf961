// Stand-in for Prime31's Etcetera (Android) plugin calls: prints them; an alert stays open until the host answers it.
using UnityEngine;

public static class EtceteraAndroid
{
	static bool alertOpen;

	static EtceteraAndroid()
	{
		Engine.Resetting += () => { alertOpen = false; };
	}

	public static void enableImmersiveMode(bool shouldEnable)
	{
		Engine.Print("[etcetera] enableImmersiveMode " + shouldEnable);
	}

	public static void shareWithNativeShareIntent(string text, string subject, string chooserText, string fullPathToImage)
	{
		Engine.Print("[etcetera] shareWithNativeShareIntent text: \"" + text + "\" subject: \"" + subject + "\" chooser: \"" + chooserText + "\" image: \"" + fullPathToImage + "\"");
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Engine.Print("[etcetera] showAlert \"" + title + "\" \"" + message + "\" buttons: [" + positiveButton + "] [" + negativeButton + "]");
		alertOpen = true;
	}

	/// <summary>
	/// Host: presses a button of the open alert. False when no alert is open.
	/// </summary>
	public static bool AnswerAlert(string buttonText)
	{
		if (!alertOpen)
		{
			return false;
		}

		alertOpen = false;
		Engine.Print("[etcetera] alert answered [" + buttonText + "]");
		EtceteraAndroidManager.RaiseAlertButtonClicked(buttonText);
		return true;
	}
}
