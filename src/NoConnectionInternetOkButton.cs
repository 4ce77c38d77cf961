/*
 * Closes the no-connection popup on press-down.
 */
using UnityEngine;

public class NoConnectionInternetOkButton : MonoBehaviour {

    public void OnPress(bool isDown)
    {
        if (isDown)
        {
            NoConnectionInternetPanelController.Instance.HidePopup();
        }
    }
}
