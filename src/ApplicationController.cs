/*
 * Sets the frame rate and screen sleep at startup and keeps Android immersive mode on. Immersive
 * mode is reapplied at start, on every focus or pause callback, and, outside debug builds, every
 * two seconds from an endless coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApplicationController : MonoBehaviour {

	[SerializeField]
	public int targetFrameRate = 60;

	private void Awake () {

		// In the editor, or when the field is 0, a value of -1 lets the platform choose its
		// default rate.
		if(Application.isEditor || targetFrameRate == 0) {
			Application.targetFrameRate = -1;
		} else {
			Application.targetFrameRate = targetFrameRate;
		}

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	// Use this for initialization
	//It was continously hide the navigation bar at android devices.
	public void Start () {
		HideNavigationBar();
		if (!Debug.isDebugBuild) {
			StartCoroutine(PeriodiclyHideNavigationBar(2.0f));
		}
	}

	private IEnumerator PeriodiclyHideNavigationBar(float period) {
		while (true) {
			yield return new WaitForSeconds(period);
			HideNavigationBar();
		}
	}

	public void OnApplicationFocus(bool paused) {
		HideNavigationBar();
	}

	public void OnApplicationPause(bool pause) {

		HideNavigationBar();
	}

	private void HideNavigationBar() {
		EtceteraAndroid.enableImmersiveMode(true);
	}
}
