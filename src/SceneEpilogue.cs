/*
 * Plays a partner's epilogue. The player taps illustration items one at a time to open script
 * parts, which are then read line by line with a typewriter effect. _epilogueIndex counts the
 * taps, and that count chooses both the script file and when the scene ends. Album mode comes from
 * the start data and decides whether finishing pops the scene or resets the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneEpilogue : BCScene 
{
	public Animator SceneAnimator;
	
	public UIButton[] ButtonImages;
	public UIButton ButtonBackground;
	public UILabel LabelText;
	
	public GameObject ObjectStart;
	public GameObject ObjectStory;
	
	public TalkManager XmlTalkManager;
	
	private int _manIndex;
	/// <summary>
	/// Starts at 1 and rises by one for each new item touched. The value minus one is the script
	/// part that gets loaded.
	/// </summary>
	private int _epilogueIndex = 1;
	private bool _isAlbum;
	
	private GameObject _beforeTouchObject;

	public override void StartWithData (Dictionary<string, object> datas)
	{
		base.StartWithData (datas);
		
		// Album launches pass the partner index in. Otherwise the partner saved at the ending
		// choice is used.
		if (datas != null && datas.ContainsKey("album"))
		{
			_isAlbum = (bool)datas["album"];
			_manIndex = (int)datas["manIndex"];
		}
		else
		{
			_manIndex = Singleton<UserInfoManager>.Instance.GetChoiceMan();
		}
		
		
		// A choice of -1 means the solo ending, which has no epilogue, so the game is reset.
		if (_manIndex == -1)
		{
			SceneBase.Instance.GameReset();
		}
		else
		{
			for (int i = 0; i < ButtonImages.Length; i++)
			{
				// Image names use 1-based numbers: the partner at index 0 gets its first image
				// from partner 1, item 1.
				ButtonImages[i].normalSprite2D = Singleton<AssetBundleManager>.Instance.getObject(string.Format("illust_epilogue_{0}_{1}", _manIndex + 1, i + 1), typeof(Sprite)) as Sprite;
			}
			
			SceneAnimator.SetInteger("ItemIndex", _epilogueIndex);
		}
		
		Singleton<UserInfoManager>.Instance.SetManMemoryClear(_manIndex, Integers.Memory.EPILOGUE, true);
		Singleton<UserInfoManager>.Instance.SetManMemoryClear(_manIndex, Integers.Memory.ENDING_ILLUST, true);
		
		Singleton<AudioManager>.Instance.PlayMusic("bgm_TurnoffGallery");
	}
	
	public void OnTouchItem(GameObject sender)
	{
		// Touching the same item again is ignored, so the counter cannot advance twice for one
		// item.
		if (_beforeTouchObject == sender)
		{
			return ;
		}
		_beforeTouchObject = sender;
		Singleton<AudioManager>.Instance.Play ("effect_1");
		_epilogueIndex++;
		SceneAnimator.SetInteger("ItemIndex", 0);
	}
	
	public void OnShowStory()
	{
		Singleton<AudioManager>.Instance.StopMusic();
		
		ObjectStart.SetActive(false);
		ObjectStory.SetActive(true);
		
		
		StartCoroutine(XmlDataLoad());
	}
	
	IEnumerator XmlDataLoad()
	{ 
		// For example, after the first touch the index is 2, which loads part 1 for that partner.
		string fileName = string.Format("robot_ending_b{0}_epil{1}", _manIndex + 1, _epilogueIndex - 1);
		yield return StartCoroutine(XmlTalkManager.LoadData(fileName));
		LoadTalkData();
	}
	
	public void OnShowSelect()
	{
		ObjectStart.SetActive(true);
		ObjectStory.SetActive(false);
		
		SceneAnimator.SetInteger("ItemIndex", _epilogueIndex);
		SceneAnimator.SetBool("StoryEnd", false);
	
		Singleton<AudioManager>.Instance.PlayMusic("bgm_TurnoffGallery");
	}
	
	public void LoadTalkData()
	{
		TalkData talkData = XmlTalkManager.NextTalkData();
		
		if (talkData == null)
		{
			// When the script runs out, three touches leave the scene. Fewer touches instead tell
			// the animator to return to item selection.
			if (_epilogueIndex > 3)
			{
				if (_isAlbum)
				{
					BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP, null);
				}
				else
				{
					SceneBase.Instance.GameReset();
				}
			}
			else
			{
				SceneAnimator.SetBool("StoryEnd", true);
			}
			return ;
		}
		
		if (!string.IsNullOrEmpty(talkData.background))
		{
			ButtonBackground.normalSprite2D = Singleton<AssetBundleManager>.Instance.getObject(talkData.background, typeof(Sprite)) as Sprite;
		}
		
		var lineText = new System.Text.StringBuilder(); 
		string heroinName = Singleton<UserInfoManager>.Instance.GetHeroinName();
		if (!string.IsNullOrEmpty(talkData.name))
		{
			// The name and the message are joined with three spaces, and "###" in either one is
			// replaced by the heroine's name.
			lineText.Append(talkData.name.Replace("###", heroinName)); 
			lineText.Append("   ");
		}
		
		if (!string.IsNullOrEmpty(talkData.message))
		{
			lineText.Append(talkData.message.Replace("###", heroinName)); 
		}
		
		LabelText.text = lineText.ToString();
		LabelText.GetComponent<TypewriterEffect>().ResetToBeginning();

	}
	
	public void OnTouchStory()
	{
		// The first tap finishes the line being typed, and only the next tap moves on to the
		// following line.
		if (LabelText.GetComponent<TypewriterEffect>().isActive)
		{
			LabelText.GetComponent<TypewriterEffect>().Finish();
		}
		else
		{
			LoadTalkData();
		}
	}
}
