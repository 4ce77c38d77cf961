/*
 * Slider between two local positions, onPosition and offPosition, driven by AutoMoving. SetState
 * places it instantly through a pending teleport. OpenObstacle starts a timed motion on the next
 * frame and flips the state, so each update moves toward the new state's position. Only the Off
 * state leaves the center lane clear.
 */
using UnityEngine;
using System.Collections;

public class Slide : AutoMoving
{
    protected DefaultObstacle.LavaObstacleState state;
    public Vector3 onPosition = new Vector3();
    public Vector3 offPosition = new Vector3();
    /// <summary>
    /// Set by Ball, so SetState skips the handling below, which Ball does itself.
    /// </summary>
    protected bool thisIsBall;
    protected Vector3 teleportTarget = Vector3.zero;

    protected override void Awake()
    {
        base.Awake();

        isLocalPosition = true;
    }

    public override bool IsCenterLaneClear()
    {
        if (state == DefaultObstacle.LavaObstacleState.Off)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    protected override void StartMoving()
    {
        base.StartMoving();
        
        // Swapped after the start point is captured; OnTimerUpdate then reads the new state to
        // choose the target.
        state = (DefaultObstacle.LavaObstacleState)SwapState((int)state);
    }

	public override void SetState(int stateInPattern)
	{
	    base.SetState(stateInPattern);

        if (!thisIsBall)
        {
            CheckEnumValue(stateInPattern, typeof(DefaultObstacle.LavaObstacleState));   
            
            isOpenBySaving = false;

            state = (DefaultObstacle.LavaObstacleState)CalculateStateForClicks(TouchController.Instance.NumberOfClicksSinceStart, stateInPattern);
            
            teleportTarget = state == DefaultObstacle.LavaObstacleState.On ? onPosition : offPosition;
           
            isTeleport = true;
        }
	}

    protected override void OnTimerUpdate()
    {
        base.OnTimerUpdate();

        // A running motion takes priority; a pending teleport waits until the motion ends.
        if (isMoving)
        {
            Moving(state != DefaultObstacle.LavaObstacleState.On ? offPosition : onPosition);
        }
        else if (isTeleport)
        {
            Teleport(teleportTarget);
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
        yield return null;

        StartMoving();
        
        NotifyObstacleStateChagneListeners();
    }

    public override void OpenObstacleWithDeadRobi()
    {
        state = DefaultObstacle.LavaObstacleState.Off;
        teleportTarget = offPosition;
        isTeleport = true;

        base.OpenObstacleWithDeadRobi();
        isTeleport = true;
    }

}
