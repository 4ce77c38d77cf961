using UnityEngine;

public class MoveWhenToldBit : MonoBehaviour {
    public UnityEngine.Vector3 distance;
    public float movementTime = 1;
    UnityEngine.Vector3 initialLocalPos;
    float moveStartedTime;
    bool moving;
    bool moved;


	void Awake () {
	    moving = false;
        moved = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (moving) {
            // t is clamped to the range 0 to 1, so the object stops exactly at the offset.
            float t = Mathf.InverseLerp(moveStartedTime, moveStartedTime + movementTime, Time.time);
            transform.localPosition = initialLocalPos + (distance * t);
            if (t >= 1) {
                moving = false;
                moved = true;
            }
        }
	}

    public void BeginMoving() {
        // Only the first call moves; a call while moving or after the move does nothing.
        if (!moving && !moved) {
            initialLocalPos = transform.localPosition;
            moveStartedTime = Time.time;
            moving = true;
        }
    }
}
