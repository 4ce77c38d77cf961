/*
 * Resumes the game through GameController when this object is pressed down.
 */
using UnityEngine;

public class ContinueInPauseMenu : MonoBehaviour {

	void OnPress(bool isDown)
	{
		if(isDown)
		{
			GameController.Instance.ResumeGame();
		}
	}
}
