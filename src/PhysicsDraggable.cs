/*
 * Lets the player drag a rigidbody through a spring joint on a temporary touch-point object, which
 * follows the touch at a fixed camera depth. The object is flung away once it tilts too far or an
 * open is requested. OnPress starts or ends a drag, and Update moves the touch point and checks
 * the tilt. OpenObstacle and OpenObstacleWithDeadRobi set disabled, so the next Update applies a
 * stronger force. After a fling, autoLock blocks new drags until an open clears it.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PhysicsDraggable : MonoBehaviour
{
    private GameObject touchPoint;
    private Vector3 dragPosition;
    private float dragDistance;
    private bool autoLock;
    private bool disabled;

    public bool AutoLock
    {
        get { return autoLock; }
        set { autoLock = value; }
    }

    public bool Disabled
    {
        get { return disabled; }
        set { disabled = value; }
    }


    private void Start()
    {
        autoLock = false;
    }


    public void OnPress(bool isDown)
    {
        // A release, or any press while autoLock is set, ends the drag through OnUp.
        if (isDown && !autoLock)
        {
            OnDown();
        }
        else
        {
            OnUp();
        }
    }


    private void OnDown()
    {
        // The camera-to-hit distance is kept for the whole drag, so the touch point moves in a
        // plane at that depth.
        dragDistance = Vector3.Distance(Camera.main.transform.position, UICamera.lastHit.point);
        Vector3 point = UICamera.lastTouchPosition;
        point.z = dragDistance;
        dragPosition = Camera.main.ScreenToWorldPoint(point);
        // Only one touch point exists at a time; a press while one exists keeps the existing one.
        if (touchPoint == null)
        {
            touchPoint = new GameObject("Touch Point");
            touchPoint.transform.position = dragPosition;
            SpringJoint handle = touchPoint.AddComponent<SpringJoint>();
            handle.spring = 100;
            handle.connectedBody = rigidbody;
        }
    }


    public void Update()
    {
        if (touchPoint != null)
        {
            Vector3 point = UICamera.lastTouchPosition;
            point.z = dragDistance;
            dragPosition = Camera.main.ScreenToWorldPoint(point);
            touchPoint.transform.position = dragPosition;
        }

        if (!autoLock)
        {
            // A tilt past 11 degrees either way, or a pending open, flings the object off and locks
            // it so it cannot be dragged again.
            if (Mathf.Abs(Mathf.DeltaAngle(0, gameObject.transform.rotation.eulerAngles.z)) > 11 || disabled)
            {
                if (disabled)
                {
                    // The open force is larger than the tilt force. disabled is cleared so that
                    // this force is applied only once.
                    rigidbody.AddForce(new Vector3(900, 900, 900));
                    disabled = false;
                }
                else
                {
                    rigidbody.AddForce(new Vector3(500, 700, 200));
                }
                autoLock = true;
                OnUp();
            }
        }
    }


    public void OnUp()
    {
        if (touchPoint != null)
        {
            Destroy(touchPoint);
        }
    }

    public void OpenObstacle()
    {
        autoLock = false;
        disabled = true;
    }

    public void OpenObstacleWithDeadRobi()
    {
        autoLock = false;
        disabled = true;
    }
}
