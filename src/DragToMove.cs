using UnityEngine;

public class DragToMove : MonoBehaviour {

    public void OnDragBegin(Transform touchPoint)
    {
        // A new joint is added on every drag begin and is never removed here.
        SpringJoint handle = touchPoint.gameObject.AddComponent<SpringJoint>();
        handle.spring = 100;
        handle.connectedBody = rigidbody;
    }

    public void OnDragEnd()
    {

    }
}
