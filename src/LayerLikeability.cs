/*
 * Popup layer with one progress item per man. StartLayer picks the title and fills each item from
 * the man data, and OnAnimationEnd then animates each item's percentage and, in ending-check mode,
 * fades in the ending tip. Callers set IsShowEnddingCheck before the layer starts, because both
 * methods read it.
 */
using UnityEngine;
using System.Collections;

public class LayerLikeability : BCLayer
{
	public Animation Anim;
	public UILikeabilityItem[] Items;

	public GameObject EndingTip;
	public UILabel LabelTitle;

	public bool IsShowEnddingCheck = false;

	public override void StartLayer()
	{
		base.StartLayer();

		if (IsShowEnddingCheck == true)
		{
			LabelTitle.text = Strings.TITLE_MAN_PROCESS_ENDDING;
		}
		else
		{
			LabelTitle.text = Strings.TITLE_MAN_PROCESS;
		}
		
		ArrayList datas = Singleton<JsonDataManager>.Instance.GetManDatas();
		
		// Items, the man data list and MAN_ENDING_VALUE are matched by index, so the data list and
		// the value table must each be at least as long as Items.
		for (int index = 0; index < Items.Length; ++index)
		{
			Items[index].Max = 100.0f;
			Items[index].LabelPercent.FormatChar = "{0:F0}%";
			
			Items[index].SetData((DataMan)datas[index], IsShowEnddingCheck);
		}

		Anim.Play("LayerUp");

		gameObject.SetActive(true);
	}

	public override void EndLayer()
	{
		base.EndLayer();

		EndingTip.SetActive(false);

		gameObject.SetActive(false);
	}

	public void OnClose()
	{
		Singleton<AudioManager>.Instance.Play("effect_1");

		EndLayer();
	}

	public void OnAnimationEnd()
	{
		if (IsShowEnddingCheck == true)
		{
			EndingTip.SetActive(true);
			EndingTip.GetComponent<TweenAlpha>().ResetToBeginning();
			EndingTip.GetComponent<TweenAlpha>().PlayForward();
		}

		int statTotal = Singleton<UserInfoManager>.Instance.GetHeroinTotalStat();
		
		for (int index = 0; index < Items.Length; ++index)
		{
			int manPoint = Singleton<UserInfoManager>.Instance.GetManPoint(index);
			
			// Example: a total stat of 30 plus a man point of 20 against an ending value of 200
			// gives 25%. Any result over 100 is capped at 100.
			float percent = (float)(statTotal + manPoint) / (float)Integers.MAN_ENDING_VALUE[index] * 100.0f;

			Items[index].SetDataWidthAnimation(Mathf.Min(Mathf.FloorToInt(percent), 100));
		}
	}
}
