/*
 * On every OnPress call, press or release, this unpauses GameController, shows the pause button
 * and enables the energy label. StartGame runs only while isPlayingGame is false, and that branch
 * flips the flag to true.
 */
using UnityEngine;

public class StartButton : MonoBehaviour
{
    GamePanelController uiContainer;
    GameController game;

    bool isPlayingGame = true;

    void Awake()
    {
        uiContainer = GamePanelController.Instance;
        game = GameController.Instance;
    }

    private void OnPress(bool isDown)
    {
        game.IsPaused = false;
        PauseGameMenuController.Instance.pauseButton.gameObject.SetActive(true);
        uiContainer.energyLabel.enabled = true;
        if (isPlayingGame)
        {
        }
        else
        {
            // Indítja a játékot
            isPlayingGame = !isPlayingGame;
            game.StartGame();
        }
    }
}
