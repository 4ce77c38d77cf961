using UnityEngine;

public class TutorialDebugButton : MonoBehaviour
{
    public UILabel text;

    void Awake()
    {
        // Automatic and ForceDisable both count as off, so the label offers to turn the tutorial on.
        if(TutorialController.Instance.testTutorial == TutorialController.TestTutorialState.Automatic || 
        TutorialController.Instance.testTutorial == TutorialController.TestTutorialState.ForceDisable)
        {
            text.text = "Tutorial ON";
        }
        else
        {
            text.text = "Tutorial OFF";
        }
    }

    void OnPress(bool isDown)
    {
        if(isDown)
        {
            // Toggles between ForceEnable and ForceDisable only; Automatic is never set again after the
            // first press.
            if(TutorialController.Instance.testTutorial == TutorialController.TestTutorialState.Automatic || 
                TutorialController.Instance.testTutorial == TutorialController.TestTutorialState.ForceDisable)
            {
                text.text = "Tutorial OFF";
                TutorialController.Instance.testTutorial = TutorialController.TestTutorialState.ForceEnable;
            }
            else
            {
                text.text = "Tutorial ON";
                TutorialController.Instance.testTutorial = TutorialController.TestTutorialState.ForceDisable;
            }
        }
    }
}
