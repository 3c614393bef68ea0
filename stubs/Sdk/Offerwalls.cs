// Stand-in for the offerwall SDKs (Tapjoy, Tnk, NAS, IGAWorks Adpopcorn/Adbrix/LiveOps): walls are not shown, they pay points.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The points each wall holds for the player. Opening a wall stands for the player doing its offers: the wall then
/// holds GAME_OFFERWALL_POINTS more (default 0). The balance is kept in PlayerPrefs ("Offerwall.Points.WALL"), so
/// points the game has spent stay spent across relaunches.
/// </summary>
internal static class OfferwallPoints
{
	static int Earned
	{
		get { return int.TryParse(Environment.GetEnvironmentVariable("GAME_OFFERWALL_POINTS"), out int n) && n > 0 ? n : 0; }
	}

	public static int Get(string wall) { return PlayerPrefs.GetInt("Offerwall.Points." + wall, 0); }

	public static void Opened(string wall)
	{
		Debug.Log("offerwall: " + wall + " opened");
		PlayerPrefs.SetInt("Offerwall.Points." + wall, Get(wall) + Earned);
	}

	public static int Spend(string wall, long points)
	{
		int left = (int)Math.Max(0, Get(wall) - points);
		PlayerPrefs.SetInt("Offerwall.Points." + wall, left);
		Debug.Log("offerwall: " + wall + " spent " + points + ", left " + left);
		return left;
	}

	/// <summary>The SDK's handler object, found by name as the native side's messages find it.</summary>
	public static T Handler<T>(string name) where T : Component
	{
		GameObject go = string.IsNullOrEmpty(name) ? null : GameObject.Find(name);
		return go != null ? go.GetComponent<T>() : null;
	}
}

namespace TapjoyUnity
{
	/// <summary>Tapjoy: the currency balance is the Tapjoy wall's points.</summary>
	public static class Tapjoy
	{
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action OnConnectSuccess;

		public static void GetCurrencyBalance()
		{
			if (OnGetCurrencyBalanceResponse != null)
				OnGetCurrencyBalanceResponse("points", OfferwallPoints.Get("Tapjoy"));
		}

		public static void SpendCurrency(int amount)
		{
			OfferwallPoints.Spend("Tapjoy", amount);
		}
	}

	/// <summary>A placement: content is always available; shown content is dismissed when the app comes back.</summary>
	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement> OnContentDismiss;

		readonly string name;

		TJPlacement(string name)
		{
			this.name = name;
		}

		public static TJPlacement CreatePlacement(string name) { return new TJPlacement(name); }

		public string GetName() { return name; }

		public bool IsContentAvailable() { return true; }

		public void RequestContent()
		{
			SdkRunner.Later(() =>
			{
				if (OnRequestSuccess != null)
					OnRequestSuccess(this);
			});
		}

		public void ShowContent()
		{
			OfferwallPoints.Opened("Tapjoy");
			SdkRunner.OnResume(() =>
			{
				if (OnContentDismiss != null)
					OnContentDismiss(this);
			});
		}
	}
}

namespace TnkAd
{
	/// <summary>Receives the Tnk plugin's answers, sent to the object named handlerName.</summary>
	public class EventHandler : MonoBehaviour
	{
		public string handlerName;

		public virtual void onReturnQueryPoint(int point) { }
		public virtual void onReturnPurchaseItem(long curPoint, long seqId) { }
	}

	public class Plugin
	{
		public static Plugin Instance { get; } = new Plugin();

		long purchases;

		public void initInstance() { Debug.Log("tnk: init"); }
		public void applicationStarted() { Debug.Log("tnk: application started"); }
		public void setUserName(string userName) { Debug.Log("tnk: user " + userName); }

		public void showAdList()
		{
			OfferwallPoints.Opened("Tnk");
		}

		public void queryPoint(string handlerName)
		{
			EventHandler handler = OfferwallPoints.Handler<EventHandler>(handlerName);
			if (handler != null)
				handler.onReturnQueryPoint(OfferwallPoints.Get("Tnk"));
		}

		public void purchaseItem(long cost, string itemName, string handlerName)
		{
			int left = OfferwallPoints.Spend("Tnk", cost);
			EventHandler handler = OfferwallPoints.Handler<EventHandler>(handlerName);
			if (handler != null)
				handler.onReturnPurchaseItem(left, ++purchases);
		}
	}
}

namespace Nas
{
	/// <summary>Receives the NAS wall's answers, sent to the object named at init.</summary>
	public class EventHandler : MonoBehaviour
	{
		protected string _handlerName;

