/*
 * Pops up an item sprite. Closing plays the scale-down animation, and OnAnimationEnd then removes
 * the layer and makes the parent scene load the next talk line.
 */
using UnityEngine;

public class LayerItem : BCLayer {

	//-------------------------------------------------- Objects
	public Animation Anim;
	public UISprite SpriteItem;

	//-------------------------------------------------- Public Functions
	public void SetItem(string filename)
	{
		SpriteItem.spriteName = filename;
	}

	//-------------------------------------------------- Layer Functions
	public override void StartLayer ()
	{
		base.StartLayer ();

		Anim.Play ("ItemScaleUp");
		gameObject.SetActive(true);
	}

	public override void EndLayer ()
	{
		base.EndLayer ();
		gameObject.SetActive(false);
	}


	//-------------------------------------------------- Button Actions 
	public void OnClose()
	{
		Anim.Play ("ItemScaleDown");
	}

	public void OnAnimationEnd()
	{
		EndLayer();

		// Argument 0 means no choice tag, so LoadTalkData simply advances.
		GetComponentInParent<BCScene>().SendMessage("LoadTalkData", 0);
	}

}
