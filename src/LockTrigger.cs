/*
 * When a SwingingObstacle enters, the obstacle is made kinematic and held for lockSecond seconds.
 * At the same time, the colliders of every lock trigger that obstacle lists are enabled and its
 * Killer component is removed. Update polls a wall-clock deadline taken from DateTime.Now, so the
 * hold does not follow Unity's time scale. When the deadline passes, the obstacle is released. If
 * this trigger is an end lock, the obstacle's lock colliders are then disabled and a Killer is
 * added back.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class LockTrigger : MonoBehaviour
{
    public bool isEndLock = false;
    public float lockSecond = 2;

    /// <summary>
    /// date2 holds the release deadline and date1 the most recent reading of the current time.
    /// </summary>
    private System.DateTime date1;
    private System.DateTime date2;
    private System.TimeSpan ts;


    private Collider ActCollider;
    private bool Lock;


    public void Awake()
    {
        Lock = false;
    }

    public void Start()
    {
        collider.isTrigger = true;
    }

    public void Update()
    {
        if (Lock)
        {
            date1 = System.DateTime.Now;
            // Deadline minus now; zero or below means time is up. Example: with lockSecond 2, a
            // check 2.1 s after entry gives -0.1 and releases.
            ts = date2.Subtract(date1);
            if (ts.TotalSeconds <= 0)
            {
                // Releasing sets isKinematic false and re-enables the obstacle's collider through
                // setLock's default.
                setLock(ActCollider, false);
                Lock = false;
                // Only an end lock hands the obstacle back to the Killer and turns its lock
                // colliders off; otherwise they stay enabled.
                if (isEndLock)
                {
                    SetColliderAllLocks(false);
                }

            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // Only colliders carrying a SwingingObstacle start a lock, because setLock reports whether
        // one was found.
        if (setLock(other, true))
        {
            date1 = System.DateTime.Now;
            date2 = date1.AddSeconds(lockSecond);
            ActCollider = other;
            // ActCollider must be set before SetColliderAllLocks, which reads it.
            SetColliderAllLocks(true);
            Lock = true;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        // Leaving the trigger releases the obstacle at once, even before the deadline; Update's
        // later release repeats it.
        setLock(other, false);
    }

    private bool setLock(Collider other, bool isKinematic, bool isCollider = true)
    {
        SwingingObstacle noStart = other.gameObject.GetComponent<SwingingObstacle>();
        if (noStart != null)
        {
            noStart.setLock(isKinematic,isCollider);
            return true;
        }
        return false;
    }

    private void SetColliderAllLocks(bool isCollider)
    {
        SwingingObstacle parentNoStart = ActCollider.gameObject.GetComponent<SwingingObstacle>();
        if (parentNoStart != null)
        {
      
            foreach (LockTrigger item in parentNoStart.NoStartLocks)
            {
                item.collider.enabled = isCollider;
            }

            // While locked, the Killer is removed; on release it is added again.
            if (isCollider) {

                Killer pend = parentNoStart.gameObject.GetComponent<Killer>();
                if (pend != null)
                {
                    Destroy(pend);
                }
            }
            else
            {
                parentNoStart.gameObject.AddComponent<Killer>();
            }
           
        }
    }
}
