/*
 * OneBoxRotate with a second collider: rotates right while the dragon is at or above the center
 * point, and toggles killer2 together with killer1.
 */
using UnityEngine;

public class TwoBoxRotate : OneBoxRotate
{
    public Collider killer2;

    protected override bool RotateRight()
    {
        return Dragon.Instance.gameObject.transform.position.y >= Positions.Instance.centerPoint.position.y;
    }

    protected override void KillerOn(bool enabled)
    {
        base.KillerOn(enabled);
        killer2.enabled = enabled;
    }
}
