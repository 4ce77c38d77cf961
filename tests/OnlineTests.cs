/*
 * Checks what the game hands its platform plugins: achievements, leaderboard scores, analytics
 * events, ads, billing, sharing and promoted content. Every check reads log lines, each starting
 * with a bracketed plugin tag, from Engine.Output, so their exact wording is part of what is
 * tested. Setters passed to Boot seed the saved state before the game starts, and code inside a
 * using Online block runs with a connection; outside it, buttons that need the network fall back
 * to the no-connection popup.
 */
using System.Linq;
using Chartboost;
using PlayGames;
using UnityEngine;
using Xunit;

public class OnlineTests
{
    /// <summary>
    /// Leaderboard id used both to seed friend scores and to match submitted-score lines.
    /// </summary>
    const string Board = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// These helpers build a whole log line from an achievement suffix; Printed needs that line to
    /// be in the output as an element, not as part of a longer one.
    /// </summary>
    static bool Unlocked(string id) { return Printed("[playgames] UnlockAchievement YOUR_ACHIEVEMENT_ID_" + id); }
    static bool Revealed(string id) { return Printed("[playgames] RevealAchievement YOUR_ACHIEVEMENT_ID_" + id); }
    static bool Printed(string line) { return Engine.Output.Contains(line); }
    static bool BlockPanelShown() { return BlockPanelController.Instance.panel.activeSelf; }
    static bool NoConnectionShown() { return NoConnectionInternetPanelController.Instance.widget.gameObject.activeSelf; }

    [Fact]
    public void TheStartAndTheEndOfARun_SendThePlatformWhatTheCodeSends()
    {
        // Seeded values sit just below thresholds: the next run is number 50, obstacles total
        // 99000 and the bank 98999, so this run's numbers push them over.
        Play.Boot(() => GameSettings.Save(GameSettings.SettingsInt.NumberOfRuns, 49), () => GameSettings.Save("robot1", true),
            () => GameSettings.Save(GameSettings.SettingsInt.TotalObstaclesBeaten, 99000),
            () => GameSettings.Save(GameSettings.SettingsInt.AccumulatedEnergy, 98999));
        Assert.True(Printed("[flurry] Start YOUR_FLURRY_API_KEY"));

        Play.Do("tap StartGameButton");

        // Starting run 50 unlocks the five and fifty run achievements and only reveals the five
        // hundred one; owning robot 1 unlocks its achievement too.
        Assert.True(Unlocked("FIVE_RUN") && Unlocked("FIFTY_RUN") && Unlocked("BLUE_ROBOT") && Revealed("FIVE_HUNDRED_RUN"));
        Assert.False(Unlocked("FIVE_HUNDRED_RUN") || Unlocked("RED_ROBOT"));

        Play.Run.totalEnergyEaten = 1000;
        Play.Run.numberOfObstaclesBeaten = 1000;
        Play.Die();

        // 98999 banked plus 1000 eaten sends 99999 to the total board, one short of the cells
        // total achievement checked below.
        Assert.True(Printed("[playgames] SubmitScore " + Board + " 1000") && Printed("[playgames] SubmitScore YOUR_TOTAL_ENERGY_LEADERBOARD_ID 99999"));
        // 1000 cells and 1000 traps in one run clear every per-run step up to a thousand, and
        // 99000 plus 1000 traps reaches the hundred thousand total.
        Assert.All(new[] { "FIFTY_CELLS", "TWO_HUNDRED_AND_FIFTY_CELLS", "THOUSAND_CELLS", "FIFTY_TRAPS", "TWO_HUNDRED_AND_FIFTY_TRAPS",
            "THOUSAND_TRAPS", "HUNDRED_THOUSAND_TRAPS_TOTAL" }, id => Assert.True(Unlocked(id), id));
        Assert.True(Revealed("FIVE_THOUSAND_CELLS") && Revealed("TWO_THOUSAND_TRAPS"));
        Assert.False(Unlocked("FIVE_THOUSAND_CELLS") || Unlocked("TWO_THOUSAND_TRAPS") || Unlocked("HUNDRED_THOUSAND_CELLS_TOTAL"));
        // Events are matched by prefix, since most carry parameters that change from run to run.
        Assert.All(new[] { "DistanceReachedInOneRun", "EnergyCollectedInOneRun {energy collected=1000}", "RevivesUsedOnOneRun",
            "FastestSpeedReachedInONeRun", "TimeUntilDeathInOneRun", "RobotType {robot type=0}", "ObstacleThatKilledTheRobot" },
            e => Assert.Contains(Engine.Output, line => line.StartsWith("[flurry] Log " + e)));

        // The total cells achievement comes at 100000 banked.
        Play.Do("wait 3");
        Play.Do("tap MainMenuButton");
        // MainMenuButton on the retry monitor starts a new run at once, so a single eaten cell
        // takes the bank from 99999 to 100000.
        Play.Run.totalEnergyEaten = 1;
        Play.Die();
        Assert.True(Unlocked("HUNDRED_THOUSAND_CELLS_TOTAL"));
    }

