// Stand-in for Prime31's FacebookManager: the Facebook events, FacebookSessionLoginBehavior, Prime31.P31Error and the P31Extensions namespace.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
	static FacebookManager()
	{
		Engine.Resetting += () =>
		{
			sessionOpenedEvent = null;
			loginFailedEvent = null;
			dialogCompletedWithUrlEvent = null;
			dialogFailedEvent = null;
			shareDialogFailedEvent = null;
			shareDialogSucceededEvent = null;
		};
	}

	public static event Action sessionOpenedEvent;
	public static event Action<Prime31.P31Error> loginFailedEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action<Prime31.P31Error> dialogFailedEvent;
	public static event Action<Prime31.P31Error> shareDialogFailedEvent;
	public static event Action<Dictionary<string, object>> shareDialogSucceededEvent;

	internal static void RaiseDialogCompletedWithUrl(string url)
	{
		if (dialogCompletedWithUrlEvent != null)
		{
			dialogCompletedWithUrlEvent(url);
		}
	}
}

public enum FacebookSessionLoginBehavior
{
	SSOOnly
}

namespace Prime31
{
	/// <summary>
	/// An error reported by a plugin.
	/// </summary>
	public class P31Error
	{
		public string message;

		public override string ToString()
		{
			return message;
		}
	}
}

namespace P31Extensions
{
	/// <summary>
	/// Holds the namespace open; the game uses nothing from it.
	/// </summary>
	internal static class P31ExtensionsPlaceholder
	{
	}
}
