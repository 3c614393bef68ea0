/*
 * Shows one heroine costume entry and passes its hair and body data to the two sub-items.
 */
using UnityEngine;

public class UIRepairCostumeItem : MonoBehaviour 
{
	public UILabel LabelTitle;
	
	public UIRepairSubItem Body;
	public UIRepairSubItem Hair;

	DataItemHeroin _data;
	
	public void SetData(DataItemHeroin data)
	{		
		_data = data;
		
		LabelTitle.text = _data.name;
		
		Hair.SetData(_data.hair);
		Body.SetData(_data.body);
	}
}
