/*
 * Shows a scrolling text list that callers fill through SetText; the panel scales up on start and
 * hides on close.
 */
using UnityEngine;

public class LayerText : BCLayer 
{
	public Animation Anim;
	public UITextList TextList;
	
	public void SetText(string text)
	{
		TextList.Add(text);
	}
	
	public override void StartLayer ()
	{
		base.StartLayer ();
		
		Anim.Play("LayerScaleUp");
		this.gameObject.SetActive(true);
	}
	
	public override void EndLayer ()
	{
		base.EndLayer ();
		
		this.gameObject.SetActive(false);
	}
	
	public void OnClose()
	{
		Singleton<AudioManager>.Instance.Play ("effect_1");
		EndLayer();
	}
}
