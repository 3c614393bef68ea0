/*
 * Premium package popup. StartLayer loads localized artwork, plays the scale-up animation and sets
 * the checkbox from the stored auto-popup flag, and OnClose writes the checkbox back before
 * closing. A visible check mark means the popup should not open by itself. SceneRoom reads the
 * flag when the room starts, and LayerTodayCheck turns it back on.
 */
using UnityEngine;

public class LayerPremium : BCLayer 
{
	public GameObject ObjectCheck;
	public Animation Anim;

	public UI2DSprite Sprite_Premium_Title;
	public UI2DSprite Sprite_Premium_1;
	public UI2DSprite Sprite_Premium_2;
	
	public override void StartLayer()
	{
		base.StartLayer();

		// Only Traditional Chinese gets the tw images; every other language, Korean included,
		// loads the en images.
		if (Application.systemLanguage.Equals(SystemLanguage.Korean))
		{
			Sprite_Premium_1.sprite2D = Resources.Load<Sprite>("Inapp/package_1_en");
			Sprite_Premium_2.sprite2D = Resources.Load<Sprite>("Inapp/package_2_en");
			Sprite_Premium_Title.sprite2D = Resources.Load<Sprite>("Inapp/package_title_en");
		}
		else if (Application.systemLanguage.Equals(SystemLanguage.English))
		{
			Sprite_Premium_1.sprite2D = Resources.Load<Sprite>("Inapp/package_1_en");
			Sprite_Premium_2.sprite2D = Resources.Load<Sprite>("Inapp/package_2_en");
			Sprite_Premium_Title.sprite2D = Resources.Load<Sprite>("Inapp/package_title_en");
		}
		else if (Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional))
		{
			Sprite_Premium_1.sprite2D = Resources.Load<Sprite>("Inapp/package_1_tw");
			Sprite_Premium_2.sprite2D = Resources.Load<Sprite>("Inapp/package_2_tw");
			Sprite_Premium_Title.sprite2D = Resources.Load<Sprite>("Inapp/package_title_tw");
		}
		else
		{
			Sprite_Premium_1.sprite2D = Resources.Load<Sprite>("Inapp/package_1_en");
			Sprite_Premium_2.sprite2D = Resources.Load<Sprite>("Inapp/package_2_en");
			Sprite_Premium_Title.sprite2D = Resources.Load<Sprite>("Inapp/package_title_en");
		}

		Anim.Play("LayerScaleUp");

		gameObject.SetActive(true);

		ObjectCheck.SetActive(!Singleton<UserInfoManager>.Instance.GetPremiumAutoPopup());
	}

	public override void EndLayer()
	{
		base.EndLayer();

		gameObject.SetActive(false);
	}
	
	public void OnClose()
	{
		Singleton<AudioManager>.Instance.Play("effect_1");

		// Example: with auto-popup on, the check starts hidden; one OnCheck shows it, and closing
		// then stores false.
		Singleton<UserInfoManager>.Instance.SetPremiumAutoPopup(!ObjectCheck.activeSelf);

		EndLayer();
	}

	public void OnCheck()
	{
		ObjectCheck.SetActive(!ObjectCheck.activeSelf);
	}
}
