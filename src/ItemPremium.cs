/*
 * Shows one of two objects depending on whether the in-app product InappId is recorded as bought,
 * and starts that purchase when tapped. The bought state is read at Start and again on each
 * ActionItemBuy event while the object is enabled.
 */
using UnityEngine;

using TapjoyUnity;

public class ItemPremium : MonoBehaviour 
{
	public GameObject ObjectBuyBefore;
	public GameObject ObjectBuyAfter;

	public string InappId;

	void Start()
	{
		ItemRefresh();
	}

	public void OnBuy()
	{
		Singleton<AudioManager>.Instance.Play("effect_1");

		Debug.LogError("인앱 아이디 : " + InappId);
		
		SA.Common.Pattern.Singleton<BecomeInappManager>.Instance.InappPurchase(InappId);
	}

	void ItemRefresh()
	{
		if (Singleton<UserInfoManager>.Instance.GetBuyInappId(InappId) == true)
		{
			ObjectBuyBefore.SetActive(false);
			ObjectBuyAfter.SetActive(true);
		}
		else
		{
			ObjectBuyBefore.SetActive(true);
			ObjectBuyAfter.SetActive(false);
		}
	}

	void OnEnable()
	{
		Singleton<EventManager>.Instance.ActionItemBuy += ItemRefresh;
	}

	void OnDisable()
	{
		Singleton<EventManager>.Instance.ActionItemBuy -= ItemRefresh;
	}
}
