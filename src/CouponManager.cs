using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Uses a promo code for this player on the coupon server.
/// The coupon and time-event server: form POSTs to URL + name, JSON answers.
///   user  (device)       {"result":"OK","userId":"..."}, the same id for the same device
///   use   (userId, code) {"result":"OK","rewards":[{"compIdx":0,"compCnt":100}, ...]}
///                        or {"result":"FAIL","code":"CUA"|"IC"|"CUBU","message":"..."}
///                        (CUA used by this player, IC unknown code, CUBU over the player's limit)
///   event (userId)       {"result":"OK","events":[{"eventId":"e1","compList":[{"compIdx":0,"compCnt":30}]}]}
///                        the running events this player has not received; answering one records it.
/// compIdx: 0 gold (compCnt = amount), 1000 ad-free double package, 1001 premium package,
/// 1002-1005 packages, 100XY outfit, 200X couple look, 300X chip, 400X answer.
/// </summary>
public class CouponManager : Singleton<CouponManager>
{
	public const string URL = "http://coupon.example/couponService/global/";

	public event Action<CouponServerData.Reward[]> OnReward;
	public event Action<string, string> OnFailed;

	/// <summary>
	/// Asks the server to use the code for this player: OnReward with its rewards, or OnFailed
	/// with the server's code and message (code "" when the server could not be reached).
	/// </summary>
	public void CouponCheck(string code)
	{
		StartCoroutine(CouponCheckForCoroutine(code));
	}

	IEnumerator CouponCheckForCoroutine(string code)
	{
		WWWForm form = new WWWForm();
		form.AddField("userId", Singleton<CouponID>.Instance.UserID);
		form.AddField("code", code);
		WWW www = new WWW(URL + "use", form);
		yield return www;

		string error = www.error ?? www.text;
		JSONObject json = www.error == null ? new JSONObject(www.text) : null;
		www.Dispose();

		if (json != null && IsOK(json))
		{
			if (OnReward != null)
			{
				OnReward(ReadRewards(json.GetField("rewards")));
			}
		}
		else if (OnFailed != null)
		{
			if (json != null && json.HasField("code"))
			{
				OnFailed(json.GetField("code").str, json.HasField("message") ? json.GetField("message").str : string.Empty);
			}
			else
			{
				OnFailed(string.Empty, error);
			}
		}
	}

	public static bool IsOK(JSONObject json)
	{
		return json.HasField("result") && "OK".Equals(json.GetField("result").str);
	}

	/// <summary>
	/// [{"compIdx":..,"compCnt":..}, ...] as rewards; none for a missing list.
	/// </summary>
	public static CouponServerData.Reward[] ReadRewards(JSONObject list)
	{
		if (list == null)
		{
			return new CouponServerData.Reward[0];
		}

		CouponServerData.Reward[] rewards = new CouponServerData.Reward[list.list.Count];
		for (int i = 0; i < rewards.Length; i++)
		{
			rewards[i] = new CouponServerData.Reward();
			rewards[i].compIdx = (int)list.list[i].GetField("compIdx").n;
			rewards[i].compCnt = (int)list.list[i].GetField("compCnt").n;
		}
		return rewards;
	}
}
