// Stand-in for NGUI's UICamera: delivers a press to an object as NGUI does (OnPress(true), then OnPress(false)) from
// inside the next frame; the front-most collider of the user interface over the pressed point takes it, in place of a raycast.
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
	/// collider and a component that handles OnPress, and no collider of the user interface in front of it
	/// (higher panel depth, then widget depth) covers its centre.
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
				return !Covered(go);
			}
		}

		return false;
	}

	/// <summary>
	/// Host: a press and release on the object, delivered in the next frame after the pending Starts, if it
	/// still reaches the object then. Returns false, doing nothing, when the press would not reach it now.
	/// </summary>
	public static bool Press(GameObject go)
	{
		if (!CanPress(go))
		{
			return false;
		}

		Engine.Later(() =>
		{
			if (!CanPress(go))
			{
				return;
			}

			Vector3 point = go.transform.position;
			lastHit.point = point;
			if (Camera.main != null)
			{
				lastTouchPosition = Camera.main.WorldToScreenPoint(point);
			}

			go.SendMessage("OnPress", true);
			go.SendMessage("OnPress", false);
		});
		return true;
	}

	static bool Covered(GameObject go)
	{
		Bounds point = new Bounds(go.collider.bounds.center, Vector3.zero);
		long depth = Depth(go);
		foreach (GameObject other in Engine.SceneObjects)
		{
			Collider c = other.collider;
			if (c != null && c.enabled && c.bounds.Intersects(point) && other.GetComponentInParent<UIRoot>() != null && Depth(other) > depth)
			{
				return true;
			}
		}

		return false;
	}

	static long Depth(GameObject go)
	{
		UIPanel panel = go.GetComponentInParent<UIPanel>();
		UIWidget widget = go.GetComponentInParent<UIWidget>();
		return (panel == null ? 0 : panel.depth) * 100000L + (widget == null ? 0 : widget.depth);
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
