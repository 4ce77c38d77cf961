/*
 * Shortens the stage timer, makes the robot unkillable, waits for an enemy robot under the
 * obstacle spawner and checks that the run clock stops while the wave is on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WaveTests
{
    [Fact]
    public void AWaveComesAtAGate_StopsTheClock_AndItsLastRobotPassedUnlocksTheStage()
    {
        Play.Boot();
        StageController.Instance.stageTimePeriod = 6;
        Play.Do("tap StartGameButton");
        Dragon.Instance.canBeKilled = false;

        Play.Until(() => ObstacleSpawner.Instance.GetComponentInChildren<EnemyRobot>() != null, 120);
        int stage = StageController.Instance.CurrentStage;
        float elapsed = Play.Run.eplasedTime;
        Play.Do("wait 1");
        // The clock stays frozen for the second while the wave is in play.
        Assert.Equal(elapsed, Play.Run.eplasedTime);

        Play.Until(() => StageController.Instance.CurrentStage > stage, 60);
        Assert.True(Play.Run.eplasedTime > elapsed);
        Assert.Empty(Play.Errors());
        // The gate spawned after the new stage shows the number of the next stage.
        Assert.Equal((StageController.Instance.CurrentStage + 1).ToString(), StageController.Instance.spawnedGate.stageNumberLabel.text);
    }
}
