/*
 * Builds the special-date choice screen. Each ItemSpecialDate entry reads its man index from its
 * GameObject name and shows that man's name and icon. It switches to the couple-look state when
 * UserInfoManager reports him locked. Touching an unlocked entry sends SelectSpecialDate to the
 * parent LayerSpecialDate, which fills the confirm layer and stacks it. LayerSpecialDate also
 * offers a confirmed skip that ends the current day.
 */
using UnityEngine;

public class ItemSpecialDate : MonoBehaviour {
	//-------------------------------------------------- Objects
	public UILabel LabelName;
	public UISprite SpriteIcon;
	public GameObject ObjectPossible;
	public GameObject ObjectCoupleLook;
	//-------------------------------------------------- Unity Functions
	private int _manIndex;
	
	void Start ()
	{
		// The GameObject name must be a bare integer such as "2", because int.Parse throws on
		// anything else; the index drives both the data lookup and the icon.
		_manIndex = int.Parse(gameObject.name);
		
		DataMan man = JsonDataManager.Instance.GetManData(_manIndex);

		LabelName.text = man.info.name;
		// Icon names are one-based, so index 0 maps to box_love_p3_character1.
		SpriteIcon.spriteName = string.Format ("box_love_p3_character{0}", _manIndex + 1);
		if (UserInfoManager.Instance.GetManLocked(_manIndex))
		{
			ObjectPossible.SetActive(false);
			ObjectCoupleLook.SetActive(true);
		}
	}
	
	//-------------------------------------------------- Button Actions 
	public void OnTouch()
	{
		AudioManager.Instance.Play("effect_1");
		if (UserInfoManager.Instance.GetManLocked(_manIndex))
			return;
		
		// SendMessage reaches the private SelectSpecialDate by its name, with the index boxed as
		// object, so renaming that method breaks this call at runtime.
		GetComponentInParent<LayerSpecialDate>().SendMessage ("SelectSpecialDate", _manIndex);
	}
}

public class LayerSpecialDate : BCLayer {
	//-------------------------------------------------- Objects
	public Animation Anim;
	public LayerSpecialDateConfirm SpecialDateConfirm;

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

	//-------------------------------------------------- Button Actions 

	public void Skip()
	{
		// Does the same as the day-end branch of SceneTalk.LoadTalkData. It clears the saved BGM,
		// tag and three character slots, moves the save to day + 1 step 0, clears the chosen man,
		// subtracts DAY_BATTERY[day] from power and pops the scene.
		UserInfoManager.Instance.SetStoryDataForBgm("");
		UserInfoManager.Instance.SetStoryDataForTag(0);
		UserInfoManager.Instance.SetStoryDataForTagOn(false);
		for (int i = 0; i < 3; i++) {
			UserInfoManager.Instance.SetStoryDataForCh(i, -1);
		}
		int day = UserInfoManager.Instance.GetStoryDay ();
		UserInfoManager.Instance.SetStoryData (day + 1, 0, 0);
		UserInfoManager.Instance.SetChoiceMan (-1);
		UserInfoManager.Instance.SetHeroinPower(UserInfoManager.Instance.GetHeroinPower() - Integers.DAY_BATTERY[day]);
		
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP);
	}

	public void OnNext()
	{
		// Skip is handed over as the callback of the two-button box rather than being called here.
		SceneBase.Instance.MessageBox.ShowTwoButton (Strings.STRING_YES, Strings.STRING_NO, Skip);
		SceneBase.Instance.MessageBox.SetMessage (Strings.STRING_SPECIAL_DATE_SKIP);
		BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
	}
	//-------------------------------------------------- Message Action
	
	void SelectSpecialDate(object sender)
	{
		// sender is the boxed int from ItemSpecialDate.OnTouch; any other type throws
		// InvalidCastException.
		int man = (int)sender;
		
		SpecialDateConfirm.SetData(man);
		BCSceneManager.Instance.AddLayerForCurrentScene(SpecialDateConfirm);
	}
}
