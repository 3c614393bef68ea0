/*
 * Lets the player pick a partner for the ending, or choose a solo ending, and then move on to the
 * Talk scene. A body-temperature gauge is animated from zero to the heroine's saved value. List
 * items report a selection through OnSelectItem, which stores the index that OnManSave later
 * saves.
 */
using UnityEngine;
using System.Collections.Generic;


public class SceneEnding : BCScene 
{
	public UILabel LabelName;
	public UISpinGage SpinBodyTemp;
	
	/// <summary>
	/// A value of -1 means nothing has been picked yet, and OnManSave ignores the button until a
	/// pick is made.
	/// </summary>
	private int _manIndex = -1;
	
	void Start () 
	{
		SpinBodyTemp.Max = Integers.MAX_BODY_TEMP;
		SpinBodyTemp.LabelText.FormatChar = "{0:F1}℃";
		SpinBodyTemp.SetData(0.0f);
		float value = Singleton<UserInfoManager>.Instance.GetHeroinBodyTemp();
		SpinBodyTemp.SetDataWidthAnimation(value);
	}
	
	void OnSelectItem(object sender)
	{
		// Called by name via SendMessage, with the partner index boxed as an object.
		_manIndex = (int)sender;
		DataMan dataMan = Singleton<JsonDataManager>.Instance.GetManData(_manIndex);
		LabelName.text = dataMan.info.name;
	}
	
	public void OnManSave()
	{
		Singleton<AudioManager>.Instance.Play ("effect_1");
		
		if (_manIndex >= 0)
		{
			Singleton<UserInfoManager>.Instance.SetChoiceMan(_manIndex);
			Singleton<UserInfoManager>.Instance.SetStoryData(Singleton<UserInfoManager>.Instance.GetStoryDay(), Singleton<UserInfoManager>.Instance.GetStoryStep() + 1);
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("isShowCover", false);
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "Talk", param);
		}
	}
	
	public void OnBack()
	{
		Singleton<AudioManager>.Instance.Play ("effect_1");
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP, null);
	}

	public void OnFreeEnding()
	{
		Singleton<AudioManager>.Instance.Play ("effect_1");
		// Saves -1 as the choice, the same value SceneEpilogue treats as having no partner.
		Singleton<UserInfoManager>.Instance.SetChoiceMan(-1);
		Singleton<UserInfoManager>.Instance.SetStoryData(Singleton<UserInfoManager>.Instance.GetStoryDay(), Singleton<UserInfoManager>.Instance.GetStoryStep() + 1);
		Singleton<UserInfoManager>.Instance.SetSoloEnding(true);
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("isShowCover", false);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "Talk", param);
	}
}
