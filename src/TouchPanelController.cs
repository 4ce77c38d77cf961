/*
 * Turns the touch collider on only while the game state is Playing; it starts off in Awake.
 */
using UnityEngine;

public class TouchPanelController : MonoBehaviour {
	
	public Collider collaider;
	

	void Awake () {
		GameController.Instance.gameStateChangedHandler += GameStateChangedHandler;
		collaider.enabled = false;
	}
	
	void GameStateChangedHandler (GameController.GameState oldState, GameController.GameState newState) {
		collaider.enabled = newState == GameController.GameState.Playing;
	}
}
