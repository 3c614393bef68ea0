// Stand-in for the game maker's own plugins (BC21ADLib, BecomeAdPlugin, PelraRaPlugin); ads are only logged.
using System;
using UnityEngine;

// Libraries the game names in a using but uses nothing from: the namespaces only have to exist.
namespace BC64 { internal class NamespaceMarker { } }
namespace BecomeAds { internal class NamespaceMarker { } }
namespace BecomeInapp { internal class NamespaceMarker { } }

/// <summary>The maker's ad library: front, icon, mid and end ads. No ad is shown; the end ad ends the game.</summary>
public static class BC21ADLib
{
	public enum Domain { _7DAY }
	public enum Orientation { portrait }
	public enum AniType { none }

	/// <summary>True once a front ad has been shown and closed.</summary>
	public static bool IsClosedADFront;
	/// <summary>True while a mid ad shows (never here: it closes at once).</summary>
	public static bool IsActiveADMid;

	public static void Init(Domain domain, Orientation orientation, Vector2 screenSize, bool flag1, bool flag2, SystemLanguage language)
	{
		Debug.Log("bc21ad: init " + domain + " " + language);
	}

	public static void ReqADFront(Action onClosed)
	{
		Debug.Log("bc21ad: front ad");
		IsClosedADFront = true;
		if (onClosed != null)
			onClosed();
	}

	public static void ReqADIcon(bool show) { Debug.Log("bc21ad: icon ad " + show); }
	public static void HideADIcon() { Debug.Log("bc21ad: icon ad hidden"); }
	public static void ReqADMid(AniType aniType) { Debug.Log("bc21ad: mid ad"); }

	/// <summary>The exit ad: its exit button closes the app, so the game ends here.</summary>
	public static void ReqADEnd()
	{
		Debug.Log("bc21ad: end ad, exit");
		EngineHost.Report("popup", "end ad");
		EngineHost.Quit();
	}
}

/// <summary>The maker's banner and ad-free plugin; the ad-free state is kept in PlayerPrefs.</summary>
public class BecomeAdPlugin : SA.Common.Pattern.Singleton<BecomeAdPlugin>
{
	public const string DOMAIN_7DAY = "7day";
	const string AdFreeKey = "BecomeAdPlugin.AdFree";

	/// <summary>The plugin's Java side: "showToast" shows as a toast, other calls are only logged.</summary>
	public static readonly AndroidJavaObject Android = new Bridge();

	class Bridge : AndroidJavaObject
	{
		public Bridge() : base("BecomeAdPlugin") { }

		public override void Call(string methodName, params object[] args)
		{
			if (methodName == "showToast" && args.Length > 0)
				EngineHost.Report("toast", Convert.ToString(args[0]));
			else
				base.Call(methodName, args);
		}
	}

	public bool isInitSuccess { get; private set; }

	public void initAd(string domain, SystemLanguage language)
	{
		isInitSuccess = true;
		Debug.Log("becomead: init " + domain + " " + language);
	}

	public void setAdFree()
	{
		PlayerPrefs.SetInt(AdFreeKey, 1);
		Debug.Log("becomead: ad free");
	}

	public bool isUseBecomeAd() { return PlayerPrefs.GetInt(AdFreeKey, 0) == 0; }

	public void showBannerMain(bool isClosedFront, bool isActiveMid) { Debug.Log("becomead: main banner"); }
	public void showBannerInGame(bool isClosedFront, bool isActiveMid) { Debug.Log("becomead: in-game banner"); }
	public void hideBanner() { Debug.Log("becomead: banner hidden"); }
}

/// <summary>The maker's permission and settings plugin; the permission once granted is kept in PlayerPrefs.</summary>
public class PelraRaPlugin : SA.Common.Pattern.Singleton<PelraRaPlugin>
{
	const string PermissionKey = "PelraRaPlugin.Permission";

	public bool checkPermission() { return PlayerPrefs.GetInt(PermissionKey, 0) == 1; }

	public void requestPermission()
	{
		PlayerPrefs.SetInt(PermissionKey, 1);
		Debug.Log("pelrara: permission granted");
	}

	/// <summary>Which offerwall the first offerwall button opens.</summary>
	public string getOfferwall() { return "TNK"; }
}
