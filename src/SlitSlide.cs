/*
 * On OpenObstacleWithDeadRobi, restarts the base move toward CenterToDown instead of Down.
 */
using UnityEngine;

public class SlitSlide : SlideBox
{
    public override void OpenObstacleWithDeadRobi()
    {
        base.OpenObstacleWithDeadRobi();
        state = DefaultObstacle.BoxObstacleState.CenterToDown;
        StartMoving();

    }
}
