// Stand-in for NGUI's UIScrollView: reports a finished drag with its momentum; no scrolling.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragFinished;

	public Vector3 currentMomentum;

	/// <summary>
	/// Host: a drag that ends with the given momentum.
	/// </summary>
	public void Drag(Vector3 momentum)
	{
		currentMomentum = momentum;
		if (onDragFinished != null)
		{
			onDragFinished();
		}
	}
}
