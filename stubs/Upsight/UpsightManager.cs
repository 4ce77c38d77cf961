// Stand-in for the Upsight plugin's UpsightManager: the content display and dismiss events; Upsight raises them.
using System;
using UnityEngine;

public class UpsightManager : MonoBehaviour
{
	static UpsightManager()
	{
		Engine.Resetting += () =>
		{
			contentDidDisplayEvent = null;
			contentDismissedEvent = null;
		};
	}

	public static event Action<string> contentDidDisplayEvent;
	public static event Action<string, string> contentDismissedEvent;

	internal static void RaiseContentDidDisplay(string placementID)
	{
		if (contentDidDisplayEvent != null)
		{
			contentDidDisplayEvent(placementID);
		}
	}

	internal static void RaiseContentDismissed(string placementID, string dismissType)
	{
		if (contentDismissedEvent != null)
		{
			contentDismissedEvent(placementID, dismissType);
		}
	}
}