		public virtual void OnNASWallClose() { }
		public virtual void OnUserPointSuccess(int point, string unit) { }
	}

	public class Plugin
	{
		public static Plugin Instance { get; } = new Plugin();

		string handlerName;

		EventHandler Handler { get { return OfferwallPoints.Handler<EventHandler>(handlerName); } }

		public void init(bool testMode, string userId, string handlerName)
		{
			this.handlerName = handlerName;
			Debug.Log("nas: init " + userId);
		}

		/// <summary>The wall closes when the app comes back.</summary>
		public void open(string userId)
		{
			OfferwallPoints.Opened("Nas");
			SdkRunner.OnResume(() =>
			{
				if (Handler != null)
					Handler.OnNASWallClose();
			});
		}

		public void getUserPoint()
		{
			if (Handler != null)
				Handler.OnUserPointSuccess(OfferwallPoints.Get("Nas"), "points");
		}

		public void purchaseItem(string itemId, int point)
		{
			OfferwallPoints.Spend("Nas", point);
		}
	}
}

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static Action OnClosedOfferwallPage;
		/// <summary>campaignKey, campaignName, quantity, cv, rewardKey.</summary>
		public static Action<string, string, string, string, string> OnGetRewardInfo;

		public static void InitPlugin() { Debug.Log("igaworks: init"); }

		public static class Common
		{
			public static void startApplication() { Debug.Log("igaworks: start application"); }
			public static void startSession() { Debug.Log("igaworks: start session"); }
			public static void endSession() { Debug.Log("igaworks: end session"); }
			public static void setUserId(string userId) { Debug.Log("igaworks: user " + userId); }
		}

		/// <summary>Analytics: only logged.</summary>
		public static class Adbrix
		{
			public enum Currency { KR_KRW }
			public enum IgawPaymentMethod { MOBILE_PAYMENT }

			public static void firstTimeExperience(string name) { Debug.Log("adbrix: first time " + name); }
			public static void firstTimeExperience(string name, string param) { Debug.Log("adbrix: first time " + name + " " + param); }
			public static void retention(string name) { Debug.Log("adbrix: retention " + name); }
			public static void retention(string name, string param) { Debug.Log("adbrix: retention " + name + " " + param); }

			public static void purchase(string productId, double price, Currency currency, IgawPaymentMethod method)
			{
				Debug.Log("adbrix: purchase " + productId + " " + price + " " + currency);
			}
		}

		/// <summary>The Adpopcorn wall: it closes when the app comes back; its points are handed out as one pending reward.</summary>
		public static class Adpopcorn
		{
			static readonly Dictionary<string, int> pending = new Dictionary<string, int>();

			public static void setSensorLandscapeEnable(bool enable) { }
			public static void setClientRewardEventListener() { }
			public static void setAdpopcornOfferwallEventListener() { }

			public static void openOfferwall()
			{
				OfferwallPoints.Opened("Adpopcorn");
				SdkRunner.OnResume(() =>
				{
					if (OnClosedOfferwallPage != null)
						OnClosedOfferwallPage();
				});
			}

			public static void getClientPendingRewardItems()
			{
				int points = OfferwallPoints.Get("Adpopcorn");
				if (points <= 0 || OnGetRewardInfo == null)
					return;
				string rewardKey = Guid.NewGuid().ToString("N");
				pending[rewardKey] = points;
				OnGetRewardInfo("campaign", "Adpopcorn", points.ToString(), "cv", rewardKey);
			}

			public static void didGiveRewardItem(string cv, string rewardKey)
			{
				if (pending.Remove(rewardKey, out int points))
					OfferwallPoints.Spend("Adpopcorn", points);
			}
		}

		/// <summary>Pop-up campaigns: none here, only logged.</summary>
		public static class LiveOps
		{
			public static void initialize() { Debug.Log("liveops: init"); }
			public static void requestPopupResource() { Debug.Log("liveops: request pop-ups"); }
			public static void showPopUp(string popupKey) { Debug.Log("liveops: pop-up " + popupKey); }
			public static void resume() { Debug.Log("liveops: resume"); }
		}
	}

	public interface IgawLiveOpsPopupUnityEventListener { }

	/// <summary>The Java proxy that forwards LiveOps pop-up events to a listener.</summary>
	public class AJPLiveOpsPopupUnityEventListener
	{
		public AJPLiveOpsPopupUnityEventListener(IgawLiveOpsPopupUnityEventListener listener) { }
	}
}
