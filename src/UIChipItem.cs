/*
 * Shop entry for one emotion chip. SetData stores the chip and shows either the buy or the talk
 * button, and OnBuy opens the shared purchase dialog with OnBuyConfirm as its callback. Confirming
 * spends the gold, records the item, switches to the talk button, raises the chip and gold events,
 * and sends EmotionTalk with the chip index to the parent scene.
 */
using UnityEngine;

public class UIChipItem : MonoBehaviour 
{
	public UISprite SpriteIcon;
	public UILabel LabelName;
	public UILabel LabelGold;
	
	public GameObject ObjectBuy;
	public GameObject ObjectTalk;

	DataItemChip _data;

	public void OnBuyConfirm()
	{
		Singleton<UserInfoManager>.Instance.MinusGold(_data.price);
		Singleton<UserInfoManager>.Instance.AddBuyItem(_data.item_code);
		Singleton<AudioManager>.Instance.Play("effect_2");

		ObjectBuy.SetActive(false);
		ObjectTalk.SetActive(true);
		
		if (Singleton<EventManager>.Instance.ActionBuyChip != null)
		{
			Singleton<EventManager>.Instance.ActionBuyChip();
		}
		
		if (Singleton<EventManager>.Instance.ActionGoldRefresh != null)
		{
			Singleton<EventManager>.Instance.ActionGoldRefresh();
		}

		// SendMessage calls EmotionTalk on the GameObject of the nearest parent BCScene, such as
		// SceneRoom.
		GetComponentInParent<BCScene>().SendMessage("EmotionTalk", _data.index);

		BecomeOfferwallAds.Instance.SendRetention("감정칩_" + _data.name);
	}

	public void OnBuy()
	{
		Singleton<AudioManager>.Instance.Play("effect_1");
		
		SceneBase.Instance.ItemBuy.SetItemInfo(_data.name, _data.price, SpriteIcon, OnBuyConfirm);
		BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.ItemBuy);
	}

	public void OnTalk()
	{
		Singleton<AudioManager>.Instance.Play("effect_1");
		
		GetComponentInParent<BCScene>().SendMessage("EmotionTalk", _data.index);
	}

	public void SetData(DataItemChip data)
	{
		_data = data;

		SpriteIcon.spriteName = _data.icon;
		LabelName.text = _data.name;
		LabelGold.text = _data.price.ToString();
		
		if (Singleton<UserInfoManager>.Instance.IsBuyItem(_data.item_code))
		{
			ObjectBuy.SetActive(false);
			ObjectTalk.SetActive(true);
		}
		else
		{
			ObjectBuy.SetActive(true);
			ObjectTalk.SetActive(false);
		}
	}
}
