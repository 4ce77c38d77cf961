// Stand-in for NGUI's UIRect: the base of widgets and panels; keeps the anchor it is given, no layout.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public GameObject anchorTarget;
	public int anchorLeft;
	public int anchorBottom;
	public int anchorRight;
	public int anchorTop;

	/// <summary>
	/// Anchors the rectangle to the target with the given pixel offsets. Only the values are kept.
	/// </summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		anchorTarget = go;
		anchorLeft = left;
		anchorBottom = bottom;
		anchorRight = right;
		anchorTop = top;
	}
}
