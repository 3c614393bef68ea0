using UnityEngine;
using System.Collections;

/// <summary>
/// This player's id on the coupon server: kept in the user data, asked of the server once when
/// there is none. "" until known.
/// </summary>
public class CouponID : Singleton<CouponID>
{
	public string UserID;
	/// <summary>
	/// True while the server is being asked.
	/// </summary>
	public bool IsAsking;

	void Awake()
	{
		UserID = Singleton<UserInfoManager>.Instance.GetCouponUserId();
		IsAsking = UserID == string.Empty;
	}

	IEnumerator Start()
	{
		if (IsAsking == false)
		{
			yield break;
		}

		WWWForm form = new WWWForm();
		form.AddField("device", SystemInfo.deviceUniqueIdentifier);
		WWW www = new WWW(CouponManager.URL + "user", form);
		yield return www;

		if (www.error == null)
		{
			JSONObject json = new JSONObject(www.text);
			if (CouponManager.IsOK(json) && json.HasField("userId"))
			{
				UserID = json.GetField("userId").str;
				Singleton<UserInfoManager>.Instance.SetCouponUserId(UserID);
			}
		}
		www.Dispose();
		IsAsking = false;
	}
}
