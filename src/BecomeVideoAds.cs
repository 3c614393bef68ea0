/*
 * Drives the Google Mobile Ads reward-based video singleton and turns its callbacks into static
 * events. ShowAdmobVideo requests an ad for the unit id held by BecomeSettings and raises
 * OnLoading. When the load completes, the ad is shown at once, or VideoAdsFailed is raised, and
 * OnEndLoading follows in both cases. A reward raises VideoAdsFinished, and closing the ad raises
 * VideoAdsClosed one second later.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class BecomeVideoAds : MonoBehaviour {

	private static BecomeVideoAds _instance;

	public static BecomeVideoAds Instance
	{
		get{
			if (_instance == null) {
				// Found lazily on first access and then cached; it stays null if no such component
				// exists in the scene.
				_instance = (BecomeVideoAds)FindObjectOfType (typeof(BecomeVideoAds));
			}
			return _instance;
		}
	}

    /// <summary>
    /// These events are static, so listeners can subscribe without holding a reference to the
    /// component.
    /// </summary>
    public static event Action VideoAdsFinished;
    public static event Action VideoAdsClosed;
    public static event Action VideoAdsFailed;
    public static event Action OnLoading;
    public static event Action OnEndLoading;

    private float TempVolume;

	#region START & STOP

	void Start () {}
    private void OnEnable()
    {
        // Handlers are attached here and removed in OnDisable, so a disabled or destroyed
        // component no longer receives SDK callbacks.
        RewardBasedVideoAd.Instance.OnAdRewarded += this.OnAdRewarded;
        RewardBasedVideoAd.Instance.OnAdLoaded += this.OnAdLoaded;
        RewardBasedVideoAd.Instance.OnAdFailedToLoad += this.OnAdFailedToLoad;
        RewardBasedVideoAd.Instance.OnAdClosed += this.OnAdClosed;
        RewardBasedVideoAd.Instance.OnAdOpening += this.OnAdOpening;
        RewardBasedVideoAd.Instance.OnAdStarted += this.OnAdStarted;
        RewardBasedVideoAd.Instance.OnAdLeavingApplication += this.OnAdLeavingApplication;

    }

    private void OnDisable()
    {
        RewardBasedVideoAd.Instance.OnAdRewarded -= this.OnAdRewarded;
        RewardBasedVideoAd.Instance.OnAdLoaded -= this.OnAdLoaded;
        RewardBasedVideoAd.Instance.OnAdFailedToLoad -= this.OnAdFailedToLoad;
        RewardBasedVideoAd.Instance.OnAdClosed -= this.OnAdClosed;
        RewardBasedVideoAd.Instance.OnAdOpening -= this.OnAdOpening;
        RewardBasedVideoAd.Instance.OnAdStarted -= this.OnAdStarted;
        RewardBasedVideoAd.Instance.OnAdLeavingApplication -= this.OnAdLeavingApplication;

    }

    #endregion

    public void ShowAdmobVideo()
    {

        // Each call starts a fresh load; the ad is shown from OnAdLoaded, not here.
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), BecomeSettings.Instance.VideoGoogleAdsUnitID);

        if (OnLoading != null)
            OnLoading();
    }

    void OnAdRewarded(object sender, Reward reward)
    {
        Debug.Log("AdmobAdManager OnAdRewarded");

		if (VideoAdsFinished != null)
			VideoAdsFinished ();
    }

    void OnAdLoaded(object sender, EventArgs args)
    {
        // The ad is shown only if the SDK confirms it is loaded; otherwise the load is reported as
        // a failure.
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            RewardBasedVideoAd.Instance.Show();
        }
        else {

			if (VideoAdsFailed != null)
				VideoAdsFailed ();
        }

		if (OnEndLoading != null)
			OnEndLoading ();
    }

    void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("AdmobAdManager OnAdFailedToLoad");

		if (VideoAdsFailed != null)
			VideoAdsFailed ();

		if (OnEndLoading != null)
			OnEndLoading ();
    }

    void OnAdOpening(object sender, EventArgs args)
    {
        Debug.Log("OnAdOpening");
    }

    void OnAdStarted(object sender, EventArgs args)
    {
        Debug.Log("OnAdStarted");
    }

    void OnAdClosed(object sender, EventArgs args)
    {
        Debug.Log("OnAdClosed");

        // Invoke looks up DelayMessage by this string when it runs, so renaming that method breaks
        // the close notification.
        Invoke("DelayMessage" , 1f);
    }

    void OnAdLeavingApplication(object sender, EventArgs args)
    {
        Debug.Log("OnAdLeavingApplication");
    }

    private void DelayMessage()
    {
		if (VideoAdsClosed != null)
			VideoAdsClosed ();
    }
}
