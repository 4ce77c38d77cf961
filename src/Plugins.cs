/*
 * Registers and starts every third-party service. Awake creates the Google Play platform with its
 * leaderboards and achievements, the Flurry analytics, and the Google billing service with its
 * product, and stores them in PluginManager. Start then wires interstitial ads to the block panel,
 * registers the Chartboost and AdMob providers, preloads the startup interstitial, initializes all
 * PluginManager services and opens the analytics session. Doing setup in Awake and initialization
 * in Start means every service exists before any is initialized.
 */
using UnityEngine;

public class Plugins : MonoBehaviour
{
    // Leaderboards
    public const string Leaderboard = "leaderboard";
    /// <summary>
    /// Local keys passed to AddLeaderboard in SetupPlugins, each paired with a platform id.
    /// </summary>
    public const string TotalEnergyLeaderboard = "total_energy_leaderboard";
    public const string TotalRobotsDestroyedLeaderboard = "total_robots_leaderboard";

    // Achievements
    public enum Achievements
    {
        /// <summary>
        /// Member names become achievement keys through ToString, so renaming one changes the key
        /// registered with the platform.
        /// </summary>
        TutorialCompleted,
        FiveRun,
        FiftyRun,
        FiftyCells,
        TwoHundredAndFiftyCells,
        TousandCells,
        FiftyTraps,
        TwoHundredAndFiftyTraps,
        TousandTraps,
        TenRobots, // OBSOLETE
        FiftyRobots, // OBSOLETE
        FiveHundredRobots, // OBSOLETE
        FiveFriend,
        BlueRobot,
        RedRobot,
        FiveHundredRun,
        FiveTousandCells,
        HundredTousandCellsTotal,
        TwoTousandTraps,
        HundredTousandTrapsTotal
    };

    // Flurry
    public const string FlurryApiKey = "YOUR_FLURRY_API_KEY";

    public enum GameEvents
    {
        /// <summary>
        /// FlurryController sends these names as analytics event names, so renaming a member
        /// changes the reported event.
        /// </summary>
        RevivesUsedOnOneRun,
        EnergyCollectedInOneRun,
        DistanceReachedInOneRun,
        TimeUntilDeathInOneRun,
        FastestSpeedReachedInONeRun,
        ObstacleThatKilledTheRobot,
		RobotType,
		HarmlessObstacles,
        DiedInTutorial
    }

    // Chartboost
    public enum AdPlacements
    {
        /// <summary>
        /// Names become ad placement strings; Startup is preloaded in SetupAds.
        /// </summary>
        Startup,
        Restart,
        MainMenu,
        RewardVideo
    };

    // In-App Products
    public enum Products
    {
        /// <summary>
        /// Its name is the product name mapped to a store id in SetupPlugins.
        /// </summary>
        EnergyBundle
    };

    public void Awake()
    {
        SetupPlugins();
    }

    public void Start()
    {
        SetupAds();

        // Immediately initialize plugins so they can be accessed from GameController Start
        PluginManager.Instance.Initialize();

        // Flurry Session Start
        PluginManager.Instance.Analytics.StartSession(FlurryApiKey);
    }

    void SetupPlugins()
    {
        // Setup Google Play Service
        PluginManager.Instance.GamePlatform = new GooglePlayPlatform();
        // Each call pairs a local key with the platform's id for it.
        PluginManager.Instance.GamePlatform.AddLeaderboard(Leaderboard, "YOUR_LEADERBOARD_ID");
        PluginManager.Instance.GamePlatform.AddLeaderboard(TotalEnergyLeaderboard, "YOUR_TOTAL_ENERGY_LEADERBOARD_ID");

        // Achievements
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.TutorialCompleted.ToString(), "YOUR_ACHIEVEMENT_ID_TUTORIAL_COMPLETED");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.FiveRun.ToString(), "YOUR_ACHIEVEMENT_ID_FIVE_RUN");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.FiftyRun.ToString(), "YOUR_ACHIEVEMENT_ID_FIFTY_RUN");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.FiftyCells.ToString(), "YOUR_ACHIEVEMENT_ID_FIFTY_CELLS");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.TwoHundredAndFiftyCells.ToString(), "YOUR_ACHIEVEMENT_ID_TWO_HUNDRED_AND_FIFTY_CELLS");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.TousandCells.ToString(), "YOUR_ACHIEVEMENT_ID_THOUSAND_CELLS");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.FiftyTraps.ToString(), "YOUR_ACHIEVEMENT_ID_FIFTY_TRAPS");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.TwoHundredAndFiftyTraps.ToString(), "YOUR_ACHIEVEMENT_ID_TWO_HUNDRED_AND_FIFTY_TRAPS");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.TousandTraps.ToString(), "YOUR_ACHIEVEMENT_ID_THOUSAND_TRAPS");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.FiveFriend.ToString(), "YOUR_ACHIEVEMENT_ID_FIVE_FRIEND");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.BlueRobot.ToString(), "YOUR_ACHIEVEMENT_ID_BLUE_ROBOT");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.RedRobot.ToString(), "YOUR_ACHIEVEMENT_ID_RED_ROBOT");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.FiveHundredRun.ToString(), "YOUR_ACHIEVEMENT_ID_FIVE_HUNDRED_RUN");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.FiveTousandCells.ToString(), "YOUR_ACHIEVEMENT_ID_FIVE_THOUSAND_CELLS");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.HundredTousandCellsTotal.ToString(), "YOUR_ACHIEVEMENT_ID_HUNDRED_THOUSAND_CELLS_TOTAL");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.TwoTousandTraps.ToString(), "YOUR_ACHIEVEMENT_ID_TWO_THOUSAND_TRAPS");
        PluginManager.Instance.GamePlatform.AddAchievement(Achievements.HundredTousandTrapsTotal.ToString(), "YOUR_ACHIEVEMENT_ID_HUNDRED_THOUSAND_TRAPS_TOTAL");

		// Flurry
		PluginManager.Instance.Analytics = new FlurryAnalyticsAndroid();

		// Microtransactions
		GoogleMicrotransactions microtransactions = new GoogleMicrotransactions();
		// Set before Initialize runs, because GoogleMicrotransactions passes it to GoogleIAB.init
		// there.
		microtransactions.publicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
		PluginManager.Instance.Microtransactions = microtransactions;
        // Maps the product name "EnergyBundle" to its store product id.
        PluginManager.Instance.Microtransactions.AddProduct(Plugins.Products.EnergyBundle.ToString(), "com.zalderex.robotap.energybundle");
    }

    void SetupAds()
    {
        // Setup ad handling
        AdManager.Instance.interstitialHidden += BlockPanelController.Instance.HideBlockPanel;
		AdManager.Instance.interstitialShown += BlockPanelController.Instance.ShowBlockPanel;

        // Enable Chartboost ads
        ChartboostAdProvider chartboost = new ChartboostAdProvider();
        // Providers must be in the list before AdManager.Initialize runs below.
        AdManager.Instance.adProviders.Add(chartboost);


        AdmobAdProvider admob = new AdmobAdProvider();
        admob.adUnitId = "YOUR_ADMOB_AD_UNIT_ID";
        AdManager.Instance.adProviders.Add(admob);

        // Initialized only after all providers are added; the startup interstitial is then
        // preloaded.
        AdManager.Instance.Initialize();

        AdManager.Instance.LoadInterstitial(AdPlacements.Startup.ToString());		
    }
}
