/*
 * Two lasers slide sideways between a left and a right pair of marker positions each time the
 * obstacle is tapped. Each move lasts movingTime seconds, is driven by an InverseLerpGameTimer,
 * and scrolls two tape textures in opposite directions. SetState snaps the lasers to the pattern's
 * side without animation. A tap flips the state one frame later, maps laser objects to targets
 * through their positionIndex values, and starts the timer. A separate audio controller plays the
 * laser loop while the obstacle is enabled.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// index is the laser's fixed slot. positionIndex is its current slot: SetState resets it to index,
/// and it is swapped on each move back to Left.
/// </summary>
public class VerticalLaser : MonoBehaviour
{
    public int index;
    public int positionIndex;
}

public class VerticalLaserObstacle : DefaultObstacle
{
    /// <summary>
    /// Separate from audioPlayerController. It plays the laser loop from enable to disable,
    /// whatever the state.
    /// </summary>
    public AudioPlayerController laserAudioPlayerController;

    public GameObject leftPositionOne;
    public GameObject rightPositionOne;

    public GameObject leftPositionTwo;
    public GameObject rightPositionTwo;

    public GameObject laserObjectOne;
    public GameObject laserObjectTwo;

    public VerticalLaser laserOne;
    public VerticalLaser laserTwo;

    public GameObject laserTapeUp;
    public GameObject laserTapeDown;

    public float movingTime = 0.3f;

    protected LaserObstacleState state;

    /// <summary>
    /// State before the last swap; InitMovingLasers compares it with state to pick the direction.
    /// </summary>
    protected LaserObstacleState oldState;

    private InverseLerpGameTimer timerOne;

    /// <summary>
    /// True until the first move after SetState. On later moves the lasers are first snapped to the
    /// previous targets, so an unfinished move ends in place.
    /// </summary>
    private bool firstTap = true;

    private GameObject movingLaserOne;
    private GameObject movingLaserTwo;

    /// <summary>
    /// The VerticalLaser components paired with the moving objects. They are hidden or shown during
    /// and after a move.
    /// </summary>
    private VerticalLaser setLaserOne;
    private VerticalLaser setLaserTwo;

    private Vector3 startPositionLaserOne;
    private Vector3 startPositionLaserTwo;
    private Vector3 targetPositionLaserOne;
    private Vector3 targetPositionLaserTwo;

    protected override void Awake()
    {
        base.Awake();
        timerOne = new InverseLerpGameTimer();

        setLaserOne = laserOne;
        setLaserTwo = laserTwo;

        // All four markers start hidden; InitMovingLasers shows only the target pair.
        leftPositionOne.gameObject.SetActive(false);
        leftPositionTwo.gameObject.SetActive(false);
        rightPositionOne.gameObject.SetActive(false);
        rightPositionTwo.gameObject.SetActive(false);
      
        timerOne.TimerHandler += OntimerOne;
        timerOne.TimerBreakHandler += OnOnetimerBreak;
    }

    public override void SetState(int stateInPattern)
    {
        CheckEnumValue(stateInPattern, typeof (LaserObstacleState));
        base.SetState(stateInPattern);
        // Restores the Inspector layout: both lasers visible, each positionIndex back to its
        // index, and laserObjectOne and laserObjectTwo as the moving objects.
        firstTap = true;
        if (setLaserOne != null)
            setLaserOne.gameObject.SetActive(true);
        if (setLaserTwo != null)
            setLaserTwo.gameObject.SetActive(true);
        laserOne.positionIndex = laserOne.index;
        laserTwo.positionIndex = laserTwo.index;

        movingLaserOne = laserObjectOne;
        movingLaserTwo = laserObjectTwo;
        state = (LaserObstacleState)stateInPattern;
        // Teleport changes only x, so each laser keeps its own y and z.
        Teleport(state == LaserObstacleState.Left ? leftPositionOne.transform.localPosition : rightPositionOne.transform.localPosition, ref movingLaserOne);
        Teleport(state == LaserObstacleState.Left ? leftPositionTwo.transform.localPosition : rightPositionTwo.transform.localPosition, ref movingLaserTwo);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        PlayLaserLoopSound();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        StopLaserLoopSound();
    }

    private void PlayLaserLoopSound()
    {
        if (laserAudioPlayerController != null)
        {
            laserAudioPlayerController.StopLoopingSounds("loop");
            laserAudioPlayerController.PlayLoopingSounds("loop");
        }
    }

    private void StopLaserLoopSound()
    {
        if (laserAudioPlayerController != null)
        {
            laserAudioPlayerController.StopLoopingSounds("loop");
        }
    }

    /// <summary>
    /// On the timer's break event, both lasers are shown and the loop restarts, without snapping
    /// their positions.
    /// </summary>
    void OnOnetimerBreak()
    {
        setLaserTwo.gameObject.SetActive(true);
        setLaserOne.gameObject.SetActive(true);
        PlayLaserLoopSound();
    }

    /// <summary>
    /// t runs from 0 to 1 over movingTime. Laser one is lerped on x and the tapes scroll by t and
    /// -t. Laser two moves only when its target lies to its right; otherwise its laser stays hidden
    /// for the whole move.
    /// </summary>
    void OntimerOne(float t, bool isEnd)
    {
        Vector3 nowPositionLaserOne = movingLaserOne.transform.localPosition;
        movingLaserOne.transform.localPosition = new Vector3(Mathf.Lerp(startPositionLaserOne.x, targetPositionLaserOne.x, t), nowPositionLaserOne.y, nowPositionLaserOne.z);

        laserTapeUp.renderer.material.SetTextureOffset("_MainTex", new Vector2(t, 0));
        laserTapeDown.renderer.material.SetTextureOffset("_MainTex", new Vector2(-t, 0));

        if (startPositionLaserTwo.x > targetPositionLaserTwo.x)
        {
            setLaserTwo.gameObject.SetActive(false);
        }
        else
        {
            Vector3 nowPositionLaserTwo = movingLaserTwo.transform.localPosition;
            movingLaserTwo.transform.localPosition = new Vector3(Mathf.Lerp(startPositionLaserTwo.x, targetPositionLaserTwo.x, t), nowPositionLaserTwo.y, nowPositionLaserTwo.z);
        }

        // At the end, both objects are set exactly to their target x, shown again, and the laser
        // loop is restarted.
        if (isEnd)
        {
            nowPositionLaserOne = movingLaserOne.transform.localPosition;
            Teleport(new Vector3(targetPositionLaserOne.x, nowPositionLaserOne.y, nowPositionLaserOne.z), ref movingLaserOne);

            nowPositionLaserOne = movingLaserTwo.transform.localPosition;
            Teleport(new Vector3(targetPositionLaserTwo.x, nowPositionLaserOne.y, nowPositionLaserOne.z), ref movingLaserTwo);

            setLaserTwo.gameObject.SetActive(true);
            setLaserOne.gameObject.SetActive(true);
            PlayLaserLoopSound();
        }
    }

    protected void StartMoving()
    {
        leftPositionOne.gameObject.SetActive(false);
        leftPositionTwo.gameObject.SetActive(false);
        rightPositionOne.gameObject.SetActive(false);
        rightPositionTwo.gameObject.SetActive(false);
        // On taps after the first, the previous move is completed at once by snapping to its
        // targets, so a quick second tap starts from a settled layout.
        if (setLaserTwo != null && !firstTap)
        {
            SubInit();

            Vector3 nowPositionLaserOne = movingLaserOne.transform.localPosition;
            Teleport(new Vector3(targetPositionLaserOne.x, nowPositionLaserOne.y, nowPositionLaserOne.z), ref movingLaserOne);

            nowPositionLaserOne = movingLaserTwo.transform.localPosition;
            Teleport(new Vector3(targetPositionLaserTwo.x, nowPositionLaserOne.y, nowPositionLaserOne.z), ref movingLaserTwo);
            setLaserTwo.gameObject.SetActive(true);
        }
        if (firstTap)
        {
            firstTap = false;
        }
        oldState = state;
        // SwapState also runs OnState or OffState for the sound timer. InitMovingLasers needs both
        // oldState and the new state.
        state = (LaserObstacleState)SwapState((int)state);
        InitMovingLasers();
        timerOne.StartTimer(movingTime);
    }

    private void SubInit()
    {
        startPositionLaserOne = movingLaserOne.transform.localPosition;
        startPositionLaserTwo = movingLaserTwo.transform.localPosition;
    }

    /// <summary>
    /// Left to Right sends the first moving object to rightPositionOne and the second to
    /// rightPositionTwo. Right to Left sends them to leftPositionTwo and leftPositionOne and swaps
    /// positionIndex. For example, indices 0 and 1 become 1 and 0, so the next move Right picks
    /// laserObjectTwo as the first moving object.
    /// </summary>
    private void InitMovingLasers()
    {
        movingLaserOne = laserOne.positionIndex == 0 ? laserObjectOne.gameObject : laserObjectTwo.gameObject;
        movingLaserTwo = laserTwo.positionIndex == 1 ? laserObjectTwo.gameObject : laserObjectOne.gameObject;
        setLaserOne = laserOne.positionIndex == 0 ? laserOne : laserTwo;
        setLaserTwo = laserTwo.positionIndex == 1 ? laserTwo : laserOne;
        SubInit();

        if (oldState == LaserObstacleState.Left && state == LaserObstacleState.Right)
        {
            targetPositionLaserOne = rightPositionOne.transform.localPosition;
            targetPositionLaserTwo = rightPositionTwo.transform.localPosition;
            rightPositionOne.gameObject.SetActive(true);
            rightPositionTwo.gameObject.SetActive(true);
        }
        else if (state == LaserObstacleState.Left && oldState == LaserObstacleState.Right)
        {
            targetPositionLaserOne = leftPositionTwo.transform.localPosition;
            targetPositionLaserTwo = leftPositionOne.transform.localPosition;
            leftPositionOne.gameObject.SetActive(true);
            leftPositionTwo.gameObject.SetActive(true);
            SwapIndex();
        }
    }

    /// <summary>
    /// Sets only the local x, keeping y and z.
    /// </summary>
    private void Teleport(Vector3 target, ref GameObject movingObject)
    {
        Vector3 nowPosition = movingObject.gameObject.transform.localPosition;
        movingObject.gameObject.transform.localPosition = new Vector3(target.x, nowPosition.y, nowPosition.z);
    }

    private void SwapIndex()
    {
        int tempInt;
        tempInt = laserOne.positionIndex;
        laserOne.positionIndex = laserTwo.positionIndex;
        laserTwo.positionIndex = tempInt;
    }

    public override void OpenObstacle()
    {
        // Taps are ignored after OpenObstacleWithDeadRobi until the obstacle is disabled.
        if (!isOpenBySaving)
        {
            base.OpenObstacle();
            StartCoroutine(OpenObstacleDelay());
        }
    }

    //a Game.Update()-be beépített StateManager private class-nak nem kell mást tudni, mint azt, h ha van 
    //egy OpenObstacle(), akkor onnantól getState se lehet hívni rajta, szóval delay-t adok rá egyet. 
    IEnumerator OpenObstacleDelay()
    {
        yield return null;
        // StartMoving flips the state before listeners are notified, so they read the new side.
        StartMoving(); 
        NotifyObstacleStateChagneListeners();    //StateManager miatt
    }

    public override void OpenObstacleWithDeadRobi()
    {
        base.OpenObstacleWithDeadRobi();
        // Hides both current lasers without moving them. They stay hidden until SetState or the
        // end of a move shows them again.
        setLaserOne.gameObject.SetActive(false);
        setLaserTwo.gameObject.SetActive(false);
    }
}
