/*
 * Wraps Unity's Debug logging behind static switches so each level can be turned off at runtime.
 * Info logging starts off.
 */
using UnityEngine;

public static class DebugIf {

	public static bool isLogInfo = false;
	public static bool isLogWarning = true;
	public static bool isLogError = true;

	public static void Log(object message) {
		if(isLogInfo) {
			Debug.Log(message);
		}
	}

	public static void LogError(object message) {
		if(isLogError) {
			Debug.LogError(message);
		}
	}

	/// <summary>
	/// The bool overloads log only when both the level switch and the caller's condition are true.
	/// </summary>
	public static void LogError(bool isError, object message) {
		if(isLogError && isError) {
			Debug.LogError(message);
		}
	}

	public static void LogWarning(object message) {
		if(isLogWarning) {
			Debug.LogWarning(message);
		}
	}
	public static void LogWarning(bool isWarning, object message) {
		if(isLogWarning && isWarning) {
			Debug.LogWarning(message);
		}
	}

	public static void Break() {
		Debug.Break();
	}
}
