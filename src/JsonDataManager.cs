/*
 * Loads game tables from JSON text assets under Resources, picking a language folder from the
 * system language, and turns each table into typed records kept for the rest of the run. Each
 * public getter parses its asset on the first call, stores the result in a field, and returns that
 * same list on later calls. The single-record lookups call their list getter first, so they can be
 * used in any order. The item-code-to-image map is filled only while heroine items are parsed, so
 * GetItemHeroinDatas must run before ItemCodeToFileName. Missing keys become defaults through the
 * small get helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reached through Singleton&lt;JsonDataManager&gt;.Instance, so every caller shares the same
/// cached lists.
/// </summary>
public class JsonDataManager : Singleton<JsonDataManager>
{
	private ArrayList _socialEventDatas;        // 연애 이벤트
	private ArrayList _manDatas;                // 남자정보
	private ArrayList _itemHeroinDatas;         // 여주 아이템 (OpenHeroin)
	private ArrayList _itemManDatas;            // 남자 아이템
	private ArrayList _itemChipDatas;           // 에너지
	
	private ArrayList _emotionDatas;            // 감정선
	private ArrayList _storyFlowDatas;          // 스토리 흐름
	
	private ArrayList _powerOffDatas1;          // 틴2 전력공급이 끊김 1
	private ArrayList _powerOffDatas2;          // 틴2 전력공급이 끊김 2

	private ArrayList _questDatas;              // 퀘스트

	/// <summary>
	/// Maps each heroine item_code to its image name and is filled only by GetItemInfo.
	/// Dictionary.Add there throws ArgumentException if two hair or body entries share an
	/// item_code.
	/// </summary>
	private Dictionary<string, string> _itemCodeToFileName  = new Dictionary<string, string>();      // ItemCode to Filename
	/// <summary>
	/// Per-code cache for GetChItemPos, so each character code's positions are parsed only once.
	/// </summary>
	private Dictionary<string, DataChItemPos> _chItemPosDatas = new Dictionary<string, DataChItemPos>();

	/// <summary>
	/// The get helpers read one field and fall back to a default when the key is absent: null here,
	/// then string.Empty, a null array, 0, 0.0f or false. They still need a non-null jsonObject.
	/// </summary>
	private JSONObject getJSONObject(JSONObject jsonObject, string key)
	{
		if ( jsonObject.HasField(key) )
			return jsonObject.GetField(key);
		else
			return null;
	}

	private string getString(JSONObject jsonObject, string key)
	{
		if ( jsonObject.HasField(key) )
			return jsonObject.GetField(key).str;
		else
			return string.Empty;
	}
	
	/// <summary>
	/// Builds an array as long as the JSON array and copies each element's str value into it. A
	/// missing key gives null, not an empty array.
	/// </summary>
	private string[] getStringArray(JSONObject jsonObject, string key)
	{
		if ( jsonObject.HasField(key) )
		{
			string[] retValue = new string[jsonObject.GetField(key).list.Count];
			for ( int j = 0; j < jsonObject.GetField(key).list.Count; j++ )
			{
				retValue[j] = jsonObject.GetField(key).list[j].str;
			}
			return retValue;
		}
		else
			return null;
	}

	/// <summary>
	/// The cast truncates toward zero, so 3.9 becomes 3 and -2.5 becomes -2.
	/// </summary>
	private int getInt(JSONObject jsonObject, string key)
	{
		if ( jsonObject.HasField(key) )
			return (int)jsonObject.GetField(key).n;
		else
			return 0;
	}

	private float getFloat(JSONObject jsonObject, string key)
	{
		if ( jsonObject.HasField(key) )
			return jsonObject.GetField(key).n;
		else
			return 0.0f;
	}

	private bool getBool(JSONObject jsonObject, string key)
	{
		if ( jsonObject.HasField(key) )
			return jsonObject.GetField(key).b;
		else
			return false;
	}
	
	/// <summary>
	/// Builds a Resources path such as Json/TW/Quest. Only Traditional Chinese picks TW; every
	/// other language, Korean included, resolves to the EN folder.
	/// </summary>
	private String GetLocalizedJsonPath(String file_name)
	{
		string return_value = string.Empty;
		
		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			return_value = string.Format("Json/EN/{0}", file_name);
		}
		else
		{
			if( Application.systemLanguage == SystemLanguage.English ) {
				return_value = string.Format("Json/EN/{0}", file_name);
			}
			else if( Application.systemLanguage == SystemLanguage.ChineseTraditional ) {
				return_value = string.Format("Json/TW/{0}", file_name);
			}
			else {
				return_value = string.Format("Json/EN/{0}", file_name);
			}
		}
		
		return return_value;
	}
	
	/// <summary>
	/// Throws KeyNotFoundException for a code that has not been registered. Entries are added only
	/// while GetItemHeroinDatas runs, so that call must come first.
	/// </summary>
	public string ItemCodeToFileName(string itemCode)
	{
		return _itemCodeToFileName[itemCode];
	}
	
	/// <summary>
	/// Resources.Load with an as-cast yields null when the asset is missing, and reading .text then
	/// throws. The same holds for every loader below.
	/// </summary>
	public ArrayList GetSocialEventDatas()
	{
		if(_socialEventDatas == null)
		{
			TextAsset socialEventData = Resources.Load(GetLocalizedJsonPath("SocialEvent")) as TextAsset;
			JSONObject socialEventDatas = new JSONObject(socialEventData.text);
			
			_socialEventDatas = new ArrayList();
			
			for(int i = 0; i < socialEventDatas.list.Count; i++)
			{
				UISocialEventItem.Data socialEvent = new UISocialEventItem.Data();
				// The index is the entry's position in the JSON array, so the third event gets 2.
				socialEvent.index        = i;
				socialEvent.background   = getString(socialEventDatas.list[i], "background");
				socialEvent.icon         = getString(socialEventDatas.list[i], "icon");
				socialEvent.text         = getString(socialEventDatas.list[i], "text");
				socialEvent.give_gold    = getInt(socialEventDatas.list[i],    "give_gold");
				
				_socialEventDatas.Add(socialEvent);
			}
		}
		
		return _socialEventDatas;
	}

	/// <summary>
	/// Each entry needs an info object. Without one, getJSONObject returns null and the getString
	/// calls that follow throw.
	/// </summary>
	public ArrayList GetManDatas()
	{
		if(_manDatas == null)
		{
			TextAsset manData = Resources.Load(GetLocalizedJsonPath("Mans")) as TextAsset;
			JSONObject manDatas = new JSONObject(manData.text);
		
			_manDatas = new ArrayList();
			
			for(int i = 0; i < manDatas.list.Count; i++)
			{
				DataMan man = new DataMan();
				man.index        = i;
				man.code         = getString(manDatas.list[i], "code");
				
				// info
				JSONObject infoObject = getJSONObject(manDatas.list[i], "info");
				
				man.info.name        = getString(infoObject, "name");
				man.info.age         = getString(infoObject, "age");
				man.info.sex         = getString(infoObject, "sex");
				man.info.height      = getString(infoObject, "height");
				man.info.location    = getString(infoObject, "location");
				man.info.job         = getString(infoObject, "job");
				man.info.test        = getString(infoObject, "test");

				_manDatas.Add(man);
			}
		}
		
		return _manDatas;
	}

	/// <summary>
	/// The index is the position in the Mans array. Outside 0..Count-1, the ArrayList indexer
	/// throws ArgumentOutOfRangeException.
	/// </summary>
	public DataMan GetManData(int index)
	{
		ArrayList manDatas = GetManDatas();
		return (DataMan)manDatas[index];
	}
	
	/// <summary>
	/// Builds one hair or body item. As a side effect, it registers item_code → image in
	/// _itemCodeToFileName.
	/// </summary>
	private DataItemHeroin.Item GetItemInfo(JSONObject jsonObject)
	{
		DataItemHeroin.Item data;
		
		data = new DataItemHeroin.Item();
		
		data.item_code    = getString(jsonObject, "item_code");
		data.name         = getString(jsonObject, "name");
		data.desc         = getString(jsonObject, "desc");
		data.image        = getString(jsonObject, "image");
		data.icon         = getString(jsonObject, "icon");
		data.price        = getInt(jsonObject, "price");
		data.stat_index   = getInt(jsonObject, "stat_index");
		data.man_index    = getInt(jsonObject, "man_index");
		data.add_stat     = getInt(jsonObject, "add_stat");
		data.add_point    = getInt(jsonObject, "add_point");
		
		_itemCodeToFileName.Add(data.item_code, data.image);

		return data;		
	}

	/// <summary>
	/// Each heroine entry holds a hair item and a body item, and both must be present. Each is
	/// built by GetItemInfo and points back to its owning DataItemHeroin through parent.
	/// </summary>
	public ArrayList GetItemHeroinDatas()
	{
		if(_itemHeroinDatas == null)
		{
			TextAsset itemHeroinData = Resources.Load(GetLocalizedJsonPath("ItemHeroin")) as TextAsset;
			JSONObject itemHeroinDatas = new JSONObject(itemHeroinData.text);
			
			_itemHeroinDatas = new ArrayList();
			
			for(int i = 0; i < itemHeroinDatas.list.Count; i++)
			{
				DataItemHeroin dataItemHeroin = new DataItemHeroin();
				dataItemHeroin.index        = i;
				dataItemHeroin.name         = getString(itemHeroinDatas.list[i], "name");
				
				// hair
				JSONObject hairObject = getJSONObject(itemHeroinDatas.list[i], "hair");
				
				dataItemHeroin.hair = GetItemInfo(hairObject);
				dataItemHeroin.hair.parent = dataItemHeroin;
				
				// body
				JSONObject bodyObject = getJSONObject(itemHeroinDatas.list[i], "body");
				
				dataItemHeroin.body = GetItemInfo(bodyObject);
				dataItemHeroin.body.parent = dataItemHeroin;
				
				_itemHeroinDatas.Add(dataItemHeroin);
			}
		}
		
		return _itemHeroinDatas;
	}

	public ArrayList GetItemManDatas()
	{
		if(_itemManDatas == null)
		{
			TextAsset itemManData = Resources.Load(GetLocalizedJsonPath("ItemMan")) as TextAsset;
			JSONObject itemManDatas = new JSONObject(itemManData.text);
			
			_itemManDatas = new ArrayList();
			
			for(int i = 0; i < itemManDatas.list.Count; i++)
			{
				DataItemMan dataItemMan = new DataItemMan();
				dataItemMan.index       = i;
				dataItemMan.item_code   = getString(itemManDatas.list[i], "item_code");
				dataItemMan.title       = getString(itemManDatas.list[i], "title");
				dataItemMan.name        = getString(itemManDatas.list[i], "name");
				dataItemMan.icon1       = getString(itemManDatas.list[i], "icon1");
				dataItemMan.icon2       = getString(itemManDatas.list[i], "icon2");
				dataItemMan.price       = getInt(itemManDatas.list[i], "price");
				dataItemMan.man_index   = getInt(itemManDatas.list[i], "man_index");
				dataItemMan.man_code    = getString(itemManDatas.list[i], "man_code");
				dataItemMan.set_image   = getString(itemManDatas.list[i], "set_image");
				dataItemMan.hair_image  = getString(itemManDatas.list[i], "hair_image");
				
				_itemManDatas.Add(dataItemMan);
			}
		}
		
		return _itemManDatas;
	}

	/// <summary>
	/// Linear search that returns the first entry whose item_code matches exactly (ordinal,
	/// case-sensitive), or null when none does.
	/// </summary>
	public DataItemMan GetItemManData(string item_code)
	{
		ArrayList itemManList = GetItemManDatas();
		
		foreach(DataItemMan dataItemMan in itemManList)
		{
			if(dataItemMan.item_code.Equals(item_code) == true)
			{
				return dataItemMan;
			}
		}
		
		return null;
	}

	public ArrayList GetItemChipDatas()
	{
		if(_itemChipDatas == null)
		{
			TextAsset itemChipData = Resources.Load(GetLocalizedJsonPath("ItemChip")) as TextAsset;
			JSONObject itemChipDatas = new JSONObject(itemChipData.text);
			
			_itemChipDatas = new ArrayList();
			
			for(int i = 0; i < itemChipDatas.list.Count; i++)
			{
				DataItemChip itemChip = new DataItemChip();
				itemChip.index        = i;
				itemChip.item_code    = getString(itemChipDatas.list[i], "item_code");
				itemChip.name         = getString(itemChipDatas.list[i], "name");
				itemChip.icon         = getString(itemChipDatas.list[i], "icon");
				itemChip.price        = getInt(itemChipDatas.list[i], "price");
				
				_itemChipDatas.Add(itemChip);
			}
		}
		
		return _itemChipDatas;
	}

	/// <summary>
	/// Follows the same bounds rule as GetManData, indexed by position in the ItemChip array.
	/// </summary>
	public DataItemChip GetItemChipData(int index)
	{
		ArrayList itemChipDatas = GetItemChipDatas();
		return (DataItemChip)itemChipDatas[index];
	}

	/// <summary>
	/// Caches one DataChItemPos per code. On a cache miss, the whole ChItemPos asset is reloaded
	/// and reparsed to read just that code's entry.
	/// </summary>
	public DataChItemPos GetChItemPos(string code)
	{
		if (!_chItemPosDatas.ContainsKey(code))
		{
			DataChItemPos data = new DataChItemPos();
			
			TextAsset textAsset = Resources.Load(GetLocalizedJsonPath("ChItemPos")) as TextAsset;
			JSONObject chItemPosDatas = new JSONObject(textAsset.text);
			
			// The top-level object is keyed by character code, and each value holds two-element
			// [x, y] number arrays.
			JSONObject jsonObject = getJSONObject(chItemPosDatas, code);
			data.code = code;
			
			// face
			JSONObject subObject = getJSONObject(jsonObject, "face");
			
			// face, hair and set are required. A missing one leaves subObject null and throws
			// here, and an unknown code throws one step earlier.
			data.face.x = subObject.list[0].n;
			data.face.y = subObject.list[1].n;

			// hair
			subObject = getJSONObject(jsonObject, "hair");
			
			data.hair.x = subObject.list[0].n;
			data.hair.y = subObject.list[1].n;

			// set
			subObject = getJSONObject(jsonObject, "set");
			
			data.set.x = subObject.list[0].n;
			data.set.y = subObject.list[1].n;
			
			// acc
			subObject = getJSONObject(jsonObject, "acc");
			
			// acc is optional. When it is absent, data.acc keeps whatever value DataChItemPos
			// starts it with.
			if (subObject != null)
			{
				data.acc.x = subObject.list[0].n;
				data.acc.y = subObject.list[1].n;
			}

			_chItemPosDatas.Add(code, data);
		}
		
		// Both branches read from the dictionary, so repeated calls with one code return the same
		// instance.
		return _chItemPosDatas[code];
	}

	/// <summary>
	/// Emotion is an array of string arrays, and index picks one row. For [["a","b"],["c"]], index
	/// 1 gives {"c"}.
	/// </summary>
	public string[] GetEmotion(int index)
	{
		if(_emotionDatas == null)
		{
			TextAsset textAsset = Resources.Load(GetLocalizedJsonPath("Emotion")) as TextAsset;
			JSONObject emotionDatas = new JSONObject(textAsset.text);
			
			_emotionDatas = new ArrayList();
			
			for(int i = 0; i < emotionDatas.list.Count; i++)
			{
				string[] items = new string[emotionDatas.list[i].list.Count];

				for(int j = 0; j < emotionDatas.list[i].list.Count; j++)
				{
					items[j] = emotionDatas.list[i].list[j].str;
				}
				
				_emotionDatas.Add(items);
			}
		}

		return (string[])_emotionDatas[index];
	}

	/// <summary>
	/// StoryFlow is an array of step lists, and index picks one list. Each step carries type, file
	/// and files, with files null when absent.
	/// </summary>
	public DataStoryFlow[] GetStoryFlow(int index)
	{
		if(_storyFlowDatas == null)
		{
			TextAsset textAsset = Resources.Load(GetLocalizedJsonPath("StoryFlow")) as TextAsset;
			JSONObject StoryFlowDatas = new JSONObject(textAsset.text);
			
			_storyFlowDatas = new ArrayList();
		
			for(int i = 0; i < StoryFlowDatas.list.Count; i++)
			{
				DataStoryFlow[] subDatas = new DataStoryFlow[StoryFlowDatas.list[i].list.Count];
				
				for(int j = 0; j < StoryFlowDatas.list[i].list.Count; j++)
				{
					subDatas[j] = new DataStoryFlow();
					subDatas[j].type     = getInt(StoryFlowDatas.list[i].list[j], "type");
					subDatas[j].file     = getString(StoryFlowDatas.list[i].list[j], "file");
					subDatas[j].files    = getStringArray(StoryFlowDatas.list[i].list[j], "files");
				}
				
				_storyFlowDatas.Add(subDatas);
			}
		}
		
		return (DataStoryFlow[])_storyFlowDatas[index];
	}
	
	/// <summary>
	/// PowerOff1 and PowerOff2 are parsed the same way into text/image pairs but cached separately.
	/// </summary>
	public ArrayList GetPowerOffDatas1()
	{
		if(_powerOffDatas1 == null)
		{
			TextAsset textAsset = Resources.Load(GetLocalizedJsonPath("PowerOff1")) as TextAsset;
			JSONObject powerOffDatas1 = new JSONObject(textAsset.text);
			
			_powerOffDatas1 = new ArrayList();
			
			for(int i = 0; i < powerOffDatas1.list.Count; i++)
			{
				DataTextImage textImageData = new DataTextImage();
				textImageData.text = getString(powerOffDatas1.list[i], "text");
				textImageData.image = getString(powerOffDatas1.list[i], "image");
				
				_powerOffDatas1.Add(textImageData);
			}
		}

		return _powerOffDatas1;
	}

	public ArrayList GetPowerOffDatas2()
	{
		if(_powerOffDatas2 == null)
		{
			TextAsset textAsset = Resources.Load(GetLocalizedJsonPath("PowerOff2")) as TextAsset;
			JSONObject powerOffDatas2 = new JSONObject(textAsset.text);
			
			_powerOffDatas2 = new ArrayList();
			
			for(int i = 0; i < powerOffDatas2.list.Count; i++)
			{
				DataTextImage textImageData = new DataTextImage();
				textImageData.text = getString(powerOffDatas2.list[i], "text");
				textImageData.image = getString(powerOffDatas2.list[i], "image");
				
				_powerOffDatas2.Add(textImageData);
			}
		}
		
		return _powerOffDatas2;
	}

	/// <summary>
	/// Unlike most tables here, quest records get no index; they are found by filename instead.
	/// </summary>
	public ArrayList GetQuestDatas()
	{
		if(_questDatas == null)
		{
			TextAsset questData   = Resources.Load(GetLocalizedJsonPath("Quest")) as TextAsset;
			JSONObject questDatas = new JSONObject(questData.text);
			
			_questDatas = new ArrayList();
			
			for(int i = 0; i < questDatas.list.Count; i++)
			{
				DataQuest quest = new DataQuest();
				quest.filename      = getString(questDatas.list[i], "filename");
				quest.message       = getString(questDatas.list[i], "message");
				quest.man_index     = getInt(questDatas.list[i], "man_index");
				quest.tag           = getInt(questDatas.list[i], "tag");

				_questDatas.Add(quest);
			}
		}
		return _questDatas;
	}
	
	/// <summary>
	/// Returns the first quest whose filename equals the argument, or null. The argument must be
	/// non-null because Equals is called on it.
	/// </summary>
	public DataQuest GetQuestData(string filename)
	{
		ArrayList questDatas = GetQuestDatas();
		
		for(int i = 0; i < questDatas.Count; i++)
		{
			DataQuest dataQuest = (DataQuest)questDatas[i];
			
			if(filename.Equals(dataQuest.filename) == true)
			{
				return dataQuest;
			}
		}

		return null;
	}
}
