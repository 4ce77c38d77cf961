using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PauseGameMenuController : MonoBehaviour {

   public UIWidget pauseButton;
   private static PauseGameMenuController instance; 
	
	public static PauseGameMenuController Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<PauseGameMenuController>();
			}
			return instance;
		}
	}

	void Awake () {
		pauseButton.gameObject.SetActive(false);
		GameController.Instance.gameStateChangedHandler += GameStateChangedHandler;
	}
	
	/// <summary>
	/// The checks below are separate ifs, so a Paused, End or MainMenu state always ends with the
	/// button hidden and any pending ShowAfter stopped; a pause lets the back button work again.
	/// </summary>
	void GameStateChangedHandler (GameController.GameState oldState, GameController.GameState newState) {
		if(newState == GameController.GameState.End || newState == GameController.GameState.MainMenu)
		{
		   StopAllCoroutines();
		   pauseButton.gameObject.SetActive(false);
		}
		// After a start from the main menu the button stays hidden for 2 seconds rather than showing at once.
		if(oldState == GameController.GameState.MainMenu && newState == GameController.GameState.Playing)
		{
			StartCoroutine(ShowAfter(2));
		}
		else if(newState == GameController.GameState.Playing)
		{ 
		   pauseButton.gameObject.SetActive(true);
		}
		if(newState == GameController.GameState.Paused)
		{
			StopAllCoroutines();
			GameController.Instance.ignoreBackButton = false;
			pauseButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The back button is ignored while the button is hidden, and handled again once it appears.
	/// </summary>
	IEnumerator ShowAfter(float seconds)
	{
		GameController.Instance.ignoreBackButton = true;
		yield return new WaitForSeconds(seconds);
		pauseButton.gameObject.SetActive(true);
		GameController.Instance.ignoreBackButton = false;
	}
}
