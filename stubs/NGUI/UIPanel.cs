// Stand-in for NGUI's UIPanel, UIRoot and UIWidgetContainer: plain markers; no drawing or scaling.
using UnityEngine;

public class UIPanel : UIRect
{
}

public class UIRoot : MonoBehaviour
{
}

public class UIWidgetContainer : MonoBehaviour
{
}
