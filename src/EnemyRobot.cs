using UnityEngine;

/// <summary>
/// Slide box that shows a randomly chosen robot each time its state is set.
/// </summary>
public class EnemyRobot : SlideBox
{
    public EnemyRobots[] robots;

    public override void SetState(int stateInPattern)
    {
        // The swap runs before base.SetState so arrows and movement use the new robot.
        RandomSwapRobot();

        base.SetState(stateInPattern);

    }

    private void RandomSwapRobot()
    {
        // The previous robot is hidden so only one is visible.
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
