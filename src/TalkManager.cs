/*
 * Holds one dialogue script as a list of TalkData loaded from XML and hands out entries one at a
 * time through a cursor. LoadData fills Datas either from a local Resources path chosen by system
 * language or from a download whose callback sets Datas. It then resets the cursor and Tag.
 * NextTalkData advances the cursor, skipping entries whose tag is set but differs from the current
 * Tag. Seek and IsEnd move and test the same cursor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;


public class TalkManager : MonoBehaviour
{
    private const string TAG_NAME = "###";
    private const string TAG_SPEARATOR = "*/*";

	public enum TYPE
	{
		CH_IN		    = 1,	// 캐릭터 블리팅
		CH_OUT		    = 2,	// 캐릭터 블리팅 안보이게
		CH_OUT_ALL	    = 3,	// 캐릭터 블리팅 다 안보이게

		NARRATION		= 10,	// 나레이션
				
		SELECT		    = 20,	// 선택지

		MINICUT		    = 30,	// 미니 컷

		ANIMATION		= 40,	// 애니메이션
	
		REPORT		    = 50,	// 정보
												
		ILLUST		    = 60,	// 삽화

		ITEM		    = 70,	// 아이템
	}

	public enum ANIMATION
	{
		FADE_INOUT	    = 1,	// 페이드 인&아웃
		SHAKE		    = 3,	// 흔들기
		REMIND_ON	    = 4,	// 생각리마인드
		POWER_OFF	    = 5,	// 정전
		DOOR_OPEN	    = 7,	// 문 열림
		DOOR_CLOSE	    = 8,	// 문 닫힘
		FADE_IN		    = 10,	// 페이드 인
		REMIND_OFF	    = 20	// 생각리마인드 끄기
	}
	
	public enum POSITION
	{
		CENTER		    = 0,
		LEFT		    = 1,
		RIGHT		    = 2
	}
	
	public List<TalkData> Datas;
	
	private int _index;
	/// <summary>
	/// An entry with a nonzero tag is returned only while Tag equals that tag. Entries with tag 0
	/// always pass.
	/// </summary>
	public int Tag;

	private bool _isUrl = false;        // 웹데이터 사용여부
	
	public IEnumerator LoadData(string fileName)
	{
		if(_isUrl)
		{
			Action<List<TalkData>> actionDownload = XmlDownloadComplete;
			string url = string.Format("http://content.example/EmotionallyWhiteRe/Xml/{0}.xml", fileName);
			
			yield return StartCoroutine(XmlParser.ReadFromUrl<TalkData>(url, actionDownload) );
		}
		else
		{
			Datas = XmlParser.Read<TalkData>(GetLocalizedXmlPath(fileName));
		}

		_index = 0;
		Tag = 0;
	}
	
	/// <summary>
	/// Follows the same language rule as the JSON loader: TW only for Traditional Chinese, EN
	/// otherwise.
	/// </summary>
	private String GetLocalizedXmlPath(String fileName)
	{
		string return_value = string.Empty;
		
		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			return_value = string.Format("Xml/EN/{0}", fileName);
		}
		else
		{
			if( Application.systemLanguage == SystemLanguage.English ) {
				return_value = string.Format("Xml/EN/{0}", fileName);
			}
			else if( Application.systemLanguage == SystemLanguage.ChineseTraditional ) {
				return_value = string.Format("Xml/TW/{0}", fileName);
			}
			else {
				return_value = string.Format("Xml/EN/{0}", fileName);
			}
		}
		
		return return_value;
	}

	void XmlDownloadComplete(List<TalkData> datas)
	{
		Datas = datas;
	}
	
	#region [ CONTROLL MEHTOD ]
	public void Seek(int index)
	{
		// Clamps negative values to 0. An index past the end is allowed; it makes IsEnd true and
		// NextTalkData return null.
		_index = Mathf.Max(index, 0);
	}

    // 생방 사건 이후 _index 값 보정용 메쏘드
    public int GetIndex()
    {
        return _index;
    }
	
	public TalkData getTalkData(int index)
	{
		return Datas[index];
	}
	
	/// <summary>
	/// Example: with Tag 2 and tags [0, 1, 2] starting at index 0, the first call returns entry 0.
	/// The next call skips entry 1 and returns entry 2, leaving the cursor at 3. If skipping runs
	/// past the end, the result is null.
	/// </summary>
	public TalkData NextTalkData()
	{
        bool remaining_tag = false;		        // 남은 태그가 있는지?
        
        do {
			if( _index >= Datas.Count )
			{
				return null;
			}
			else
			{
				TalkData td = Datas[_index];
				
				// talkTag가 포함되어 있으면 태그처리를한다
				if( td.tag != 0 && this.Tag != td.tag )
				{
					++_index;
					remaining_tag = true;
				}
				else
				{
					remaining_tag = false;
				}
			}
        }while(remaining_tag);
		
		// The post-increment returns the matched entry and leaves the cursor on the next one.
		return Datas[_index++];
	}

	public bool IsEnd()
	{
		if( _index >= Datas.Count )
			return true;
		else
			return false;
	}
	#endregion // CONTROLL
}
