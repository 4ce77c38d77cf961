/*
 * Shows the main menu widget only while GameController is in the MainMenu state. It also sets the
 * two arrow sprites to the dragons before and after the current one, using the locked sprite for
 * robots not yet bought. The arrows are refreshed at Start, on each dragon swap and on every
 * return to the main menu.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour 
{
    private static MainMenuController instance;
    public static MainMenuController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MainMenuController>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    public UIWidget menuWidget;    
    public UISprite upArrowSprite;
    public UISprite downArrowSprite;

    /// <summary>
    /// Awake claims the instance only if none was already set through the lazy getter or the
    /// setter.
    /// </summary>
    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        menuWidget.gameObject.SetActive(true);
    }

    void Start()
    {
        GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
        DragonSpawner.Instance.dragonSwappedHandler += OnDragonSwapped;

        SetupArrows(DragonSpawner.Instance.DragonType);
    }

    void OnDragonSwapped(int dragonNumber)
    {
        SetupArrows(dragonNumber);
    }

    /// <summary>
    /// Neighbours wrap around the prefab array. With 3 dragons, current 0 gives prev 2 and next 1,
    /// and current 2 gives prev 1 and next 0. With a single dragon, both arrows show dragon 0.
    /// </summary>
    void SetupArrows(int dragonNumber)
    {
        int arraySize = DragonSpawner.Instance.dragonPrefabs.Length;
        int prevDragon = dragonNumber <= 0 ? arraySize - 1 : dragonNumber - 1;
        int nextDragon = dragonNumber >= arraySize - 1 ? 0 : dragonNumber + 1;

        DebugIf.Log("Dragon swapped, current: " + dragonNumber + " prev: " + prevDragon + " next: " + nextDragon);

        string prevSpriteName = DragonSpawner.Instance.dragonPrefabs[prevDragon].spriteName;
        string nextSpriteName = DragonSpawner.Instance.dragonPrefabs[nextDragon].spriteName;

        // The "robot" plus index flag is the one BuyNewRobotButton saves as true after a purchase;
        // if it was never saved, the dragon counts as locked.
        if (GameSettings.LoadBool("robot" + prevDragon, false) == false)
        {
            prevSpriteName = DragonSpawner.Instance.dragonPrefabs[prevDragon].spriteNameLocked;
        }
        if (GameSettings.LoadBool("robot" + nextDragon, false) == false)
        {
            nextSpriteName = DragonSpawner.Instance.dragonPrefabs[nextDragon].spriteNameLocked;
        }


        // The down arrow shows the previous dragon and the up arrow shows the next one.
        downArrowSprite.spriteName = prevSpriteName;
        upArrowSprite.spriteName = nextSpriteName;
    }

    private void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState)
    {
        menuWidget.gameObject.SetActive(newState == GameController.GameState.MainMenu);
        if (newState == GameController.GameState.MainMenu)
        {
            SetupArrows(DragonSpawner.Instance.DragonType);
        }
    }

    public void HideMenuWidget()
    {
        menuWidget.gameObject.SetActive(false);
    }
}
