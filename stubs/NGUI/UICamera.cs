// Stand-in for NGUI's UICamera: delivers a press to an object as NGUI does (OnPress(true), then OnPress(false)); no raycasting.
using System;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static UICamera()
	{
		Engine.Resetting += () =>
		{
			lastHit = new RaycastHit();
			lastTouchPosition = Vector2.zero;
		};
	}

	/// <summary>
	/// The hit of the last press.
	/// </summary>
	public static RaycastHit lastHit;

	/// <summary>
	/// The screen position of the last press.
	/// </summary>
	public static Vector2 lastTouchPosition;

	/// <summary>
	/// Host: true when a press would reach the object: it is active in the hierarchy, has an enabled
	/// collider and a component that handles OnPress.
	/// </summary>
	public static bool CanPress(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return false;
		}

		if (go.collider == null || !go.collider.enabled)
		{
			return false;
		}

		foreach (MonoBehaviour behaviour in go.GetComponentsInChildren<MonoBehaviour>(true))
		{
			// Only the object's own components receive the press.
			if (behaviour != null && behaviour.gameObject == go && HasOnPress(behaviour.GetType()))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Host: a press and release on the object. Returns false, doing nothing, when the press would not
	/// reach it.
	/// </summary>
	public static bool Press(GameObject go)
	{
		if (!CanPress(go))
		{
			return false;
		}

		Vector3 point = go.transform.position;
		lastHit.point = point;
		if (Camera.main != null)
		{
			lastTouchPosition = Camera.main.WorldToScreenPoint(point);
		}

		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
		return true;
	}

	static bool HasOnPress(Type type)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		for (Type t = type; t != null; t = t.BaseType)
		{
			foreach (MethodInfo method in t.GetMethods(flags))
			{
				if (method.Name == "OnPress")
				{
					return true;
				}
			}
		}

		return false;
	}
}
