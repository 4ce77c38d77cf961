/*
 * Runs a three-section tutorial when play starts from the main menu, if the test setting or the
 * saved completion flag calls for it. BeginTutorial switches several game systems into tutorial
 * modes and spawns the first section's obstacle pattern. Tutorial points inside the patterns call
 * RobotArrivedAtTutorial. A slow-down point drops the speed override and watches the first
 * dangerous obstacle, prompting a tap until its center lane is clear. A section-end point advances
 * the section, shows the shield message on reaching section 3 and ends the tutorial at 4. A revive
 * during the tutorial steps the section back so the same one is spawned again. EndTutorial
 * reverses each mode, saves completion and reports the achievement.
 */
using System.Collections;
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    public enum TestTutorialState
    {
        Automatic, ForceEnable, ForceDisable
    }

    /// <summary>
    /// Sections 1 to 3 are spawned; reaching 4 ends the tutorial.
    /// </summary>
    private const int sectionWhereTutorialEnds = 4;
    /// <summary>
    /// Section 3 is the shield section, the only one spawned with food.
    /// </summary>
    private const int sectionWhereShieldMessage = 3;

    /// <summary>
    /// ForceDisable skips the tutorial like a completed save would, and still reports the
    /// achievement.
    /// </summary>
    public TestTutorialState testTutorial = TestTutorialState.Automatic;

    public string tryAgainMessage;
    public string shieldMessage;
    public string completedMessage;

    public string[] tapAnywhereMessages;
    public string[] praiseMessages;


    public float tutorialSpeed = 4;
    public int energyRequiredForShield = 5;

    private static TutorialController instance = null;
    public static TutorialController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TutorialController>();
            }
            return instance;
        }
    }

    public ObstaclePattern.ObstaceNameType[] firstSection;
    public ObstaclePattern.ObstaceNameType[] secondSection;
    public ObstaclePattern.ObstaceNameType[] lastSection;

    /// <summary>
    /// Current section, 1 to 3 while running; it may go to 4 only at the moment the tutorial ends.
    /// </summary>
    private int tutorialSection = 1;

    Obstacle watchedObstacle;

    bool tutorialInProgress = false;

    public void Awake()
    {
        // Assigning in Awake makes Instance return this object without a scene search.
        instance = this;
    }

    public void Start()
    {
        GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
    }

    void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState)
    {
        if (oldState == GameController.GameState.MainMenu && newState == GameController.GameState.Playing)
        {
            bool tutorialNeeded = false;
            if (testTutorial == TestTutorialState.Automatic)
            {
                // A missing setting means the tutorial was never completed, so a new player gets it.
                tutorialNeeded = !GameSettings.LoadBool(GameSettings.SettingsBool.TutorialCompleted, false);
            }
            else if (testTutorial == TestTutorialState.ForceEnable)
            {
                tutorialNeeded = true;
            }

            if (tutorialNeeded)
            {
                DebugIf.Log("Tutorial: Szükség van tutorialra, TUTORIAL BEGIN!");
                BeginTutorial();
            }
            else
            {
                // When no tutorial runs, the completion achievement is reported on every start
                // from the menu; its callback only logs the result.
                PluginManager.Instance.GamePlatform.UnlockAchievent(Plugins.Achievements.TutorialCompleted.ToString(), result =>
                {
                    if (result.success)
                    {
                        DebugIf.Log("Tutorial kész achievement jelentése sikeres");
                    }
                    else
                    {
                        DebugIf.Log("Tutorial kész achievement jelentése sikertelen: " + result.error);
                    }
                });
            }
        }

        if (newState == GameController.GameState.MainMenu)
        {
            TutorialPanelController.Instance.HideTutorialPanel();
            // Returning to the menu hides the panel and unsubscribes from any watched obstacle.
            ClearWatchedObstacle();
        }

        if (oldState == GameController.GameState.Playing && newState == GameController.GameState.Paused)
        {
            TutorialPanelController.Instance.HideTutorialPanel();
        }

        if (tutorialInProgress)
        {
            if (oldState == GameController.GameState.Paused && newState == GameController.GameState.Playing)
            {
                TutorialPanelController.Instance.ShowTutorialPanel();
            }

            if (oldState == GameController.GameState.End && newState == GameController.GameState.Playing)
            {
                DebugIf.Log("Tutorial: Robi meghalt, újrapróbálás.");
                // Stepping back means the next SectionEnd returns to the same number and respawns
                // that section. Example: dying in section 2 sets it to 1, and the next end point
                // raises it to 2 again instead of 3.
                tutorialSection--;
            }
        }
    }


    public void DragonKilled()
    {
        TutorialPanelController.Instance.HideHand();
        TutorialPanelController.Instance.Write(tryAgainMessage);
        PluginManager.Instance.Analytics.LogEvent(Plugins.GameEvents.DiedInTutorial.ToString());
    }


    public void RobotArrivedAtTutorial(TutorialPoint.TutorialPointType type)
    {
        // Any earlier watched obstacle is unsubscribed before a new point is handled.
        ClearWatchedObstacle();

        if (type == TutorialPoint.TutorialPointType.SlowDown)
        {
            // The speed override drops to 0 until the watched obstacle clears its center lane,
            // when tutorialSpeed is restored.
            GameVariables.Instance.speedOverride = 0;
            watchedObstacle = ObstacleManager.Instance.FirstDangerObstacle();
            DebugIf.Log("Tutorial: Figyeli a következő akadályt: " + watchedObstacle.gameObject.name);
            // Every state change of the watched obstacle re-evaluates the prompt.
            watchedObstacle.obstacleStateChanged += OnObstacleStateChanged;
            SetMessageForWatchedObstacle();
        }

        if (type == TutorialPoint.TutorialPointType.SectionEnd)
        {
            // The shield check comes before the end check, so reaching 3 both starts shield mode
            // and spawns the last section.
            tutorialSection++;
            if (tutorialSection == sectionWhereShieldMessage)
            {
                ShieldSectionStarted();
            }


            if (tutorialSection >= sectionWhereTutorialEnds)
            {
                EndTutorial();
            }
            else
            {
                SpawnCurrentSection();
            }
        }
    }

    private void ClearWatchedObstacle()
    {
        if (watchedObstacle != null)
        {
            watchedObstacle.obstacleStateChanged -= OnObstacleStateChanged;
            watchedObstacle = null;
        }
    }

    private void OnObstacleStateChanged()
    {
        DebugIf.Log("Tutorial: Akadály állapotváltozás: " + watchedObstacle.name);
        SetMessageForWatchedObstacle();
    }

    private void SetMessageForWatchedObstacle()
    {
        if (watchedObstacle == null)
        {
            DebugIf.LogError("Tutorial: a figyelt akadály null, de valami meghívta az eventet!");
            return;
        }

        // A clear center lane restores tutorial speed and hides the hand. Praise is skipped when
        // the obstacle was opened by a save.
        if (watchedObstacle.IsCenterLaneClear())
        {
            GameVariables.Instance.speedOverride = tutorialSpeed;
            TutorialPanelController.Instance.HideHand();

            if (!watchedObstacle.isOpenBySaving)
            {
                // The int Range excludes its maximum, so any message index can be picked; the
                // message arrays must not be empty.
                TutorialPanelController.Instance.Write(praiseMessages[Random.Range(0, praiseMessages.Length)]);
            }
        }
        else
        {
            TutorialPanelController.Instance.ShowHand();
            // A blocked lane shows the hand and a random tap prompt.
            TutorialPanelController.Instance.Write(tapAnywhereMessages[Random.Range(0, tapAnywhereMessages.Length)]);
        }
    }

    private void ShieldSectionStarted()
    {
        // Shield energy is cleared before the shield tutorial mode starts with
        // energyRequiredForShield.
        GameController.Instance.DeleteSieldEnergy();
        GameController.Instance.ActiveShieldTutorialMode(energyRequiredForShield);
        TutorialPanelController.Instance.HideHand();
        TutorialPanelController.Instance.Write(shieldMessage);

        GamePanelController.Instance.ShowEnergySlider();
    }


    private void BeginTutorial()
    {
        // Each setting changed here is undone in EndTutorial, so the two lists must be changed
        // together.
        tutorialInProgress = true;

        FoodManager.Instance.OnlySpawnCenter = true;
        GamePanelController.Instance.HideEnergySlider();
        ObstacleSpawner.Instance.SinglePatternMode = true;
        GameController.Instance.PauseEplasedTime = true;
        TouchController.Instance.CountClicks = false;
        ContinueGamePanelController.Instance.AutoClickSave = true;
        GameVariables.Instance.speedOverride = tutorialSpeed;

        tutorialSection = 1;
        SpawnCurrentSection();
    }

    private void EndTutorial()
    {
        tutorialInProgress = false;

        FoodManager.Instance.OnlySpawnCenter = false;
        GamePanelController.Instance.ShowEnergySlider();
        ObstacleSpawner.Instance.SinglePatternMode = false;
        GameController.Instance.PauseEplasedTime = false;
        TouchController.Instance.CountClicks = true;
        ContinueGamePanelController.Instance.AutoClickSave = false;
        GameVariables.Instance.speedOverride = 0;
        // Saving the flag makes Automatic mode skip the tutorial on later starts.
        GameSettings.Save(GameSettings.SettingsBool.TutorialCompleted, true);
        // The obstacle counter is reset to 0 once the tutorial patterns are done.
        ObstacleManager.Instance.currentObstacle = 0;

        TutorialPanelController.Instance.Write(completedMessage);
        // The completion message stays for 2 seconds, then the panel is cleared and hidden.
        StartCoroutine(ClearTextAfter(2));

        GameController.Instance.DeactiveShieldTutorialMode();

        DebugIf.Log("Tutorial: TUTORIAL VÉGE");

        PluginManager.Instance.GamePlatform.UnlockAchievent(Plugins.Achievements.TutorialCompleted.ToString(), result =>
        {
            if (result.success)
            {
                DebugIf.Log("Tutorial kész achievement jelentése sikeres");
            }
            else
            {
                DebugIf.Log("Tutorial kész achievement jelentése sikertelen: " + result.error);
            }
        });
    }

    IEnumerator ClearTextAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        TutorialPanelController.Instance.Clear();
        TutorialPanelController.Instance.HideTutorialPanel();
    }

    private void SpawnCurrentSection()
    {
        // Only sections 1 to 3 spawn a pattern; any other value spawns nothing.
        DebugIf.Log("Tutorial: " + tutorialSection + ". szakasz jön, spawnolás.");

        if (tutorialSection == 1)
        {
            StartCoroutine(SpawnSection(firstSection, false));
        }

        if (tutorialSection == 2)
        {
            StartCoroutine(SpawnSection(secondSection, false));
        }

        if (tutorialSection == 3)
        {
            StartCoroutine(SpawnSection(lastSection, true));
        }
    }


    private IEnumerator SpawnSection(ObstaclePattern.ObstaceNameType[] section, bool withFood)
    {
        // Yielding null defers the spawn by one frame from the call that requested it.
        yield return null;
        ObstacleSpawner.Instance.SpawnPattern(PatternNameToPrefabs(section), withFood);
    }

    private ObstacleRepository.ObstaclePrefabType[] PatternNameToPrefabs(ObstaclePattern.ObstaceNameType[] pattern)
    {
        return ObstacleRepository.Instance.PatternToPrefabArray(pattern);
    }
}
