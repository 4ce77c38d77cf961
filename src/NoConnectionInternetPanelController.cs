/*
 * Shows and hides the no-connection popup, which closes on its OK button or on the Escape key.
 * While the popup is shown, GameController's ignoreBackButton flag is set. Hiding clears the flag
 * only two frames later, so it stays set through the frame in which Escape closed the popup.
 */
using UnityEngine;
using System.Collections;

public class NoConnectionInternetPanelController : MonoBehaviour
{
    private static NoConnectionInternetPanelController instance = null;
    public static NoConnectionInternetPanelController Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<NoConnectionInternetPanelController>();
            }
            return instance;
        }
    }

    public UIWidget widget;
    bool shown;

	/// <summary>
	/// The instance is claimed here in Start, not in Awake, so earlier calls through Instance find
	/// it with FindObjectOfType.
	/// </summary>
	public void Start ()
    {
        if(instance == null)
        {
            instance = this;
        }
        widget.gameObject.SetActive(false);
        shown = false;
    }

    public void Update()
    {
        if(shown && Input.GetKeyDown(KeyCode.Escape))
        {
            HidePopup();
        }
    }

    public void ShowPopup()
    {
        widget.gameObject.SetActive(true);
        shown = true;
        GameController.Instance.ignoreBackButton = true;
    }

    public void HidePopup()
    {
        widget.gameObject.SetActive(false);
        shown = false;
        StartCoroutine(SetIgnoreBackButton(false));
    }


    IEnumerator SetIgnoreBackButton(bool p)
    {
        yield return null;
        yield return null;
        GameController.Instance.ignoreBackButton = false;
    }
}
