/*
 * Each time the object is enabled, it shows the heroine's name and sets the background sprite: the
 * tw version for Traditional Chinese and the en version for every other language.
 */
using UnityEngine;

public class UIInfomation : MonoBehaviour 
{
	public UILabel LabelName;
	public UISprite Sprite_Info_Bg;

	void OnEnable()
	{
		LabelName.text = Singleton<UserInfoManager>.Instance.GetHeroinName(); 

		if (Application.systemLanguage.Equals(SystemLanguage.Korean))
		{
			Sprite_Info_Bg.spriteName = "box_info_p3_1_2_en";
		}
		else if (Application.systemLanguage.Equals(SystemLanguage.English))
		{
			Sprite_Info_Bg.spriteName = "box_info_p3_1_2_en";
		}
		else if (Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional))
		{
			Sprite_Info_Bg.spriteName = "box_info_p3_1_2_tw";
		}
		else
		{
			Sprite_Info_Bg.spriteName = "box_info_p3_1_2_en";
		}
	}
}
