/*
 * Shows a profile card for one man, filled from the JSON man data, and hands control back to the
 * talk flow when it closes. SetData copies the info fields into labels and loads a portrait and a
 * language-specific background. StartLayer plays the scale-up animation and shows the card. OnNext
 * plays two sounds and calls EndLayer, which sends LoadTalkData with argument 0 to the parent
 * scene before hiding the card.
 */
using UnityEngine;

public class LayerBetaReport : BCLayer {
	
	// 애니메이션.
	public Animation Anim;
	
	public UILabel LabelName;
	
	public UILabel LabelAge;
	
	public UILabel LabelSex;
	
	public UILabel LabelHeight;
	
	public UILabel LabelLocation;
	
	public UILabel LabelJob;
	
	public UILabel LabelTest;
	
	public UILabel LabelDesc;
	
	public UI2DSprite SpritePicture;

	public UI2DSprite Sprite_Test_Bg;
	
	public void SetData(string manCode, string desc) {
		
		DataMan data = Singleton<JsonDataManager>.Instance.GetManData(Integers.ManCodeToIndex(manCode));
		
		LabelName.text = data.info.name;
		LabelAge.text = data.info.age;
		LabelHeight.text = data.info.height;
		LabelLocation.text = data.info.location;
		LabelJob.text = data.info.job;
		LabelTest.text = data.info.test;
		LabelSex.text = data.info.sex;
		LabelDesc.text = desc;
		
		// The portrait is chosen by data.index + 1, so index 0 loads bg_p7_1_c1.
		SpritePicture.sprite2D = (Sprite)Resources.Load(string.Format("Scene/Talk/bg_p7_1_c{0}", (data.index + 1)), typeof(Sprite));

		// Only Traditional Chinese gets the _tw background; every other language, Korean included,
		// uses _en.
		if(UnityEngine.Application.systemLanguage.Equals(SystemLanguage.English)) {
			
			Sprite_Test_Bg.sprite2D = Resources.Load<Sprite>("Scene/Talk/bg_p7_1_en");
			
		} else if(UnityEngine.Application.systemLanguage.Equals(SystemLanguage.Korean)) {
			
			Sprite_Test_Bg.sprite2D = Resources.Load<Sprite>("Scene/Talk/bg_p7_1_en");
			
		} else if(UnityEngine.Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional)) {
			
			Sprite_Test_Bg.sprite2D = Resources.Load<Sprite>("Scene/Talk/bg_p7_1_tw");
			
		} else {
			
			Sprite_Test_Bg.sprite2D = Resources.Load<Sprite>("Scene/Talk/bg_p7_1_en");
		}
	}
	
	/// <summary>
	/// Starts the layer.
	/// </summary>
	public override void StartLayer() {
		
		base.StartLayer();
		
		Anim.Play("LayerScaleUp");
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Ends the layer.
	/// </summary>
	public override void EndLayer() {
		
		base.EndLayer();
		
		// The parent BCScene is found and messaged before this object is deactivated.
		gameObject.GetComponentInParent<BCScene>().SendMessage("LoadTalkData", 0);
		gameObject.SetActive(false);
	}
	
	public void OnNext() {
		
		Singleton<AudioManager>.Instance.Play("effect_1");
		Singleton<AudioManager>.Instance.Play("effect_7");
		EndLayer();
	}
}
