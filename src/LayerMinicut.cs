/*
 * Shows a cut image loaded from asset bundles, with a fade-in on start. Closing plays the
 * fade-out, after which OnAnimationEnd removes the layer and makes the parent scene advance the
 * talk.
 */
using UnityEngine;

public class LayerMinicut : BCLayer {

	//-------------------------------------------------- Objects
	public Animation Anim;
	public UI2DSprite SpriteMinicut;

	//-------------------------------------------------- Public Functions
	public void SetMinicut(string filename)
	{
		// The as-cast leaves sprite2D null if the loaded object is not a Sprite.
		SpriteMinicut.sprite2D = AssetBundleManager.Instance.getObject(filename, typeof(Sprite)) as Sprite;
	}

	//-------------------------------------------------- Layer Functions
	public override void StartLayer ()
	{
		base.StartLayer ();

		Anim.Play ("Minicut_FadeIn");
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
		Anim.Play ("Minicut_FadeOut");
	}

	public void OnAnimationEnd()
	{
		EndLayer();

		GetComponentInParent<BCScene>().SendMessage("LoadTalkData", 0);
	}
}
