/*
 * Gates startup on device permission and privacy-policy consent, with language-specific sprites
 * chosen in Start. Run as a coroutine, StartPolicyCheck shows the permission panel and waits until
 * ShowPermission clears its flag. It then shows the policy panel and waits until GameStart clears
 * the other flag. GameStart also records consent in PlayerPrefs, so later runs skip the policy
 * step.
 */
using UnityEngine;
using System.Collections;
using SA.Common.Pattern;

public class Policy : MonoBehaviour {

	public GameObject PermissionUI; // 권한
	public GameObject PolicyUI; // 정책 체크

	bool _waitPermission;
	bool _waitPolicy;
	
	public UI2DSprite Sprite_Text_1;
	public UI2DSprite Sprite_Text_2;
	public UI2DSprite Sprite_Box;
	public UIButton Btn_Url;
	public UIButton Btn_Start;

	
	void Start() 
	{
		// Only Traditional Chinese gets its own TW sprites; Korean, English and every other
		// language load the EN set.
		if(Application.systemLanguage.Equals(SystemLanguage.Korean))
		{
			Sprite_Text_1.sprite2D= Resources.Load<Sprite>("Intro/EN/privacypolicy_txt_en01");
			Sprite_Text_2.sprite2D= Resources.Load<Sprite>("Intro/EN/privacypolicy_txt_en02");
			Sprite_Box.sprite2D= Resources.Load<Sprite>("Intro/EN/privacypolicy_txt_en03");
			Btn_Url.normalSprite2D = Resources.Load<Sprite>("Intro/EN/privacypolicy_txt_en04");
			Btn_Start.normalSprite2D = Resources.Load<Sprite>("Intro/EN/privacypolicy_txt_en05");
			
		}			
		else if(Application.systemLanguage.Equals(SystemLanguage.English))
		{
			Sprite_Text_1.sprite2D= Resources.Load<Sprite>("Intro/EN/privacypolicy_txt_en01");
			Sprite_Text_2.sprite2D= Resources.Load<Sprite>("Intro/EN/privacypolicy_txt_en02");
			Sprite_Box.sprite2D= Resources.Load<Sprite>("Intro/EN/privacypolicy_txt_en03");
			Btn_Url.normalSprite2D = Resources.Load<Sprite>("Intro/EN/privacypolicy_txt_en04");
			Btn_Start.normalSprite2D = Resources.Load<Sprite>("Intro/EN/privacypolicy_txt_en05");
			
		}	
		else if(Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional))
		{
			Sprite_Text_1.sprite2D= Resources.Load<Sprite>("Intro/TW/privacypolicy_txt_tw01");
			Sprite_Text_2.sprite2D= Resources.Load<Sprite>("Intro/TW/privacypolicy_txt_tw02");
			Sprite_Box.sprite2D= Resources.Load<Sprite>("Intro/TW/privacypolicy_txt_tw03");
			Btn_Url.normalSprite2D = Resources.Load<Sprite>("Intro/TW/privacypolicy_txt_tw04");
			Btn_Start.normalSprite2D = Resources.Load<Sprite>("Intro/TW/privacypolicy_txt_tw05");
			
		}	
		else
		{
			Sprite_Text_1.sprite2D= Resources.Load<Sprite>("Intro/EN/privacypolicy_txt_en01");
			Sprite_Text_2.sprite2D= Resources.Load<Sprite>("Intro/EN/privacypolicy_txt_en02");
			Sprite_Box.sprite2D= Resources.Load<Sprite>("Intro/EN/privacypolicy_txt_en03");
			Btn_Url.normalSprite2D = Resources.Load<Sprite>("Intro/EN/privacypolicy_txt_en04");
			Btn_Start.normalSprite2D = Resources.Load<Sprite>("Intro/EN/privacypolicy_txt_en05");
			
		}	
	}
	
	public IEnumerator StartPolicyCheck() 
	{
		// Waits one frame before checking, so the coroutine never finishes in the frame it starts.
		yield return null;
		
		// 권한 체크
		if(!Singleton<PelraRaPlugin>.Instance.checkPermission())
		{
			PermissionUI.SetActive(true);			
			_waitPermission = true;		
		}

		// Polls once per frame; if permission was already granted the flag stays false and this
		// loop is skipped.
		while(_waitPermission)
			yield return new WaitForEndOfFrame();
		
		// 정책
		if(PlayerPrefs.GetInt("PolicyUrlCheck", 0) == 0)
		{
			PermissionUI.SetActive(false);
			PolicyUI.SetActive(true);			
			_waitPolicy = true;
		}

		while(_waitPolicy)
			yield return new WaitForEndOfFrame();
		
	}
	
	public void GoUrl() 
	{
		Application.OpenURL("http://admin.policyhost.example/provision/provision.php?lang=en");
	}
	
	
	public void ShowPermission() 
	{
		Singleton<PelraRaPlugin>.Instance.requestPermission();
		// Releases the coroutine's first wait loop once the request call returns.
		_waitPermission = false;
	}
	
	public void GameStart() 
	{
		// Persisted consent makes later StartPolicyCheck runs skip the policy panel.
		PlayerPrefs.SetInt("PolicyUrlCheck", 1);
		_waitPolicy = false;
	}
	
	
	
}
