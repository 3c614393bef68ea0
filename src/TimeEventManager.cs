using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Asks the event server once, on start, for the running time events this player has not
/// received, and raises OnHasEvent for each.
/// </summary>
public class TimeEventManager : Singleton<TimeEventManager>
{
	public event Action<DataServerEvent> OnHasEvent;

	IEnumerator Start()
	{
		CouponID couponID = Singleton<CouponID>.Instance;
		while (couponID.IsAsking)
		{
			yield return null;
		}
		if (couponID.UserID == string.Empty)
		{
			yield break;
		}

		WWWForm form = new WWWForm();
		form.AddField("userId", couponID.UserID);
		WWW www = new WWW(CouponManager.URL + "event", form);
		yield return www;

		JSONObject json = www.error == null ? new JSONObject(www.text) : null;
		www.Dispose();

		if (json != null && CouponManager.IsOK(json) && json.HasField("events"))
		{
			foreach (JSONObject item in json.GetField("events").list)
			{
				DataServerEvent data = new DataServerEvent();
				data.compList = CouponManager.ReadRewards(item.GetField("compList"));
				if (OnHasEvent != null)
				{
					OnHasEvent(data);
				}
			}
		}
	}
}
