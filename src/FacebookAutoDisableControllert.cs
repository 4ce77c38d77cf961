/*
 * Hides every object in elements when a Facebook dialog completes with a URL or a share dialog
 * succeeds. The two HideFacebook overloads match the two events' handler signatures and both
 * ignore their argument. Nothing here shows the elements again.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookAutoDisableControllert : MonoBehaviour 
{
    public GameObject[] elements;

    /// <summary>
    /// Handlers subscribe to static events and are removed when this object is destroyed.
    /// </summary>
    void Awake ()
    {
        FacebookManager.dialogCompletedWithUrlEvent += HideFacebook;
        FacebookManager.shareDialogSucceededEvent += HideFacebook;
    }

    void OnDestroy ()
    {
        FacebookManager.dialogCompletedWithUrlEvent -= HideFacebook;
        FacebookManager.shareDialogSucceededEvent -= HideFacebook;
    }
    
    void HideFacebook(string obj)
    {
        foreach(GameObject go in elements)
        {
            go.SetActive(false);
        }
    }

    void HideFacebook(Dictionary<string, object> obj)
    {
        foreach(GameObject go in elements)
        {
            go.SetActive(false);
        }
    }
}
