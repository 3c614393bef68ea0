/*
 * One shop row for a man's outfit item, which shows a buy, equip or unequip button depending on
 * ownership and the man's equipped item. SetData stores the DataItemMan and fills the labels, and
 * UpdateLayout decides which single button is shown. OnBuy opens the shared ItemBuy layer with
 * OnBuyConfirm as its callback; that callback charges, records ownership, equips at once,
 * refreshes gold and opens the share layer. OnEquip and OnUnEquip notify a LayerSpecialDateConfirm
 * ancestor if there is one, and otherwise have the parent BCScene redress the man.
 */
using UnityEngine;

public class UIRepairManItem : MonoBehaviour {

	public UILabel LabelTitle;
	
	public UILabel LabelName;
	
	public UILabel LabelCost;
	
	public UISprite SpriteIcon1;

	public UISprite SpriteIcon2;
	
	public GameObject Buy;
	
	public GameObject Equip;
	
	public GameObject UnEquip;
	
	// 데이터
	private DataItemMan _data;
	
	/// <summary>
	/// 구입 확인 체크.
	/// </summary>
	public void OnBuyConfirm(){
		
		Singleton<UserInfoManager>.Instance.MinusGold(_data.price);
		
		Singleton<UserInfoManager>.Instance.AddBuyItem(_data.item_code);
		
		// A purchase equips the item right away, so UpdateLayout below shows UnEquip.
		Singleton<UserInfoManager>.Instance.SetManEquipItem(_data.index, _data.item_code);
		
		Singleton<AudioManager>.Instance.Play("effect_2");
		
		if(Singleton<EventManager>.Instance.ActionGoldRefresh != null) {
			
			Singleton<EventManager>.Instance.ActionGoldRefresh();
		}
		
		UpdateLayout();
		
		SceneBase.Instance.TwitterShare.SetData(_data.man_code, _data.item_code, _data.title, _data.name, string.Empty);
		
		BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.TwitterShare);
		
		// After a purchase only a LayerSpecialDateConfirm ancestor is notified; the BCScene
		// redress message is sent only from OnEquip and OnUnEquip.
		if(gameObject.GetComponentInParent<LayerSpecialDateConfirm>() != null) {
			
			gameObject.GetComponentInParent<LayerSpecialDateConfirm>().SendMessage("OnChangeItem");
		}
		
		BecomeOfferwallAds.Instance.SendRetention("커플룩_" + _data.name);
	}
	
	/// <summary>
	/// 구입 버튼 눌럿을때.
	/// </summary>
	public void OnBuy(){
		
		Singleton<AudioManager>.Instance.Play("effect_1");
		
		SceneBase.Instance.ItemBuy.SetItemInfo(_data.name, _data.price, SpriteIcon1, OnBuyConfirm);
		
		BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.ItemBuy);
	}
	
	public void OnEquip(){
		
		Singleton<AudioManager>.Instance.Play("effect_1");
		
		Singleton<UserInfoManager>.Instance.SetManEquipItem(_data.index, _data.item_code);
		
		UpdateLayout();
		
		if(gameObject.GetComponentInParent<LayerSpecialDateConfirm>() != null) {
			
			gameObject.GetComponentInParent<LayerSpecialDateConfirm>().SendMessage("OnChangeItem");
			
		} else {
			
			gameObject.GetComponentInParent<BCScene>().SendMessage("OnManChangeDress", _data.man_code);
		}
	}
	
	public void OnUnEquip(){
		
		Singleton<AudioManager>.Instance.Play("effect_1");
		
		// An empty string clears the man's equipped item, and UpdateLayout then shows Equip
		// because the item stays owned.
		Singleton<UserInfoManager>.Instance.SetManEquipItem(_data.index, string.Empty);
		
		UpdateLayout();
		
		if(gameObject.GetComponentInParent<LayerSpecialDateConfirm>() != null) {
			
			gameObject.GetComponentInParent<LayerSpecialDateConfirm>().SendMessage("OnChangeItem");
		} else {
			
			gameObject.GetComponentInParent<BCScene>().SendMessage("OnManChangeDress", _data.man_code);
		}
	}
	
	/// <summary>
	/// Updatelayout
	/// </summary>
	private void UpdateLayout() {
		
		// Exactly one of the three buttons ends up active: an unowned item shows Buy, an owned and
		// equipped item shows UnEquip, and an owned but unequipped item shows Equip.
		if(Singleton<UserInfoManager>.Instance.IsBuyItem(_data.item_code)){
			
			if(_data.item_code.Equals(Singleton<UserInfoManager>.Instance.GetManEquipItem(_data.index))) {
				
				Buy.SetActive(false);
				Equip.SetActive(false);
				UnEquip.SetActive(true);
				
			} else {
				
				Buy.SetActive(false);
				Equip.SetActive(true);
				UnEquip.SetActive(false);
			}
			
		} else {
			
			Buy.SetActive(true);
			Equip.SetActive(false);
			UnEquip.SetActive(false);
		}
	}
	
	/// <summary>
	/// 데이터 셋팅.
	/// </summary>
	public void SetData(DataItemMan data) {
		
		_data = data;
		
		LabelTitle.text = _data.title;
		LabelName.text = _data.name;
		LabelCost.text = _data.price.ToString();
		SpriteIcon1.spriteName = _data.icon1;
		SpriteIcon1.MakePixelPerfect();
		SpriteIcon2.spriteName = _data.icon2;
		
		UpdateLayout();
	}
}
