/*
 * Restarts the game through GameController on press-down.
 */
using UnityEngine;

public class MainMenuButton : MonoBehaviour 
{

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            GameController.Instance.RestartGame();
        }
    }
}
