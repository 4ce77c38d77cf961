/*
 * On Awake it instantiates the retry and pause monitor prefabs and parents each to this object at
 * zero local position and identity rotation. If one instantiate fails it is logged, and the other
 * is still created.
 */
using UnityEngine;

public class MonitorMenuSpawner : MonoBehaviour {
	public UnityEngine.GameObject retryMonitorPrefab;
	public UnityEngine.GameObject pauseMonitorPrefab;

	// Use this for initialization
	public void Awake () {
		LoadMonitors();
	}
	
	private void LoadMonitors () {
		UnityEngine.GameObject monitorsPrefab = Instantiate(retryMonitorPrefab) as UnityEngine.GameObject;
		if(monitorsPrefab == null) 
		{
			DebugIf.LogError("Nincs retryMonitor");
		}
		else 
		{
			// Setting parent keeps the world pose, so the local position and rotation are reset
			// afterwards.
			monitorsPrefab.transform.parent = transform;
			monitorsPrefab.transform.localPosition = Vector3.zero;
			monitorsPrefab.transform.localRotation = Quaternion.identity;
		}

		monitorsPrefab = Instantiate(pauseMonitorPrefab) as UnityEngine.GameObject;
		if(monitorsPrefab == null) 
		{
			DebugIf.LogError("Nincs Pause monitor");
		}
		else 
		{
			monitorsPrefab.transform.parent = transform;
			monitorsPrefab.transform.localPosition = Vector3.zero;
			monitorsPrefab.transform.localRotation = Quaternion.identity;
		}
	}
}
