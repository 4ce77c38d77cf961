/*
 * Checks internet access by requesting a fixed URL with WWW and reports true if the request
 * finishes without an error, otherwise false.
 */
using UnityEngine;
using System.Collections;
using System;

public class InternetChecker : MonoBehaviour {
	private static InternetChecker instance;
	public enum ConnectionType {Connected,Disconected};
	public float checkInterval = 5;
	public Action<ConnectionType> InternetConnectionChanged;
	
	public static InternetChecker Instance{
		get{
			if(instance == null)
				instance = FindObjectOfType<InternetChecker>();
			return instance;
		}
	}
	
	public void Awake(){
	}
	
	/// <summary>
	/// Only one callback is held. Each IsConnected call overwrites it, and each finished request
	/// calls whatever is held and then clears it.
	/// </summary>
	private Action<bool> connectionResult;
	
		public void IsConnected(Action<bool> result){
		connectionResult = result;
		StartCoroutine(WWWStart ("http://connectivity-check.example"));
	}
	
	private IEnumerator WWWStart(string url){
		WWW www = new WWW (url);
		yield return www;
		if(www.error == null){
			if(connectionResult != null) connectionResult(true);
		}else{
			if(connectionResult != null) connectionResult(false);
		}
		connectionResult = null;
	}
}
