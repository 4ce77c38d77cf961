/*
 * Obstacle placed in a pattern whose pattern state sets its tutorial role: state 0 is a slow-down
 * point, and 1 or any other value is a section end. When the dragon reaches it, the role is passed
 * on to TutorialController.
 */
using UnityEngine;

public class TutorialPoint : Obstacle
{
    public enum TutorialPointType { SlowDown, SectionEnd }

    const int slowDown = 0;
    const int sectionEnd = 1;

    TutorialPointType type;

    public override void SetState(int stateInPattern)
    {
        base.SetState(stateInPattern);

        switch (stateInPattern)
        {
            case slowDown:
                type = TutorialPointType.SlowDown;
                break;
            case sectionEnd:
                type = TutorialPointType.SectionEnd;
                break;
            // Unknown states fall back to SectionEnd.
            default:
                type = TutorialPointType.SectionEnd;
                break;
        }
    }

    public void DragonReachedTutorialPoint()
    {
        DebugIf.Log("Robi benne egy tutorialPointban: " + type.ToString());
        TutorialController.Instance.RobotArrivedAtTutorial(type);
    }

}
