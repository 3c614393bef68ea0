// Stand-in for NGUI's tweens and TypewriterEffect: values move over game time (Time.deltaTime) in Update.
using UnityEngine;

// A tween moves only after PlayForward (or Begin); ResetToBeginning puts its `from` value back at once.
// When it reaches `to` it stops and disables itself, as a tween of style Once does.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor;
	bool mPlaying;

	protected abstract void Sample(float factor);

	public void ResetToBeginning()
	{
		mFactor = 0f;
		Sample(0f);
	}

	public void PlayForward()
	{
		enabled = true;
		mPlaying = true;
	}

	protected void Restart()
	{
		mFactor = 0f;
		PlayForward();
		if (duration <= 0f)
			Update();
	}

	void Update()
	{
		if (!mPlaying)
			return;
		mFactor = duration > 0f ? Mathf.Min(1f, mFactor + Time.deltaTime / duration) : 1f;
		Sample(mFactor);
		if (mFactor >= 1f)
		{
			mPlaying = false;
			enabled = false;
		}
	}
}

// Fades the widget on its object; without one it only keeps its value.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float mValue = 1f;

	public float value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : mValue; }
		set { mValue = value; UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; }
	}

	protected override void Sample(float factor) { value = from + (to - from) * factor; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween == null)
			tween = go.AddComponent<TweenAlpha>();
		tween.from = tween.value;
		tween.to = alpha;
		tween.duration = duration;
		tween.Restart();
		return tween;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) { transform.localPosition = from + (to - from) * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor) { transform.localScale = from + (to - from) * factor; }
}

// Reveals the text of the label on its object, charsPerSecond at a time. ResetToBeginning takes the
// label's current text and starts over; isActive stays true until all of it shows; Finish shows it at once.
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;

	string mFullText = "";
	float mShown;
	bool mActive;

	public bool isActive { get { return mActive; } }

	public void ResetToBeginning()
	{
		UILabel label = GetComponent<UILabel>();
		mFullText = label.text;
		mShown = 0f;
		mActive = true;
		label.text = "";
	}

	public void Finish()
	{
		if (!mActive)
			return;
		mActive = false;
		GetComponent<UILabel>().text = mFullText;
	}

	void Update()
	{
		if (!mActive)
			return;
		mShown += charsPerSecond * Time.deltaTime;
		if (mShown >= mFullText.Length)
			Finish();
		else
			GetComponent<UILabel>().text = mFullText.Substring(0, (int)mShown);
	}
}
