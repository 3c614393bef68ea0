/*
 * Fills each chip slot in ChipItems, in order, with the chip data at the same index in the JSON
 * list, so the list needs at least as many entries as there are slots.
 */
using UnityEngine;
using System.Collections;

public class UIStatusContent : MonoBehaviour 
{
	public UIChipItem[] ChipItems;
	
	void Start() 
	{
		ArrayList datas = Singleton<JsonDataManager>.Instance.GetItemChipDatas();
		for(int i=0; i < ChipItems.Length; i++) {
			
			ChipItems[i].SetData((DataItemChip)datas[i]);
		}
	}
}
