using UnityEngine;

/// <summary>
/// The main menu's numbers: banked energy, best score and the buy button of a locked robot. Sits
/// on a parent of the options button.
/// </summary>
public class MenuController : MonoBehaviour
{
    private static MenuController instance;
    public static MenuController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MenuController>();
            }
            return instance;
        }
    }

    public UILabel energyLabel;
    public UILabel bestScoreLabel;
    public GameObject buyRobotButton;
    public UILabel robotCostLabel;
    public GameObject optionsMenu;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
        SetupScores();
        BuyNewRobot();
    }

    private void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState)
    {
        if (newState == GameController.GameState.MainMenu)
        {
            SetupScores();
            BuyNewRobot();
        }
    }

    public void SetupScores()
    {
        energyLabel.text = GameController.Instance.GetAccumulatedEnergy().ToString();
        bestScoreLabel.text = GameController.Instance.GetLocalHighScore().ToString();
    }

    /// <summary>
    /// Shows the buy button with the price while the selected robot is locked.
    /// </summary>
    public void BuyNewRobot()
    {
        int dragonType = DragonSpawner.Instance.DragonType;
        bool locked = !GameSettings.LoadBool("robot" + dragonType, false);
        buyRobotButton.SetActive(locked);
        if (locked)
        {
            robotCostLabel.text = ConfigValues.Instance.RobotCosts[dragonType].ToString();
        }
    }

    public void ToggleOptionsMenu(bool show)
    {
        optionsMenu.SetActive(show);
    }
}
