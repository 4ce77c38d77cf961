// Stand-in for NGUI's UIWidget, UIBasicSprite, UISprite, UITexture and UILabel: they hold their values; no rendering.
using UnityEngine;

public class UIWidget : UIRect
{
	/// <summary>
	/// The order within its panel: a widget of higher depth is in front and takes the presses there.
	/// </summary>
	public int depth;

	[SerializeField]
	private Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// <summary>
	/// The alpha of the widget's colour.
	/// </summary>
	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public bool invert;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	[SerializeField]
	private string mText = string.Empty;

	public string text
	{
		get { return mText; }
		set { mText = value ?? string.Empty; }
	}
}
