// Stands in for the GoogleMobileAds.Api SDK: requests are made but no ad ever fills, so each load ends in OnAdFailedToLoad on the next frame.
using System;
using System.Collections.Generic;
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

	public class AdSize
	{
		public static readonly AdSize MediumRectangle = new AdSize();
	}

	public enum AdPosition { Center }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class CustomNativeEventArgs : EventArgs
	{
		public CustomNativeTemplateAd nativeAd;
	}

	/// <summary>
	/// Every load in this stub ends in a no-fill failure on a later frame, whereas the Google
	/// Mobile Ads SDK requests an ad over the network and raises OnAdLoaded when one fills.
	/// </summary>
	static class NoFill
	{
		// The answer to every ad request: nothing to show.
		internal static void Fail(object sender, string unitId, Func<EventHandler<AdFailedToLoadEventArgs>> handler)
		{
			Debug.Log("Ad request " + unitId + ": no fill");
			SdkCallbacks.Later(() =>
			{
				var h = handler();
				if (h != null) h(sender, new AdFailedToLoadEventArgs { Message = "No fill" });
			});
		}
	}

	public class NativeExpressAdView
	{
		readonly string unitId;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public NativeExpressAdView(string adUnitId, AdSize size, AdPosition position) { unitId = adUnitId; }

		public void LoadAd(AdRequest request) { NoFill.Fail(this, unitId, () => OnAdFailedToLoad); }
		public void Show() { Debug.Log("Ad " + unitId + ": nothing loaded to show"); }
		public void Hide() { Debug.Log("Ad " + unitId + ": hidden"); }
		public void Destroy() { OnAdLoaded = OnAdOpening = null; OnAdFailedToLoad = null; }
	}

	public class InterstitialAd
	{
		readonly string unitId;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId) { unitId = adUnitId; }

		public void LoadAd(AdRequest request) { NoFill.Fail(this, unitId, () => OnAdFailedToLoad); }
		/// <summary>
		/// Always false in this stub, since nothing ever loads; the SDK returns true once an
		/// interstitial has loaded.
		/// </summary>
		public bool IsLoaded() { return false; }
		public void Show() { Debug.Log("Ad " + unitId + ": nothing loaded to show"); }
	}

	public class RewardBasedVideoAd
	{
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
		public event EventHandler<EventArgs> OnAdLoaded, OnAdRewarded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		RewardBasedVideoAd() { }

		public void LoadAd(AdRequest request, string adUnitId) { NoFill.Fail(this, adUnitId, () => OnAdFailedToLoad); }
		public void Show() { Debug.Log("Rewarded video: nothing loaded to show"); }
	}

	// A filled ad and its assets by name; the stand-in never fills one, so none is made.
	public class CustomNativeTemplateAd
	{
		readonly Dictionary<string, object> assets = new Dictionary<string, object>();

		CustomNativeTemplateAd() { }

		public string GetText(string key) { object v; return assets.TryGetValue(key, out v) ? v as string : null; }
		public Texture2D GetTexture2D(string key) { object v; return assets.TryGetValue(key, out v) ? v as Texture2D : null; }
		public void PerformClick(string assetName) { Debug.Log("Native ad click: " + assetName); }
		public void RecordImpression() { Debug.Log("Native ad impression"); }
	}

	public class AdLoader
	{
		readonly string unitId;
		public event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		AdLoader(string adUnitId) { unitId = adUnitId; }

		public void LoadAd(AdRequest request) { NoFill.Fail(this, unitId, () => OnAdFailedToLoad); }

		public class Builder
		{
			readonly string unitId;
			public Builder(string adUnitId) { unitId = adUnitId; }
			public Builder ForCustomNativeAd(string templateId, Action<CustomNativeTemplateAd, string> onClick) { return this; }
			public AdLoader Build() { return new AdLoader(unitId); }
		}
	}
}