    [Fact]
    public void GooglePlayButtons_ShowThePlatformScreens_WhenOnline_OrTheNoConnectionPopup()
    {
        // Cancelling the platform login at boot keeps the player signed out, so the first taps
        // take the offline path.
        Play.Boot(() => GameSettings.Save(GameSettings.SettingsBool.CancelGamePlatformLogin, true));
        Assert.False(PluginManager.Instance.GamePlatform.IsSignedIn());

        Play.Do("tap GooglePlayButton.Leaderboards");
        Assert.True(NoConnectionShown());
        Assert.False(BlockPanelShown());
        Play.Do("tap NoConnectionInternetOkButton");
        Assert.False(NoConnectionShown());
        Play.Do("tap GooglePlayButton.Achievements");
        // The back key closes the popup and leaves the game in the main menu.
        Play.Do("key escape");
        Assert.False(NoConnectionShown());
        Assert.Equal(GameController.GameState.MainMenu, Play.Game.State);

        // Online, a tap signs in and opens the platform screen; while it is up a blocking panel
        // covers the UI and time scale is 0, and both are restored within 3.5 seconds.
        using (new Online())
        {
            Play.Do("wait 1");
            Play.Do("tap GooglePlayButton.Achievements");
            Assert.True(PluginManager.Instance.GamePlatform.IsSignedIn());
            Assert.True(Printed("[playgames] ShowAchievementsUI"));
            Assert.True(BlockPanelShown());
            Assert.Equal(0, Time.timeScale);
            Play.Do("wait 3.5");
            Assert.False(BlockPanelShown());
            Assert.Equal(1, Time.timeScale);
            Play.Do("tap GooglePlayButton.Leaderboards");
            Assert.True(Printed("[playgames] ShowLeaderboardsUI"));
        }
    }

