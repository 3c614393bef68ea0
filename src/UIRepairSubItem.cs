/*
 * One shop row for a heroine costume item whose slot is chosen by the GameObject name: hair, body
 * or acc. UpdateLayout shows one of Buy, Equip, UnEquip or CantBuy, based on the equipped item for
 * that slot, on ownership and on a fixed set of item codes that gold cannot buy. OnEnable
 * subscribes UpdateLayout to the slot's change event and to ActionItemBuy, and OnDisable removes
 * the same handlers, so every enabled row in a slot refreshes when any row changes it. Purchases
 * go through ItemBuy to OnBuyConfirm, which charges, records ownership, equips hair or body at
 * once and raises the change events.
 */
using UnityEngine;

public class UIRepairSubItem : MonoBehaviour {

	public UILabel LabelTitle;
	
	public UILabel LabelDesc;
	
	public UILabel LabelCost;

	public UISprite SpriteIcon;
	
	public GameObject Buy;
	
	public GameObject Equip;
	
	public GameObject UnEquip;

	public GameObject CantBuy;
	
	// 데이터
	private DataItemHeroin.Item _data;
	
	/// <summary>
	/// 구입 확인 체크.
	/// </summary>
	public void OnBuyConfirm(){

		Singleton<UserInfoManager>.Instance.MinusGold(_data.price);

		Singleton<UserInfoManager>.Instance.AddBuyItem(_data.item_code);

		Singleton<UserInfoManager>.Instance.AddHeroinDataForItem(_data);
			
		Singleton<AudioManager>.Instance.Play("effect_2");

		// Only hair and body are equipped on purchase; acc purchases are not equipped here, so the
		// row then shows Equip unless the accessory flag is already on.
		if("hair".Equals(gameObject.name)) {
			
			Singleton<UserInfoManager>.Instance.SetHeroinEquipHair(_data.item_code);
			
			if(Singleton<EventManager>.Instance.ActionHeroinChangeHair != null) {
				
				// Raising the slot event refreshes every enabled row subscribed in OnEnable, this
				// one included.
				Singleton<EventManager>.Instance.ActionHeroinChangeHair();
			}
			
		} else if("body".Equals(gameObject.name)) {
			
			Singleton<UserInfoManager>.Instance.SetHeroinEquipDress(_data.item_code);
			
			if(Singleton<EventManager>.Instance.ActionHeroinChangeDress != null) {
				
				Singleton<EventManager>.Instance.ActionHeroinChangeDress();
			}
		}

		UpdateLayout();

		if(Singleton<EventManager>.Instance.ActionBuyHeroinItem != null) {
			
			Singleton<EventManager>.Instance.ActionBuyHeroinItem();
		}
		
		if(Singleton<EventManager>.Instance.ActionGoldRefresh != null) {
			
			Singleton<EventManager>.Instance.ActionGoldRefresh();
		}
		
		BecomeOfferwallAds.Instance.SendRetention("코스튬_" + _data.name);
		
		SceneBase.Instance.TwitterShare.SetData("g1", _data.item_code, _data.parent.name, _data.name, _data.desc);
		
		BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.TwitterShare);
		
	}
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable() {
		
		if("hair".Equals(gameObject.name)) {
			
			// The handlers added here must match the ones removed in OnDisable. A row whose name
			// matches no slot still listens to ActionItemBuy.
			Singleton<EventManager>.Instance.ActionHeroinChangeHair += UpdateLayout;
			
		} else if("body".Equals(gameObject.name)) {
			
			Singleton<EventManager>.Instance.ActionHeroinChangeDress += UpdateLayout;

		} else if("acc".Equals(gameObject.name)) {
			
			Singleton<EventManager>.Instance.ActionHeroinChangeAcc += UpdateLayout;
		} 
		
		Singleton<EventManager>.Instance.ActionItemBuy += UpdateLayout;
	}
	
	void OnDisable() {
		
		if("hair".Equals(gameObject.name)) {
			
			Singleton<EventManager>.Instance.ActionHeroinChangeHair -= UpdateLayout;
			
		} else if("body".Equals(gameObject.name)) {
			
			Singleton<EventManager>.Instance.ActionHeroinChangeDress -= UpdateLayout;

		} else if("acc".Equals(gameObject.name)) {
			
			Singleton<EventManager>.Instance.ActionHeroinChangeAcc -= UpdateLayout;
		} 
		
		Singleton<EventManager>.Instance.ActionItemBuy -= UpdateLayout;
	}
	
	/// <summary>
	/// 구입 버튼 눌럿을때.
	/// </summary>
	public void OnBuy(){
		
		Singleton<AudioManager>.Instance.Play("effect_1");
		
		SceneBase.Instance.ItemBuy.SetItemInfo(_data.name, _data.price, SpriteIcon, OnBuyConfirm);
		
		BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.ItemBuy);
	}
	
	public void OnEquip(){
		
		Singleton<AudioManager>.Instance.Play("effect_1");
		
		if("hair".Equals(gameObject.name)) {
			
			Singleton<UserInfoManager>.Instance.SetHeroinEquipHair(_data.item_code);
			
			if(Singleton<EventManager>.Instance.ActionHeroinChangeHair != null) {
				
				Singleton<EventManager>.Instance.ActionHeroinChangeHair();
			}
			
		} else if("body".Equals(gameObject.name)) {
			
			Singleton<UserInfoManager>.Instance.SetHeroinEquipDress(_data.item_code);
			
			if(Singleton<EventManager>.Instance.ActionHeroinChangeDress != null) {
				
				Singleton<EventManager>.Instance.ActionHeroinChangeDress();
			} 
			
		} else if("acc".Equals(gameObject.name)) {
			
			// Accessories are set per item code with a bool, unlike hair and body, which store a
			// single code; unequipping passes the same code with false.
			Singleton<UserInfoManager>.Instance.SetHeroinEquipAcc(_data.item_code, true);
			
			if(Singleton<EventManager>.Instance.ActionHeroinChangeAcc != null) {
				
				Singleton<EventManager>.Instance.ActionHeroinChangeAcc();
			}
		} 

		UpdateLayout();
	}
	
	public void OnUnEquip(){
		
		Singleton<AudioManager>.Instance.Play("effect_1");
		
		if("hair".Equals(gameObject.name)) {
			
			// Hair and body are unequipped by storing an empty string as the equipped code.
			Singleton<UserInfoManager>.Instance.SetHeroinEquipHair(string.Empty);
			
			if(Singleton<EventManager>.Instance.ActionHeroinChangeHair != null) {
				
				Singleton<EventManager>.Instance.ActionHeroinChangeHair();
			}
			
		} else if("body".Equals(gameObject.name)) {
			
			Singleton<UserInfoManager>.Instance.SetHeroinEquipDress(string.Empty);
			
			if(Singleton<EventManager>.Instance.ActionHeroinChangeDress != null) {
				
				Singleton<EventManager>.Instance.ActionHeroinChangeDress();
			}
			
		} else if("acc".Equals(gameObject.name)) {
			
			Singleton<UserInfoManager>.Instance.SetHeroinEquipAcc(_data.item_code, false);
			
			if(Singleton<EventManager>.Instance.ActionHeroinChangeAcc != null) {
				
				Singleton<EventManager>.Instance.ActionHeroinChangeAcc();
			}
		} 
		
		UpdateLayout();
	}
	
	/// <summary>
	/// 오퍼월 가챠 - 구입 버튼 눌럿을때.
	/// </summary>
	public void OnCantBuy(){
		
		Singleton<AudioManager>.Instance.Play("effect_1");
		
		// Each gated item has its own prompt: the two acc items show the offerwall use count in a
		// message box, while hair_7 and body_7 ask the parent scene to run OnPremium.
		if("acc_4".Equals(_data.item_code)) {
			
			string message = string.Format(Localization.Get("ROOM_LABEL_28"), Singleton<UserInfoManager>.Instance.GetOfferwallUseCount());
			SceneBase.Instance.MessageBox.SetMessage(message);
			
			SceneBase.Instance.MessageBox.ShowOneButton("확인");
			BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
			
		} else if("acc_5".Equals(_data.item_code)) {
			
			string message = string.Format(Localization.Get("ROOM_LABEL_29"), Singleton<UserInfoManager>.Instance.GetOfferwallUseCount());
			SceneBase.Instance.MessageBox.SetMessage(message);
			
			SceneBase.Instance.MessageBox.ShowOneButton("확인");
			BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
			
		} else if("hair_7".Equals(_data.item_code) || "body_7".Equals(_data.item_code)) {
			
			gameObject.GetComponentInParent<BCScene>().SendMessage("OnPremium");
		}
	}
	
	/// <summary>
	/// Updatelayout
	/// </summary>
	private void UpdateLayout() {
		
		// For an acc row whose flag is off, equip stays empty, so the row falls through to the
		// ownership checks.
		string equip = string.Empty;
		
		if("hair".Equals(gameObject.name)) {
			
			equip = Singleton<UserInfoManager>.Instance.GetHeroinEquipHair();
			
		} else if("body".Equals(gameObject.name)) {
			
			equip = Singleton<UserInfoManager>.Instance.GetHeroinEquipDress();
			
		} else if("acc".Equals(gameObject.name)) {
			
			if(Singleton<UserInfoManager>.Instance.GetHeroinEquipAcc(_data.item_code)) {
				
				equip = _data.item_code;
			}
		}
		
		// The order matters: equipped is checked before owned, and owned before the gated list, so
		// a gated item that is owned shows Equip instead of CantBuy.
		if(_data.item_code.Equals(equip)){
			
			Buy.SetActive(false);
			Equip.SetActive(false);
			UnEquip.SetActive(true);
			CantBuy.SetActive(false);
			
		} else if(Singleton<UserInfoManager>.Instance.IsBuyItem(_data.item_code)) {
			
			Buy.SetActive(false);
			Equip.SetActive(true);
			UnEquip.SetActive(false);
			CantBuy.SetActive(false);
			
		} else if("acc_4".Equals(_data.item_code) || "acc_5".Equals(_data.item_code) || "hair_7".Equals(_data.item_code) || "body_7".Equals(_data.item_code)) {
			
			Buy.SetActive(false);
			Equip.SetActive(false);
			UnEquip.SetActive(false);
			CantBuy.SetActive(true);
			
			if("acc_4".Equals(_data.item_code)) {
				
				// The counter shows uses against a fixed goal, so 2 uses reads 2/3 for acc_4 and
				// 2/6 for acc_5.
				CantBuy.GetComponentInChildren<UILabel>().text = string.Format("{0}/3", Singleton<UserInfoManager>.Instance.GetOfferwallUseCount());
				
			} else if("acc_5".Equals(_data.item_code)) {
				
				CantBuy.GetComponentInChildren<UILabel>().text = string.Format("{0}/6", Singleton<UserInfoManager>.Instance.GetOfferwallUseCount());
				
			} else {
				
				CantBuy.GetComponentInChildren<UILabel>().text = Localization.Get("ROOM_LABEL_30");
			}
			
		} else {
			
			Buy.SetActive(true);
			Equip.SetActive(false);
			UnEquip.SetActive(false);
			CantBuy.SetActive(false);
		}
	}
	
	/// <summary>
	/// 데이터 셋팅.
	/// </summary>
	public void SetData(DataItemHeroin.Item data) {
		
		// Stores the item before UpdateLayout, which reads _data.item_code.
		_data = data;
		
		LabelTitle.text = _data.name;
		LabelDesc.text = _data.desc;
		LabelCost.text = _data.price.ToString();
		SpriteIcon.spriteName = _data.icon;
		SpriteIcon.MakePixelPerfect();
		
		UpdateLayout();
	}
}
