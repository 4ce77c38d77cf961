/*
 * Slides this object vertically from its current height to the CenterToUp position's height over
 * movingTime seconds. A timer callback drives the slide with the progress t, and disabling the
 * object stops it.
 */
using UnityEngine;

public class AutoMovingEnergy : MonoBehaviour {

    public InverseLerpGameTimer timer;

    [SerializeField]
    public float movingTime = .3f;

    private Vector3 source;
    private Vector3 target;

    private void Awake() {
        timer = new InverseLerpGameTimer();
        timer.TimerHandler += OnTimerHandler;
    }

    public void OnDisable() {
        timer.StopTimer();
    }

    private void OnTimerHandler(float t, bool isEnd) {
        gameObject.transform.position = new Vector3(source.x, Mathf.Lerp(source.y, target.y, t), source.z);
        if(isEnd) {
            // The final tick snaps exactly to the target height, so the end position does not
            // depend on the last t.
            gameObject.transform.position = new Vector3(source.x, target.y, source.z);
        }
    }

    public void MovingToCenter() {
        source = gameObject.transform.position;
        target = Positions.Instance.GetPosition(DefaultObstacle.BoxObstacleState.CenterToUp).position;

        timer.StartTimer(movingTime);
    }
}
