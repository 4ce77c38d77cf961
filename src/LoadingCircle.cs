/*
 * Spins the circle widget at rotationSpeed degrees per second, using unscaled time so it keeps
 * turning while Time.timeScale is 0.
 */
using UnityEngine;

public class LoadingCircle : MonoBehaviour 
{
	public UIWidget circle;
	public float rotationSpeed = -200;

	public void Update()
	{
		circle.transform.Rotate(Vector3.forward, rotationSpeed * Time.unscaledDeltaTime);
	}
}
