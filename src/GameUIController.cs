/*
 * At Awake, instantiates each non-null panel prefab in gamePanels under this object, resets its
 * scale and anchors it here.
 */
using UnityEngine;

public class GameUIController : MonoBehaviour 
{
    public UIPanel[] gamePanels;

	void Awake () 
	{
        foreach(UIPanel pPanel in gamePanels)
        {
            if(pPanel != null)
            {
                UIPanel resultObject = Instantiate(pPanel) as UIPanel;
                // A failed cast logs an error and disables this component, but the loop still goes
                // on with the remaining panels.
                if(resultObject == null)
                {
                    DebugIf.LogError("Nincs UIPanel");
                    enabled = false;
                }
                else
                {
                    resultObject.transform.parent = this.transform;
                    resultObject.transform.localScale = new Vector3(1, 1, 1);
                    resultObject.GetComponent<UIPanel>().SetAnchor(gameObject, 1, 1, 1, 1);
                }
            }
        }
	}
}
