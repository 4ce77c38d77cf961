// Stand-in for NGUI's UIPanel, UIRoot and UIWidgetContainer: plain markers; no drawing or scaling. A panel's depth
// orders it in front of (higher) or behind the others for presses.
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth;
}

public class UIRoot : MonoBehaviour
{
}

public class UIWidgetContainer : MonoBehaviour
{
}
