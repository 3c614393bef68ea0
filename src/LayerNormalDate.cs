/*
 * Presents the normal-date choice. Each ItemNormalDate entry takes its man index from its
 * GameObject name and shows him as available or locked, disabling the button when locked. Picking
 * an available man saves him as the choice and advances the story step. It then refreshes the Talk
 * scene without the cover, so SceneTalk resumes directly at the next step. LayerNormalDate itself
 * only plays the open animation and sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemNormalDate : MonoBehaviour {

	//-------------------------------------------------- Objects
	public UILabel LabelName;
	public UISprite SpriteIcon;
	public GameObject ObjectPossible;
	public GameObject ObjectLock;
	//-------------------------------------------------- Unity Functions
	private int _manIndex;
	
	void Start ()
	{
		// The GameObject name must parse as an integer, or int.Parse throws.
		_manIndex = int.Parse(gameObject.name);

		DataMan man = JsonDataManager.Instance.GetManData(_manIndex);

		LabelName.text = man.info.name;
		SpriteIcon.spriteName = string.Format ("box_love_p3_character{0}", _manIndex + 1);
		if (!UserInfoManager.Instance.GetManLocked(_manIndex))
		{
			ObjectPossible.SetActive(true);
			ObjectLock.SetActive(false);
		}
		else
		{
			ObjectPossible.SetActive(false);
			ObjectLock.SetActive(true);
			// Disabling the UIButton stops the hover and press feedback; OnTouch still rechecks
			// the lock before acting.
			GetComponent<UIButton>().enabled = false;
		}
	}

	//-------------------------------------------------- Button Actions 
	public void OnTouch()
	{
		AudioManager.Instance.Play("effect_1");

		if (UserInfoManager.Instance.GetManLocked(_manIndex))
			return;

		UserInfoManager.Instance.SetChoiceMan(_manIndex);
		UserInfoManager.Instance.SetStoryData(UserInfoManager.Instance.GetStoryDay(), UserInfoManager.Instance.GetStoryStep() + 1, 0);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		// false makes SceneTalk.StartWithData skip the cover and go straight to CoverAnimationEnd.
		data.Add ("isShowCover", false);
		BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_REFRESH, "Talk", data);
	}
}

public class LayerNormalDate : BCLayer {
	//-------------------------------------------------- Objects
	public Animation Anim;

	//-------------------------------------------------- Layer Functions
	public override void StartLayer ()
	{
		base.StartLayer ();

		Anim.Play("LayerScaleUp");
		gameObject.SetActive(true);
		AudioManager.Instance.Play("effect_11");
	}

	public override void EndLayer ()
	{
		base.EndLayer ();
		gameObject.SetActive(false);
	}
}
