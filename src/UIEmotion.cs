/*
 * Shows one object per bought emotion chip and a title chosen by how many chips are bought. It
 * refreshes on enable, at Start, and on every ActionBuyChip event while enabled.
 */
using UnityEngine;
using System.Collections;

public class UIEmotion : MonoBehaviour 
{
	public UILabel LabelText;
	public GameObject[] ObjectChips;
	
	void Start()
	{
		UpdateLayout();
	}

	void UpdateLayout()
	{
		ArrayList datas = Singleton<JsonDataManager>.Instance.GetItemChipDatas();
		
		int totalIndex = 0;
		
		for (int index = 0; index < ObjectChips.Length; ++index)
		{
			DataItemChip data = (DataItemChip)datas[index];
			
			if (Singleton<UserInfoManager>.Instance.IsBuyItem(data.item_code) == true)
			{
				ObjectChips[index].SetActive(true);
				
				totalIndex++;
			}
			else
			{
				ObjectChips[index].SetActive(false);
			}
		}
		
		// The bought count picks the title, so EMOTION_NAME needs one more entry than ObjectChips;
		// for example, three bought chips select EMOTION_NAME[3].
		LabelText.text = Strings.EMOTION_NAME[totalIndex];
	}

	void OnEnable()
	{
		Singleton<EventManager>.Instance.ActionBuyChip += UpdateLayout;
		
		UpdateLayout();
	}

	void OnDisable()
	{
		Singleton<EventManager>.Instance.ActionBuyChip -= UpdateLayout;
	}
}
