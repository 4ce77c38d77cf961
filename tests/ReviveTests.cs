/*
 * Checks the end of a run: tallying scores, the retry monitor with its countdown and revive price,
 * paying for a revive from the bank, the countdown running out and restarting from the monitor.
 * Bank writes the saved accumulated energy directly, so a test can set an exact balance while the
 * game waits on the end screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ReviveTests
{
    static void Bank(int energy)
    {
        GameSettings.Save(GameSettings.SettingsInt.AccumulatedEnergy, energy);
    }

    [Fact]
    public void ReviveCostStepsUpPerRevive_AndStaysAtTheLastStep()
    {
        Play.Boot();
        int[] costs = Play.Game.ConfigValues.ReviveEnergyCosts;
        // Going two past the table's end checks that larger counts keep the last price: with three
        // costs, 3 and 4 revives used both cost the third; the retry tests below see the first two
        // steps as 10 and 20.
        for (int used = 0; used < costs.Length + 2; used++)
        {
            Play.Run.numberOfRevivesUsed = used;
            Assert.Equal(costs[System.Math.Min(used, costs.Length - 1)], Play.Game.GetNextReviveCost());
        }
    }

    [Fact]
    public void Death_TalliesTheRun_SendsScoresAndAnalytics_AndEndsIt()
    {
        Play.Start();
        Play.Until(() => Play.Run.totalEnergyEaten >= 2);
        // Set after the run began, so 100 is the balance the run's cells are added to at death.
        Bank(100);
        int run = Play.Run.totalEnergyEaten, beaten = Play.Run.numberOfObstaclesBeaten;

        Play.Die();

        // Death folds the run into the saved totals: best score, the bank of 100 plus the run, and
        // obstacles beaten.
        Assert.Equal(run, Play.Game.GetLocalHighScore());
        Assert.Equal(100 + run, Play.Game.GetAccumulatedEnergy());
        Assert.Equal(beaten, GameSettings.LoadInt(GameSettings.SettingsInt.TotalObstaclesBeaten, 0));
        Assert.Contains("[playgames] SubmitScore YOUR_LEADERBOARD_ID " + run, Engine.Output);
        Assert.Contains("[playgames] SubmitScore YOUR_TOTAL_ENERGY_LEADERBOARD_ID " + (100 + run), Engine.Output);
        Assert.Contains("[flurry] Log EnergyCollectedInOneRun {energy collected=" + run + "}", Engine.Output);
        // Once dead, the robot can't be killed again.
        Assert.False(Dragon.Instance.canBeKilled);
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void RetryMonitor_ComesTwoSecondsAfterTheEnd_WithCountdownCostAndNumbers()
    {
        Play.Start();
        Play.Until(() => Play.Run.totalEnergyEaten >= 1);
        Play.Die();
        ContinueGamePanelController retry = ContinueGamePanelController.Instance;
        // The back key before the monitor shows keeps the game on the end screen.
        Play.Do("key escape");
        Assert.Equal(GameController.GameState.End, Play.Game.State);
        Assert.False(retry.monitorMesh.activeInHierarchy);

        Play.Do("wait 3");

        Assert.True(retry.monitorMesh.activeInHierarchy);
        // Three seconds after death the countdown reads 7, its slider sits between 0.8 and 0.9 and
        // the first revive costs 10.
        Assert.Equal("7", retry.timeLabel.text);
        Assert.InRange(retry.timeSlider.value, 0.8f, 0.9f);
        Assert.Equal("Revive for 10 energy", retry.costLabel.text);
        RetryMonitorUpSpinsAnimationsController numbers = RetryMonitorUpSpinsAnimationsController.Instance;
        Assert.Equal(Play.Run.totalEnergyEaten.ToString(), numbers.currentNumberAnimation.numberLabel.text);
        Assert.Equal(Play.Game.GetLocalHighScore().ToString(), numbers.bestNumberAnimation.numberLabel.text);
        Assert.Equal(Play.Game.GetAccumulatedEnergy().ToString(), numbers.totalNumberAnimation.numberLabel.text);
        Assert.Subset(Host.Tappable().ToHashSet(), new[] { "ContinueGameButton", "MainMenuButton" }.ToHashSet());
    }

    [Fact]
    public void ContinueGameButton_RevivesForBankedEnergy_OrWarnsWhenItIsShort()
    {
        Play.Start();
        Play.Die();
        Play.Do("wait 3");
        // A bank that just covers the cost is enough.
        Bank(10);

        Play.Do("tap ContinueGameButton");
        // The full 10 is taken from a bank of 10, leaving 0.
        Assert.Equal(0, Play.Game.GetAccumulatedEnergy());
        Play.Do("wait 1.1");

        Assert.Equal(GameController.GameState.Playing, Play.Game.State);
        // For about two seconds after reviving the robot can't be killed, and every live obstacle
        // that isn't empty is opened.
        Assert.False(Dragon.Instance.canBeKilled);
        Assert.All(ObstacleSpawner.Instance.GetComponentsInChildren<Obstacle>().Where(o => !o.isObstacleEmpty), o => Assert.True(o.isOpenBySaving));
        Play.Do("wait 2");
        Assert.True(Dragon.Instance.canBeKilled);

        Play.Die();
        Play.Do("wait 3");
        // The second revive costs 20.
        Assert.Equal("Revive for 20 energy", ContinueGamePanelController.Instance.costLabel.text);
        // 5 is short of 20: the price turns red, the error clip plays, the bank stays at 5 and the
        // game stays on the end screen.
        Bank(5);
        Play.Do("tap ContinueGameButton");

        Assert.Equal(Color.red, ContinueGamePanelController.Instance.costLabel.color);
        Assert.Contains(Engine.SceneObjects, go => go.GetComponent<AudioSourceObject>() != null
            && go.GetComponent<AudioSourceObject>().IsPlaying && go.GetComponent<AudioSourceObject>().Clip.name == "error");
        Play.Do("wait 1.1");
        Assert.Equal(GameController.GameState.End, Play.Game.State);
        Assert.Equal(5, Play.Game.GetAccumulatedEnergy());
    }

    [Fact]
    public void WhenTheCountdownRunsOut_TheRobotGoesDown_AndTheGameReturnsToTheMenu()
    {
        Play.Start();
        Play.Do("wait 12");
        Play.Die();
        // 9.2 seconds after death the monitor has timed out and hidden.
        Play.Do("wait 9.2");
        Assert.False(ContinueGamePanelController.Instance.monitorMesh.activeInHierarchy);

        Play.Until(() => Play.Game.State == GameController.GameState.MainMenu, 5);

        // Back in the menu the robot and camera rest on their menu marks and every obstacle is
        // empty.
        Play.Do("wait 1");
        Assert.Equal(Object.FindObjectOfType<MenuDragonPosition>().transform.position, Dragon.Instance.transform.position);
        Assert.Equal(Object.FindObjectOfType<MenuCameraSlot>().transform.position, GameCamera.Instance.transform.position);
        Assert.All(ObstacleSpawner.Instance.GetComponentsInChildren<Obstacle>(), o => Assert.True(o.isObstacleEmpty));
        Assert.Contains("StartGameButton", Host.Tappable());
        Assert.Empty(Play.Errors());
    }

    [Fact]
    public void MainMenuButton_OnTheRetryMonitor_StartsANewRunAtOnce()
    {
        Play.Start();
        Play.Until(() => Play.Run.totalEnergyEaten >= 1);
        Play.Die();
        Play.Do("wait 3");

        // From the retry monitor this button starts the next run at once: run count 2 and energy
        // back to 0.
        string status = Play.Do("tap MainMenuButton");

        Assert.StartsWith("state=Playing", status);
        Assert.Equal(0, Play.Run.totalEnergyEaten);
        Assert.Equal(2, Play.Game.GetNumerOfRuns());
        Assert.False(ContinueGamePanelController.Instance.monitorMesh.activeInHierarchy);
        Assert.Empty(Play.Errors());
    }
}
