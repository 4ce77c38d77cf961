/*
 * Toggles the options menu of the parent MenuController on each press-down. It also forces the
 * menu closed whenever the game enters the MainMenu state, so an open options menu does not carry
 * over into a return to the menu.
 */
using UnityEngine;

public class OptionsButton : MonoBehaviour
{
    bool showOptions = false;
    MenuController menuController;

    public void Awake()
    {
        menuController = GetComponentInParent<MenuController>();
        GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
    }

    private void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState)
    {
        if (newState == GameController.GameState.MainMenu)
        {
            showOptions = false;
            menuController.ToggleOptionsMenu(showOptions);
        }
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            showOptions = !showOptions;
            menuController.ToggleOptionsMenu(showOptions);
        }
    }
}
