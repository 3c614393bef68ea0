/*
 * Plays a three-stage prologue cutscene as a chain of coroutines, and ends it with the player
 * naming the heroine. Start launches AnimationStep1, whose last act starts AnimationStep2, which
 * in turn starts AnimationStep3. Steps 2 and 3 each load a scripted talk file and walk its
 * entries, switching on each entry's numeric type to drive characters, images, sounds and fades.
 * Progress is gated by the _step2Wait and _step3Wait flags: the talk loops idle frame by frame
 * while a flag is set, and the public callbacks (OnTouchUI, OnStep2AnimationEnd, OnNameInput)
 * clear it. Every scene change goes through one shared full-screen cover sprite and title label,
 * driven by AnimationFadeIn and AnimationFadeOut.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Scene controller whose fields are wired in the Inspector; the coroutines and the public handlers
/// share the wait flags and the fade cover declared below.
/// </summary>
public class ScenePrologue : BCScene
{		
	public TalkManager XmlTalkManager;
	public UnityEngine.Animation Anim;
	public UnityEngine.GameObject ObjectNameInput;	
	public UIInput InputName;
	public UnityEngine.GameObject BtnBack;
	public UnityEngine.GameObject BtnSkip;
	/// <summary>
	/// Set only by OnSkip. It makes OnNameInput leave straight for the Room scene instead of
	/// resuming the step 3 talk loop.
	/// </summary>
	private bool _isSkip;

	[Header("지지직")]
	public UI2DSprite Sprite_Noise_1;
	public UI2DSprite Sprite_Noise_2;
	public UI2DSprite Sprite_Noise_3;
	public UI2DSprite Sprite_Noise_4;

	[Header("소감배타이틀")]
	public UI2DSprite Sprite_Title;

	[Header("노란색 찌르르")]
	public UI2DSprite Sprite_Noise_5;
	public UI2DSprite Sprite_Noise_6;
	public UI2DSprite Sprite_Noise_7;
	
	[Header("부시럭")]
	public UI2DSprite Sprite_Noise_8;

	[Header("느낌표!!!")]
	public UI2DSprite Sprite_Noise_9;

	[Header("저벅")]
	public UI2DSprite Sprite_Noise_10;
	public UI2DSprite Sprite_Noise_11;
	public UI2DSprite Sprite_Noise_12;
	
	[Header("삐---")]
	public UI2DSprite Sprite_Noise_14;
	public UI2DSprite Sprite_Noise_15;

	[Header("노란색부시럭")]
	public UI2DSprite Sprite_Noise_16;
	public UI2DSprite Sprite_Noise_17;

	[Header("디-메이드 베타테스트")]
	public UI2DSprite Sprite_Noise_18;
	
	[Header("게시판등록")]
	public UI2DSprite Sprite_Noise_19;

	[Header("HTE텍스트애니메이션")]
	public NAsoft_HTE.HTE_forInspector Label_DMate_Text_1;
	public NAsoft_HTE.HTE_forInspector Label_DMate_Text_2;
	public NAsoft_HTE.HTE_forInspector Label_DMate_Text_3;
	public NAsoft_HTE.HTE_forInspector Label_DMate_Text_4;
	public NAsoft_HTE.HTE_forInspector Label_DMate_Text_5;
	public NAsoft_HTE.HTE_forInspector Label_DMate_Text_6;
	public NAsoft_HTE.HTE_forInspector Label_DMate_Text_7;

	[Header("원본시작")]
	public UI2DSprite SpriteFadeInOut;
	public UILabel LabelFadeInOut;
	public UnityEngine.GameObject ObjectStep1;
	public UnityEngine.GameObject ObjectStep1Heroin;
	public UnityEngine.GameObject ObjectStep1Texts;
	public UILabel LabelStep1Text;
	public UI2DSprite SpriteStep1HeroinFace;
	public UnityEngine.GameObject ObjectWhite;
	public UnityEngine.GameObject ObjectTitle;
	public UnityEngine.GameObject ObjectStep2;		
	public UI2DSprite SpriteStep2Background;
	public UI2DSprite SpriteStep2Image;
	public TalkCharacter Step2ChB6;
	/// <summary>
	/// Each entry must carry a UINoiseText; AnimationStep2 plays them one second apart and later
	/// hides them all.
	/// </summary>
	public UnityEngine.GameObject[] ObjectNoiseText;
	public UnityEngine.GameObject ObjectAdepter;
	public UnityEngine.GameObject ObjectRobot;
	public UnityEngine.GameObject ObjectFuse;
	public UnityEngine.GameObject ObjectText103;
	public UnityEngine.GameObject ObjectText104;
	public UnityEngine.GameObject ObjectAnimation105;
	public UnityEngine.GameObject ObjectHeroin;
	public TweenPosition Cloud1;
	public TweenPosition Cloud2;
	/// <summary>
	/// Remembers the last outfit set passed to Step2ChB6.InitBType, so a type 1 entry rebuilds the
	/// character only when its set differs. AnimationStep2 resets it to "b6_set_1".
	/// </summary>
	private string beforeChSet;
	/// <summary>
	/// While true, LoadTalkDataStep2 holds before fetching the next entry. Type 1 entries with a
	/// message and type 106 set it. OnTouchUI (while ObjectStep2 is active), OnStep2AnimationEnd
	/// and type 105 clear it.
	/// </summary>
	private bool _step2Wait;
	public UnityEngine.GameObject ObjectStep3;
	/// <summary>
	/// AnimationStep3 indexes entries 0 to 3 directly: 0 and 1 need a TweenAlpha and 2 and 3 need a
	/// UINoiseText, so at least four entries are required. Every entry is hidden afterwards.
	/// </summary>
	public UnityEngine.GameObject[] ObjectStep3Texts;
	/// <summary>
	/// Slots are indexed by talkData.position. Type 1 with position 0 also touches slots 1 and 2,
	/// so the array needs at least three entries.
	/// </summary>
	public TalkCharacter[] LayoutCharacter;
	public UnityEngine.GameObject ObjectHeroinBody;
	public UI2DSprite SpriteStep3Image;
	public UI2DSprite SpriteStep3Background;
	public UnityEngine.GameObject ObjectStep3Heroin;
	public UI2DSprite SpriteStep3HeroinFace;
	public UnityEngine.GameObject ObjectStep3Confirm;
	public UITalkBox Step3TalkBox;
	public UnityEngine.GameObject ObjectTyping;
	public UnityEngine.GameObject ObjectConfirm;
	public UILabel LabelTypingText;
	/// <summary>
	/// Step 3 counterpart of _step2Wait. Types 1 (with a message), 10, 202 and 210 set it;
	/// OnTouchUI clears it when ObjectStep2 is inactive and ObjectStep3 is active, and OnNameInput
	/// clears it after a valid name.
	/// </summary>
	private bool _step3Wait;															
				
	void Awake()
	{	
		
	}

	/// <summary>
	/// Swaps the text-bearing sprites for the given language code and fills the typing labels. An
	/// empty code or "KR" loads the base names; any other code appends "_" and the code, so "tw"
	/// loads "Scene/Prologue/prologue_txt_1_tw". Several sprites share one image, for example
	/// Sprite_Noise_1 to 4 all use prologue_txt_1.
	/// </summary>
	void ChangeLocalizationImage(string local) 
	{
		Debug.Log("현재 언어 : " + local);

		if (local.Equals(string.Empty) || local.Equals("KR"))
		{
			Sprite_Noise_1.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_1");
			Sprite_Noise_2.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_1");
			Sprite_Noise_3.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_1");
			Sprite_Noise_4.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_1");
			
			Sprite_Noise_5.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_2");
			Sprite_Noise_6.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_2");
			Sprite_Noise_7.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_2");
			
			Sprite_Title.sprite2D 		= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_title");
			
			Sprite_Noise_8.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_3");
			
			Sprite_Noise_9.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_9");
			
			Sprite_Noise_10.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_4");
			Sprite_Noise_11.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_4");
			Sprite_Noise_12.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_4");
			
			Sprite_Noise_14.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_6");
			Sprite_Noise_15.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_6");
			
			Sprite_Noise_16.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_5");
			Sprite_Noise_17.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_txt_5");
			
			Sprite_Noise_18.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_bg_5");
			
			Sprite_Noise_19.sprite2D 	= Resources.Load<Sprite>("Scene/Prologue/" + "prologue_bg_4");
		}
		else
		{
			Sprite_Noise_1.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_1_{0}", local));
			Sprite_Noise_2.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_1_{0}", local));
			Sprite_Noise_3.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_1_{0}", local));
			Sprite_Noise_4.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_1_{0}", local));
			
			Sprite_Noise_5.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_2_{0}", local));
			Sprite_Noise_6.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_2_{0}", local));
			Sprite_Noise_7.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_2_{0}", local));
			
			Sprite_Title.sprite2D 		= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_title_{0}", local));
			
			Sprite_Noise_8.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_3_{0}", local));
			
			Sprite_Noise_9.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_9_{0}", local));
			
			Sprite_Noise_10.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_4_{0}", local));
			Sprite_Noise_11.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_4_{0}", local));
			Sprite_Noise_12.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_4_{0}", local));
			
			Sprite_Noise_14.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_6_{0}", local));
			Sprite_Noise_15.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_6_{0}", local));
			
			Sprite_Noise_16.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_5_{0}", local));
			Sprite_Noise_17.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_txt_5_{0}", local));
			
			Sprite_Noise_18.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_bg_5_{0}", local));
			
			Sprite_Noise_19.sprite2D 	= Resources.Load<Sprite>(string.Format("Scene/Prologue/prologue_bg_4_{0}", local));
		}

		// The typing labels are filled from Localization in both branches. Their typing only
		// starts later, in type 210 of the step 3 script, through Begin_Typing.
		Label_DMate_Text_1.Set_String(Localization.Get("PROLOGUE_LABEL_12"));						
		Label_DMate_Text_2.Set_String(Localization.Get("PROLOGUE_LABEL_13"));
		Label_DMate_Text_3.Set_String(Localization.Get("PROLOGUE_LABEL_14"));
		Label_DMate_Text_4.Set_String(Localization.Get("PROLOGUE_LABEL_15"));
		Label_DMate_Text_5.Set_String(Localization.Get("PROLOGUE_LABEL_16"));
		Label_DMate_Text_6.Set_String(Localization.Get("PROLOGUE_LABEL_17"));
		Label_DMate_Text_7.Set_String(Localization.Get("PROLOGUE_LABEL_18"));								
	}
		
	void Start()
	{
		// The skip button appears only once at least one ending has been cleared.
		if (Singleton<UserInfoManager>.Instance.GetClearEnding() > 0)
		{			
			BtnSkip.SetActive(true);
		}
						
	    // Started but not awaited. Start carries on to report the event and pick the language, and
	    // the coroutine runs independently from there.
	    StartCoroutine(AnimationStep1());
		
		// The event label puts the ending-clear count in front, so a first play sends "0_프롤로그".
		BecomeOfferwallAds.Instance.SendFirstTimeExperience(string.Format("{0}_프롤로그", Singleton<UserInfoManager>.Instance.GetClearEnding()));		
				
			
			// Korean, English and any other language map to "en"; Traditional Chinese maps to
			// "tw".
			if(Application.systemLanguage.Equals(SystemLanguage.Korean))
			{
			   ChangeLocalizationImage("en");
			}
			else if(Application.systemLanguage.Equals(SystemLanguage.English))
			{
			   ChangeLocalizationImage("en");
			}
			else if(Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional))
			{
				ChangeLocalizationImage("tw");
			}
			else
			{
				ChangeLocalizationImage("en");
			}
			
	}	
	
	/// <summary>
	/// Splits the time evenly between the two halves: 1.0 gives a 0.5 s fade in followed by a 0.5 s
	/// fade out.
	/// </summary>
	IEnumerator AnimationFadeInOut(float time = 1.0f)
	{
		yield return StartCoroutine(AnimationFadeIn(time / 2.0f));
		yield return StartCoroutine(AnimationFadeOut(time / 2.0f));
	}
		
	/// <summary>
	/// Covers the screen: the cover sprite goes from alpha 0 to 1 over time. If a title is given,
	/// the label then fades in over a fixed 0.5 s, so the total wait is time, or time + 0.5. The
	/// label alpha is zeroed first so a stale title cannot show during the cover fade.
	/// </summary>
	IEnumerator AnimationFadeIn(float time = 1.0f, string title = "")
	{		
		LabelFadeInOut.alpha = 0.0f;
		SpriteFadeInOut.alpha = 0.0f;
		
		SpriteFadeInOut.gameObject.SetActive(true);
		
		TweenAlpha tweenFadeInOut = SpriteFadeInOut.GetComponent<TweenAlpha>();
		
		tweenFadeInOut.duration = time;
		
		tweenFadeInOut.from = 0.0f;
		tweenFadeInOut.to = 1.0f;
		tweenFadeInOut.duration = time;
		tweenFadeInOut.ResetToBeginning();
		tweenFadeInOut.PlayForward();
		yield return new WaitForSeconds(time);
		
		if (!string.IsNullOrEmpty(title))
		{
			LabelFadeInOut.text = title;
			
			tweenFadeInOut = LabelFadeInOut.GetComponent<TweenAlpha>();
			tweenFadeInOut.duration = time;
			tweenFadeInOut.from = 0.0f;
			tweenFadeInOut.to = 1.0f;
		    tweenFadeInOut.duration = 0.5f;
		    tweenFadeInOut.ResetToBeginning();
		    tweenFadeInOut.PlayForward();
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	/// <summary>
	/// Uncovers the screen. A title still showing fades out over 0.5 s first and its text is
	/// cleared, because the non-empty text check is the only way this method knows a title is up.
	/// The cover sprite then goes from 1 to 0 over time and stays active at alpha 0.
	/// </summary>
	IEnumerator AnimationFadeOut(float time = 1.0f)
	{		
		TweenAlpha tweenFadeInOut = null;
		
		if (!string.IsNullOrEmpty(LabelFadeInOut.text))
		{
			tweenFadeInOut = LabelFadeInOut.GetComponent<TweenAlpha>();
			tweenFadeInOut.duration = time;
			tweenFadeInOut.from = 1.0f;
			tweenFadeInOut.to = 0.0f;
		    tweenFadeInOut.duration = 0.5f;
		    tweenFadeInOut.ResetToBeginning();
		    tweenFadeInOut.PlayForward();
			yield return new WaitForSeconds(0.5f);
			LabelFadeInOut.text = string.Empty;
		}

		SpriteFadeInOut.alpha = 1.0f;
		SpriteFadeInOut.gameObject.SetActive(true);
		
		tweenFadeInOut = SpriteFadeInOut.GetComponent<TweenAlpha>();		
		tweenFadeInOut.duration = time;
		tweenFadeInOut.from = 1.0f;
		tweenFadeInOut.to = 0.0f;
		tweenFadeInOut.duration = time;
		tweenFadeInOut.ResetToBeginning();
		tweenFadeInOut.PlayForward();
		yield return new WaitForSeconds(time);
	}	
		
	/// <summary>
	/// Plays four rounds. Each round covers the screen, types one localized line with noise and
	/// keyboard sounds, holds 1 s, then covers again to show the heroine's face for that round and
	/// holds 0.8 s. A blink sequence, a whiteout and the title follow, and the stage ends covered,
	/// ready for step 2 to uncover.
	/// </summary>
	IEnumerator AnimationStep1()
	{	
		float DelayFadeInOut	= 0.25f;
		float DelayHeroinStay 	= 0.80f;
		
		ObjectStep1.SetActive(true);
		
		string[] Step1Text = { Localization.Get("PROLOGUE_LABEL_5")
							 , Localization.Get("PROLOGUE_LABEL_6")
							 , Localization.Get("PROLOGUE_LABEL_7")
							 , Localization.Get("PROLOGUE_LABEL_8") };
		
		// Paired with Step1Text by index, so it must be at least as long.
		string[] Step1Face = { "g1_p_face3", "g1_p_face3", "g1_p_face2", "g1_p_face1"};
		    
		for(int i = 0 ; i < Step1Text.Length; i++)
		{
			yield return StartCoroutine(AnimationFadeIn(DelayFadeInOut));
			
			LabelStep1Text.text = string.Empty;
			ObjectStep1Texts.SetActive(true);
			ObjectStep1Heroin.SetActive(false);
			
			yield return StartCoroutine(AnimationFadeOut(DelayFadeInOut));
			
			LabelStep1Text.text = Step1Text[i];
			
			TypewriterEffect Typewriter = LabelStep1Text.GetComponent<TypewriterEffect>();
		    Typewriter.ResetToBeginning();
			
			Singleton<AudioManager>.Instance.Play("se_1_screennoise");
			Singleton<AudioManager>.Instance.Play("se_2_keyboard");

			// Polls the typewriter every frame; the two looping sounds stop only when the typing
			// finishes.
			while(Typewriter.isActive)
			{
				yield return new WaitForEndOfFrame();
			}
			
			Singleton<AudioManager>.Instance.Stop("se_1_screennoise");
			Singleton<AudioManager>.Instance.Stop("se_2_keyboard");
		
		    
			yield return new WaitForSeconds(1.0f);
	
			yield return StartCoroutine(AnimationFadeIn(DelayFadeInOut));
			
			ObjectStep1Texts.SetActive(false);
			ObjectStep1Heroin.SetActive(true);
			
			SpriteStep1HeroinFace.sprite2D = Resources.Load("Charecter/g1_big/face/" + Step1Face[i], typeof(Sprite)) as Sprite;
			
			yield return StartCoroutine(AnimationFadeOut(DelayFadeInOut));
			
		    yield return new WaitForSeconds(DelayHeroinStay);
		}
		
		string[] Step1Last = { "g1_p_face2", "g1_p_face3", "g1_p_face2", "g1_p_face1"};
		
		// Two blink cycles: four faces at 0.05 s each plus a 0.5 s pause, about 0.7 s per cycle.
		for(int count = 0 ; count < 2 ; count++)
		{
			for(int i = 0 ; i < Step1Last.Length; i++)
			{
				SpriteStep1HeroinFace.sprite2D = Resources.Load("Charecter/g1_big/face/" + Step1Last[i], typeof(Sprite)) as Sprite;
				yield return new WaitForSeconds(0.05f);
			}
			
			yield return new WaitForSeconds(0.5f);
		}
	
		Singleton<AudioManager>.Instance.Play("se_3_whiteout");
				
		ObjectWhite.SetActive(true);
				
		yield return new WaitForSeconds(2.0f);
				
		ObjectTitle.SetActive(true);
				
		yield return new WaitForSeconds(5.0f);
				
	    // With default time 1.0 this leaves the screen covered while ObjectStep1 is hidden;
	    // AnimationStep2 opens with a fade out to reveal its own objects.
	    yield return StartCoroutine(AnimationFadeIn());
		
		ObjectStep1.SetActive(false);
		
		// Started rather than yielded, so this coroutine ends here and step 2 runs on its own.
		StartCoroutine(AnimationStep2());
	}
	
	/// <summary>
	/// Restarts both cloud drifts over 5 s: Cloud1 moves x 150 to 100 and Cloud2 moves x -200 to
	/// -150, so they drift 50 units in opposite directions. Step 2 calls it at its start and again
	/// in type 105.
	/// </summary>
	void MoveCloud()
	{
		Cloud1.from = new Vector3(150.0f, 1020.0f, 0.0f);
		Cloud1.to = new Vector3(100.0f, 1020.0f, 0.0f);
		Cloud1.duration = 5.0f;
		Cloud1.ResetToBeginning();
		Cloud1.PlayForward();
		
		Cloud2.from = new Vector3(-200.0f, 1121.0f, 0.0f);
		Cloud2.to = new Vector3(-150.0f, 1121.0f, 0.0f);
		Cloud2.duration = 5.0f;
		Cloud2.ResetToBeginning();
		Cloud2.PlayForward();
	}
				
	/// <summary>
	/// Uncovers the night scene and parks the character off-screen at x -600. It staggers the noise
	/// texts, scrolls the background up for 3 s and slides the character to x 0. It then runs the
	/// step 2 script, covers the screen, stops the music and hands off to step 3.
	/// </summary>
	IEnumerator AnimationStep2()
	{				
		ObjectStep2.SetActive(true);
		
		yield return StartCoroutine(AnimationFadeOut());
		
		Singleton<AudioManager>.Instance.PlayMusic("se_4_cricketatnight");
		
		Step2ChB6.transform.localPosition = new Vector3(-600.0f, -790.0f, 0.0f);
		Step2ChB6.InitBType("b6", 1, "b6_hair_1", "b6_set_1");
		beforeChSet = "b6_set_1";
		MoveCloud();
		
		yield return new WaitForSeconds(2.0f);
		
		for(int i = 0 ; i < ObjectNoiseText.Length; i++)
		{
			// Not yielded, so the noise effects overlap, each starting one second after the
			// previous.
			StartCoroutine(ObjectNoiseText[i].GetComponent<UINoiseText>().Play(1.5f));
			yield return new WaitForSeconds(1.0f);
		}
		
		TweenPosition tweenPosition = SpriteStep2Background.GetComponent<TweenPosition>();
		tweenPosition.from = new Vector3(0.0f, -690.0f, 0.0f);
		tweenPosition.to = new Vector3(0.0f, 690.0f, 0.0f);
		tweenPosition.duration = 3.0f;
		tweenPosition.ResetToBeginning();
		tweenPosition.PlayForward();
		
		yield return new WaitForSeconds(3.0f);
		
		tweenPosition = Step2ChB6.GetComponent<TweenPosition>();
		// Starts from the position set above, (-600, -790), so the slide covers 600 units in 1 s.
		tweenPosition.from = Step2ChB6.transform.localPosition;
		tweenPosition.to = new Vector3(0.0f, -790.0f, 0.0f);
		tweenPosition.duration = 1.0f;
		tweenPosition.ResetToBeginning();
		tweenPosition.PlayForward();
		
		yield return new WaitForSeconds(1.0f);
		
		for(int i = 0 ; i < ObjectNoiseText.Length; i++)
		{
			ObjectNoiseText[i].SetActive(false);
		}
		
		yield return StartCoroutine(LoadTalkDataStep2());
		
		yield return StartCoroutine(AnimationFadeIn());
		
		ObjectStep2.SetActive(false);
		
		Singleton<AudioManager>.Instance.StopMusic();
		
		StartCoroutine(AnimationStep3());
	}

	/// <summary>
	/// Loads "robot_prologue_step2" and processes one entry per pass until NextTalkData returns
	/// null. Each entry's bgm and sound play before the type switch. Types with no case here, such
	/// as 107 to 110, only get those sounds.
	/// </summary>
	IEnumerator LoadTalkDataStep2()
	{
		_step2Wait = false;

		yield return StartCoroutine(XmlTalkManager.LoadData("robot_prologue_step2"));

		TalkData talkData = null;
		
		do
		{
			// The wait sits before the fetch, so an entry that sets the flag holds the script
			// until a handler clears it.
			while (_step2Wait)
			{
				yield return new WaitForEndOfFrame();
			}

			talkData = XmlTalkManager.NextTalkData();
			
			if (talkData == null)
			{
				break;
			}
			
			if (!string.IsNullOrEmpty(talkData.bgm))
			{
				Singleton<AudioManager>.Instance.PlayMusic(talkData.bgm);
			}
							
			if (!string.IsNullOrEmpty(talkData.sound))
			{
				Singleton<AudioManager>.Instance.Play(talkData.sound);
			}
			
			// Type 103 leaves its text visible; it is removed here when the next entry arrives.
			if (ObjectText103.activeSelf)
			{
				ObjectText103.SetActive(false);
			}
			
			yield return new WaitForEndOfFrame();
			
			switch (talkData.type)
			{				
			// Covers the screen with the message as a title and holds 1.5 s. The fade out is
			// started without waiting, so the next entry begins during the 0.75 s uncover.
			case 100:
				if (!string.IsNullOrEmpty(talkData.message))
				{
					yield return StartCoroutine(AnimationFadeIn(0.75f, talkData.message));
				}
				else
				{
					yield return StartCoroutine(AnimationFadeIn(0.75f, string.Empty));
				}

				yield return new WaitForSeconds(1.5f);
				
				StartCoroutine(AnimationFadeOut(0.75f));
				
				break;
				
			case 1:
				// The character is rebuilt only when the outfit set changes; otherwise the
				// existing instance just takes the new talk data.
				if (!beforeChSet.Equals(talkData.character))
				{
					Step2ChB6.InitBType("b6", 1, "b6_hair_1", talkData.character);
					beforeChSet = talkData.character;
				}
				
				Step2ChB6.gameObject.SetActive(true);
				
				Step2ChB6.SetPrologueTalkData(talkData, "b6", false);
				
				// Only entries with a message wait for a touch; entries without one move straight
				// on.
				if (!string.IsNullOrEmpty(talkData.message))
				{
					_step2Wait = true;
				}				
				
				if (!string.IsNullOrEmpty(talkData.image))
				{
					// The 0.25 s pop from 0.4 to full scale plays only when the image first
					// appears. Later images swap the sprite in place, and each holds 1 s.
					if (!SpriteStep2Image.gameObject.activeSelf)
					{
						SpriteStep2Image.gameObject.SetActive(true);
						
						TweenScale tweenScale = SpriteStep2Image.GetComponent<TweenScale>();				
						tweenScale.from = new Vector3(0.4f, 0.4f, 0.4f);
						tweenScale.to = new Vector3(1.0f, 1.0f, 1.0f);
						tweenScale.duration = 0.25f;
						tweenScale.ResetToBeginning();
						tweenScale.PlayForward();
					}	
					
					SpriteStep2Image.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(talkData.image, typeof(Sprite)) as Sprite;
					yield return new WaitForSeconds(1.0f);
				}
				else
				{
					SpriteStep2Image.gameObject.SetActive(false);
					SpriteStep2Image.sprite2D = null;
				}
				
				break;
			
			case 101:
				// Types 101 and 102 add the adapter, robot and fuse one by one; type 112 removes
				// all three together.
				ObjectAdepter.SetActive(true);
				ObjectRobot.SetActive(true);
				Singleton<AudioManager>.Instance.Play("se_5_dumpedsteal");
				break;
				
			case 102:
				Singleton<AudioManager>.Instance.Play("se_14_fuse");
				ObjectFuse.SetActive(true);
				break;
				
			case 112:
				ObjectAdepter.SetActive(false);
				ObjectRobot.SetActive(false);
				ObjectFuse.SetActive(false);
				break;

			case 103:
				Singleton<AudioManager>.Instance.Play("se_7_shortcrumbling");
				ObjectText103.SetActive(true);
				yield return new WaitForSeconds(1.5f);	
				break;

			case 104:
				Singleton<AudioManager>.Instance.Play("se_13_exclamationmark");
				// Unlike type 103, this text is shown for 1.5 s and hidden again within the same
				// entry.
				ObjectText104.SetActive(true);
				yield return new WaitForSeconds(1.5f);	
				ObjectText104.SetActive(false);
				break;

			// Cutaway to the heroine. The screen covers, the background resets to the bottom, the
			// character is swapped for the heroine and the clouds restart. The view uncovers, then
			// scrolls for 3 s inside a 5 s hold, and covers again to bring the character back with
			// its message box hidden.
			case 105:
				SpriteStep2Image.gameObject.SetActive(false);
				SpriteStep2Image.sprite2D = null;				
				
				yield return StartCoroutine(AnimationFadeIn(0.75f));
				
				SpriteStep2Background.transform.localPosition = new Vector3(0.0f, -690.0f, 0.0f);
				Step2ChB6.gameObject.SetActive(false);
				ObjectHeroin.SetActive(true);
				MoveCloud();
				
				yield return StartCoroutine(AnimationFadeOut(0.75f));
				
				Singleton<AudioManager>.Instance.Play("se_16_moontogirl");
				
				yield return new WaitForSeconds(2.0f);
				
				TweenPosition tweenPosition = SpriteStep2Background.GetComponent<TweenPosition>();
				tweenPosition.from = new Vector3(0.0f, -690.0f, 0.0f);
				tweenPosition.to = new Vector3(0.0f, 690.0f, 0.0f);
				tweenPosition.duration = 3.0f;
				tweenPosition.ResetToBeginning();
				tweenPosition.PlayForward();
								
				yield return new WaitForSeconds(5.0f);
				
				yield return StartCoroutine(AnimationFadeIn(0.75f));
				
				Step2ChB6.gameObject.SetActive(true);
				
				Step2ChB6.HideMessageBox();
				
				// Clears any wait left by an earlier entry so the loop does not stall after the
				// cutaway.
				_step2Wait = false;
				
				ObjectHeroin.SetActive(false);
				yield return StartCoroutine(AnimationFadeOut(0.75f));
				
				yield return new WaitForSeconds(1.0f);

				break;

			// Shows the third minicut and plays the "Walk" animation, then holds the script until
			// _step2Wait is cleared by OnStep2AnimationEnd or a touch.
			case 106:
				
				Step2ChB6.gameObject.SetActive(false);
				
				SpriteStep2Image.sprite2D = Singleton<AssetBundleManager>.Instance.getObject("prologue_minicut_3", typeof(Sprite)) as Sprite;
				
				yield return new WaitForEndOfFrame();
                
				Anim.Play("Walk");
				
				_step2Wait = true;
				
				break;
			
			case 107:
				break;
				
			case 108:
				break;
				
			case 109:
				break;
				
			case 110:
				break;
			}
		}

		while (talkData != null);
	}
	
	public void OnWalkeSound()
	{
		Singleton<AudioManager>.Instance.Play("se_8_walking");
	}

	/// <summary>
	/// Hides the step 2 animation object and releases the hold set by type 106.
	/// </summary>
	public void OnStep2AnimationEnd()
	{
		ObjectAnimation105.SetActive(false);
		_step2Wait = false;
	}	
	
	/// <summary>
	/// Uncovers step 3, fades in texts 0 and 1 over 0.75 s each, started 0.5 s apart, then plays
	/// the noise on texts 2 and 3 one after the other. After the step 3 script runs out, the typing
	/// panel gives way to the confirm button that leads to OnNext.
	/// </summary>
	IEnumerator AnimationStep3()
	{ 
		yield return new WaitForEndOfFrame();
		
		ObjectStep3.SetActive(true);
		
		yield return StartCoroutine(AnimationFadeOut());
		
		Singleton<AudioManager>.Instance.Play("se_10_beep");
		
		for(int i = 0 ; i < 2; i++)
		{
			TweenAlpha tweenAlpha = ObjectStep3Texts[i].GetComponent<TweenAlpha>();
			tweenAlpha.from = 0.0f;
			tweenAlpha.to = 1.0f;
			tweenAlpha.duration = 0.75f;
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
			
			yield return new WaitForSeconds(0.5f);
		}
		
		Singleton<AudioManager>.Instance.Play("se_9_crumbling");
		
		for(int i = 2 ; i < 4; i++)
		{				
			UINoiseText noiseText = ObjectStep3Texts[i].GetComponent<UINoiseText>();
			yield return StartCoroutine(noiseText.Play(0.5f));
		}

		yield return new WaitForSeconds(1.0f);
	
		for(int i = 0; i < ObjectStep3Texts.Length; i++)
		{				
			ObjectStep3Texts[i].SetActive(false);
		}
		
		yield return StartCoroutine(LoadTalkDataStep3());
				
		ObjectTyping.SetActive(false);
		ObjectConfirm.SetActive(true);
	}

	/// <summary>
	/// Loads "robot_prologue_step3" and processes one entry per pass, as the step 2 loop does. In
	/// addition, an entry can change the background. The talk box and every character's message box
	/// are hidden before each entry, so a box shows only for the entry that set it.
	/// </summary>
	IEnumerator LoadTalkDataStep3()
	{		
		_step3Wait = false;
		
		yield return StartCoroutine(XmlTalkManager.LoadData("robot_prologue_step3"));
		
		TalkData talkData = null;
		
		do
		{
			while (_step3Wait)
			{
				yield return new WaitForEndOfFrame();
			}

			talkData = XmlTalkManager.NextTalkData();
			
			if (talkData == null)
			{
				break;
			}
			
			if (!string.IsNullOrEmpty(talkData.background))
			{
				// The new background is resized to the game's full width and height and centred,
				// then the loop waits one frame before going on.
				SpriteStep3Background.sprite2D = Resources.Load("Scene/Prologue/" + talkData.background, typeof(Sprite)) as Sprite;
				
				SpriteStep3Background.GetComponent<UIWidget>().SetRect(0, 0, Integers.GAME_WIDTH, Integers.GAME_HEIGHT);
				SpriteStep3Background.transform.localPosition = Vector3.zero;
				
				yield return new WaitForEndOfFrame();
			}
			
			if (!string.IsNullOrEmpty(talkData.bgm))
			{
				Singleton<AudioManager>.Instance.PlayMusic(talkData.bgm);
			}
							
			if (!string.IsNullOrEmpty(talkData.sound))
			{
				Singleton<AudioManager>.Instance.Play(talkData.sound);
			}

			Step3TalkBox.gameObject.SetActive(false);
						
			for(int i = 0 ; i < LayoutCharacter.Length ; i++)
			{
				LayoutCharacter[i].HideMessageBox();
			}
			
			switch (talkData.type)
			{				
			case 100:
				if (!string.IsNullOrEmpty(talkData.message))
				{
					yield return StartCoroutine(AnimationFadeIn(0.75f, talkData.message));
				
					yield return new WaitForSeconds(1.5f);
				}
				else
				{
					yield return StartCoroutine(AnimationFadeIn(0.75f, string.Empty));
				}
				
				StartCoroutine(AnimationFadeOut(0.75f));
				
				break;
				
			case 1:
				// Position 0 hides slots 1 and 2; any other position hides only slot 0, so slots 1
				// and 2 can be on screen together.
				if (talkData.position == 0)
				{
					LayoutCharacter[1].gameObject.SetActive(false);
					LayoutCharacter[2].gameObject.SetActive(false);
				}
				else
				{
					LayoutCharacter[0].gameObject.SetActive(false);
				}

				LayoutCharacter[talkData.position].gameObject.SetActive(true);
				LayoutCharacter[talkData.position].SetTalkData(talkData, false, true);
				
				if (!string.IsNullOrEmpty(talkData.message))
				{
					_step3Wait = true;
				}
				else
				{
					// Without a message, the line holds for 1 s instead of waiting for a touch.
					yield return new WaitForSeconds(1.0f);
				}
				
				if (!string.IsNullOrEmpty(talkData.image))
				{
					if (!SpriteStep3Image.gameObject.activeSelf)
					{
						SpriteStep3Image.gameObject.SetActive(true);
						
						TweenScale tweenScale = SpriteStep3Image.GetComponent<TweenScale>();				
						tweenScale.from = new Vector3(0.4f, 0.4f, 0.4f);
						tweenScale.to = new Vector3(1.0f, 1.0f, 1.0f);
						tweenScale.duration = 0.25f;
						tweenScale.ResetToBeginning();
						tweenScale.PlayForward();
					}	
					
					SpriteStep3Image.sprite2D = Singleton<AssetBundleManager>.Instance.getObject(talkData.image, typeof(Sprite)) as Sprite;
					yield return new WaitForSeconds(1.0f);
				}
				else
				{
					SpriteStep3Image.gameObject.SetActive(false);
					SpriteStep3Image.sprite2D = null;
				}
				
				break;
				
			case 2:
				
				// Clears the talk data for that slot and records -1 for it, but only if the slot
				// is visible; the 0.55 s pause runs either way.
				if (LayoutCharacter[talkData.position].gameObject.activeSelf)
				{
					LayoutCharacter[talkData.position].SetTalkData(null, false);
					Singleton<UserInfoManager>.Instance.SetStoryDataForCh(talkData.position, -1);
				}
				
				yield return new WaitForSeconds(0.55f);
				
				break;

			case 3:
				
				// Same as type 2, applied to every visible slot.
				for(int i = 0 ; i < LayoutCharacter.Length; i++)
				{
					if (LayoutCharacter[i].gameObject.activeSelf)
					{
						LayoutCharacter[i].SetTalkData(null, false);					
						Singleton<UserInfoManager>.Instance.SetStoryDataForCh(i, -1);
					}
				}
				
				yield return new WaitForSeconds(0.55f);
				
				break;

			case 10:
				
				Step3TalkBox.gameObject.SetActive(true);
				Step3TalkBox.SetMinicut(talkData.image);
				
				// A speaker of "g1" gets the icon layout with a face; anyone else gets plain name
				// and message text.
				if ("g1".Equals(talkData.character))
				{
					Step3TalkBox.SetIconText(talkData.name, talkData.message, talkData.face);
				}
				else
				{
					Step3TalkBox.SetNormalText(talkData.name, talkData.message);
				}
				
				_step3Wait = true;
				
				break;
				
			// Hides every character and plays the heroine's eye-opening close-up, with 1 s before
			// and after.
			case 201:
				
				for(int i = 0 ; i < LayoutCharacter.Length ; i++)
				{
					LayoutCharacter[i].gameObject.SetActive(false);
				}
				
				ObjectStep3Heroin.SetActive(true);
				
				yield return new WaitForSeconds(1.0f);
								
				string[] face = { "g1_p_face3", "g1_p_face2", "g1_p_face1"
				, "g1_p_face2", "g1_p_face3", "g1_p_face2", "g1_p_face1"
				, "g1_p_face2", "g1_p_face3", "g1_p_face2", "g1_p_face1"
				};
				
				// Paired with face by index, 11 entries each; the delays add up to 3.35 s.
				float[] delay = { 0.5f, 0.5f, 1.5f
					, 0.05f, 0.05f, 0.05f, 0.5f
					, 0.05f, 0.05f, 0.05f, 0.05f
				};

				Singleton<AudioManager>.Instance.Play("se_15_openingeyes");
				
				for(int i = 0 ; i < face.Length; i++)
				{
					SpriteStep3HeroinFace.sprite2D = Resources.Load("Charecter/g1_big/face/" + face[i], typeof(Sprite)) as Sprite;
                    yield return new WaitForSeconds(delay[i]);
				}
				
				yield return new WaitForSeconds(1.0f);
				
				ObjectStep3Heroin.SetActive(false);
				
				break;

			// Shows the name input and holds the script until OnNameInput accepts a name.
			case 202:
				
				ObjectNameInput.SetActive(true);
				_step3Wait = true;
				break;

			// Slides the heroine body to x 690 over 1 s, keeping y and z. The tween is not
			// awaited, so the next entry is fetched at once.
			case 203:
				TweenPosition tweenPosition = ObjectHeroinBody.GetComponent<TweenPosition>();
				tweenPosition.from = ObjectHeroinBody.transform.localPosition;
				tweenPosition.to = new Vector3(690.0f, ObjectHeroinBody.transform.localPosition.y, ObjectHeroinBody.transform.localPosition.z);
				tweenPosition.duration = 1.0f;
				tweenPosition.ResetToBeginning();
				tweenPosition.PlayForward();
				break;
				
			// Shows the typing panel the first time, with a 1 s settle. The entry's message goes
			// into the label, and the image field is used as the name of a scene object whose
			// typing label is animated with a keyboard sound until it finishes. If no such object
			// is found, the typing is skipped but the script still waits for a touch.
			case 210:
				
				if (!ObjectTyping.activeSelf)
				{
					ObjectTyping.SetActive(true);
					yield return new WaitForSeconds(1.0f);
				}
				
				LabelTypingText.text = talkData.message;
				
				if (!string.IsNullOrEmpty(talkData.image))
				{
					GameObject label = GameObject.Find(talkData.image);
					
					if (label != null)
					{
						NAsoft_HTE.HTE_forInspector hte = label.GetComponent<NAsoft_HTE.HTE_forInspector>();
						hte.Begin_Typing();
						
						Singleton<AudioManager>.Instance.Play("se_2_keyboard");
						
						while (hte.IsProcess)
						{
							yield return new WaitForEndOfFrame();
						}
						
						Singleton<AudioManager>.Instance.Stop("se_2_keyboard");
					}
				}
				
				_step3Wait = true;
				
				break;
			}
		}
		while (talkData != null);
	}
	
	public void OnSound17()
	{
		Singleton<AudioManager>.Instance.Play("se_17_moonlight");
	}
	
	/// <summary>
	/// Step 2 is checked first, so while both step objects are active only _step2Wait is released.
	/// </summary>
	public void OnTouchUI()
	{
		if (ObjectStep2.activeSelf)
		{
			_step2Wait = false;
		}
		else if (ObjectStep3.activeSelf)
		{
			_step3Wait = false;
		}
	}
	
	/// <summary>
	/// The name is trimmed first, so blank or whitespace-only input shows the localized prompt
	/// instead. A valid name and the prologue-done flag are stored before branching on _isSkip.
	/// </summary>
	public void OnNameInput()
	{
		string name = InputName.value.Trim();
		
		if (name.Length >= 1)
		{
	        Singleton<UserInfoManager>.Instance.SetHeroinName(name);
            Singleton<UserInfoManager>.Instance.SetPrologue(true);

			// After a skip the talk coroutines are stopped, so there is no script to resume and
			// the scene moves to Room directly.
			if (_isSkip)
			{
				BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "Room");
            }
			else
			{
				ObjectNameInput.SetActive(false);
                _step3Wait = false;
			}
		}
		else
		{
			SceneBase.Instance.MessageBox.SetMessage(Localization.Get("PROLOGUE_LABEL_2"));
			SceneBase.Instance.MessageBox.ShowOneButton("확인");
			AddLayer(SceneBase.Instance.MessageBox);
		}
	}
	
	public void OnNext()
	{
		Singleton<AudioManager>.Instance.Play("se_12_click");

		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "Room");
	}
	
	/// <summary>
	/// Passed as the second button's callback in OnBack; the first button has no callback.
	/// </summary>
	public void BackConfirm()
	{		
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP);
	}
		
	/// <summary>
	/// The device back action goes through the same confirmation dialog as the back button.
	/// </summary>
	public override void BackPressed()
	{
		OnBack();
	}

	public void OnBack()
	{
		SceneBase.Instance.MessageBox.SetMessage(Localization.Get("PROLOGUE_LABEL_9"));
		SceneBase.Instance.MessageBox.ShowTwoButton(Localization.Get("STRING_CANCEL"), Localization.Get("STRING_END"), null, BackConfirm);
		BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
	}
	
	/// <summary>
	/// A player who has already finished the prologue goes straight to Room. Otherwise every
	/// coroutine on this behaviour is stopped, including the nested fades and talk loops, all three
	/// step objects are hidden and the name input is shown with _isSkip set.
	/// </summary>
	public void OnSkip()
	{
		if (Singleton<UserInfoManager>.Instance.GetPrologue())
		{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "Room");
		}
		else
		{
			StopAllCoroutines();
			
			ObjectStep1.SetActive(false);
			ObjectStep2.SetActive(false);
			ObjectStep3.SetActive(false);
			
			_isSkip = true;
			ObjectNameInput.SetActive(true);
		}
	}
}
