/*
 * Lets a lock trigger make the obstacle's rigidbody kinematic and switch its collider on or off.
 */
using UnityEngine;

public class SwingingObstacle : MonoBehaviour {

    public LockTrigger[] NoStartLocks;


    public  void setLock(bool isKinematic, bool isCollider = true) {
            rigidbody.isKinematic = isKinematic;
            collider.enabled = isCollider;
    }
}
