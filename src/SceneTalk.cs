/*
 * Runs the talk scene for the saved day and step. StartWithData optionally plays a cover, then
 * CoverAnimationEnd looks up the day's story flow, and InitStoryType dispatches the step: script
 * steps load an XML file, while others open a date layer or replace the scene. LoadTalkData is the
 * single advance point. It pulls the next TalkData, saves the position in UserInfoManager so a
 * restart can resume, and applies the line through LoadTalkDataForCoroutine; at the end of a file
 * it grants rewards and moves on to the next step or day. Layer closes, animation events, touches
 * and skip mode all call back into LoadTalkData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SceneTalk : BCScene {

	//-------------------------------------------------- Objects
	public Camera MainCamera;
	public Animation AnimationEffect;
	public Animation AnimationTopBar;
	public TalkCharacter[] LayoutCharacter;
	public UITalkTopBar TopBar;
	public UITalkBox TalkBox;
	public LayerAnswer Layer_Answer;
	public LayerMinicut Layer_Minicut;
	public LayerBetaReport Layer_BetaReport;
	public LayerNormalDate Layer_NormalDate;
	public LayerSpecialDate Layer_SpecialDate;
	public LayerItem Layer_Item;
	public LayerContestGold Layer_ContestGold;
	public StoryCover Cover;

	public UI2DSprite SpriteBackground;
	public UISprite SpriteRemind;

	public UIQuestItem QuestItem;

	public TalkManager XmlTalkManager;
	//-------------------------------------------------- Variables

	private int _day;
	private int _step;
	
	private string _xmlFileName;

	/// <summary>
	/// _questTagOn becomes true once a choice offering the active quest's tag is shown. While
	/// _questData is set, it makes the next untagged LoadTalkData judge the quest.
	/// </summary>
	private bool _questTagOn;
	private DataQuest _questData;

	private bool _isSkip;
	/// <summary>
	/// _isEnd marks that end-of-script rewards were queued as layers and the step must advance once
	/// every layer has closed.
	/// </summary>
	private bool _isEnd;

	public const string TOKEN = "*/*";

	//-------------------------------------------------- Coroutine Functions

	IEnumerator CameraShakeProcess(Camera camera, float shakeTime, float shakeSense)
	{
		Vector3 startPosition = camera.transform.localPosition;
		float elapsed = 0f;

		while (elapsed < shakeTime)
		{
			elapsed += Time.deltaTime;

			Vector3 pos = Vector3.zero;
			pos.x = UnityEngine.Random.Range(-shakeSense, shakeSense);
			pos.y = UnityEngine.Random.Range(-shakeSense, shakeSense);
			pos.z = UnityEngine.Random.Range(-shakeSense, shakeSense);

			// The offsets add up rather than being applied from startPosition, so the camera drifts
			// until the reset after the loop.
			camera.transform.localPosition += pos;
			
			// One random offset is added per frame for shakeTime seconds of scaled time, so in
			// skip mode (timeScale 3) the shake ends three times sooner.
			yield return new WaitForEndOfFrame();
		}

		camera.transform.localPosition = startPosition;
	}

	//-------------------------------------------------- Layer Functions
	public override void AddLayer (BCLayer layer)
	{
		base.AddLayer (layer);

		// The top bar shows its gold variant only while the special-date or answer layer is open;
		// RemoveLayer restores the normal bar.
		if (layer.Equals(Layer_SpecialDate) || layer.Equals (Layer_Answer)) {
			AnimationTopBar.Play("ShowGoldBar");
		}
	}
		
	public override void RemoveLayer (BCLayer layer)
	{
		base.RemoveLayer (layer);
		if (layer.Equals(Layer_SpecialDate) || layer.Equals (Layer_Answer)) {
			AnimationTopBar.Play("ShowNormalBar");
		} else if (layer.Equals (SceneBase.Instance.Illust) || layer.Equals(Layer_ContestGold))
		{
			// Closing these resumes the talk. After contest gold, this re-enters the end-of-script
			// path with the gold now 0, so it goes on to the next step.
			LoadTalkData();
		} else if (_isEnd && GetLayerCount() == 0 && GetWaitLayerCount() == 0) {
			
			// Waits until both the open and wait layer stacks are empty, for example after
			// BodyTempUp and ManLoveUp close following a special date. The flag is cleared first
			// so the step is finished exactly once.
			_isEnd = false;
			LoadTalkData();
		}
	}
	//-------------------------------------------------- Scene Functions
	public override void StartWithData (Dictionary<string, object> datas)
	{
		base.StartWithData (datas);

		// Resets the shared touch callback that SkipCoroutine invokes.
		EventManager.Instance.ActionTalkTouch = null;
		_day = UserInfoManager.Instance.GetStoryDay();
		_step = UserInfoManager.Instance.GetStoryStep();

		// _day is zero-based, while the event label uses the one-based day; saved day 12 sends the
		// label built from 13.
		int day = _day + 1;
		if (day == 13 || day == 14 || day == 15)
		{
			BecomeOfferwallAds.Instance.SendFirstTimeExperience(string.Format("챕터_{0}",day));
		}
		
		bool isShowCover = true;
		// Missing or null data shows the cover. ItemNormalDate passes false so the scene resumes
		// straight into the step.
		if (datas != null && datas.ContainsKey("isShowCover"))
		{
			isShowCover = (bool)datas ["isShowCover"];
		}

		if (isShowCover) {
			// Before MAX_DAY the cover shows the one-based day and its title. After it, a step
			// above 1 shows the chosen man's ending or the solo ending, and otherwise a generic
			// label.
			if (_day < Integers.MAX_DAY)
			{
				Cover.CoverStart((_day + 1).ToString(), Strings.STORY_TITLE[_day]);
			}
			else if (_step > 1)
			{
				int man = UserInfoManager.Instance.GetChoiceMan();
				if (man >= 0) {
					DataMan m = JsonDataManager.Instance.GetManData (man);
					Cover.CoverEnding (m.info.name);

					// names is indexed by the choice-man index, so only indices 0 to 5 fit.
					string[] names = new string[6]{"안지흠","정운혁","송보람","신지상","퓨어","남궁윤"};
					BecomeOfferwallAds.Instance.SendFirstTimeExperience(string.Format("{0}_엔딩", names[man]));


				} else {
					Cover.CoverEnding (Localization.Get("TALK_LABEL_3"));
					BecomeOfferwallAds.Instance.SendFirstTimeExperience("솔로엔딩");
				}
			}
			else
			{
				Cover.CoverEnding (Localization.Get("TALK_LABEL_4"));
			}
		}
		else
		{
			// Without a cover, the step setup runs immediately.
			CoverAnimationEnd();
		}
	}

	void CoverAnimationEnd()
	{
		TopBar.SetEnegy ();
		// _step must lie inside the day's flow array.
		DataStoryFlow[] stories = JsonDataManager.Instance.GetStoryFlow (_day);
		InitStoryType( stories[_step]);
	}

	IEnumerator XmlDataLoad(string filename)
	{
		_xmlFileName = filename;

		yield return StartCoroutine(XmlTalkManager.LoadData(_xmlFileName));
		// Seeks to the saved line so a restarted scene resumes where it left off. A saved line of
		// 0 takes the fresh-start branch below.
		XmlTalkManager.Seek (UserInfoManager.Instance.GetStoryLine ());
		if (UserInfoManager.Instance.GetStoryLine ()> 0) {

			// When resuming mid-script, the background, BGM, on-screen characters and quest tag
			// are restored from saved state before the next line is shown.
			string background = UserInfoManager.Instance.GetStoryBackgroundFile();
			if (!string.IsNullOrEmpty (background)) {
				SpriteBackground.sprite2D = AssetBundleManager.Instance.getObject (background, typeof(Sprite)) as Sprite;
			}

			string bgm = UserInfoManager.Instance.GetStoryDataForBgm ();
			if (!string.IsNullOrEmpty(bgm))
			{
				AudioManager.Instance.PlayMusic (bgm);
			}

			for (int i = 0; i < LayoutCharacter.Length; i++)
			{
				// Saved slot values are talk-data indices, or -1 for empty, as written by the
				// CH_IN case.
				int character = UserInfoManager.Instance.GetStoryDataForCh(i);
				if (character >= 0)
				{
					TalkData talkData = XmlTalkManager.getTalkData(character);
					LayoutCharacter[i].SetTalkData (talkData, true, false);
				}
			}

			XmlTalkManager.Tag = UserInfoManager.Instance.GetStoryDataForTag();
			_questTagOn = UserInfoManager.Instance.GetStoryDataForTagOn ();

			// The quest is offered only if the check-list flag at man_index and the fail flag for
			// its tag are both unset; otherwise _questData is cleared and no quest runs.
			yield return new WaitForSeconds(1f);
			_questData = JsonDataManager.Instance.GetQuestData (filename);
			if (_questData != null) {
				if (!UserInfoManager.Instance.GetBodyTempCheckList (_questData.man_index) 
					&& !UserInfoManager.Instance.GetQuestFailCheck (_questData.tag)) {
					QuestItem.SetData (_questData.message, _questData.man_index);
					QuestItem.ShowMessage ();
					// Turns skip mode off when the quest message appears.
					Skip (false);
				}
				else
				{
					_questData = null;
				}
			}
			LoadTalkData();
		}
		else
		{
			// A fresh start shows the first line at once and looks up the quest two seconds later,
			// whereas the resume path sets the quest before its first LoadTalkData.
			LoadTalkData();
			yield return new WaitForSeconds(2f);
			_questData = JsonDataManager.Instance.GetQuestData (filename);
			if (_questData != null) {
				if (!UserInfoManager.Instance.GetBodyTempCheckList (_questData.man_index) 
					&& !UserInfoManager.Instance.GetQuestFailCheck (_questData.tag)) {
					QuestItem.SetData (_questData.message, _questData.man_index);
					QuestItem.ShowMessage ();
					Skip (false);
				} 
				else 
				{
					_questData = null;
				}
			}

		}
	}

	void InitStoryType(DataStoryFlow data)
	{
		// data.type is an int from the story data cast to the enum, and values not listed here do
		// nothing.
		DataStoryFlow.STORY_TYPE type = (DataStoryFlow.STORY_TYPE)data.type;

		switch (type) {
		case DataStoryFlow.STORY_TYPE.NORMAL:
			StartCoroutine(XmlDataLoad(data.file));
			break;
		case DataStoryFlow.STORY_TYPE.DATE:
			AddLayer(Layer_NormalDate);
			break;
		case DataStoryFlow.STORY_TYPE.CONTEST:
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "Contest");
			break;
		case DataStoryFlow.STORY_TYPE.CONTESTSTORY:
			int contestValue = UserInfoManager.Instance.GetContestValue();
			// CONTESTSTORY picks files[contestValue], so files needs one entry per contest result.
			StartCoroutine(XmlDataLoad(data.files[contestValue]));
			break;
		case DataStoryFlow.STORY_TYPE.POWEROFF:
			UserInfoManager.Instance.SetHeroinPower(0);
			// Power-off empties the heroine's power and stores now plus ten minutes as a DateTime
			// string.
			UserInfoManager.Instance.SetPowerOffTime(System.DateTime.Now.AddMinutes(10f).ToString());
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "PowerOff");
			break;
		case DataStoryFlow.STORY_TYPE.SPECIALDATE:
			AddLayer(Layer_SpecialDate);
			break;
		case DataStoryFlow.STORY_TYPE.ENDING:
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "Ending");
			break;
		case DataStoryFlow.STORY_TYPE.ENDINGSTORY:
			// files[0] is used when no man is chosen: choice -1 maps to index 0, and man 2 maps to
			// index 3.
			int endingValue = UserInfoManager.Instance.GetChoiceMan() + 1;
			StartCoroutine(XmlDataLoad(data.files[endingValue]));
			break;
		case DataStoryFlow.STORY_TYPE.EPILOGUE:
			if (UserInfoManager.Instance.GetChoiceMan() >= 0) {
				BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_REPLACE, "Epilogue");
			} else {
				// An epilogue with no chosen man resets the game instead of opening the Epilogue
				// scene.
				SceneBase.Instance.GameReset ();
			}
			break;
		case DataStoryFlow.STORY_TYPE.DATESTORY:
		case DataStoryFlow.STORY_TYPE.SPECIALDATESTORY:
			// Here the choice indexes files directly, so it must be 0 or more when these steps
			// run; ItemNormalDate sets it before a date story.
			int dateValue = UserInfoManager.Instance.GetChoiceMan();
			StartCoroutine(XmlDataLoad(data.files[dateValue]));
			break;
		}
	}

	IEnumerator LoadTalkDataForCoroutine(TalkData talkData)
	{
		// The first yield defers the work by a frame, so LoadTalkData returns before the line is
		// applied.
		yield return null;

		if (!string.IsNullOrEmpty (talkData.background)) {
			SpriteBackground.sprite2D = AssetBundleManager.Instance.getObject (talkData.background, typeof(Sprite)) as Sprite;
			// Background and BGM are saved so XmlDataLoad can restore them when resuming.
			UserInfoManager.Instance.SetStoryBackgroundFile (talkData.background);
		}

		if (!string.IsNullOrEmpty (talkData.bgm))
		{
			AudioManager.Instance.PlayMusic (talkData.bgm);
			UserInfoManager.Instance.SetStoryDataForBgm(talkData.bgm);
		}

		if (!string.IsNullOrEmpty (talkData.sound))
		{
			AudioManager.Instance.Play (talkData.sound);
		}

		yield return new WaitForEndOfFrame();

		// Every line starts with the talk box and all character bubbles hidden, and each case
		// shows only what it needs.
		TalkBox.gameObject.SetActive (false);
		for (int i = 0; i < LayoutCharacter.Length; i++) {
			LayoutCharacter [i].HideMessageBox ();
		}

		// Cases that call LoadTalkData themselves advance on their own: character exits, shake,
		// reminders and unknown animations. The rest leave advancing to callers such as OnTouchUI,
		// OnAnimationEnd or RemoveLayer.
		switch (talkData.type) {
		case (int)TalkManager.TYPE.NARRATION:
			TalkBox.gameObject.SetActive (true);
			TalkBox.SetMinicut (talkData.image);

			
			// Speaker "g1" gets the text box with an icon and face; every other speaker gets the
			// plain one.
			if ("g1".Equals (talkData.character)) {
				TalkBox.SetIconText (talkData.name, talkData.message, talkData.face);
			} else {
				TalkBox.SetNormalText (talkData.name, talkData.message);
			}

			break;

		case (int)TalkManager.TYPE.CH_IN:

			// Slot 0 excludes slots 1 and 2. Entering at 0 clears 1 and 2, and entering at 1 or 2
			// clears 0, so 1 and 2 can share the screen.
			if (talkData.position == 0)
			{
				LayoutCharacter [1].gameObject.SetActive (false);
				LayoutCharacter [2].gameObject.SetActive (false);

				UserInfoManager.Instance.SetStoryDataForCh(1, -1);
				UserInfoManager.Instance.SetStoryDataForCh(2, -1);
			}
			else 
			{
				LayoutCharacter [0].gameObject.SetActive (false);

				UserInfoManager.Instance.SetStoryDataForCh(0, -1);
			}


			LayoutCharacter [talkData.position].gameObject.SetActive (true);
			LayoutCharacter [talkData.position].SetTalkData (talkData, false, false);
			// Saves GetIndex() - 1, the same offset LoadTalkData uses for the current line, so
			// XmlDataLoad can redraw this character on resume.
			UserInfoManager.Instance.SetStoryDataForCh(talkData.position, XmlTalkManager.GetIndex() - 1);
			break;

		case (int)TalkManager.TYPE.CH_OUT:

			if (LayoutCharacter [talkData.position].gameObject.activeSelf) {
				LayoutCharacter [talkData.position].SetTalkData (null, false, false);
				UserInfoManager.Instance.SetStoryDataForCh(talkData.position, -1);
			}

			// The 0.55 s wait uses scaled time, so it shortens under skip.
			yield return new WaitForSeconds (0.55f);
			LoadTalkData();
			break;

		case (int)TalkManager.TYPE.CH_OUT_ALL:

			for (int i = 0; i < LayoutCharacter.Length; i++) {
				if (LayoutCharacter [i].gameObject.activeSelf) {
					LayoutCharacter [i].SetTalkData (null, false, false);
					UserInfoManager.Instance.SetStoryDataForCh(i, -1);
				}
			}

			yield return new WaitForSeconds (0.55f);
			LoadTalkData();
			break;

		case (int)TalkManager.TYPE.SELECT:
			// A choice whose tags contain the active quest's tag arms _questTagOn, so the result
			// is judged on the next untagged advance.
			if (_questData != null && talkData.s_tags.IndexOf(string.Format("{0}", _questData.tag)) >= 0)
			{
				_questTagOn = true;
			}
			Layer_Answer.SetData(talkData);
			AddLayer(Layer_Answer);
			break;
		case (int)TalkManager.TYPE.MINICUT:
			Layer_Minicut.SetMinicut(talkData.image);
			AddLayer (Layer_Minicut);
			break;
		case (int)TalkManager.TYPE.ANIMATION:
		{
			TalkManager.ANIMATION type = (TalkManager.ANIMATION)talkData.effect;
			switch (type)
			{
			// These effect animations do not advance the talk here.
			case TalkManager.ANIMATION.FADE_INOUT:
				AnimationEffect.Stop();
				AnimationEffect.Play("Anim_FadeInOut");
				break;
			case TalkManager.ANIMATION.SHAKE:
				// UICamera is disabled during the shake, so UI events are not handled through it,
				// and it is re-enabled before the talk advances.
				MainCamera.GetComponent<UICamera>().enabled = false;
				yield return StartCoroutine(CameraShakeProcess(MainCamera, 1f, 3f));
				MainCamera.GetComponent<UICamera>().enabled = true;
				LoadTalkData();
				break;
			case TalkManager.ANIMATION.POWER_OFF:
				AudioManager.Instance.Play("effect_6");
				AnimationEffect.Stop();
				AnimationEffect.Play("PowerOff");
				break;
			case TalkManager.ANIMATION.DOOR_OPEN:
				AnimationEffect.Stop();
				AnimationEffect.Play("DoorOpen");
				break;
			case TalkManager.ANIMATION.DOOR_CLOSE:
				AnimationEffect.Stop();
				AnimationEffect.Play("DoorClose");
				break;
			case TalkManager.ANIMATION.FADE_IN:
				AnimationEffect.Stop();
				AnimationEffect.Play("Anim_FadeIn");
				break;
			case TalkManager.ANIMATION.REMIND_ON:
				{
					// The reminder cases fade the remind sprite between alpha 0 and 1, then wait
					// two scaled seconds before advancing.
					TweenAlpha tween = SpriteRemind.GetComponent<TweenAlpha>();
					tween.from = 0;
					tween.to = 1;
					tween.ResetToBeginning();
					tween.PlayForward();
					yield return new WaitForSeconds(2f);
				}
				LoadTalkData();
				break;
			case TalkManager.ANIMATION.REMIND_OFF:
				{
					TweenAlpha tween = SpriteRemind.GetComponent<TweenAlpha>();
					tween.from = 1;
					tween.to = 0;
					tween.ResetToBeginning();
					tween.PlayForward();
					yield return new WaitForSeconds(2f);
				}
				LoadTalkData();
				break;
			default:
				LoadTalkData();
				break;
			}
		}
			break;
		case (int)TalkManager.TYPE.REPORT:
			Layer_BetaReport.SetData(talkData.character, talkData.message);
			// The report goes on the wait stack rather than being opened directly.
			AddWaitLayer(Layer_BetaReport);
			break;
		case (int)TalkManager.TYPE.ILLUST:
			SceneBase.Instance.Illust.SetData(talkData.image);
			AddLayer(SceneBase.Instance.Illust);
			break;
		case (int)TalkManager.TYPE.ITEM:
			Layer_Item.SetItem (talkData.image);
			AddLayer(Layer_Item);
			break;
		}
	}

	public void OnAnimationEnd()
	{
		LoadTalkData();
	}
	
	//-------------------------------------------------- Button Actions 
	public void LoadTalkData(int tag = 0)
	{
		// With a quest active and armed, the first advance with tag 0 compares the tag last set by
		// a choice with the quest tag. A mismatch records a failure so XmlDataLoad will not offer
		// that quest again. Either way, the quest state is cleared in memory and in the save.
		if (_questData != null && _questTagOn && tag == 0)
		{
			if (_isSkip)
			{
				Skip(false);
			}
			if (_questData.tag == XmlTalkManager.Tag)
			{
				QuestItem.ShowSuccess();
			}
			else
			{
				QuestItem.ShowFail();
				UserInfoManager.Instance.SetQuestFailCheck(_questData.tag, true);
			}
			_questData = null;
			_questTagOn = false;

			UserInfoManager.Instance.SetStoryDataForTag(0);
			UserInfoManager.Instance.SetStoryDataForTagOn(false);
		}

		// A positive tag is a choice result. It is stored on XmlTalkManager and saved together
		// with the armed flag so a resume restores both.
		if (tag > 0)
		{
			XmlTalkManager.Tag = tag;
			UserInfoManager.Instance.SetStoryDataForTag(tag);
			UserInfoManager.Instance.SetStoryDataForTagOn(_questTagOn);
		}

		TalkData talkData = XmlTalkManager.NextTalkData();
		// A null line means the current script file has ended.
		if (talkData == null) {
			if (_isSkip)
			{
				Skip(false);
			}
			DataStoryFlow[] stories = JsonDataManager.Instance.GetStoryFlow (_day);

			// Ending a special-date story with a chosen man raises body temperature once per man
			// (never for index 5), grants SPECIAL_DATE_POINT and clears the choice. _isEnd then
			// defers the step change until the queued layers close.
			if (stories [_step].type == (int)DataStoryFlow.STORY_TYPE.SPECIALDATESTORY && UserInfoManager.Instance.GetChoiceMan() >= 0)
			{
				int man = UserInfoManager.Instance.GetChoiceMan(); 

				if (!UserInfoManager.Instance.GetBodyTempCheckList(Integers.BODY_TEMP_INDEX_SPECIAL_DATE + man) && man != 5)
				{
					float beforeTemp = UserInfoManager.Instance.GetHeroinBodyTemp();
					// The flag and the target temperature share one entry: for man 2, both use
					// BODY_TEMP_INDEX_SPECIAL_DATE + 2.
					float afterTemp = Integers.BODY_TEMP_LIST[Integers.BODY_TEMP_INDEX_SPECIAL_DATE + man];
					SceneBase.Instance.BodyTempUp.SetData(beforeTemp, afterTemp);
					BCSceneManager.Instance.AddWaitLayerForCurrentScene(SceneBase.Instance.BodyTempUp);

					UserInfoManager.Instance.SetBodyTempCheckList(Integers.BODY_TEMP_INDEX_SPECIAL_DATE + man, true);
				}

				UserInfoManager.Instance.AddManPoint(man, Integers.SPECIAL_DATE_POINT);
				SceneBase.Instance.ManLoveUp.SetData(man, Integers.SPECIAL_DATE_POINT);
				BCSceneManager.Instance.AddWaitLayerForCurrentScene(SceneBase.Instance.ManLoveUp);

				UserInfoManager.Instance.SetChoiceMan(-1);
				_isEnd = true;
				return;
			}
			else if (stories [_step].type == (int)DataStoryFlow.STORY_TYPE.ENDINGSTORY && UserInfoManager.Instance.GetChoiceMan() >= 0)
			{
				int man = UserInfoManager.Instance.GetChoiceMan(); 
				
				// For an ending story only the body-temperature reward is deferred through _isEnd.
				// If it was already granted, or the man is 5, this falls through to the normal
				// advance below.
				if (!UserInfoManager.Instance.GetBodyTempCheckList(Integers.BODY_TEMP_INDEX_ENDING + man) && man != 5)
				{
					float beforeTemp = UserInfoManager.Instance.GetHeroinBodyTemp();
					float afterTemp = Integers.BODY_TEMP_LIST[Integers.BODY_TEMP_INDEX_ENDING + man];
					SceneBase.Instance.BodyTempUp.SetData(beforeTemp, afterTemp);
					BCSceneManager.Instance.AddWaitLayerForCurrentScene(SceneBase.Instance.BodyTempUp);
					
					UserInfoManager.Instance.SetBodyTempCheckList(Integers.BODY_TEMP_INDEX_ENDING + man, true);
					_isEnd = true;
					return;
				}
			}
			
			// Contest gold is paid once: all six men get the amount as points and the amount is
			// zeroed. Closing the layer calls LoadTalkData again, which then reaches the advance
			// below.
			if (UserInfoManager.Instance.GetContestGold() > 0)
			{
				Layer_ContestGold.SetGold(UserInfoManager.Instance.GetContestGold());
				AddWaitLayer(Layer_ContestGold);
				for (int i = 0; i < 6; i++)
				{
					UserInfoManager.Instance.AddManPoint(i, UserInfoManager.Instance.GetContestGold());
				}
				UserInfoManager.Instance.SetContestGold(0);
				return;
			}
			
			// Clears the per-script resume state so the next file starts fresh.
			UserInfoManager.Instance.SetStoryDataForBgm("");
			UserInfoManager.Instance.SetStoryDataForTag(0);
			UserInfoManager.Instance.SetStoryDataForTagOn(false);
			
			for (int i = 0; i < LayoutCharacter.Length; i++) {
				UserInfoManager.Instance.SetStoryDataForCh(i, -1);
			}
			
			// For a day with 4 steps, finishing step 3 makes _step 4, which is past the end, so
			// the day ends.
			_step ++;
			if (stories.Length > _step) {
				
				UserInfoManager.Instance.SetStoryData(_day, _step, 0);
				InitStoryType (stories [_step]);
			} else {
				
				// After the last day the game resets. Otherwise the save moves to day + 1 step 0,
				// the choice is cleared, DAY_BATTERY[_day] power is spent and the scene pops, as
				// LayerSpecialDate.Skip also does.
				if (_day >= Integers.MAX_DAY)
				{
					SceneBase.Instance.GameReset ();
				}
				else
				{
					UserInfoManager.Instance.SetStoryData (_day + 1, 0, 0);
					UserInfoManager.Instance.SetChoiceMan (-1);
					UserInfoManager.Instance.SetHeroinPower(UserInfoManager.Instance.GetHeroinPower() - Integers.DAY_BATTERY[_day]);
					BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_POP);
				}
			}
			
		} else {
			
			// Saves the current line so a relaunch seeks back to it.
			UserInfoManager.Instance.SetStoryData (_day, _step, XmlTalkManager.GetIndex() - 1);
			StartCoroutine(LoadTalkDataForCoroutine (talkData));
		}
	}

	public void OnTouchUI()
	{
		LoadTalkData();
	}

	//-------------------------------------------------- Unity Event Functions
	void OnDisable()
	{
		// timeScale is global, so leaving the scene must restore it to 1 and stop the skip loop.
		Skip (false);
	}

	//-------------------------------------------------- Public Functions
	public void Skip(bool isSkip)
	{
		_isSkip = isSkip;
		TopBar.SetSkip(_isSkip);

		if (_isSkip) {
			// Skip mode triples the global time scale, which speeds up every scaled wait and
			// animation.
			Time.timeScale = 3;
			// It is started by name so that StopCoroutine with the same name can stop it.
			StartCoroutine("SkipCoroutine");
		}
		else
		{
			Time.timeScale = 1;
			StopCoroutine("SkipCoroutine");
		}
	}

	IEnumerator SkipCoroutine()
	{
		// While skipping, it waits as long as any layer is open; otherwise it fires the talk-touch
		// callback every 0.1 s of scaled time, about 0.033 s of real time at timeScale 3.
		while (_isSkip) {
			if (GetLayerCount() > 0)
			{
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				if (EventManager.Instance.ActionTalkTouch != null)
				{
					EventManager.Instance.ActionTalkTouch();
				}
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
}
