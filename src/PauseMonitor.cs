/*
 * Shows the pause monitor when the state becomes Paused. Any other change while it is shown plays
 * the reverse animation, but MainMenu and End deactivate the mesh at once.
 */
using UnityEngine;

public class PauseMonitor : MonoBehaviour {
	public GameObject monitorMesh;
	public Animator animator;
	bool isShown;


	void Awake () {
		GameController.Instance.gameStateChangedHandler += GameStateChangedHandler;
		
		monitorMesh.SetActive(false);
		isShown = false;
	}

	void GameStateChangedHandler (GameController.GameState oldState, GameController.GameState newState) {
		
		if(newState == GameController.GameState.Paused)
		{
			ShowMonitor();	
		}
		else if(newState == GameController.GameState.MainMenu || newState == GameController.GameState.End)
		{
			// The mesh is turned off here directly, while HideMonitor leaves it active and only
			// plays the reverse animation.
			monitorMesh.gameObject.SetActive(false);
			isShown = false;
		}
		else if(isShown == true)
		{
			HideMonitor();
		}
	}
	private void ShowMonitor() {
		monitorMesh.gameObject.SetActive(true);
		animator.Play("pause_menu", 0);
		isShown = true;
	}
	
	/// <summary>
	/// Plays the reverse animation once; isShown is cleared, so later state changes do not play it
	/// again.
	/// </summary>
	private void HideMonitor() {
		animator.Play("pause_menu_reverse", 0);
		isShown = false;
	}
}
