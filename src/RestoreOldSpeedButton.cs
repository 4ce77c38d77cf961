/*
 * Sets GameVariables' speedOverride to 0 on press-down.
 */
using UnityEngine;

public class RestoreOldSpeedButton : MonoBehaviour
{

    void OnPress(bool isDown)
    {
        if(isDown)
        {
            GameVariables.Instance.speedOverride = 0;
        }
    }
}
