/*
 * At Start, fills the costume and man repair items from the item data lists, pairing slot i with
 * entry i, so each list must be at least as long as its slot array.
 */
using UnityEngine;
using System.Collections;

public class UIRepairContent : MonoBehaviour 
{
	public UIRepairCostumeItem[] CostumeItems;
	public UIRepairManItem[] ManItems;

	void Start()
	{
		ArrayList ihDatas = Singleton<JsonDataManager>.Instance.GetItemHeroinDatas();
		ArrayList imDatas = Singleton<JsonDataManager>.Instance.GetItemManDatas();
		
		for (int index = 0; index < CostumeItems.Length; ++index)
		{
			CostumeItems[index].SetData((DataItemHeroin)ihDatas[index]);
		}
		
		for (int index = 0; index < ManItems.Length; ++index)
		{
			ManItems[index].SetData((DataItemMan)imDatas[index]);
		}
	}
}
