/*
 * Daily check-in layer. Each StartLayer records the current date, grants GOLD_TODAY gold, turns
 * the premium auto-popup back on, zeroes the video count, and asks listeners to refresh the gold
 * display.
 */
using UnityEngine;

public class LayerTodayCheck : BCLayer
{
	public Animation Anim;
	public UILabel LabelText;

	void Start()
	{
		// The shown amount and AddGold below both use GOLD_TODAY.
		LabelText.text = string.Format(Localization.Get("MAIN_LABEL_2"), Integers.GOLD_TODAY);
	}

	public override void StartLayer()
	{
		base.StartLayer();

		Anim.Play("LayerScaleUp");

		gameObject.SetActive(true);

		Singleton<UserInfoManager>.Instance.SetTodayCheck(Singleton<TimeManager>.Instance.Date.ToString());
		Singleton<UserInfoManager>.Instance.AddGold(Integers.GOLD_TODAY);
		Singleton<AudioManager>.Instance.Play("effect_2");
		Singleton<UserInfoManager>.Instance.SetPremiumAutoPopup(true);
		Singleton<UserInfoManager>.Instance.SetVideoCount(0);
		// The delegate is null when nothing subscribes, and invoking it then would throw.
		if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
		{
			Singleton<EventManager>.Instance.ActionGoldRefresh();
		}
	}
	
	public override void EndLayer()
	{
		base.EndLayer();

		gameObject.SetActive(false);
	}

	public void OnClose()
	{
		EndLayer();
	}
}
