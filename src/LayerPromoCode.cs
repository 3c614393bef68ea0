/*
 * Redeems a typed coupon through a chain of numbered HTTP posts, with every reply routed to
 * onHttpRequest by request id. StartLayer reuses the stored coupon user id, or posts request 1 to
 * get a new one. OnCouponUse posts request 2 to check the code. On an accepted check, ReadyCoupon
 * posts request 3 to redeem it. On success, UseCoupon grants the reward and posts request 4 to
 * confirm. The shared _userId and the coupon label supply the fields of each post. The use button
 * is disabled while a request is pending and re-enabled when any reply arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LayerPromoCode : BCLayer 
{
	public Animation Anim;
	
	/// <summary>
	/// The coupon user id sent with requests 2 to 4. It is filled from storage in StartLayer, or
	/// from the reply to request 1.
	/// </summary>
	private string _userId;
	
	public UILabel LabelCoupon;
	public UIButton BtnUse;
	
	public GameObject Coupon;
	public GameObject Reward;
	
	/// <summary>
	/// The handler is subscribed only while the panel is enabled, so replies that arrive after it
	/// closes are not handled here.
	/// </summary>
	void OnEnable()
	{
		Singleton<WWWManager>.Instance.OnHttpRequest += onHttpRequest;
	}
	
	void OnDisable()
	{
		Singleton<WWWManager>.Instance.OnHttpRequest -= onHttpRequest;
	}
	
	void onHttpRequest(int id, WWW www)
	{
		// Re-enabled before checking for errors, so a failed request still lets the user try
		// again.
		BtnUse.enabled = true;
		
		if (www.error != null)
		{
			Debug.Log("[Error] " + www.error);
			return ;
		}
		
		// Only UnityException is caught and logged. Any other exception raised while reading the
		// reply propagates to the caller.
		try 
		{
			JSONObject json = new JSONObject(www.text);
				
			string result = json.GetField("code").str;
			string desc = json.GetField("desc").str;
			
			switch (id)
			{
				case 1:
					// The id from the reply is kept in memory and in storage. On failure the panel
					// closes, since the later requests need this id.
					if ("Y".Equals(result))
					{
						_userId = desc;
						Singleton<UserInfoManager>.Instance.SetCouponUserId(desc);
					}
					else
					{
						EndLayer();
					}
					break;
					
				case 2:
					// Either of these two codes lets redemption go ahead. Any other code shows the
					// server's description in a one-button message box.
					if ("NUC".Equals(result) || "CTBU".Equals(result))
					{
						ReadyCoupon();
					}
					else
					{
						SceneBase.Instance.MessageBox.SetMessage(desc);
						SceneBase.Instance.MessageBox.ShowOneButton("확인");
						BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
					}
					break;
					
				case 3:
					if ("Y".Equals(result))
					{
						UseCoupon();
					}
					else
					{
						SceneBase.Instance.MessageBox.SetMessage(desc);
						SceneBase.Instance.MessageBox.ShowOneButton("확인");
						BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
					}
					break;
					
				case 4:
					// A successful confirmation needs no further action. Only a failure is shown
					// to the user.
					if ("Y".Equals(result))
					{
					}
					else
					{
						SceneBase.Instance.MessageBox.SetMessage(desc);
						SceneBase.Instance.MessageBox.ShowOneButton("확인");
						BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
					}
					break;
			}
		} 
		catch (UnityException e) 
		{
			Debug.Log(e.Message);
		} 
	}
	
	
	/// <summary>
	/// Disables the button first so the check cannot be sent again until the reply arrives.
	/// </summary>
	public void OnCouponUse()
	{
		BtnUse.enabled = false;
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("userId", _userId);
		dic.Add("packageNm", "com.example.storygame");
		dic.Add("couponNum", LabelCoupon.text);
		Singleton<WWWManager>.Instance.post(2, "http://coupon.example/couponService/couponUs/excuteChkCoupon.ctv", dic);
	}
	
	void ReadyCoupon()
	{
		BtnUse.enabled = false;
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("userId", _userId);
		dic.Add("packageNm", "com.example.storygame");
		dic.Add("couponNum", LabelCoupon.text);
		dic.Add("certFlag", "Y");
		Singleton<WWWManager>.Instance.post(3, "http://coupon.example/couponService/couponUs/excuteUseCoupon.ctv", dic);
	}
	
	/// <summary>
	/// Shows the reward view, adds 50 gold and grants the hair item, then confirms the redemption
	/// with the server.
	/// </summary>
	void UseCoupon()
	{
		Singleton<AudioManager>.Instance.Play ("effect_1");
		Coupon.SetActive(false);
		Reward.SetActive(true);
		
		Singleton<UserInfoManager>.Instance.AddGold(50);
		
		ArrayList	 heroinItemDatas = Singleton<JsonDataManager>.Instance.GetItemHeroinDatas();
		// Stops at the first heroine item whose hair code matches, so the item is bought and
		// applied at most once.
		for (int i = 0; i < heroinItemDatas.Count; i++)
		{
			DataItemHeroin dataItem = (DataItemHeroin)heroinItemDatas[i];
			if ("hair_1".Equals(dataItem.hair.item_code))
			{
				Singleton<UserInfoManager>.Instance.AddBuyItem("hair_1");
				Singleton<UserInfoManager>.Instance.AddHeroinDataForItem(dataItem.hair);
				break;
			}
		}
		
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("userId", _userId);
		dic.Add("packageNm", "com.example.storygame");
		dic.Add("couponNum", LabelCoupon.text);
		Singleton<WWWManager>.Instance.post(4, "http://coupon.example/couponService/couponUs/excuteUseCouponConf.ctv", dic);
		
		Singleton<AudioManager>.Instance.Play ("effect_2");
		
		// The refresh event is raised only when it has subscribers, so other screens can update
		// their gold display.
		if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
		{
			Singleton<EventManager>.Instance.ActionGoldRefresh();
		}
	}
	
	public override void StartLayer ()
	{
		base.StartLayer ();
		
		Anim.Play("LayerScaleUp");
		// Resets the view to the coupon form, because an earlier visit may have left the reward
		// view showing.
		Coupon.SetActive(true);
		Reward.SetActive(false);
		this.gameObject.SetActive(true);
		
		_userId = Singleton<UserInfoManager>.Instance.GetCouponUserId();
		
		if (string.IsNullOrEmpty(_userId))
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("packageNm", "com.example.storygame");
			Singleton<WWWManager>.Instance.post(1, "http://coupon.example/couponService/init/excuteGenerateUser.ctv", dic);
		}
		
		BtnUse.enabled = true;
	}
	
	public override void EndLayer ()
	{
		base.EndLayer ();
		
		this.gameObject.SetActive(false);
	}
	
	public void OnClose()
	{
		Singleton<AudioManager>.Instance.Play ("effect_1");
		EndLayer();
	}
}
