// Stand-in for NGUI's UIProgressBar, UISlider, UIScrollBar and UIToggle: they hold their value; no drawing.
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	[SerializeField]
	private float mValue = 1f;

	/// <summary>
	/// The fill, from 0 to 1.
	/// </summary>
	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}

public class UIToggle : UIWidgetContainer
{
	public bool value;
}