    [Fact]
    public void FriendScores_AMarkerOnTheCellThatReachesOne_TheNearestOnTheRetryMonitor_AndFiveBeatenUnlocksTheAchievement()
    {
        // Friend scores of 4, four at 10 and one at 80: five within reach of the 50 this run
        // scores, one beyond it.
        Play.Boot(() => PlayGamesService.AddScore(Board, "ann", "Ann", 4), () => PlayGamesService.AddScore(Board, "bob", "Bob", 80));
        foreach (string friend in new[] { "cid", "dan", "eve", "fay" })
        {
            PlayGamesService.AddScore(Board, friend, friend, 10);
        }
        Play.Do("tap StartGameButton");
        HighScoreMonitor marker = null;
        // The first marker seen belongs to the lowest score, 4, with its picture loaded.
        Play.Until(() => (marker = Object.FindObjectOfType<HighScoreMonitor>()) != null);
        Assert.Equal("4", marker.scoreLabel.text);
        Assert.NotNull(marker.pictureTexture.mainTexture);

        Play.Run.totalEnergyEaten = 50;
        Play.Die();
        Play.Do("wait 3");

        ContinueGamePanelController retry = ContinueGamePanelController.Instance;
        // With 50 scored, the nearest friend still ahead is the one at 80, shown with a star and a
        // real picture rather than the empty one.
        Assert.Equal("★80", retry.friendScoreLabel.text);
        Assert.Equal("Bob", retry.friendNameLabel.text);
        Assert.NotSame(retry.emptyProfilePicture, retry.friendProfileTexture.mainTexture);
        Assert.True(Unlocked("FIVE_FRIEND"));
        // Beaten ids are stored joined by a double bar; the five below 50 are all there, which
        // unlocks the five friend achievement, and sorting drops the stored order from the check.
        Assert.Equal(new[] { "ann", "cid", "dan", "eve", "fay" }, GameSettings.LoadString(GameSettings.SettingsString.FriendsBeaten, "")
            .Split(new[] { "||" }, System.StringSplitOptions.RemoveEmptyEntries).OrderBy(id => id));

        // The markers go on the way to the main menu.
        Play.Until(() => Play.Game.State == GameController.GameState.MainMenu);
        Assert.Null(Object.FindObjectOfType<HighScoreMonitor>());
    }

    [Fact]
    public void Interstitials_LoadAtBoot_ShowAfterTheTutorial_OnTheWayToTheMenuAndOnALateRestart_AndStopTheClock()
    {
        // With the tutorial done, the startup interstitial shows on its own and the restart and
        // menu ones are cached ahead.
        Play.Load(() => GameSettings.Save(GameSettings.SettingsBool.TutorialCompleted, true));
        Play.Until(() => Printed("[chartboost] Show Interstitial Startup"));
        Assert.True(Printed("[chartboost] Cache Interstitial Restart") && Printed("[chartboost] Cache Interstitial MainMenu"));
        // An ad on screen stops the clock; the back key closes it without raising the exit alert
        // and time runs again.
        Play.Until(() => Time.timeScale == 0);
        Play.Do("key escape");
        Assert.DoesNotContain(Engine.Output, line => line.Contains("showAlert"));
        Play.Until(() => Time.timeScale == 1);

        Play.Do("tap StartGameButton");
        Play.Die();
        Play.Until(() => Play.Game.State == GameController.GameState.MainMenu);
        // After a run ends the way to the menu shows the menu interstitial.
        Assert.True(Printed("[chartboost] Show Interstitial MainMenu"));

        // A run held past 61 seconds with killing off makes the restart interstitial show when the
        // retry monitor is left.
        Play.Do("tap StartGameButton");
        Dragon.Instance.canBeKilled = false;
        Play.Do("wait 61");
        Dragon.Instance.canBeKilled = true;
        Play.Die();
        Play.Do("wait 3");
        Play.Do("tap MainMenuButton");
        Play.Until(() => Printed("[chartboost] Show Interstitial Restart"));
    }

    [Fact]
    public void AdProviders_AreTriedInListOrder()
    {
        Play.Boot();
        // With the first provider reporting no fill, the show call falls through to the next
        // provider in the list.
        ChartboostAds.NoFill = true;

        AdManager.Instance.LoadInterstitial("Restart");
        AdManager.Instance.LoadRewardVideo("RewardVideo2");
        Play.Do("wait 0.1");
        AdManager.Instance.ShowInterstitial("Restart");

        Assert.True(Printed("[admob] Show YOUR_ADMOB_AD_UNIT_ID"));
        Assert.False(AdManager.Instance.IsRewardVideoLoaded("RewardVideo2"));
    }

    [Fact]
    public void RewardVideo_RevivesForFree_OncePerRun()
    {
        Play.Start();
        Play.Die();
        Play.Do("wait 3");
        int bank = Play.Game.GetAccumulatedEnergy();

        // The video revives without touching the bank or counting a paid revive; after the next
        // death the button is gone for the rest of the run.
        Play.Do("tap RewardVideoButton");
        Play.Do("wait 2");

        Assert.Equal(GameController.GameState.Playing, Play.Game.State);
        Assert.Equal(bank, Play.Game.GetAccumulatedEnergy());
        Assert.Equal(0, Play.Run.numberOfRevivesUsed);
        Play.Die();
        Play.Do("wait 3");
        Assert.DoesNotContain("RewardVideoButton", Host.Tappable());
    }

