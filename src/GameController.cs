/*
 * Runs the game's top-level loop. Awake creates the shared subsystems from prefabs under this
 * object and finds the child components it drives. Start places and spawns the dragon and opens
 * the menu, and LateUpdate counts elapsed time and, while Playing, advances the Mover. Every move
 * between GameState values goes through ChangeState, which reports it to gameStateChangedHandler.
 * Food events feed AddEnergy and the shield, and the end of a run saves scores, banked energy and
 * counters through GameSettings and reports leaderboards and achievements to the game platform.
 * Interstitial ads freeze Time.timeScale and mute the back key while they are shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using P31Extensions;
using static Plugins;

/// <summary>
/// Reached through the lazily cached Instance property. Other code gets the subsystems through the
/// read-only properties below, which stay null until Awake has run.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Cached by the Instance getter on first access. It remains null, and the getter keeps
    /// searching the scene, while no GameController exists.
    /// </summary>
    private static GameController instance;
    
    /// <summary>
    /// Transitions are made only through ChangeState. HandleSystemEvents chooses the back-key
    /// action from the current value, and CanSceneriesSpawn uses it to decide its answer.
    /// </summary>
    public enum GameState
    {
        MainMenu,
        Playing,
        Paused,
        End
    }

    [HideInInspector]
    public bool failedStart;
    public ApplicationVersion versionPrefab;
    private ApplicationVersion version;
        
    public SceneryRepository sceneryRepositoryPrefab;
    public BackgroundRepository backgroundRepositoryPrefab;
    public ObstacleRepository obstacleRepositoryPrefab;
    public UIRoot gameUiPrefab;
    public GameVariables gameVariablesPrefab;
    public ConfigValues persistentConfigsPrefab;
    public TintManager tintManagerPrefab;
    public StageController stageControllerPrefab;
    public EnemyRobotSpawner enemyRobotSpawnerPrefab;
    public TutorialController tutorialControllerPrefab;
    

    /// <summary>
    /// Horizontal viewport fraction, 0 at the left edge and 1 at the right, at which Start places
    /// the dragon spawner. 0.1 puts it a tenth of the screen width in from the left.
    /// </summary>
    public float robotPositionInScreenRatio = 0.1f;   
    
    private Mover mover;
    private SceneryRepository sceneryRepository;
    private BackgroundRepository backgroundRepository;
    private ObstacleRepository obstacleRepository;
    private ModulController modulController;
    private DragonSpawner dragonSpawner;
    private Dragon dragon;
    private FoodManager foodManager;
    private FriendScoreObjectSpawner friendScoreObjectSpawner;
    private GameCamera gameCamera;
    private CameraAspectController aspectSlotController;
    private GameVariables gameVariables;
    private ConfigValues configValues;
    private TintManager tintManager;
    private StageController stageController;
    private EnemyRobotSpawner enemyRobotSpawner;
    private TutorialController tutorialController;

    /// <summary>
    /// Leaderboard entries filled by LoadLeaderboardData. OnFoodSpawned compares each entry's value
    /// with the score a food will complete. The list starts empty, so no score markers appear until
    /// a load succeeds.
    /// </summary>
    private List<LeaderboardData.Score> scores = new List<LeaderboardData.Score>();
    
    private GameState state;
    private bool isPaused;
    [HideInInspector]
    public bool ignoreBackButton;
    /// <summary>
    /// When true, LateUpdate stops adding to elapsed time. It is set only through the write-only
    /// PauseEplasedTime property.
    /// </summary>
    private bool pauseEplasedTime;
    /// <summary>
    /// Holds the configured maximum energy while the tutorial overrides it. -1 means nothing has
    /// been saved yet, and DeactivateShield warns if it restores a value below 1.
    /// </summary>
    private int tutorialMaximumEnergy = -1;
    /// <summary>
    /// Set by DeactiveShieldTutorialMode so that the next DeactivateShield call restores the saved
    /// maximum energy; that call clears it again.
    /// </summary>
    private bool tutorialModeDeactive = false;
    public bool PauseEplasedTime { 
        set {
            DebugIf.Log("Játkidő számolása leállítva: " + value);
            pauseEplasedTime = value;
        }
    }
    /// <summary>
    /// Cleared for one second by DeactivateThenActivateScenerySpawning after a restart.
    /// </summary>
    private bool canSceneriesSpawn = true;
    /// <summary>
    /// Spawning is allowed only when the state is Playing and the restart hold-off is not active.
    /// It reads false throughout the main menu, the pause and the end screen, whatever the backing
    /// flag holds.
    /// </summary>
    public bool CanSceneriesSpawn {
        get
        {
            if (state != GameState.Playing) {
                return false;
            }
            return canSceneriesSpawn;
        }        
    }

    /// <summary>
    /// Invoked with the old state and the new state on every ChangeState call, including calls
    /// where both are equal.
    /// </summary>
    public System.Action<GameState, GameState> gameStateChangedHandler;
    /// <summary>
    /// Raised by AddEnergy after the energy value has been updated and clamped. The methods that
    /// zero energy do not raise it.
    /// </summary>
    public System.Action energyChangedHandler;

    public static GameController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameController>();
            }
            return instance;
        }
    }

    public Mover Mover
    {
        get { return mover; }
    }

    public SceneryRepository SceneryRepository
    {
        get { return sceneryRepository; }
    }
    
    public BackgroundRepository BackgroundRepository
    {
        get { return backgroundRepository; }
    }
    
    public ObstacleRepository ObstacleRepository
    {
        get { return obstacleRepository; }
    }
    
    public ModulController ModulController
    {
        get { return modulController; }
    }
    
    public DragonSpawner DragonSpawner
    {
        get { return dragonSpawner; }
    }
    
    public Dragon Dragon
    {
        get { return dragon; }
    }
    
    public FoodManager FoodManager
    {
        get { return foodManager; }
    }
    
    public GameVariables GameVariables
    {
        get { return gameVariables; }
    }
    
    public ConfigValues ConfigValues
    {
        get { return configValues; }
    }

    public TintManager TintManager
    {
        get { return tintManager; }
    }

    public StageController StageController
    {
        get { return stageController; }
    }

    public EnemyRobotSpawner EnemyRobotSpawner
    {
        get { return enemyRobotSpawner; }
    }

    public TutorialController TutorialController
    {
        get { return tutorialController; }
    }

    public GameState State
    {
        get { return state; }
    }

    public bool IsPaused
    {
        get { return isPaused; }
        set { isPaused = value; }
    }

    /// <summary>
    /// Each subsystem prefab is instantiated and parented to this object, so it is destroyed along
    /// with the controller. The UI root is parented too, which brings any component inside it
    /// within reach of the GetComponentInChildren lookups that follow. All of these instantiations
    /// must happen before those lookups.
    /// </summary>
    private void Awake()
    {
        this.version = Instantiate(this.versionPrefab) as ApplicationVersion;
        this.version.transform.parent = this.transform;

        this.gameVariables = Instantiate(this.gameVariablesPrefab) as GameVariables;
        this.gameVariables.transform.parent = this.transform;

        this.configValues = Instantiate(this.persistentConfigsPrefab) as ConfigValues;
        this.configValues.transform.parent = this.transform;

        this.tintManager = Instantiate(this.tintManagerPrefab) as TintManager;
        this.tintManager.transform.parent = this.transform;

        this.stageController = Instantiate(this.stageControllerPrefab) as StageController;
        this.stageController.transform.parent = this.transform;

        this.enemyRobotSpawner = Instantiate(this.enemyRobotSpawnerPrefab) as EnemyRobotSpawner;
        this.enemyRobotSpawner.transform.parent = this.transform;

        this.tutorialController = Instantiate(this.tutorialControllerPrefab) as TutorialController;
        this.tutorialController.transform.parent = this.transform;


        this.sceneryRepository = Instantiate(this.sceneryRepositoryPrefab) as SceneryRepository;
        this.sceneryRepository.transform.parent = this.transform;

        this.backgroundRepository = Instantiate(this.backgroundRepositoryPrefab) as BackgroundRepository;
        this.backgroundRepository.transform.parent = this.transform;

        this.obstacleRepository = Instantiate(this.obstacleRepositoryPrefab) as ObstacleRepository;
        this.obstacleRepository.transform.parent = this.transform;

        UIRoot uiRoot = Instantiate(this.gameUiPrefab) as UIRoot;
        uiRoot.transform.parent = this.transform;

        // Each required child component is looked up in turn. A missing one logs an error and
        // disables this component, and Unity calls neither Start nor LateUpdate on a disabled
        // MonoBehaviour, so the game does not start at all. Every lookup still runs, so all
        // missing pieces are logged in one pass.
        this.modulController = this.GetComponentInChildren<ModulController>();
        if (this.modulController == null)
        {
            DebugIf.LogError("Nincs ModulController");
            this.enabled = false;
        }

        this.dragonSpawner = this.GetComponentInChildren<DragonSpawner>();
        if (this.dragonSpawner == null)
        {
            DebugIf.LogError("Nincs DragonSpawner");
            this.enabled = false;
        }

        this.mover = this.GetComponentInChildren<Mover>();
        if (this.mover == null)
        {
            DebugIf.LogError("Nincs Mover");
            this.enabled = false;
        }

        this.foodManager = this.GetComponentInChildren<FoodManager>();
        if (this.foodManager == null)
        {
            DebugIf.LogError("Nincs FoodManager");
            this.enabled = false;
        }

        this.gameCamera = this.GetComponentInChildren<GameCamera>();
        if (this.gameCamera == null)
        {
            DebugIf.LogError("Nincs GameCamera");
            this.enabled = false;
        }

        this.aspectSlotController = this.GetComponentInChildren<CameraAspectController>();
        if (this.aspectSlotController == null)
        {
            DebugIf.LogError("Nincs AspectSlotController");
            this.enabled = false;
        }

        this.friendScoreObjectSpawner = this.GetComponentInChildren<FriendScoreObjectSpawner>();
        if (this.friendScoreObjectSpawner == null)
        {
            DebugIf.LogError("Nincs FriendScoreObjectSpawner");
            this.enabled = false;
        }
    }

    /// <summary>
    /// Runs after every Awake, so the camera, spawner and managers found there are already
    /// available.
    /// </summary>
    public void Start()
    {
        GameSettings.Init(); 
        
        DebugIf.Log("GameController - Start");
		// dragon/game initialize
		Vector3 dragonSpawnerPoint = this.gameCamera.camera.ViewportToWorldPoint(new Vector3(this.robotPositionInScreenRatio, 0.5F, Mathf.Abs(Camera.main.transform.position.z)));
		// The viewport point (robotPositionInScreenRatio, 0.5) is converted to world space at a
		// depth equal to the main camera's absolute z. Only the spawner's x is moved there, and
		// its y and z are kept. With a ratio of 0.1, the dragon appears a tenth of the screen in
		// from the left edge whatever the aspect ratio.
		this.dragonSpawner.transform.position = new Vector3(dragonSpawnerPoint.x, this.dragonSpawner.transform.position.y, this.dragonSpawner.transform.position.z);

        // The dragon must exist and be stored in this.dragon before CreateMenu runs, because
        // CreateMenu moves it to the menu position.
        this.SpawnDragon();
		this.dragon = Dragon.Instance;
        this.CreateMenu();

        // Reklám események feliratkozása
        BlockPanelController.Instance.BlockPanelShown += OnInterstitialShown;
        // Interstitial show and hide events from the block panel drive the time freeze in
        // OnInterstitialShown and OnInterstitialHidden.
        BlockPanelController.Instance.BlockPanelHidden += OnInterstitialHidden;

        // Answers to the quit confirmation dialog opened by ShowConfirmationAndQuit arrive here.
        EtceteraAndroidManager.alertButtonClickedEvent += OnAlertButtonClicked;
    }

    /// <summary>
    /// A time scale of 0 makes deltaTime 0, so LateUpdate stops adding elapsed time. Every
    /// scaled-time wait also stops, including ShowInterstitial's reload delay, until the hide event
    /// sets the scale back to 1.
    /// </summary>
    public void OnInterstitialShown()
    {
        DebugIf.Log("GameController teljes képernyős reklám, időt leállítani.");
        this.interstitialCurrentlyShowing = true;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Sets the time scale to 1 unconditionally and clears the flag that makes HandleSystemEvents
    /// ignore the back key.
    /// </summary>
    public void OnInterstitialHidden()
    {
        DebugIf.Log("GameController reklám eltűnt, idő mehet tovább.");
        this.interstitialCurrentlyShowing = false;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Called once loading completes. It logs into the game platform unless the player has
    /// cancelled login before, and starts the music. It shows the startup interstitial only after
    /// the tutorial has been completed, then preloads the restart, main-menu and reward-video ads
    /// so they are ready when first needed.
    /// </summary>
    public void LoadingFullyFinished()
    {
        if (!GameSettings.LoadBool(GameSettings.SettingsBool.CancelGamePlatformLogin, false))
        {
            Instance.Login();
        }

        #region Inicializálás
        GameCamera.Instance.PlayMusicAndAmbient();
        
        DebugIf.Log("Gamecontroller: show Startup ad.");
        if(GameSettings.LoadBool(GameSettings.SettingsBool.TutorialCompleted,false))
        {
            DebugIf.Log("Tutorial megcsinálva, jöhet a reklám.");
            AdManager.Instance.ShowInterstitial(AdPlacements.Startup.ToString());
        }
        else
        {
            DebugIf.Log("Tutorial nincs megcsinálva, nem kell a reklám.");
        }
        AdManager.Instance.LoadInterstitial(AdPlacements.Restart.ToString());
        AdManager.Instance.LoadInterstitial(AdPlacements.MainMenu.ToString());
        AdManager.Instance.LoadRewardVideo(AdPlacements.RewardVideo.ToString());
        #endregion
    }

    /// <summary>
    /// The result is only logged; nothing else in this controller waits for a successful login.
    /// </summary>
    public void Login()
    {
        DebugIf.Log("Logging in GamePlatform");
        PluginManager.Instance.GamePlatform.Login(result =>
        {
            if (result.success)
            {
                DebugIf.Log("Login success");
            }
            else
            {
                DebugIf.LogError("Login failed: " + result.error);
            }
        });
    }

    /// <summary>
    /// Runs after every Update call in the frame. Elapsed time keeps counting in every state unless
    /// pauseEplasedTime is set. While the time scale is 0, deltaTime is 0, so pauses and ads add
    /// nothing.
    /// </summary>
    public void LateUpdate()
    {
        if (!this.pauseEplasedTime)
            this.gameVariables.eplasedTime += Time.deltaTime;

        if (this.state == GameState.Playing)
        {
            this.UpdatePlaying();
        }
        this.HandleSystemEvents();
    }

    /// <summary>
    /// Any call while Playing pauses the game, whether the app is going to the background or coming
    /// back. In other states nothing happens.
    /// </summary>
    public void OnApplicationPause(bool paused)
    {
        // This is called when the app gets put into
        // the background (i.e. alt+tab) or when 
        // the app regains focus
        if (state == GameState.Playing)
        {
            PauseGame();
        }
    }

    /// <summary>
    /// On Android, Escape is the back key. It is ignored while an interstitial is showing or
    /// ignoreBackButton is set. Otherwise the action depends on the state: a quit prompt in the
    /// menu, a pause while playing, a resume while paused, and from End a menu animation followed
    /// by a delayed return to the menu.
    /// </summary>
    private void HandleSystemEvents()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !interstitialCurrentlyShowing && !ignoreBackButton)
        {
            if (this.state == GameState.MainMenu)
            {
                ShowConfirmationAndQuit();
            }
            else if (this.state == GameState.Playing)
            {
                PauseGame();
            }
            else if (this.state == GameState.Paused)
            {
                ResumeGame();
            }
            else if (this.state == GameState.End)
            {
                // The menu animation starts immediately, and WaitReturnToMainMenu delays the
                // actual reset by 0.2 scaled seconds.
                Dragon.Instance.animator.Play("robi_menu");
                StartCoroutine(WaitReturnToMainMenu());
            }
        }
    }

    /// <summary>
    /// Only opens the dialog. Quitting happens in OnAlertButtonClicked, when the answer matches the
    /// Yes label.
    /// </summary>
    private void ShowConfirmationAndQuit()
    {
        EtceteraAndroid.showAlert("Exit Game", "Do you really want to exit?", "Yes", "No");
    }

    /// <summary>
    /// Compares against the exact button label passed to showAlert, so the two strings must change
    /// together.
    /// </summary>
    private void OnAlertButtonClicked(string buttonText)
    {
        if (buttonText == "Yes")
        {
            Application.Quit();
        }
    }

    private IEnumerator WaitReturnToMainMenu()
    {
        yield return new WaitForSeconds(0.2f);
        this.ReturnToMainMenu();
    }

    /// <summary>
    /// Speed comes from speedOverride when it is positive, and otherwise from the speedByTime curve
    /// at the current elapsed time. For example, with no override and a curve reading 8 at 30 s,
    /// CurrentSpeed becomes 8 and the Mover travels 8 × smoothDeltaTime this frame. A zero or
    /// negative override falls back to the curve.
    /// </summary>
    private void UpdatePlaying()
    {
        float speed = 0;
        // ha van kézzel beállítva sebesség, akkor azt használja
        if (this.gameVariables.speedOverride > 0)
        {
            speed = this.gameVariables.speedOverride;
        }
        // ha nincs akkor ami fix 
        else
        {
            speed = this.configValues.speedByTime.Evaluate(this.gameVariables.eplasedTime);
        }
        
        this.gameVariables.CurrentSpeed = speed;
        this.mover.Move(speed * Time.smoothDeltaTime);
    }

	/// <summary>
	/// Clears food, resets the level and switches to MainMenu. It then places the camera and dragon
	/// on the menu's slot and position markers, found among this object's children. this.dragon
	/// must already be set.
	/// </summary>
	private void CreateMenu() {
        //foodspawner törlése
		this.foodManager.Clear();
        //nullázni
        this.modulController.ResetLevel();
		this.ChangeState(GameState.MainMenu);
		MenuCameraSlot menuCameraSlot = this.GetComponentInChildren<MenuCameraSlot>();
        DebugIf.LogError(menuCameraSlot == null, "Nincs menüelemen kameraslot.");

		MenuDragonPosition menuDragonPosition = this.GetComponentInChildren<MenuDragonPosition>();
        DebugIf.LogError(menuDragonPosition == null, "Nincs menüelemen dragon position.");

		this.gameCamera.transform.position = menuCameraSlot.transform.position;
		this.gameCamera.transform.rotation = menuCameraSlot.transform.rotation;

		this.dragon.transform.position = menuDragonPosition.transform.position;
		this.dragon.transform.rotation = menuDragonPosition.transform.rotation;
	}

    /// <summary>
    /// Does nothing when there is no connection. Otherwise it blocks the UI and starts buying the
    /// energy bundle. On success it adds the configured bundle amount to the banked energy and
    /// refreshes the menu scores. The block panel is hidden on both success and failure.
    /// </summary>
    public void PromptBuyEnergyMicrotransaction()
    {
        InternetChecker.Instance.IsConnected(connected =>
            {
                if (connected)
                {
                    BlockPanelController.Instance.ShowBlockPanel(4);

                    DebugIf.Log("Vásárlás kezdeményezve...");

                    PluginManager.Instance.Microtransactions.BuyProduct(Products.EnergyBundle.ToString(), true, result =>
                    {
                        DebugIf.Log("Vásárlás eredmény visszajött, sikeres: " + result.success);
                        if (result.success)
                        {
                            ChangeAccumulatedEnergy(ConfigValues.Instance.energyBundleAmount);
                            DebugIf.Log("Vásárlás sikeres, energia hozzáadása megtörtént.");
                            MenuController.Instance.SetupScores();
                        }
                        else
                        {
                            DebugIf.Log("Vásárlás sikertelen: " + result.error);
                        }

                        BlockPanelController.Instance.HideBlockPanel();
                    });
                }
            });
    }

	/// <summary>
	/// ReportStartGame runs first, so the run counter already includes this run when the run
	/// achievements are checked. Game variables are reset before the state turns to Playing.
	/// </summary>
	public void StartGame() {
        this.ReportStartGame();

		DebugIf.Log("StartGame");
        this.gameCamera.BeginTransitionToCameraSlot();
        this.gameVariables.ResetGameVariables();
        this.StartCoroutine(LoadLeaderboardData());
        this.ChangeState(GameState.Playing);
	}

    /// <summary>
    /// Waits one scaled second, then requests the all-time leaderboard. A successful result
    /// replaces scores with a copy of the returned entries. A failure keeps the list loaded
    /// earlier.
    /// </summary>
    private IEnumerator LoadLeaderboardData()
    {
        yield return new WaitForSeconds(1f);

        DebugIf.Log("Leaderboard letöltése indul");
        PluginManager.Instance.GamePlatform.LoadLeaderboardData("leaderboard", LeaderboardData.TimeScope.AllTime, true, false, result =>
        {
            if (result.success)
            {
                DebugIf.Log("Leaderboard letöltése sikeres:");
                this.scores = new List<LeaderboardData.Score>(result.leaderboard.scores);
            }
            else
            {
                DebugIf.Log("Leaderboard letöltése sikertelen: " + result.error);
            }
        });
    }

    /// <summary>
    /// Speed is zeroed at once; the rest of the end-of-run work is deferred to a coroutine.
    /// </summary>
    private void OnDragonKilled()
    {
        this.gameVariables.CurrentSpeed = 0;
        StartCoroutine(this.DragonKilledCoroutine());
    }

    /// <summary>
    /// Yields one frame before and one after the session processing. End is therefore announced to
    /// gameStateChangedHandler only after scores, energy and counters have been saved, and the
    /// state stays Playing during those frames.
    /// </summary>
    private IEnumerator DragonKilledCoroutine()
    {
        yield return null;
        ObstacleManager.Instance.KillObstacleNameRefresh();
        this.gameVariables.EndGame();
        this.ProcessSessionEnd();
        yield return null;
        
        this.ChangeState(GameState.End);
    }

    /// <summary>
    /// Order matters here: this run's energy is added to the bank before SubmitTotalScore reads it.
    /// With 200 banked and 50 eaten, the total leaderboard receives 250.
    /// </summary>
    private void ProcessSessionEnd()
    {
        this.SubmitScore(this.gameVariables.totalEnergyEaten);
        this.ChangeAccumulatedEnergy(this.gameVariables.totalEnergyEaten);
        this.SubmitTotalScore(this.GetAccumulatedEnergy());
        this.UnlockScoreAchievements(this.gameVariables.totalEnergyEaten);
        this.UnlockObstacleAchievements(this.gameVariables.numberOfObstaclesBeaten);

        // adatok feltoltese Flurry analytics-be
        FlurryController.Instance.UploadFlurryDatas();
    }

    /// <summary>
    /// Adds this run's count to a persisted lifetime total, which decides the 100000 achievement,
    /// then checks the per-run thresholds. The checks add up: 1200 in one run queues the 1000, 250
    /// and 50 achievements and reveals the 2000 one. Thresholds already met are sent again on every
    /// run that meets them.
    /// </summary>
    private void UnlockObstacleAchievements(int obstaclesBeaten)
    {
        // Osszesitett statisztika
        int storedTotalObstacleBeaten = GameSettings.LoadInt(GameSettings.SettingsInt.TotalObstaclesBeaten, 0);
        storedTotalObstacleBeaten += obstaclesBeaten;
        GameSettings.Save(GameSettings.SettingsInt.TotalObstaclesBeaten, storedTotalObstacleBeaten);

        // 100000 akadály utáni achievementek.
        if (storedTotalObstacleBeaten >= 100000)
        {
            PluginManager.Instance.GamePlatform.UnlockAchievent(Plugins.Achievements.HundredTousandTrapsTotal.ToString(), result =>
                {
                    if (result.success)
                    {
                        DebugIf.Log("10000 akadályos achievement jelentése sikeres");
                    }
                    else
                    {
                        DebugIf.Log("10000 akadályos achievement jelentése sikertelen: " + result.error);
                    }
                });
        }

        // Akadály achievement
        List<string> achievements = new List<string>();   
        if (obstaclesBeaten >= 2000)
        {
            achievements.Add(Plugins.Achievements.TwoTousandTraps.ToString());
        }

        if (obstaclesBeaten >= 1000)
        {
            achievements.Add(Plugins.Achievements.TousandTraps.ToString());
            PluginManager.Instance.GamePlatform.RevealAchievement(Plugins.Achievements.TwoTousandTraps.ToString());
        }

        if (obstaclesBeaten >= 250)
        {
            achievements.Add(Plugins.Achievements.TwoHundredAndFiftyTraps.ToString());
        }

        if (obstaclesBeaten >= 50)
        {
            achievements.Add(Plugins.Achievements.FiftyTraps.ToString());
        }

        foreach (string achievement in achievements)
        {
            PluginManager.Instance.GamePlatform.UnlockAchievent(achievement, result =>
            {
                if (result.success)
                {
                    DebugIf.Log("Akadályos achievement jelentése sikeres");
                }
                else
                {
                    DebugIf.Log("Akadályos achievement jelentése sikertelen: " + result.error);
                }
            });
        }
    }

    /// <summary>
    /// Uses the same per-run ladder on energy eaten. 5000 or more adds all four achievements. 1000
    /// to 4999 adds three and reveals the 5000 one, 250 to 999 adds two, 50 to 249 adds one, and
    /// below 50 nothing is sent.
    /// </summary>
    private void UnlockScoreAchievements(int energy)
    {
        List<string> achievements = new List<string>();
        if (energy >= 5000)
        {
            achievements.Add(Plugins.Achievements.FiveTousandCells.ToString());
        }

        if (energy >= 1000)
        {
            achievements.Add(Plugins.Achievements.TousandCells.ToString());
            PluginManager.Instance.GamePlatform.RevealAchievement(Plugins.Achievements.FiveTousandCells.ToString());
        }

        if (energy >= 250)
        {
            achievements.Add(Plugins.Achievements.TwoHundredAndFiftyCells.ToString());
        }

        if (energy >= 50)
        {
            achievements.Add(Plugins.Achievements.FiftyCells.ToString());
        }

        foreach (string achievement in achievements)
        {
            PluginManager.Instance.GamePlatform.UnlockAchievent(achievement, result =>
            {
                if (result.success)
                {
                    DebugIf.Log("Energiás achievement jelentése sikeres");
                }
                else
                {
                    DebugIf.Log("Energiás achievement jelentése sikertelen: " + result.error);
                }
            });
        }
    }

    /// <summary>
    /// totalScore is the banked energy after this run was added. Reaching 100000 unlocks the
    /// lifetime achievement, and the value is always submitted to the total energy leaderboard.
    /// </summary>
    private void SubmitTotalScore(int totalScore)
    {
        //achievement küldése
        
        if (totalScore >= 100000)
        {
            PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.HundredTousandCellsTotal.ToString(), result =>
            {
                if (result.success)
                {
                    DebugIf.Log("Unlock 100.000 cells achievement success");
                }
                else
                {
                    DebugIf.LogError("Unlock 100.000 cells achievement failed: " + result.error);
                }
            });
        }

        PluginManager.Instance.GamePlatform.SubmitScore("total_energy_leaderboard", totalScore, result =>
        {
            if (result.success)
            {
                DebugIf.Log("Submit Total Score success");
            }
            else
            {
                DebugIf.LogError("Submit Total Score error: " + result.error);
            }
        });
    }

    /// <summary>
    /// Shows the main-menu interstitial on every return and schedules its reload, and preloads the
    /// reward video if it is not loaded. It then moves the Mover to the origin, clears any pause,
    /// reinitialises tints and rebuilds the menu.
    /// </summary>
    public void ReturnToMainMenu()
    {
        //Interstitial
        StartCoroutine(ShowInterstitial(Plugins.AdPlacements.MainMenu.ToString()));
        if (!AdManager.Instance.IsRewardVideoLoaded(Plugins.AdPlacements.RewardVideo.ToString()))
        {
            AdManager.Instance.LoadRewardVideo(Plugins.AdPlacements.RewardVideo.ToString());
        }

        this.mover.transform.position = Vector3.zero;
        this.isPaused = false;
        Time.timeScale = 1;
        // itt hívódik az init függvény
        this.tintManager.Initialize();
        this.CreateMenu();
    }
    
	/// <summary>
	/// Goes straight to a new run without stopping in the menu. Within this one call, listeners see
	/// a switch to MainMenu followed by a switch to Playing.
	/// </summary>
	public void RestartGame() {
        
        //Interstitial
        if (this.GameVariables.eplasedTime >= 60)
        {
            // The restart interstitial is shown only when the finished run reached at least 60
            // seconds of elapsed time. eplasedTime is read here, before ResetGameVariables is
            // called further down.
            StartCoroutine(ShowInterstitial(Plugins.AdPlacements.Restart.ToString()));
        }
        if (!AdManager.Instance.IsRewardVideoLoaded(Plugins.AdPlacements.RewardVideo.ToString()))
        {
            AdManager.Instance.LoadRewardVideo(Plugins.AdPlacements.RewardVideo.ToString());
        }

        // Blocks scenery spawning for one second, so CanSceneriesSpawn reads false while the level
        // is being reset.
        this.StartCoroutine(this.DeactivateThenActivateScenerySpawning(1));
        // itt hívódik az init függvény
        this.tintManager.Initialize();
	
		// menübe visszaadjuk magunkat
        this.ChangeState(GameState.MainMenu);

        this.isPaused = false;
        Time.timeScale = 1;
        
		this.modulController.ResetLevel();
		this.foodManager.Clear();
		
		MenuDragonPosition menuDragonPosition = this.GetComponentInChildren<MenuDragonPosition>();
		if (menuDragonPosition == null)
		{
			DebugIf.LogError("Nincs menüelemen dragon position.");
		}
		
		// Puts the dragon back on the menu start marker before its start animation plays.
		this.dragon.transform.position = menuDragonPosition.transform.position;
		this.dragon.transform.rotation = menuDragonPosition.transform.rotation;

        this.ReportStartGame();
        this.gameVariables.ResetGameVariables();
        Dragon.Instance.StartGameAnimation();
        this.StartCoroutine(LoadLeaderboardData());
        this.ChangeState(GameState.Playing);
    }

    /// <summary>
    /// Shows the ad at once, then after reloadTime scaled seconds loads the next one for the same
    /// placement. The wait uses scaled time, and OnInterstitialShown sets the time scale to 0, so
    /// the wait does not advance while the scale stays 0.
    /// </summary>
    private IEnumerator ShowInterstitial(string location, bool reload = true, float reloadTime = 1.5f)
    {
        AdManager.Instance.ShowInterstitial(location);
        yield return new WaitForSeconds(reloadTime);
        if (reload)
        {
            AdManager.Instance.LoadInterstitial(location);
        }
    }

    /// <summary>
    /// Increments and saves the persisted run counter before checking thresholds, so the 5th start
    /// is the first to send the five-run achievement. From 50 starts on, it also sends the
    /// fifty-run achievement and reveals the 500-run one, and repeats these on every later run. It
    /// also sends the robot achievement for each robot flag stored as true.
    /// </summary>
    private void ReportStartGame()
    {
        int numberOfRuns = this.GetNumerOfRuns();
        numberOfRuns++;
        GameSettings.Save(GameSettings.SettingsInt.NumberOfRuns, numberOfRuns);

        if (numberOfRuns >= 500)
        {
            PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.FiveHundredRun.ToString(), result =>
            {
                if (result.success)
                {
                    DebugIf.Log("Játékok száma achievement jelentése sikeres");
                }
                else
                {
                    DebugIf.Log("Játékok száma achievement jelentése sikertelen: " + result.error);
                }
            });
        }

        if (numberOfRuns >= 50)
        {
            PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.FiftyRun.ToString(), result =>
            {
                if (result.success)
                {
                    DebugIf.Log("Játékok száma achievement jelentése sikeres");
                }
                else
                {
                    DebugIf.Log("Játékok száma achievement jelentése sikertelen: " + result.error);
                }
            });
            PluginManager.Instance.GamePlatform.RevealAchievement(Achievements.FiveHundredRun.ToString());
        }

        if (numberOfRuns >= 5)
        {
            PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.FiveRun.ToString(), result =>
            {
                if (result.success)
                {
                    DebugIf.Log("Játékok száma achievement jelentése sikeres");
                }
                else
                {
                    DebugIf.Log("Játékok száma achievement jelentése sikertelen: " + result.error);
                }
            });
        }

        if (GameSettings.LoadBool("robot1", false))
        {
            this.UnlockBuyNewRobotAchievement(1);
        }

        if (GameSettings.LoadBool("robot2", false))
        {
            this.UnlockBuyNewRobotAchievement(2);
        }
    }

    /// <summary>
    /// Maps 1 and 2 to their achievements. Any other value leaves the id null, and nothing is sent.
    /// </summary>
    private void UnlockBuyNewRobotAchievement(int dragonType)
    {
        string achievementToUnlock = null;
        if (dragonType == 1)
        {
            achievementToUnlock = Plugins.Achievements.BlueRobot.ToString();
        }
        if (dragonType == 2)
        {
            achievementToUnlock = Plugins.Achievements.RedRobot.ToString();
        }

        if (achievementToUnlock != null)
        {
            PluginManager.Instance.GamePlatform.UnlockAchievent(achievementToUnlock, result =>
            {
                if (result.success)
                {
                    DebugIf.Log("Robot unlockolás achievement küldése sikeres.");
                }
                else
                {
                    DebugIf.Log("Robot unlockolás achievement küldése sikertelen.");
                }
            });
        }
    }

    /// <summary>
    /// The local high score is stored as an int, so the long is converted with Convert.ToInt32,
    /// which throws OverflowException above int.MaxValue. A score lower than or equal to the stored
    /// one leaves the record unchanged. The score is submitted to the platform leaderboard every
    /// time.
    /// </summary>
    public void SubmitScore(long score)
    {
        if (score > GameSettings.LoadInt(GameSettings.SettingsInt.LocalHighScore, 0))
        {
            GameSettings.Save(GameSettings.SettingsInt.LocalHighScore, System.Convert.ToInt32(score));
        }

        PluginManager.Instance.GamePlatform.SubmitScore("leaderboard", score, result =>
        {
            if (result.success)
            {
                DebugIf.Log("Submit Score success");
            }
            else
            {
                DebugIf.LogError("Submit Score error: " + result.error);
            }
        });
    }

    // Getters
    public int GetNumerOfRuns()
    {
        return GameSettings.LoadInt(GameSettings.SettingsInt.NumberOfRuns, 0);
    }

    /// <summary>
    /// Stored as an int and widened to long for callers.
    /// </summary>
    public long GetLocalHighScore()
    {
        return GameSettings.LoadInt(GameSettings.SettingsInt.LocalHighScore, 0);
    }
    
    public int GetAccumulatedEnergy()
    {
        return GameSettings.LoadInt(GameSettings.SettingsInt.AccumulatedEnergy, 0);
    }
    
    public int GetTotalEnemiesDestroyed()
    {
        return GameSettings.LoadInt(GameSettings.SettingsInt.TotalEnemiesDestroyed, 0);
    }

    // Setters
    public void ChangeAccumulatedEnergy(int amount)
    {
        // Quietly rejects any change that would make the bank negative: with 30 banked, -50 does
        // nothing, while -30 saves 0. BuyContinue checks the balance before it charges.
        int currentAccumulatedEnergy = this.GetAccumulatedEnergy();
        if (currentAccumulatedEnergy + amount < 0)
        {
            return;
        }

        GameSettings.Save(GameSettings.SettingsInt.AccumulatedEnergy, currentAccumulatedEnergy + amount);
    }

    public void ChangeTotalEnemiesDestoryed(int amount)
    {
        // Follows the same non-negative rule as the energy bank.
        int currentTotalEnemiesDestroyed = this.GetTotalEnemiesDestroyed();
        if (currentTotalEnemiesDestroyed + amount < 0)
        {
            return;
        }
        GameSettings.Save(GameSettings.SettingsInt.TotalEnemiesDestroyed, currentTotalEnemiesDestroyed + amount);
    }

    /// <summary>
    /// Counts the kill both in the persisted lifetime total and in this run's gameVariables
    /// counter.
    /// </summary>
    public void EnemyRobotDestroyed()
    {
        this.ChangeTotalEnemiesDestoryed(1);
        this.gameVariables.enemiesDestroyed++;
    }

    /// <summary>
    /// Submits the lifetime kill total to its leaderboard, then checks the per-run thresholds,
    /// which add up: 60 kills in one run sends the 50 and 10 achievements.
    /// </summary>
    public void EnemyRobotSectionEnded()
    {
        PluginManager.Instance.GamePlatform.SubmitScore("total_robots_leaderboard", this.GetTotalEnemiesDestroyed(),
            result =>
            {
                if (result.success)
                {
                    DebugIf.Log("Submit Score success");
                }
                else
                {
                    DebugIf.LogError("Submit Score error: " + result.error);
                }
            });

        int enemyDestroyedInOneSession = this.gameVariables.enemiesDestroyed;

        List<string> achievements = new List<string>();
        
        if (enemyDestroyedInOneSession >= 500)
        {
            achievements.Add(Plugins.Achievements.FiveHundredRobots.ToString());
        }

        if (enemyDestroyedInOneSession >= 50)
        {
            achievements.Add(Plugins.Achievements.FiftyRobots.ToString());
        }

        if (enemyDestroyedInOneSession >= 10)
        {
            achievements.Add(Plugins.Achievements.TenRobots.ToString());
        }

        foreach (string achievement in achievements)
        {
            PluginManager.Instance.GamePlatform.UnlockAchievent(achievement, result =>
            {
                if (result.success)
                {
                    DebugIf.Log("Ellenfél robotok kilövése achievement jelentése sikeres");
                }
                else
                {
                    DebugIf.Log("Ellenfél robotok kilövése achievement jelentése sikertelen: " + result.error);
                }
            });
        }
    }

    /// <summary>
    /// Picks the cost of the next revive from ReviveEnergyCosts by the number of revives already
    /// used, repeating the last entry once the array runs out. With costs {10, 20, 40}, 0 revives
    /// used gives 10, 2 gives 40 and 5 also gives 40. The array needs at least one entry.
    /// </summary>
    public int GetNextReviveCost()
    {
        int numberOfRevingToTurn = 0;

        if (this.gameVariables.numberOfRevivesUsed >= configValues.ReviveEnergyCosts.Length)
        {
            numberOfRevingToTurn = configValues.ReviveEnergyCosts.Length - 1;
        }
        else
        {
            numberOfRevingToTurn = this.gameVariables.numberOfRevivesUsed;
        }

        return configValues.ReviveEnergyCosts[numberOfRevingToTurn];
    }

    /// <summary>
    /// AutoClickSave grants the revive without charging energy or counting a used revive.
    /// </summary>
    public bool BuyContinue()
    {
        if (ContinueGamePanelController.Instance.AutoClickSave)
        {
            return true;
        }

        // Revive is granted when the banked energy covers the cost, as a robot is sold at
        // cost <= bank. Example: balance 100, cost 100 gives true and leaves 0 after paying.
        if (GetAccumulatedEnergy() >= GetNextReviveCost())
        {
            // The cost is read again before the counter is incremented, so it equals the value
            // checked above.
            GameController.Instance.ChangeAccumulatedEnergy(-GameController.Instance.GetNextReviveCost());
            this.gameVariables.numberOfRevivesUsed++;
            return true;
        }
        return false;
    }

	/// <summary>
	/// The isPaused guard turns repeat calls into no-ops, so Paused is announced only once.
	/// </summary>
	public void PauseGame() {
        if (!this.isPaused) {
            this.isPaused = true; 
            Time.timeScale = 0;
            this.ChangeState(GameState.Paused);
        }
	}

	/// <summary>
	/// Acts only while paused: it restores the time scale and returns to Playing.
	/// </summary>
	public void ResumeGame() {
        if (this.isPaused) {
            this.isPaused = false;
            Time.timeScale = 1;
            this.ChangeState(GameState.Playing);
        }
	}

    /// <summary>
    /// Called after a revive. It removes every obstacle but the last, turns on the dragon's ghost
    /// mode for 1.5 seconds with the reborn sound, and returns to Playing. The time scale is not
    /// changed here.
    /// </summary>
    public void ContinueGameBegin()
    {
        ObstacleSpawner.Instance.DisabledAllObstaclesExceptLast();
        this.dragon.ActivateGhostMode(1.5f);
        this.dragon.audioPlayerController.PlaySounds("reborn");
        this.ChangeState(GameState.Playing);
    }

    /// <summary>
    /// Energy rises only while it is below maximumEnergy and is then clamped, and reaching the
    /// maximum triggers the shield. With a maximum of 5, current 4 plus 3 gives 7, which is clamped
    /// to 5, and the shield activates. At the maximum already, energy stays put but ActivateShield
    /// is called again. totalEnergyEaten always grows by the full value, so scoring goes on past
    /// the cap.
    /// </summary>
    public void AddEnergy(int value = 1)
    {
        if (this.gameVariables.currentEnergy < this.configValues.maximumEnergy)
        {
            this.gameVariables.currentEnergy += value;
        }

        if (this.gameVariables.currentEnergy > this.configValues.maximumEnergy)
        {
            this.gameVariables.currentEnergy = this.configValues.maximumEnergy;
        }

        if (this.gameVariables.currentEnergy == this.configValues.maximumEnergy)
        {
            this.ActivateShield();
        }

        this.gameVariables.totalEnergyEaten += value;

        if (this.energyChangedHandler != null)
        {
            this.energyChangedHandler();
        }
        Dragon.Instance.audioPlayerController.PlaySounds("pickup", Random.Range(0.0f, 0.2f));
    }

    /// <summary>
    /// Food handlers are attached here, at spawn time. SwapDragon moves only the kill handler, so
    /// food events keep reaching this controller after a swap.
    /// </summary>
    private Dragon SpawnDragon()
    {
        Dragon dragon = this.dragonSpawner.SpawnDragon();
        dragon.DragonKilledHandler += OnDragonKilled;
        this.foodManager.FoodEatenHandler += OnFoodEaten;
        this.foodManager.FoodSpawnedHandler += OnFoodSpawned;
        return dragon;
    }

    //ez hívódik meg amikor kiválasztottunk új dragont
    public void SwapDragon(Dragon oldDragon, Dragon newDragon)
    {
        // Moving the subscription stops kill events from the replaced dragon and sends the new
        // dragon's death to OnDragonKilled.
        oldDragon.DragonKilledHandler -= OnDragonKilled;
        newDragon.DragonKilledHandler += OnDragonKilled;
        this.dragon = newDragon;
    }

    /// <summary>
    /// Predicts the score at which this food will be eaten: energy eaten so far plus the count of
    /// upcoming foods. With 40 eaten and 3 upcoming, every leaderboard entry worth exactly 43 gets
    /// a marker on this food. Each matching entry spawns its own marker.
    /// </summary>
    private void OnFoodSpawned(Food food)
    {
        int thereWillBeSoMuchPoint = this.gameVariables.totalEnergyEaten + this.foodManager.GetUpcomingFoodsCount();
        foreach (LeaderboardData.Score score in scores)
        {
            if (score.value == thereWillBeSoMuchPoint)
            {
                this.friendScoreObjectSpawner.SpawnScoreForFood(food, score);
            }
        }
    }

    /// <summary>
    /// Foods flagged as the end of a non-empty obstacle also count toward obstacles beaten. Every
    /// food adds one energy.
    /// </summary>
    private void OnFoodEaten(Food food)
    {
        if (food.isNotEmptyObstacleEnd)
        {
            this.gameVariables.numberOfObstaclesBeaten++;
        }

        this.AddEnergy();
    }

    //itt egyszerűen lenulláztam mindenfjéle sérülés esetén hogy nullára kerüljön
    public void DeleteSieldEnergy()
    {
        this.gameVariables.currentEnergy = 0;
    }

    /// <summary>
    /// Saves the current maximum energy and lowers it to newMaximumEnergy, 5 by default, for the
    /// tutorial. DeactivateShield restores the saved value once DeactiveShieldTutorialMode has been
    /// called.
    /// </summary>
    public void ActiveShieldTutorialMode(int newMaximumEnergy = 5)
    {
            this.tutorialModeDeactive = false;
            this.tutorialMaximumEnergy = this.configValues.maximumEnergy;            
            this.configValues.maximumEnergy = newMaximumEnergy;
    }

    /// <summary>
    /// Only arms the restore; the maximum stays at the tutorial value until DeactivateShield runs.
    /// </summary>
    public void DeactiveShieldTutorialMode()
    {
            this.tutorialModeDeactive = true;
    }


    private void ActivateShield()
    {
        this.dragon.ActivateShield();
    }

    /// <summary>
    /// Does nothing outside the tutorial. After DeactiveShieldTutorialMode, it restores the saved
    /// maximum once and clears the flag.
    /// </summary>
    public void DeactivateShield()
    {
        if (tutorialModeDeactive)
        {
            tutorialModeDeactive = false;
            configValues.maximumEnergy = tutorialMaximumEnergy;
            if (tutorialMaximumEnergy < 1)
            {
                DebugIf.LogWarning("Dev Warning: hibás a tutorialMaximumEnergy értéke.");
            }
        }
    }

    
    /// <summary>
    /// Empties the current energy without raising energyChangedHandler, as DeleteSieldEnergy does.
    /// </summary>
    public void ShieldUsedUp()
    {
        this.gameVariables.currentEnergy = 0;
    }

    /// <summary>
    /// All state changes pass through here. The old value is captured before the write, so
    /// listeners receive both states.
    /// </summary>
    private void ChangeState(GameState newState)
    {
        GameState oldState = this.state;
        this.state = newState;
        
        this.NotifyStateChange(oldState, newState);
    }

    private void NotifyStateChange(GameState oldState, GameState newState)
    {
        if (this.gameStateChangedHandler != null)
        {
            this.gameStateChangedHandler(oldState, newState);
        }
    }

    /// <summary>
    /// Uses scaled time, so the hold-off lasts longer while the time scale is 0.
    /// </summary>
    private IEnumerator DeactivateThenActivateScenerySpawning(float seconds)
    {
        this.canSceneriesSpawn = false;
        yield return new WaitForSeconds(seconds);
        this.canSceneriesSpawn = true;
    }

    /// <summary>
    /// Set by the ad show and hide events; while it is true, HandleSystemEvents ignores the back
    /// key.
    /// </summary>
    private bool interstitialCurrentlyShowing = false;
}
