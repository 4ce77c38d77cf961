/*
 * Obstacle that rotates an object around z between four quarter-turn states. SetState snaps the
 * object to its state's angle. OpenObstacle, unless isOpenBySaving is set, waits a frame, advances
 * the state and lets an InverseLerpGameTimer drive the rotation through OnTimer. While it rotates,
 * killer1 can be switched off, and it is switched back on at the end.
 */
using UnityEngine;
using System.Collections;

public class OneBoxRotate : DefaultObstacle
{
    protected DefaultObstacle.CubeObstacleState state;
    public Collider killer1;
    public GameObject rotateObject;
    public float rotateTime = 0.2f;
    public bool killerOffWhileMoving;

    /// <summary>
    /// Angles in degrees per state: Up 0, Left 90, Down 180, Right 270.
    /// </summary>
    private float degreeUp;
    private float degreeRight = 270;
    private float degreeDown = 180;
    private float degreeLeft = 90;

    private float startDegree;
    private float endDegree;
    private bool killerOff;
    private InverseLerpGameTimer timer;

    protected override void Awake()
    {
        base.Awake();

        timer = new InverseLerpGameTimer();
        timer.TimerHandler += OnTimer;
    }

    /// <summary>
    /// Clear only in the Up and Down states.
    /// </summary>
    public override bool IsCenterLaneClear()
    {
        if (state == DefaultObstacle.CubeObstacleState.Up || state == DefaultObstacle.CubeObstacleState.Down)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void SetState(int stateInPattern)
    {
        CheckEnumValue(stateInPattern, typeof(DefaultObstacle.CubeObstacleState));   
 
		base.SetState(stateInPattern);

        state = CalculateStateForClicks(TouchController.Instance.NumberOfClicksSinceStart, (DefaultObstacle.CubeObstacleState)stateInPattern);

        rotateObject.transform.rotation = Quaternion.Euler(0, 0, CubeStateToDegree(state));
    }

    /// <summary>
    /// Called by the timer with t rising from 0 to 1; the end call restores the killer collider if
    /// it was switched off.
    /// </summary>
    private void OnTimer(float t, bool isEnd)
    {
        rotateObject.transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(startDegree, endDegree, t));

        if (isEnd && killerOff)
        {
            KillerOn(true);
        }
    }

    protected virtual void KillerOn(bool enabled)
    {
        killerOff = !enabled;
        killer1.enabled = enabled;
    }

    protected override bool RotateRight()
    {
        Food food = this.GetComponentInChildren<Food>();
        // Food within 0.01 units of the center point's y counts as centered; with no Food, it is
        // not centered.
        bool isInCenter = food != null ? Mathf.Abs(food.transform.position.y - Positions.Instance.centerPoint.position.y) < 0.01f : false;

        if (state == DefaultObstacle.CubeObstacleState.Left)
        {

            // In the Left state, the base answer is kept when the food is centered and inverted
            // otherwise.
            return isInCenter ? base.RotateRight() : !base.RotateRight();
        }
        else
        {
            return base.RotateRight();
        }

    }

    protected virtual void StartMoving()
    {
        DefaultObstacle.CubeObstacleState actualState = state;
        state = AdvanceState(state);
        // Up to Right starts at 360 and Right to Up ends at 360, so the turn is 360→270 or
        // 270→360, a 90° step rather than a 270° sweep through 0. All other pairs use the table
        // angles directly.
        startDegree = (actualState == DefaultObstacle.CubeObstacleState.Up && state == DefaultObstacle.CubeObstacleState.Right) ? 360 : CubeStateToDegree(actualState);
        endDegree = (actualState == DefaultObstacle.CubeObstacleState.Right && state == DefaultObstacle.CubeObstacleState.Up) ? 360 : CubeStateToDegree(state);

        timer.StartTimer(rotateTime);

        StartAnimationSound();

        if (killerOffWhileMoving)
        {
            KillerOn(false);
        }
    }

    protected override void OnTimerUpdate()
    {
        base.OnTimerUpdate();
        // Also restores the killer whenever the timer is no longer running, independent of
        // OnTimer's end call.
        if (killerOff && !timer.EnableTimer)
        {
            KillerOn(true);
        }
    }

    private float CubeStateToDegree(DefaultObstacle.CubeObstacleState state)
    {
        if (state == DefaultObstacle.CubeObstacleState.Up)
        {
            return degreeUp;
        }
        else if (state == DefaultObstacle.CubeObstacleState.Left)
        {
            return degreeLeft;
        }
        else if (state == DefaultObstacle.CubeObstacleState.Right)
        {
            return degreeRight;
        }
        else if (state == DefaultObstacle.CubeObstacleState.Down)
        {
            return degreeDown;
        }
        else
        {
            DebugIf.LogError("KovaLogError: CubeStateToDegree() metódus, nem megfelelő eredmény ad.");
            return 0;
        }
    }

    public override void OpenObstacle()
    {
        if (!isOpenBySaving)
        {
            StartCoroutine(OpenObstacleDelay());
            base.OpenObstacle();
        }
    }

    private IEnumerator OpenObstacleDelay()
    {
        // The steps below run one frame after OpenObstacle returns, and so after
        // base.OpenObstacle.
        yield return null;

        StartMoving();

        NotifyObstacleStateChagneListeners();
    }

    /// <summary>
    /// Turns from the current angle straight to Down, without advancing the state or switching the
    /// killer off.
    /// </summary>
    public override void OpenObstacleWithDeadRobi()
    {
        base.OpenObstacleWithDeadRobi();
        startDegree = CubeStateToDegree(state);
        state = DefaultObstacle.CubeObstacleState.Down;

        endDegree = CubeStateToDegree(state);

        timer.StartTimer(rotateTime);
    }


}
