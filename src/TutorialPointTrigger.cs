/*
 * Trigger that tells its parent TutorialPoint when a collider carrying DragonHitDetector enters;
 * other colliders are ignored.
 */
using UnityEngine;

public class TutorialPointTrigger : MonoBehaviour
{
    TutorialPoint tutorialPoint;

    public void Awake()
    {
        // The lookup runs once; GetComponentInParent also checks this object itself.
        tutorialPoint = GetComponentInParent<TutorialPoint>();
    }

    public void OnTriggerEnter(Collider other)
    {
        DragonHitDetector dragon = other.GetComponent<DragonHitDetector>();

        if (dragon != null)
        {
            tutorialPoint.DragonReachedTutorialPoint();
        }
    }
}
