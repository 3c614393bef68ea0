// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): a rewarded video loads on the next frame and plays as a blank ad.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class Reward : EventArgs { }

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		bool loaded;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			Debug.Log("admob: load rewarded video " + adUnitId);
			SdkRunner.Later(() =>
			{
				loaded = true;
				if (OnAdLoaded != null)
					OnAdLoaded(this, EventArgs.Empty);
			});
		}

		public bool IsLoaded() { return loaded; }

		/// <summary>Plays a blank ad on the next frame: opening, started, rewarded, closed.</summary>
		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			Debug.Log("admob: show rewarded video");
			SdkRunner.Later(() =>
			{
				if (OnAdOpening != null)
					OnAdOpening(this, EventArgs.Empty);
				if (OnAdStarted != null)
					OnAdStarted(this, EventArgs.Empty);
				if (OnAdRewarded != null)
					OnAdRewarded(this, new Reward());
				if (OnAdClosed != null)
					OnAdClosed(this, EventArgs.Empty);
			});
		}
	}
}
