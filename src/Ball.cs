/*
 * Bouncing variant of Slide. While isOpenBySaving is false, each finished motion starts the next
 * one, and each motion's duration is scaled to the distance still left, so the speed stays about
 * the same. SetState places the ball and starts it moving at once.
 */
using UnityEngine;

public class Ball : Slide
{
    private float defaultMovingTime;

    protected override void Awake()
    {
        base.Awake();
        defaultMovingTime = movingTime;

        thisIsBall = true;
    }

    /// <summary>
    /// Scales defaultMovingTime by the share of the on–off height still to travel. Example: default
    /// 0.3, on.y 2, off.y 0, current y 0.5 heading to 0 gives 0.3 × 0.5 / 2 = 0.075. The 0.01 floor
    /// keeps the duration above zero, because Mathf.InverseLerp returns 0 when its ends are equal
    /// and Moving would then never finish.
    /// </summary>
    private float NewMovingTime()
    {
        float actualHeight = Mathf.Abs(onPosition.y - offPosition.y);
        float targetHeight = (state == DefaultObstacle.LavaObstacleState.On) ? offPosition.y : onPosition.y;
        float localHeight;
        if (isLocalPosition)
        {
            localHeight = this.movingObject.gameObject.transform.localPosition.y;
        }
        else
        {
            localHeight = this.movingObject.gameObject.transform.position.y;
        }

        float delta = Mathf.Abs(targetHeight - localHeight);

        if (defaultMovingTime / 100 * (delta / (actualHeight / 100)) < 0.01f)
        {
            return 0.01f;
        }

        return defaultMovingTime / 100 * (delta / (actualHeight / 100));
    }

    protected override void StartMoving()
    {
        if (!isOpenBySaving)
        {
            if (isMoving)
            {
                isMoving = false;
            }

            // Computed before the base call, which changes state through SwapState, so state On
            // measures the distance toward offPosition.
            movingTime = NewMovingTime();
            base.StartMoving();
        }
    }

    protected override void EndMoving()
    {
        base.EndMoving();
        StartMoving();
    }

    public override void SetState(int stateInPattern)
    {
        base.SetState(stateInPattern);

        CheckEnumValue(stateInPattern, typeof(DefaultObstacle.BoxObstacleState));   
        int lavaType = stateInPattern < 2 ? 0 : 1;

        state = (DefaultObstacle.LavaObstacleState)CalculateStateForClicks(TouchController.Instance.NumberOfClicksSinceStart, lavaType);

        // Pattern states 1 and 2 take their start point from Positions; the others use onPosition
        // or offPosition. lavaType is 0 for pattern states below 2 and 1 otherwise.
        if (stateInPattern == 1 || stateInPattern == 2)
        {
            isTeleport = false;
            teleportTarget = Positions.Instance.GetPosition((DefaultObstacle.BoxObstacleState)stateInPattern).localPosition;
            isTeleport = true;
        }
        else
        {
            isTeleport = false;
            teleportTarget = state == DefaultObstacle.LavaObstacleState.On ? onPosition : offPosition;
            isTeleport = true;
        }

        StartMoving();
    }
}
