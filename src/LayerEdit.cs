/*
 * Provides an editing panel that rewrites saved progress: a slider picks the story day, buttons
 * add gold, toggle the cleared-ending flag, turn the prologue flag off, or wipe all saved
 * preferences. StartLayer loads the current day and gold into the controls before showing the
 * panel. UpdateLayout then makes the toggle button's sprite match the stored ending flag.
 */
using UnityEngine;

public class LayerEdit : BCLayer 
{
	public Animation Anim;
	public UISlider SliderDay;
	public UILabel LabelDay;
	public UILabel LabelGold;
	public UIButton BtnSkip;
	
	public override void StartLayer ()
	{
		base.StartLayer ();
		
		Anim.Play("LayerScaleUp");
		this.gameObject.SetActive(true);
		
		// The stored story day is multiplied by a fixed factor to position the slider, so it opens
		// at the saved day.
		SliderDay.value = 0.06666667f * Singleton<UserInfoManager>.Instance.GetStoryDay();
		LabelGold.text = Singleton<UserInfoManager>.Instance.GetGold().ToString();
		
		UpdateLayout();
	}
	
	public override void EndLayer ()
	{
		base.EndLayer ();
		
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Any slider movement also sets the prologue flag to true and restarts the chosen day at step
	/// 0.
	/// </summary>
	public void OnDayValueChange()
	{
		Singleton<UserInfoManager>.Instance.SetPrologue(true);
		// The cast truncates toward zero, so the slider fraction maps to a zero-based day; the
		// label adds one to show it one-based.
		int day = (int)(SliderDay.value * Integers.MAX_DAY);
		LabelDay.text = (day + 1).ToString();
		Singleton<UserInfoManager>.Instance.SetStoryData(day, 0);
	}
	
	public void OnAddGold()
	{
		Singleton<UserInfoManager>.Instance.AddGold(10000);
		Singleton<AudioManager>.Instance.Play ("effect_2");
		LabelGold.text = Singleton<UserInfoManager>.Instance.GetGold().ToString();
	}
	
	/// <summary>
	/// Flips the ending flag, treating any positive value as set: a set flag becomes 0 and 0
	/// becomes 1.
	/// </summary>
	public void OnSkip()
	{
		Singleton<AudioManager>.Instance.Play ("effect_1");
		
		if (Singleton<UserInfoManager>.Instance.GetClearEnding() > 0 )
		{
			Singleton<UserInfoManager>.Instance.SetClearEnding(0);
		}
		else
		{
			Singleton<UserInfoManager>.Instance.SetClearEnding(1);
		}
		
		UpdateLayout();
	}
	
	void UpdateLayout()
	{
		if (Singleton<UserInfoManager>.Instance.GetClearEnding() > 0 )
		{
			BtnSkip.normalSprite = "btn_push_on";
		}
		else
		{
			BtnSkip.normalSprite = "btn_push_off";
		}
	}
	
	
	public void OnInit()
	{
		// Every preference key is wiped before the message box appears, and the panel then closes
		// itself.
		SecurityPlayerPrefs.DeleteAll();
		
		SceneBase.Instance.MessageBox.SetMessage(Localization.Get("LABEL_EDIT_0"));
		SceneBase.Instance.MessageBox.ShowOneButton("확인");
		BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
		
		this.EndLayer();
	}
	
	public void OnPrologue()
	{
		Singleton<UserInfoManager>.Instance.SetPrologue(false);
		SceneBase.Instance.MessageBox.SetMessage(Localization.Get("LABEL_EDIT_1"));
		SceneBase.Instance.MessageBox.ShowOneButton("확인");
		BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
	}
	
	public void TwitTest()
	{
		SceneBase.Instance.Illust.SetData(string.Format("ep_datefull_{0}", 1));
		BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.Illust);
	}
}
