// Stand-in for Prime31's Facebook for Android plugin calls: prints them, keeps the session state (never logged in) and completes dialogs a frame later.
using System.Collections.Generic;
using UnityEngine;

public static class FacebookAndroid
{
	static string accessToken = string.Empty;

	static FacebookAndroid()
	{
		Engine.Resetting += () => { accessToken = string.Empty; };
	}

	public static void init(bool printKeyHash)
	{
		Engine.Print("[facebook] init");
	}

	public static void setSessionLoginBehavior(FacebookSessionLoginBehavior loginBehavior)
	{
		Engine.Print("[facebook] setSessionLoginBehavior " + loginBehavior);
	}

	/// <summary>
	/// The session's token; empty when logged out.
	/// </summary>
	public static string getAccessToken()
	{
		return accessToken;
	}

	public static bool isSessionValid()
	{
		return accessToken != string.Empty;
	}

	public static void logout()
	{
		Engine.Print("[facebook] logout");
		accessToken = string.Empty;
	}

	/// <summary>
	/// Prints the dialog and completes it on the next frame.
	/// </summary>
	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		string line = "[facebook] showDialog " + dialogType;
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> field in parameters)
			{
				line += " " + field.Key + ": \"" + field.Value + "\"";
			}
		}
		Engine.Print(line);

		Engine.Later(() => FacebookManager.RaiseDialogCompletedWithUrl("fbconnect://success?dialog=" + dialogType));
	}
}
