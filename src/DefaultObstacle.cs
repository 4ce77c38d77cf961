/*
 * Base for the two- and four-state obstacles. It turns a pattern's starting state and the player's
 * click count into a current state, applies that state through the overridable OnState and
 * OffState hooks, and drives the obstacle's looping and drag sounds. Awake creates a timer whose
 * tick starts the looping sound. SetState and OffState arm that timer for 0.2 seconds, while
 * OnState and OnDisable stop it and the sound. Subclasses call CheckEnumValue,
 * CalculateStateForClicks and GoToActualState or SwapState, and override the hooks to show or hide
 * their hazards.
 */
using UnityEngine;
using System;

public class DefaultObstacle : Obstacle
{
    /// <summary>
    /// Optional: each sound method here checks it for null and does nothing when it is unassigned.
    /// </summary>
    public AudioPlayerController audioPlayerController;
    /// <summary>
    /// Created in Awake. Its tick starts the looping sound, so the loop begins a short delay after
    /// a state change instead of at once.
    /// </summary>
    private NormalGameTimer loopingSoundTimer;

    /// <summary>
    /// Center is 0, so GoToActualState sends it to OffState. Sides is 1, so it goes to OnState.
    /// </summary>
    public enum SwitchObstacleState //2
    {
        Center,
        Sides
    }

    /// <summary>
    /// Declared in clockwise order. AdvanceState moves one place forward or back through this
    /// order, depending on the dragon's height.
    /// </summary>
    public enum CubeObstacleState //4
    {
        Up,
        Right,
        Down,
        Left
    }

    /// <summary>
    /// AdvanceState cycles Up, CenterToDown, Down, CenterToUp and back to Up, so the declaration
    /// order is not the step order.
    /// </summary>
    public enum BoxObstacleState //4
    {
        Up,
        CenterToUp,
        CenterToDown,
        Down
    }

    /// <summary>
    /// Left is 0 and Right is 1, the two values that SwapState toggles between.
    /// </summary>
    public enum LaserObstacleState //2
    {
        Left,
        Right
    }

    /// <summary>
    /// On is 0 and goes to OffState, while Off is 1 and goes to OnState through GoToActualState.
    /// The enum names are the reverse of the hook names.
    /// </summary>
    public enum LavaObstacleState  //2
    {
        On,
        Off
    }

    /// <summary>
    /// Delay in seconds before the looping sound starts after SetState or OffState.
    /// </summary>
    private float checkLoopingSoundTime = 0.2f;

    public DefaultObstacle()
    {
        
    }

    /// <summary>
    /// Accepts 0 up to the member count minus one, which matches enums declared without explicit
    /// values, as all of these are. For example, 2 or -1 for LavaObstacleState logs an error and
    /// returns false. The value itself is never altered.
    /// </summary>
    protected virtual bool CheckEnumValue(int stateInPattern, Type type)
    {
        int maxValue = Enum.GetValues(type).GetLength(0) - 1;
        if (stateInPattern > maxValue || stateInPattern < 0)
        {
            DebugIf.LogError("Hibás enumot adtál meg!");
            return false;
        }
        return true;
    }

    protected override void Awake()
    {
        base.Awake();
        // The timer must exist before SetState, OnState, OffState or OnDisable run, because each
        // of them uses it without a null check.
        loopingSoundTimer = new NormalGameTimer();
        loopingSoundTimer.TimerHandler += OnLoopingSoundTimer;
    }

