/*
 * Looks up the UIToggle on the same object in Awake; each OnPress returns early when none was
 * found.
 */
using UnityEngine;

public class SpeedIncreaseButton : MonoBehaviour
{
    UIToggle checkBox;

    void Awake()
    {
        checkBox = GetComponent<UIToggle>();
        if (checkBox == null)
        {
            return;
        }
    }

    void OnPress(bool isDown)
    {
        if (checkBox == null)
        {
            return;
        }
        if (isDown)
        {
        }
    }
}
