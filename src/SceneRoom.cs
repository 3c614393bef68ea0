/*
 * Main room scene. Awake sets up the gauges and picks a localized info sprite. The Start coroutine
 * dresses the heroine and plays the intro, then queues the day's popups (likeability ending check,
 * review request, premium offer) and may request a mid-game ad. Button handlers switch panels
 * through AnimRoom and ignore taps while it plays, and the animation-end callbacks fill the gauges
 * from UserInfoManager. While enabled, the scene refreshes stats on item purchases and plays a
 * particle effect on hair, dress or accessory changes.
 */
using UnityEngine;
using System.Collections;

using SA.Common.Pattern;
using TapjoyUnity;

public class SceneRoom : BCScene
{
	public LayerLikeability Likeability;
	public LayerManChangeDress ManChangeDress;
	public LayerPremium Premium;

	public Animation AnimRoom;
	
	public UILabel LabelTotalStatName;
	public UIRepairLeftItem[] RepairItems;
	public UISpinGage SpinMemory;
	public UISpinGage SpinBodyTemp;
	
	public TalkCharacter Heroin;
	
	public GameObject LeftRepairUI;
	public GameObject RightRepairUI;
	
	/// <summary>
	/// Index into the emotion line list used by EmotionTalk. It starts at a random value from 0 to
	/// 9, since the integer Random.Range excludes its upper bound, and cycles through that range.
	/// </summary>
	private int EmotionIndex;

	public GameObject HeroinPaticle;

	public UILabel LabelTip;
	
	/// <summary>
	/// Stays null until Start plays RoomStart, so OnTouchBackground ignores taps before then. After
	/// that, OnTouchBackground uses it to toggle between UIOut and UIIn.
	/// </summary>
	private string _lastAnimationName;
	/// <summary>
	/// Static, so it outlives this scene instance: once the review request has been queued, it is
	/// not queued again for the rest of the run, even while the saved review flag is still unset.
	/// </summary>
	static bool _isReview = false;

	public UISprite Sprite_Status_Info;

