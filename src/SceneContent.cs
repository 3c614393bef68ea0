/*
 * Compares the heroine's stats with the rival's before a contest and moves the story on only if
 * she matches or beats the rival. The heroine's values come from saved progress. The rival's
 * values come from the N1_STAT table row chosen by the current N1 level, and their sum is kept in
 * _n1TotalStat. StartWithData fills the stat gauges and picks which button set to show, and OnGo
 * repeats the same comparison before it commits a win.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneContent : BCScene 
{
	public TalkCharacter Heroin;
	public TalkCharacter N1;
	public UITalkTopBar TopBar;
	public UIRepairLeftItem[] HeroinStat;
	public UIRepairLeftItem[] N1Stat;
	public UILabel LabelHeroinTotalStatName;
	public UILabel LabelN1TotalStatName;
	public UI2DSprite SpriteBackground;
	public LayerWarning Layer_Warning;
	public GameObject Object_Btn_One;
	public GameObject Object_Btn_Two;
	
	/// <summary>
	/// Holds the rival's stat sum from the last StartWithData, which OnGo compares against.
	/// </summary>
	private int _n1TotalStat = 10000;
	
	public override void StartWithData (Dictionary<string, object> datas)
	{
		base.StartWithData(datas);
		
		Heroin.Init("g1", 1, false, false);
		N1.Init("n1", 1, false, false);
		
		// Each gauge is set to 0 and then animated up to its saved value, so it visibly fills when
		// the scene opens.
		for (int i = 0; i < HeroinStat.Length; i++)
		{
			HeroinStat[i].Max = Integers.MAX_STAT;
			HeroinStat[i].LabelParam.FormatChar = "{0:F0}";
			HeroinStat[i].SetData(0.0f);
			int value = Singleton<UserInfoManager>.Instance.GetHeroinStat(i);
			HeroinStat[i].SetDataWidthAnimation(value);
		}
		LabelHeroinTotalStatName.text = string.Format(Localization.Get("CONTEST_LABEL_7"), Singleton<UserInfoManager>.Instance.GetHeroinTotalStat());
		
		
		int totalValue = 0;
		int index = Singleton<UserInfoManager>.Instance.GetN1Level();
		for (int i = 0; i < N1Stat.Length; i++)
		{
			N1Stat[i].Max = Integers.MAX_STAT;
			N1Stat[i].LabelParam.FormatChar = "{0:F0}";
			N1Stat[i].SetData(0.0f);
			// The table row is the rival's current level and the column is the stat index. For
			// example, three stats 30, 40 and 50 give a total of 120.
			int value = Integers.N1_STAT[index, i];
			N1Stat[i].SetDataWidthAnimation(value);
			totalValue += value;
		}
		
		_n1TotalStat = totalValue;
		LabelN1TotalStatName.text = string.Format(Localization.Get("CONTEST_LABEL_7"), _n1TotalStat);
		
		string backgroundFile = Singleton<UserInfoManager>.Instance.GetStoryBackgroundFile();
		SpriteBackground.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(backgroundFile, typeof(Sprite)) as Sprite;
		TopBar.InitEnegy();
		
		int storyDay = Singleton<UserInfoManager>.Instance.GetStoryDay();
		// Only day 13 shows the single-button set, with Go when the heroine's total is at least
		// the rival's total and Back otherwise. Every other day shows the two-button set.
		if (storyDay == 13)
		{
			Object_Btn_One.SetActive(true);
			Object_Btn_Two.SetActive(false);
			if (Singleton<UserInfoManager>.Instance.GetHeroinTotalStat() >= _n1TotalStat)
			{
				Object_Btn_One.transform.Find("BtnGo").gameObject.SetActive(true);
				Object_Btn_One.transform.Find("BtnBack").gameObject.SetActive(false);
			}
			else
			{
				Object_Btn_One.transform.Find("BtnGo").gameObject.SetActive(false);
				Object_Btn_One.transform.Find("BtnBack").gameObject.SetActive(true);
			}
		}	
		else
		{
			Object_Btn_One.SetActive(false);
			Object_Btn_Two.SetActive(true);
		}
	}
	
	public void OnBack()
	{
		Singleton<AudioManager>.Instance.Play ("effect_1");
		
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP, null);
	}
	
	public void OnGo()
	{
		Singleton<AudioManager>.Instance.Play ("effect_1");
		
		// A tie counts as a win, matching the check that chose Go or Back.
		if (Singleton<UserInfoManager>.Instance.GetHeroinTotalStat() >= _n1TotalStat)
		{
			Singleton<UserInfoManager>.Instance.SetContestValue(1);
			Singleton<UserInfoManager>.Instance.SetStoryData(Singleton<UserInfoManager>.Instance.GetStoryDay(), Singleton<UserInfoManager>.Instance.GetStoryStep() + 1 );
			// The contest gold is read with the level as it stands before the next line raises it,
			// so it uses the level that was just beaten.
			Singleton<UserInfoManager>.Instance.SetContestGold(Integers.GOLD_CONTEST[Singleton<UserInfoManager>.Instance.GetN1Level()]);
			Singleton<UserInfoManager>.Instance.SetN1Level(Singleton<UserInfoManager>.Instance.GetN1Level() + 1);
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("isShowCover", false);
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "Talk", param);
		}
		else
		{
			AddLayer(Layer_Warning);
		}
	}
}
