// Stand-in for NGUI's widgets (labels, sprites, buttons, bars, toggles, inputs): they keep what the game sets; nothing is drawn.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { Top, Center, BottomLeft, Bottom, BottomRight }

	public Pivot pivot = Pivot.Center;
	public Color color = Color.white;
	public int depth;

	public float alpha { get { return color.a; } set { color.a = value; } }

	// Sizes and layout are not modelled: these leave the widget as it is.
	public void MakePixelPerfect() { }
	public void SetRect(float x, float y, float width, float height) { }
}

public class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Math.Clamp(value, 0f, 1f); } }
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
}

public class UILabel : UIWidget
{
	string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

// The button's normal look is shown by the sprite on its own object.
public class UIButton : MonoBehaviour
{
	string mNormalSprite;
	Sprite mNormalSprite2D;

	public string normalSprite
	{
		get { return mNormalSprite; }
		set { mNormalSprite = value; UISprite s = GetComponent<UISprite>(); if (s != null) s.spriteName = value; }
	}

	public Sprite normalSprite2D
	{
		get { return mNormalSprite2D; }
		set { mNormalSprite2D = value; UI2DSprite s = GetComponent<UI2DSprite>(); if (s != null) s.sprite2D = value; }
	}
}

public class UIProgressBar : MonoBehaviour
{
	float mValue;
	public float value { get { return mValue; } set { mValue = Math.Clamp(value, 0f, 1f); } }
}

public class UISlider : UIProgressBar { }

// The game only sets its tabs; nothing reads them back.
public class UIToggle : MonoBehaviour
{
	public void Set(bool state, bool notify) { }
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

// Adds a paragraph to the label on its object.
public class UITextList : MonoBehaviour
{
	public void Add(string text)
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null)
			label.text = label.text.Length == 0 ? text : label.text + "\n" + text;
	}
}

public class UIGrid : MonoBehaviour { }

public class UICamera : MonoBehaviour { }

public class UIFont : MonoBehaviour
{
	public Font dynamicFont;
}

public class UIAtlas : UnityEngine.Object { }
