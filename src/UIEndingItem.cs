/*
 * Represents one partner folder in the ending list. Its index is parsed from the GameObject's
 * name, and it is shown gray and unclickable unless the partner is unlocked and has a happy
 * ending. Touching it clears the selection on every subscribed item through a shared event, marks
 * this one, and sends its index to the parent scene.
 */
using UnityEngine;

public class UIEndingItem : MonoBehaviour 
{
	public UISprite SpriteIcon;
	public UISprite SpriteSelect;
	public UISprite SpritePape;
	public UILabel LabelName;
	public UIButton BtnFolder;
	public GameObject ObjectText;
	
	private int _manIndex;
	
	void Start () 
	{
		// The GameObject name must be an integer string, or int.Parse throws.
		SetIndex(int.Parse(this.name));
	}
	
	public void SetIndex(int manIndex)
	{
		_manIndex = manIndex;
		DataMan dataMan = Singleton<JsonDataManager>.Instance.GetManData(_manIndex);
		SpriteIcon.spriteName = string.Format("folder_profile_1_{0}", _manIndex + 1);
		LabelName.text = dataMan.info.name;
		
		bool isHappyEnding = Singleton<UserInfoManager>.Instance.IsHappyEnding(_manIndex);
		
		if (Singleton<UserInfoManager>.Instance.GetManLocked(_manIndex) || !isHappyEnding)
		{
			SpriteIcon.color = Color.gray;
			SpritePape.gameObject.SetActive(false);
			BtnFolder.enabled = false;
			
			// The lock text appears only for locked partners, not for unlocked ones that lack a
			// happy ending.
			if (Singleton<UserInfoManager>.Instance.GetManLocked(_manIndex))
			{
				ObjectText.SetActive(true);
			}
		}
		else if (isHappyEnding)
		{
			SpriteIcon.color = Color.white;
			SpritePape.gameObject.SetActive(true);
			BtnFolder.enabled = true;
		}
		
	}
	
	public void OnTouch()
	{
		Singleton<AudioManager>.Instance.Play ("effect_1");
		if (!SpriteSelect.gameObject.activeSelf)
		{
			// The shared clear runs before this item's marker is switched on, so the marker just
			// set is not wiped out.
			Singleton<EventManager>.Instance.ActionDeSelectItem();
			SpriteSelect.gameObject.SetActive(true);
			GetComponentInParent<BCScene>().SendMessage("OnSelectItem", _manIndex);
		}
	}
	
	void OnEnable()
	{
		Singleton<EventManager>.Instance.ActionDeSelectItem += DeSelectItem;
	}
	
	void OnDisable()
	{
		Singleton<EventManager>.Instance.ActionDeSelectItem -= DeSelectItem;
	}
	
	void DeSelectItem()
	{
		SpriteSelect.gameObject.SetActive(false);
	}
}
