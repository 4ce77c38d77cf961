/*
 * Returns to the main menu through GameController on press-down.
 */
using UnityEngine;

public class MainMenuButtonInPauseMenu : MonoBehaviour 
{
    void OnPress(bool isDown)
    {
        if (isDown)
        {            
            GameController.Instance.ReturnToMainMenu();
        }
    }
}
