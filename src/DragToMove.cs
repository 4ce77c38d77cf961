using UnityEngine;

public class DragToMove : MonoBehaviour {

    private SpringJoint handle;

    public void OnDragBegin(Transform touchPoint)
    {
        // A new joint is added on every drag begin and is removed at its drag end.
        handle = touchPoint.gameObject.AddComponent<SpringJoint>();
        handle.spring = 100;
        handle.connectedBody = rigidbody;
    }

    public void OnDragEnd()
    {
        Destroy(handle);
    }
}
