/*
 * Sets whether the dragon can be killed to isOn on every OnPress call, since isDown is not
 * checked.
 */
using UnityEngine;

public class RobotCollaiderConfigButton : MonoBehaviour 
{
    public bool isOn = false;
    void OnPress(bool isDown)
    {
        Dragon.Instance.canBeKilled = isOn;
    }
}