	void Awake()
	{
		SpinMemory.Max = 100.0f;
		SpinBodyTemp.Max = Integers.MAX_BODY_TEMP;
		SpinMemory.LabelText.FormatChar = "{0:F0}%";
		SpinBodyTemp.LabelText.FormatChar = "{0:F1}℃";
		
		// Max is set before SetData(0) because UIRepairLeftItem.SetData logs an error and does
		// nothing while Max is 0.
		foreach (var item in RepairItems)
		{
			item.Max = Integers.MAX_STAT;
			item.LabelParam.FormatChar = "{0:F0}";		
			item.SetData(0.0f);
		}

		EmotionIndex = Random.Range(0, 10);

		if (Application.systemLanguage.Equals(SystemLanguage.Korean))
		{
			Sprite_Status_Info.spriteName = "box_info_p3_1_2_en"; // 한국어
		}
		else if (Application.systemLanguage.Equals(SystemLanguage.English))
		{
			Sprite_Status_Info.spriteName = "box_info_p3_1_2_en"; // 영어
		}
		else if (Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional))
		{
			Sprite_Status_Info.spriteName = "box_info_p3_1_2_tw"; // 대만
		}
		else
		{
			Sprite_Status_Info.spriteName = "box_info_p3_1_2_en"; // 그 외 국가
		}
	}
	
	IEnumerator Start()
	{
		Heroin.Init("g1", 1, true, true);
		
		yield return new WaitForSeconds(0.5f);
		
		AnimRoom.Play("RoomStart");
		_lastAnimationName = "RoomStart";
					
		yield return new WaitForSeconds(1.0f);
		
		waitLayerTime = 0.5f;

		// Queues the likeability layer in ending-check mode for the first auto day that equals the
		// current story day and has not yet been shown. That day is then stored as shown, so it is
		// never queued again.
		for (int index = 0; index < Integers.LOVECHECK_AUTO_DAY.Length; ++index)
		{
			int lovecheckAutoDay = Integers.LOVECHECK_AUTO_DAY[index];

			if (Singleton<UserInfoManager>.Instance.GetStoryDay() == lovecheckAutoDay
				&& Singleton<UserInfoManager>.Instance.GetLoveCheckAutoPopup(lovecheckAutoDay) == false)
			{
				Likeability.IsShowEnddingCheck = true;

				AddWaitLayer(Likeability);
				
				Singleton<UserInfoManager>.Instance.SetLoveCheckAutoPopup(lovecheckAutoDay, true);

				break;
			}
		}

		// 리뷰 유도창
		if (SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.isUseBecomeAd() == true)
		{
			// The review request appears only on story days 3 and 6, when the plugin check passes
			// and no review has been recorded.
			if (Singleton<UserInfoManager>.Instance.GetStoryDay() == 3 || Singleton<UserInfoManager>.Instance.GetStoryDay() == 6)
			{
				if (Singleton<UserInfoManager>.Instance.IsReview() == false && _isReview == false)
				{
					SceneBase.Instance.MessageBox.SetMessage(Localization.Get("ROOM_LABEL_26"));
					SceneBase.Instance.MessageBox.ShowTwoButton(Localization.Get("STRING_CANCEL"), Localization.Get("ROOM_LABEL_27"), null, OnReview);

					AddWaitLayer(SceneBase.Instance.MessageBox);

					_isReview = true;
				}
			}
		}

		// 프리미엄 패키지
		if (Singleton<UserInfoManager>.Instance.GetBuyInappId("robot_re_doublepck_en_5000") == false
			|| Singleton<UserInfoManager>.Instance.GetBuyInappId("robot_re_premiumpck_en_10000") == false)
		{
			// The premium offer opens if either of the two packages is not yet bought and the
			// auto-popup flag is still on.
			if (Singleton<UserInfoManager>.Instance.GetPremiumAutoPopup() == true)
			{
				AddLayer(Premium);
			}
		}

		// 중간보상 영상광고
		int storyDay = Singleton<UserInfoManager>.Instance.GetStoryDay();
		// The static ISACTION_MID_AD flag allows one ad request per listed day. Example: entering
		// the room twice on day 5 requests it once, a visit on day 6 clears the flag, and day 7
		// requests it again.
		if (storyDay == 2 || storyDay == 5 || storyDay == 7 || storyDay == 10 || storyDay == 13)
		{
			if (SceneBase.ISACTION_MID_AD == false)
			{
				SceneBase.ISACTION_MID_AD = true;
				BC21ADLib.ReqADMid(BC21ADLib.AniType.none);
			}
		}
		else
		{
			SceneBase.ISACTION_MID_AD = false;
		}
	}

	void OnReview()
	{
		// Recording the review makes the IsReview check in Start skip the request on later days.
		Singleton<UserInfoManager>.Instance.SetReview();
		Application.OpenURL("https://goo.gl/iFsU8y");
	}

	void StartHeroinParticle()
	{
		StartCoroutine(StartHeroinParticleForCoroutine());
	}

	IEnumerator StartHeroinParticleForCoroutine()
	{
		Singleton<AudioManager>.Instance.Play("effect_4");

		// The template stays in place as the source; each call adds a new clone under the same
		// parent at the same local position.
		GameObject particles = Instantiate(HeroinPaticle);

		particles.transform.parent = HeroinPaticle.transform.parent;
		particles.transform.localPosition = HeroinPaticle.transform.localPosition;
		particles.SetActive(true);

		yield return new WaitForSeconds(1.0f);

		// After a one-second delay, the heroine's hair, dress and both accessory slots are
		// reapplied.
		Heroin.ChangeHeroinHair();
		Heroin.ChangeHeroinDress();
		Heroin.ChangeHeroinAcc("acc_4");
		Heroin.ChangeHeroinAcc("acc_5");
	}

	void UpdateStat()
	{
		for (int index = 0; index < RepairItems.Length; ++index)
		{
			int value = Singleton<UserInfoManager>.Instance.GetHeroinStat(index);
			RepairItems[index].SetDataWidthAnimation(value);
		}
		
		LabelTotalStatName.text = Singleton<UserInfoManager>.Instance.GetHeroinTotalStatName();
	}

	void OnManChangeDress(object sender)
	{
		// The sender must be a character code string; any other type makes this cast throw.
		string chCode = (string)sender;

		ManChangeDress.SetData(chCode);
		AddLayer(ManChangeDress);
	}
	
	public void OnMoveRepairShop()
	{
		if (AnimRoom.isPlaying == true)
		{
			return;
		}
		
		Singleton<AudioManager>.Instance.Play("effect_1");

		// The gauges drop to zero first, so the later animated fill from UpdateStat rolls up from
		// zero.
		for (int index = 0; index < RepairItems.Length; ++index)
		{
			RepairItems[index].SetData(0);
		}

		AnimRoom.Play("MoveRepairShop");
		_lastAnimationName = "MoveRepairShop";
	}

	public void OnMoveStatus()
	{
		if (AnimRoom.isPlaying == true)
		{
			return;
		}

		Singleton<AudioManager>.Instance.Play("effect_1");
		
		// Both spin gauges reset to zero so that OnStatusAnimationEnd animates them up from zero.
		SpinMemory.SetData(0);
		SpinBodyTemp.SetData(0);

		AnimRoom.Play("MoveStatus");
		_lastAnimationName = "MoveStatus";
	}

	public void OnLoveProcess()
	{
		Singleton<AudioManager>.Instance.Play("effect_1");

		Likeability.IsShowEnddingCheck = false;

		AddLayer(Likeability);
	}

	public void OnStory()
	{
		Singleton<AudioManager>.Instance.Play("effect_1");
		
		int day = Singleton<UserInfoManager>.Instance.GetStoryDay();
		int step = Singleton<UserInfoManager>.Instance.GetStoryStep();

		DataStoryFlow[] datas = Singleton<JsonDataManager>.Instance.GetStoryFlow(day);

		// The current day's flow entry at the stored step decides which scene is pushed. A type
		// not listed here does nothing.
		switch ((DataStoryFlow.STORY_TYPE)datas[step].type)
		{
		case DataStoryFlow.STORY_TYPE.NORMAL:
		case DataStoryFlow.STORY_TYPE.DATE:
		case DataStoryFlow.STORY_TYPE.CONTESTSTORY:
		case DataStoryFlow.STORY_TYPE.SPECIALDATE:
		case DataStoryFlow.STORY_TYPE.ENDINGSTORY:
		case DataStoryFlow.STORY_TYPE.DATESTORY:
		case DataStoryFlow.STORY_TYPE.SPECIALDATESTORY:
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "Talk");
			break;
		case DataStoryFlow.STORY_TYPE.CONTEST:
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "Contest");
			break;
		case DataStoryFlow.STORY_TYPE.POWEROFF:
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "PowerOff");
			break;
		case DataStoryFlow.STORY_TYPE.ENDING:
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "Ending");
			break;
		case DataStoryFlow.STORY_TYPE.EPILOGUE:
			// With a negative choice index, the game is reset instead of pushing the epilogue.
			if (Singleton<UserInfoManager>.Instance.GetChoiceMan() >= 0)
			{
				BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "Epilogue");
			}
			else
			{
				SceneBase.Instance.GameReset();
			}
			break;
		}
	}
	
	public void OnPremium()
	{
		AddLayer(Premium);
	}

	public void OnStartAnimationEnd()
	{
		UpdateStat();
	}
	
	public void OnRepairAnimationEnd()
	{
		UpdateStat();
	}
	
	public void OnStatusAnimationEnd()
	{
		int memory = Singleton<UserInfoManager>.Instance.GetHeroinMemory();
		float bodyTemp = Singleton<UserInfoManager>.Instance.GetHeroinBodyTemp();
		
		SpinMemory.SetDataWidthAnimation(memory);
		SpinBodyTemp.SetDataWidthAnimation(bodyTemp);
	}

	public void EmotionTalk(int index)
	{
		string name = Singleton<UserInfoManager>.Instance.GetHeroinName();
		// UIChipItem sends the chip index here through SendMessage. The line is taken at
		// EmotionIndex from that emotion's list, so the list needs at least 10 entries.
		string emotion = Singleton<JsonDataManager>.Instance.GetEmotion(index)[EmotionIndex];

		// Faces are offset by two, so chip 0 shows face 2; OnTouchUI returns to face 1.
		Heroin.ChangeHeroinFace(index + 2);
		Heroin.ShowMessageBox(name, emotion);

		LeftRepairUI.SetActive(false);
		RightRepairUI.SetActive(false);

		// Advancing modulo 10 gives the next call the next line, wrapping 9 back to 0.
		EmotionIndex++;
		EmotionIndex %= 10;
	}

	public void OnTouchUI()
	{
		LeftRepairUI.SetActive(true);
		RightRepairUI.SetActive(true);

		Heroin.ChangeHeroinFace(1);
		Heroin.HideMessageBox();
	}

	public void OnTouchBackground()
	{
		if (AnimRoom.isPlaying == true || _lastAnimationName == null)
		{
			return;
		}

		// Any last animation other than UIOut leads to UIOut. So after MoveStatus, a tap hides the
		// UI, the next tap shows it, and the next hides it again.
		if ("UIOut".Equals(_lastAnimationName) == false)
		{
			AnimRoom.Play("UIOut");
			_lastAnimationName = "UIOut";
		}
		else
		{
			AnimRoom.Play("UIIn");
			_lastAnimationName = "UIIn";
		}
	}

	/// <summary>
	/// Each subscription here is removed in OnDisable, so a disabled scene receives no stat or
	/// particle calls.
	/// </summary>
	void OnEnable()
	{
		Singleton<EventManager>.Instance.ActionBuyHeroinItem += UpdateStat;

		Singleton<EventManager>.Instance.ActionHeroinChangeHair += StartHeroinParticle;
		Singleton<EventManager>.Instance.ActionHeroinChangeDress += StartHeroinParticle;
		Singleton<EventManager>.Instance.ActionHeroinChangeAcc += StartHeroinParticle;
	}

	void OnDisable()
	{
		Singleton<EventManager>.Instance.ActionBuyHeroinItem -= UpdateStat;

		Singleton<EventManager>.Instance.ActionHeroinChangeHair -= StartHeroinParticle;
		Singleton<EventManager>.Instance.ActionHeroinChangeDress -= StartHeroinParticle;
		Singleton<EventManager>.Instance.ActionHeroinChangeAcc -= StartHeroinParticle;
	}
}
