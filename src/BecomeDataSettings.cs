/*
 * Holds the ad settings shared by the Android and iOS settings assets: on/off flags and keys for
 * the offerwall, video and banner providers, serialized by Unity as a ScriptableObject.
 */
using UnityEngine;

public class BecomeDataSettings : ScriptableObject 
{
	/// <summary>
	/// Provider name constants; they are static and not readonly, so Unity does not serialize them
	/// into the asset and they can be reassigned at runtime.
	/// </summary>
	public static string DEFINE_TNK = "Tnk";
	public static string DEFINE_ADPOPCORN = "Adpopcorn";
	public static string DEFINE_NAS = "Nas";
	public static string DEFINE_TAPJOY = "Tapjoy";
	public static string DEFINE_GOOGLE_VIDEO_ADS = "GoogleVideoAds";
	public static string DEFINE_UNITYADS = "UnityAds";
	
	//Offerwall
	public bool OfferwallsAPI = true;
    public bool OfferwallTnkAPI = false;
   	public bool OfferwallAdpopcornAPI = false;
	public bool OfferwallAdpopcornLiveOps = false; // 올레이블 예약 기본 false
   	public bool OfferwallNasAPI = false;
   	public bool OfferwallTapjoyAPI = false;

    /// <summary>
    /// Key fields default to Korean prompts asking for the ID or key, not to usable values.
    /// </summary>
    public string OfferwallTnkKey = "Tnk App ID를 입력하세요."; // tnk key
    public string OfferwallAdpopcornAppKey = "Igaworks App Key를 입력하세요.";// igaworks appkey
    public string OfferwallAdpopcornHashKey = "Igaworks Hash Key를 입력하세요."; // igaworks hashkey
	public string OfferwallNasAppKey = "Nas App Key를 입력하세요.";
	public string OfferwallNasItemId = "Nas ItemId를 입력하세요.";
	public string OfferwallTapjoyPlacementName = "offerwall_unit";
	
	//Video
	public bool VideoAPI = true;
	public bool VideoGoogleAdsAPI = false;
	public bool VideoUnityAdsAPI = false;
	public string VideoGoogleAdsUnitID = "Unit ID 를 입력하세요.";
	public string VideoUnityAdsKey = "App Key를 입력하세요.";
	
	//Banner
	public bool BannerAPI = true;
   	public bool BannerAdmobAPI = false;
   	public bool BannerCaulyAPI = false;
   	public string BannerAdmobKey = "Banner Key를 입력하세요.";
	public string BannerCaulyKey = "Banner Key를 입력하세요.";
}