    [Fact]
    public void BuyingARobotWithoutEnergy_OffersTheEnergyBundle_UnpaidGivesNothing_PaidFillsTheBank()
    {
        // The bank is 0 here, so the buy tap opens a billing purchase instead of selling the
        // robot.
        Play.Boot();
        using (new Online())
        {
            Play.Do("tap SwapRobotButton.Up");
            Play.Do("wait 1");

            Play.Do("tap BuyNewRobotButton");
            Play.Do("wait 0.1");
            Assert.Contains(Engine.Output, line => line.StartsWith("[billing] purchaseProduct "));
            // An unpaid purchase grants nothing and leaves no blocking panel up.
            Assert.Equal(0, Play.Game.GetAccumulatedEnergy());
            Assert.False(BlockPanelShown());

            // Once the next purchase is marked paid, the same tap credits exactly one energy
            // bundle and updates the label.
            GoogleIAB.PayNextPurchase();
            Play.Do("tap BuyNewRobotButton");
            Play.Do("wait 0.1");
            Assert.Equal(Play.Game.ConfigValues.energyBundleAmount, Play.Game.GetAccumulatedEnergy());
            Assert.Equal(Play.Game.ConfigValues.energyBundleAmount.ToString(), MenuController.Instance.energyLabel.text);
            Assert.False(BlockPanelShown());
        }
    }

    [Fact]
    public void Share_OpensTheDialogWithTheRunsEnergy_AndHidesTheShareButtonsAfterwards()
    {
        Play.Start();
        // The shared message carries the run's energy, so the 42 set here must appear as " 42
        // energy".
        Play.Run.totalEnergyEaten = 42;
        Play.Die();
        Play.Do("wait 3");
        // Offline, the share button shows the no-connection popup instead of the dialog.
        Play.Do("tap FacebookShareButton");
        Assert.True(NoConnectionShown());
        Play.Do("tap NoConnectionInternetOkButton");

        using (new Online())
        {
            Play.Do("tap FacebookShareButton");
            Assert.Contains(Engine.Output, line => line.StartsWith("[facebook]") && line.Contains(" 42 energy"));
            Play.Do("wait 0.1");
            Assert.False(BlockPanelShown());
            // After sharing, the share buttons are hidden or their controller is gone; either
            // passes.
            Assert.False(Object.FindObjectOfType<FacebookAutoDisableControllert>() != null
                && Object.FindObjectOfType<FacebookAutoDisableControllert>().elements[0].activeSelf);

            // With the native share option set, the same button goes through the native share
            // intent, again with the run's 42.
            SocialHandler.Instance.shareWithNativeShareIntent = true;
            Play.Do("wait 2");
            Play.Do("tap FacebookShareButton");
            Assert.Contains(Engine.Output, line => line.StartsWith("[etcetera] shareWithNativeShareIntent") && line.Contains(" 42 energy"));
        }
    }

    [Fact]
    public void MoreGames_ShowsTheContent_WithInputBlockedWhileItIsOn()
    {
        Play.Boot();
        using (new Online())
        {
            // While the promoted content is on, a blocking panel takes all taps, so the start
            // button only works after it closes about a second later.
            Play.Do("tap MoreGamesButton");
            Assert.True(Printed("[upsight] sendContentRequest more_games_only"));
            Play.Do("wait 0.2");
            Assert.True(BlockPanelShown());
            Assert.StartsWith("nothing to tap", Host.Execute("tap StartGameButton"));
            Play.Do("wait 1");
            Assert.False(BlockPanelShown());
            Play.Do("tap StartGameButton");
            Assert.Equal(GameController.GameState.Playing, Play.Game.State);
        }
    }
}
