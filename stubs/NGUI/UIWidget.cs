// Stand-in of NGUI for Kingdom Crossing: the widget classes the scripts use (UIRect, UIWidget, UIBasicSprite,
// UISprite, UILabel). They hold colour/alpha and text; nothing is drawn. Not NGUI's code.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
}

public class UIWidget : UIRect
{
	[SerializeField] Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	// The colour's alpha, as in NGUI.
	public float alpha
	{
		get { return mColor.a; }
		set
		{
			Color c = mColor;
			c.a = value;
			mColor = c;
		}
	}
}

public abstract class UIBasicSprite : UIWidget
{
}

public class UISprite : UIBasicSprite
{
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}
}