    /// <summary>
    /// Both timer arguments are ignored. The start goes through the virtual StartLoopSound, so a
    /// subclass can still refuse it.
    /// </summary>
    void OnLoopingSoundTimer(float arg1, bool arg2)
    {
        StartLoopSound();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    /// <summary>
    /// Arms the sound timer for every pattern state. Subclasses then call GoToActualState, and
    /// OnState stops the timer again, so the loop only starts for states that end in OffState.
    /// </summary>
    public override void SetState(int stateInPattern)
    {
        base.SetState(stateInPattern);
        
        loopingSoundTimer.StartTimer(checkLoopingSoundTime);
    }

    protected override void OnDisable()
    {
        // The timer is stopped before the sound, so no pending tick restarts the loop after it has
        // been silenced.
        loopingSoundTimer.StopTimer();
        StopLoopSound();
        base.OnDisable();
    }

    /// <summary>
    /// Public, non-virtual counterpart of StopLoopSound. OpenObstacleWithDeadRobi calls it, which
    /// bypasses any subclass override.
    /// </summary>
    public void StopAllSound()
    {
        if (audioPlayerController != null)
        {
            audioPlayerController.StopLoopingSounds("loop");
        }
    }

    protected virtual void StartLoopSound()
    {
        if (audioPlayerController != null)
        {
            // Only the obstacle whose number equals the beaten count, or is one past it, loops.
            // For example, with 3 obstacles beaten, obstacles 3 and 4 can loop.
            if (obstacleNumber == GameVariables.Instance.numberOfObstaclesBeaten ||
                obstacleNumber == GameVariables.Instance.numberOfObstaclesBeaten + 1)
                audioPlayerController.PlayLoopingSounds("loop");
        }
    }

    protected virtual void StopLoopSound()
    {
        if (audioPlayerController != null)
        {
            audioPlayerController.StopLoopingSounds("loop");
        }
    }

    /// <summary>
    /// Each tap reaches every subscribed obstacle. The next obstacle plays the drag sound only if
    /// the one before it exists and has a different module name. The current obstacle always plays
    /// it. Any other obstacle plays it only while no food has been spawned.
    /// </summary>
    protected virtual void StartAnimationSound()
    {
        if (audioPlayerController != null)
        {
            if (obstacleNumber == GameVariables.Instance.numberOfObstaclesBeaten ||
                obstacleNumber == GameVariables.Instance.numberOfObstaclesBeaten + 1)
            {
                if (obstacleNumber == GameVariables.Instance.numberOfObstaclesBeaten + 1)
                {
                    if (ObstacleManager.Instance.GetObstacle(obstacleNumber - 1) != null && ObstacleManager.Instance.GetObstacle(obstacleNumber - 1).modulName.modulName != modulName.modulName)
                        audioPlayerController.PlayAnimationSounds("drag");
                }
                else
                    audioPlayerController.PlayAnimationSounds("drag");
            }
            else if (!foodHasBeenSpawned)
                audioPlayerController.PlayAnimationSounds("drag");
        }
    }

    /// <summary>
    /// Each click toggles a two-state obstacle, so only parity matters. An even count keeps
    /// defaultState and an odd count swaps 0 and 1; for example, 5 clicks from 0 gives 1. On an odd
    /// count, any default other than 1 becomes 1.
    /// </summary>
    protected int CalculateStateForClicks(uint numberOfClicks, int defaultState)
    {
        if (numberOfClicks % 2 == 0)
            return defaultState;
        else if (defaultState == 1)
            return 0;
        else
            return 1;
    }

    /// <summary>
    /// 0 runs OffState, 1 runs OnState, and any other value does nothing.
    /// </summary>
    protected virtual void GoToActualState(int state)
    {
        if (state == 0)
            OffState();
        else if (state == 1)
            OnState();
    }

    /// <summary>
    /// Four steps return to the start, so the count is reduced mod 4 before stepping. For example,
    /// 6 clicks from Up with the dragon above the center gives 2 steps: Up to Right to Down.
    /// </summary>
    protected CubeObstacleState CalculateStateForClicks(uint numberOfClicks, CubeObstacleState defaultState)
    {
        uint state = numberOfClicks % 4;
        CubeObstacleState result = defaultState;
        for (int i = 0; i < state; i++)
        {
            result = AdvanceState(result);
        }
        return result;
    }

    /// <summary>
    /// Uses the same mod-4 stepping. For example, 5 clicks from Up is 1 step, which gives
    /// CenterToDown.
    /// </summary>
    protected BoxObstacleState CalculateStateForClicks(uint numberOfClicks, BoxObstacleState defaultState)
    {
        uint state = numberOfClicks % 4;
        BoxObstacleState result = defaultState;
        for (int i = 0; i < state; i++)
        {
            result = AdvanceState(result);
        }
        return result;
    }

    /// <summary>
    /// Runs the hook for the new state and returns that state, so callers must store the result. 0
    /// becomes 1 through OnState, 1 becomes 0 through OffState, and any other value comes back
    /// unchanged without a hook.
    /// </summary>
    protected virtual int SwapState(int state)
    {
        if (state == 0)
        {
            OnState();
            state = 1;
        }
        else if (state == 1)
        {
            OffState();
            state = 0;
        }
        return state;
    }

    protected virtual void OnState()
    {
        // Stopping the timer as well as the sound keeps a pending tick from restarting the loop in
        // this state.
        loopingSoundTimer.StopTimer();
        StopLoopSound();
    }

    protected virtual void OffState()
    {
        // Arms the timer instead of playing at once. A subclass's StartLoopSound then sees the
        // state field that callers assign from SwapState's return value.
        loopingSoundTimer.StartTimer(checkLoopingSoundTime);
    }

    protected virtual bool RotateRight()
    {
        // True when the dragon is at or above the height of the center point.
        return Dragon.Instance.gameObject.transform.position.y >= Positions.Instance.centerPoint.position.y;
    }

    protected CubeObstacleState AdvanceState(CubeObstacleState state)
    {
        bool rotateRigth = RotateRight();
        switch (state)
        {
            case CubeObstacleState.Up:
                // With rotateRight the order is Up, Right, Down, Left and back to Up; otherwise it
                // runs in reverse.
                return rotateRigth ? CubeObstacleState.Right : CubeObstacleState.Left;
            case CubeObstacleState.Right:
                return rotateRigth ? CubeObstacleState.Down : CubeObstacleState.Up;
            case CubeObstacleState.Down:
                return rotateRigth ? CubeObstacleState.Left : CubeObstacleState.Right;
            case CubeObstacleState.Left:
                return rotateRigth ? CubeObstacleState.Up : CubeObstacleState.Down;
        }
        // Reached only for a value outside the four members, such as a cast integer.
        DebugIf.LogError("MelritecLogError: AdvanceState(CubeObstacleState) metódus, nem megfelelő eredmény ad.");
        return CubeObstacleState.Down;
    }

    protected BoxObstacleState AdvanceState(BoxObstacleState state)
    {
        switch (state)
        {
            case BoxObstacleState.Up: return BoxObstacleState.CenterToDown;
            case BoxObstacleState.CenterToUp: return BoxObstacleState.Up;
            case BoxObstacleState.CenterToDown: return BoxObstacleState.Down;
            case BoxObstacleState.Down: return BoxObstacleState.CenterToUp;
        }
        // Reached only for a value outside the four declared members.
        return BoxObstacleState.Down; 
    }

    /// <summary>
    /// Shows exactly one arrow: up when enable is true, down otherwise. Does nothing unless both
    /// arrows are assigned.
    /// </summary>
    protected virtual void InitArrow(bool enable, GameObject upArrow, GameObject downArrow)
    {
        if (upArrow != null && downArrow != null)
        {
            if (enable)
            {
                upArrow.gameObject.SetActive(true);
                downArrow.gameObject.SetActive(false);
            }
            else
            {
                upArrow.gameObject.SetActive(false);
                downArrow.gameObject.SetActive(true);
            }
        }
    }

    public override void OpenObstacle()
    {
        base.OpenObstacle();
        StartAnimationSound();
    }

    /// <summary>
    /// The base call sets isOpenBySaving first; the loop is then silenced.
    /// </summary>
    public override void OpenObstacleWithDeadRobi()
    {
        base.OpenObstacleWithDeadRobi();
        StopAllSound();
    }
}
