/*
 * Gives its object the "Killer" tag and makes the required collider solid rather than a trigger.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Killer : MonoBehaviour
{
    public DamageType damageType;

    private void Start()
    {
        gameObject.tag = "Killer";
        collider.isTrigger = false;
    }

    public enum DamageType
    {
        Physical,
        Electric,
        EmenyRobot
    }
}
