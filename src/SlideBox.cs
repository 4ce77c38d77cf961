/*
 * Box obstacle moved in world space to the lane points that Positions gives for its state.
 * SetState picks the state and snaps the box there by teleport. OpenObstacle advances the state a
 * frame later, slides the box there over movingTime and updates the up and down arrows.
 */
using UnityEngine;
using System.Collections;

public class SlideBox : AutoMoving
{
    protected DefaultObstacle.BoxObstacleState state;
    /// <summary>
    /// World target fixed when a motion starts; later changes to the Positions point do not affect
    /// that motion.
    /// </summary>
    private Vector3 target;
    public GameObject upArrow;
    public GameObject downArrow;

    protected override void Awake()
    {
        base.Awake();

        isLocalPosition = false;
    }

    public override bool IsCenterLaneClear()
    {
        if (state == DefaultObstacle.BoxObstacleState.Up || state == DefaultObstacle.BoxObstacleState.Down)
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
        CheckEnumValue(stateInPattern, typeof(DefaultObstacle.BoxObstacleState));

        base.SetState(stateInPattern);

        state = CalculateStateForClicks(TouchController.Instance.NumberOfClicksSinceStart, (DefaultObstacle.BoxObstacleState)stateInPattern);

        isTeleport = true;

        InitArrow();
    }

    protected override void OnTimerUpdate()
    {
        base.OnTimerUpdate();

        if (isMoving)
        {
            Moving(target);
        }
        else if (isTeleport)
        {
            // Unlike the target of Moving, the teleport target is read from Positions on each
            // call.
            Teleport(Positions.Instance.GetPosition(state).position);
        }
    }

    protected override void StartMoving()
    {
        base.StartMoving();

        targetPosition = Positions.Instance.GetPosition(state);
        target = targetPosition.transform.position;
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

        // Must come before StartMoving, which reads state to pick the target.
        state = AdvanceState(state);
        StartMoving();
        InitArrow();

        NotifyObstacleStateChagneListeners();
    }

    private void InitArrow()
    {
        // The first argument is true for Down and CenterToUp.
        InitArrow(state == DefaultObstacle.BoxObstacleState.Down || state == DefaultObstacle.BoxObstacleState.CenterToUp, upArrow, downArrow);
    }

    public override void OpenObstacleWithDeadRobi()
    {
        base.OpenObstacleWithDeadRobi();
        state = DefaultObstacle.BoxObstacleState.Down;
        StartMoving();       

        // The arrows are hidden only when both are assigned.
        if (upArrow != null && downArrow != null)
        {
            upArrow.gameObject.SetActive(false);
            downArrow.gameObject.SetActive(false);
        }
    }
}
