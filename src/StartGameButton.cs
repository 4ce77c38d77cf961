using UnityEngine;


/// <summary>
/// Lets the player start a run only while the game is in the MainMenu state; the collider is
/// switched on and off by game state changes.
/// </summary>
public class StartGameButton : MonoBehaviour {
	public UILabel textPlaceholder;
	
	public void Start () 
	{
		GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
	}
	
	void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState)
	{
		DebugIf.Log("StarButton: state " + newState);
		if(newState == GameController.GameState.MainMenu)
		{
			collider.enabled = true;
		}
		else
		{
			collider.enabled = false;
		}
	}
	
	public void OnPress(bool isDown)
	{
		// Ignores presses while a character swap animation runs or while a start has failed, so a
		// run is never started twice.
		if(isDown && DragonSpawner.Instance.WaitSwapAnimation == false && GameController.Instance.failedStart == false)
		{
			MainMenuController.Instance.HideMenuWidget();
			Dragon.Instance.StartGameAnimation();
			GameController.Instance.StartGame();
			//Tutorial feladatök kezdődhetnek
			TutorialController.Instance.testTutorial = TutorialController.TestTutorialState.Automatic;
		}
	}
}
