/*
 * Animates this transform's local position, rotation and scale from the start transform to the end
 * transform over time seconds with an ease-in-out curve. The optional WaypointAnimation caller is
 * notified once at the end. StartMovement begins a run, and Start must have built the curve before
 * the first moving frame.
 */
using UnityEngine;

public class SimpleMover : MonoBehaviour 
{
	public Transform start;
	public Transform end;
	public float time = 1;
	private float moveStartedTime;
	private bool moving;
	private AnimationCurve curve;
	private WaypointAnimation caller;

	// Use this for initialization
	void Start () 
	{
		curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (moving)
		{
            // Animation progress is the elapsed time since the start divided by the animation time
            // We know that the animation is completed when elapsed time/total time equals 1
            float moveElapsed = Mathf.InverseLerp(moveStartedTime, moveStartedTime + time, Time.time);

			// Interpolate changes in location, rotation or scale
			transform.localPosition = Vector3.Lerp(start.localPosition, end.localPosition, curve.Evaluate(moveElapsed));
			transform.localRotation = Quaternion.Slerp(start.localRotation, end.localRotation, curve.Evaluate(moveElapsed));
			transform.localScale = Vector3.Lerp(start.localScale, end.localScale, curve.Evaluate(moveElapsed));

            // Animation finished
			if (moveElapsed >= 1)
			{
				moving = false;
				if (caller != null)
				{
					caller.AnimationFinished();
				}
			}
		}
	}

	public void StartMovement(WaypointAnimation caller = null)
	{
		moving = true;
		moveStartedTime = Time.time;
		// Calling again restarts from the start pose and replaces the caller to be notified.
		this.caller = caller;
	}
}
