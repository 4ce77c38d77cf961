/*
 * Pauses when GameController is not paused and resumes otherwise, acting on press down only.
 */
using UnityEngine;

public class PauseAndPlayButton : MonoBehaviour {
	private GameController game;
	
	void Start () 
	{
		game = GameController.Instance;
	}
	

	public void OnPress(bool isDown)
	{
		if(game.IsPaused == false && isDown == true)
		{
			game.PauseGame();
		}
		else if(isDown == true)
		{
			game.ResumeGame();
		}
	}
}
