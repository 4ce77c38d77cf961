using UnityEngine;

/// <summary>
/// This script makes it possible to use a normal camera as a viewport background for your 2D GUI.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Source camera used for rendering. This camera will be matched to the target camera's rect.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Top-left anchor point for the viewport camera.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Bottom-right anchor point for the viewport camera.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Used to handle full-screen wide-screen cameras.
	/// </summary>

	public float fullSize = 1f;
	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		// Falls back to the main camera when none is assigned.
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Screen y grows upward, so tl.y exceeds br.y. Example: on a 1000x500 screen, tl
			// (100,400) and br (600,100) give rect x 0.1, y 0.2, width 0.5, height 0.6.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// Orthographic size follows the rect height, so with fullSize 1 a rect of height 0.6
			// gets size 0.6.
			float adjusted = fullSize * rect.height;

			// Assigns only on change, since this runs every frame and in the editor.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != adjusted) mCam.orthographicSize = adjusted;
		}
	}
}
