/*
 * Slide box that picks one of several robot bodies at random each time its state is set. It
 * reports to ObstacleSpawner once, when the dragon passes its end point.
 */
using UnityEngine;

public class EnemyRobot : SlideBox
{
    public EnemyRobots[] robots;
    private bool passed;

    public override void SetState(int stateInPattern)
    {
        // Runs before base.SetState, so the arrows it shows and the object it teleports belong to
        // the newly chosen robot.
        RandomSwapRobot();

        base.SetState(stateInPattern);

    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Cleared on each enable, so a reused instance can report again.
        passed = false;
    }

    protected override void OnTimerUpdate()
    {
        base.OnTimerUpdate();
        // A robot that the player has flown past counts as destroyed.
        if (!passed && GameController.Instance.State == GameController.GameState.Playing
            && GetEndPoint().transform.position.x < Dragon.Instance.transform.position.x)
        {
            passed = true;
            ObstacleSpawner.Instance.EnemyRobotPassed();
        }
    }

    private void RandomSwapRobot()
    {
        movingObject.SetActive(false);
        EnemyRobots robot = robots[Random.Range(0, robots.Length)];
        upArrow = robot.upArrow;
        downArrow = robot.downArrow;
        movingObject = robot.obejct;
        movingObject.SetActive(true);
    }

    [System.Serializable]
    public class EnemyRobots
    {
        public GameObject obejct;
        public GameObject upArrow;
        public GameObject downArrow;
    }
}
