/*
 * Shows the contest gold reward as a pop-up layer. Each background sprite is tinted with the
 * matching COLOR_MAN entry, and the layer refuses to close until 1.5 seconds after it starts.
 */
using UnityEngine;

public class LayerContestGold : BCLayer {

	//-------------------------------------------------- Variables
	public Animation Anim;
	public UILabel LabelText;
	public UILabel LabelDesc;
	public UISprite[] SpriteBgs;

	private System.DateTime TimeDelay;

	//-------------------------------------------------- Unity Functions
	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < SpriteBgs.Length; i++)
		{
			Color color;
			ColorUtility.TryParseHtmlString(Strings.COLOR_MAN[i], out color);
			SpriteBgs[i].color = color;
		}
	}

	//-------------------------------------------------- Public Functions
	public void SetGold(int gold)
	{
		LabelText.text = string.Format("+{0}", gold);
		// TALK_LABEL_2 is a format string whose {0} receives the same gold amount as the label
		// above.
		LabelDesc.text = string.Format(Localization.Get("TALK_LABEL_2"), gold);
	}

	//-------------------------------------------------- Layer Functions
	public override void StartLayer ()
	{
		base.StartLayer ();

		Anim.Play("LayerScaleUp");
		gameObject.SetActive(true);

		TimeDelay = System.DateTime.Now.AddSeconds(1.5f);
	}

	public override void EndLayer ()
	{
		// Compare is negative only once TimeDelay is in the past. A close within 1.5 s of
		// StartLayer is ignored and leaves the layer up, so the player must press again.
		if (System.DateTime.Compare(TimeDelay, System.DateTime.Now) < 0)
		{
			base.EndLayer ();
			gameObject.SetActive(false);
		}
	}

	//-------------------------------------------------- Button Actions 
	public void OnClose()
	{
		EndLayer();
	}
}
