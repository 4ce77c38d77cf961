using UnityEngine;
using System.Collections;

/// <summary>
/// Full-screen panel that blocks input while an ad, the store or a social dialog is up. The panel
/// is a child object, so this component stays active while it is hidden.
/// </summary>
public class BlockPanelController : MonoBehaviour
{
    private static BlockPanelController instance;
    public static BlockPanelController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<BlockPanelController>();
            }
            return instance;
        }
    }

    public GameObject panel;

    public System.Action BlockPanelShown;
    public System.Action BlockPanelHidden;

    private bool isShown;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        panel.SetActive(false);
        isShown = false;
    }

    /// <summary>
    /// Shows the panel until HideBlockPanel. A pending timed hide is cancelled.
    /// </summary>
    public void ShowBlockPanel()
    {
        StopAllCoroutines();
        Show();
    }

    /// <summary>
    /// Shows the panel and hides it after maxTime seconds at the latest. The wait runs in real
    /// time, because the game clock stops while the panel is shown.
    /// </summary>
    public void ShowBlockPanel(float maxTime)
    {
        StopAllCoroutines();
        Show();
        StartCoroutine(HideAfter(maxTime));
    }

    public void HideBlockPanel()
    {
        StopAllCoroutines();
        Hide();
    }

    private void Show()
    {
        panel.SetActive(true);
        if (!isShown)
        {
            isShown = true;
            if (BlockPanelShown != null)
            {
                BlockPanelShown();
            }
        }
    }

    private void Hide()
    {
        if (isShown)
        {
            isShown = false;
            panel.SetActive(false);
            if (BlockPanelHidden != null)
            {
                BlockPanelHidden();
            }
        }
    }

    private IEnumerator HideAfter(float maxTime)
    {
        float hideTime = Time.realtimeSinceStartup + maxTime;
        while (Time.realtimeSinceStartup < hideTime)
        {
            yield return null;
        }
        Hide();
    }
}
