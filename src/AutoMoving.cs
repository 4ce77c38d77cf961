/*
 * Moves movingObject from where a motion started to a target over movingTime seconds, only on the
 * axes whose isMovingX/Y/Z flag is set, or jumps it there at once. StartMoving records the start
 * point and the time window; subclasses then call Moving on each update until the object reaches
 * the target, and Moving then calls the EndMoving hook. Teleport moves the object once when
 * isTeleport is set and then clears the flag. isLocalPosition decides whether every read and write
 * uses local or world coordinates.
 */
using UnityEngine;

public class AutoMoving : DefaultObstacle
{
    public bool isMovingX;
    public bool isMovingY;
    public bool isMovingZ;
    public float movingTime = 0.3f;

    public GameObject movingObject;
    protected bool isLocalPosition;
    protected bool isMoving;
    protected bool isTeleport;
    protected float actualTime;
    /// <summary>
    /// With movingTime 0.3 and a start at Time.time 10.0, actualTime is 10.0 and endTime is 10.3.
    /// </summary>
    protected float endTime;
    protected float actualValue;
    /// <summary>
    /// Start point captured by StartMoving. Moving interpolates from this point rather than from
    /// the current position, so progress depends only on the time elapsed.
    /// </summary>
    protected Vector3 actualCoord;
    protected Transform targetPosition;

    protected virtual void EndMoving()
    {
        
    }

    protected virtual void StartMoving()
    {
        if (isLocalPosition)
        {
            actualCoord = movingObject.gameObject.transform.localPosition;
        }
        else
        {
            actualCoord = movingObject.gameObject.transform.position;
        }

        endTime = Time.time + movingTime;
        actualTime = Time.time;
        isMoving = true;
    }

    protected virtual void Moving(Vector3 target)
    {
        Moving(target, ref movingObject);
    }

    /// <summary>
    /// The movingObject parameter hides the field of the same name; the one-argument overload
    /// passes the field.
    /// </summary>
    protected virtual void Moving(Vector3 target, ref GameObject movingObject)
    {
        if (isMoving)
        {
            // t runs from 0 at actualTime to 1 at endTime. Example: start x 0, target x 4, window
            // 10.0 to 10.3; at Time.time 10.15, t is 0.5 and x becomes 2. Axes without their flag
            // keep the object's current value.
            float t = Mathf.InverseLerp(actualTime, endTime, Time.time);

            Vector3 actualCoord = isLocalPosition ? movingObject.gameObject.transform.localPosition : movingObject.gameObject.transform.position;
            Vector3 newTarget = new Vector3(isMovingX ? Mathf.Lerp(this.actualCoord.x, target.x, t) : actualCoord.x,
                                            isMovingY ? Mathf.Lerp(this.actualCoord.y, target.y, t) : actualCoord.y,
                                            isMovingZ ? Mathf.Lerp(this.actualCoord.z, target.z, t) : actualCoord.z);
            
            if (isLocalPosition)
            {
                movingObject.gameObject.transform.localPosition = newTarget;
            }
            else
            {
                movingObject.gameObject.transform.position = newTarget;
            }

            // InverseLerp clamps t to 1 once endTime has passed. The exact target is then written
            // and isMoving is cleared before EndMoving runs, so an override can start the next
            // motion.
            if (t >= 1)
            {
                isMoving = false;
                newTarget = new Vector3(isMovingX ? target.x : actualCoord.x,
                                        isMovingY ? target.y : actualCoord.y,
                                        isMovingZ ? target.z : actualCoord.z);
                if (isLocalPosition)
                {
                    movingObject.gameObject.transform.localPosition = newTarget;
                }
                else
                {
                    movingObject.gameObject.transform.position = newTarget;
                }

                EndMoving();
            }

        }
    }

    protected virtual void Teleport(Vector3 target)
    {
        Teleport(target, ref movingObject);
    }

    protected virtual void Teleport(Vector3 target, ref GameObject movingObject)
    {
        if (isTeleport)
        {
            Vector3 actualCoord = isLocalPosition ? movingObject.gameObject.transform.localPosition : movingObject.gameObject.transform.position;
            Vector3 newTarget = new Vector3(isMovingX ? target.x : actualCoord.x,
                                            isMovingY ? target.y : actualCoord.y,
                                            isMovingZ ? target.z : actualCoord.z);
            if (isLocalPosition)
            {
                movingObject.gameObject.transform.localPosition = newTarget;   
            }
            else
            {
                movingObject.gameObject.transform.position = newTarget;   
            }

            isTeleport = false;
        }
    }

}
