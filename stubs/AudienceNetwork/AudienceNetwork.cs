// Stands in for the AudienceNetwork SDK: no ad ever fills, so a native ad's load ends in NativeAdDidFailWithError on the next frame.
using System.Collections;
using UnityEngine;

namespace AudienceNetwork
{
	public delegate void FBNativeAdBridgeCallback();
	public delegate void FBNativeAdBridgeErrorCallback(string error);
	public delegate void FBInterstitialAdBridgeCallback();
	public delegate void FBInterstitialAdBridgeErrorCallback(string error);

	public class NativeAd
	{
		readonly string placementId;

		public FBNativeAdBridgeCallback NativeAdDidLoad, NativeAdWillLogImpression, NativeAdDidClick;
		public FBNativeAdBridgeErrorCallback NativeAdDidFailWithError;
		public bool AdImpression;
		// A loaded ad's content; empty while none has loaded.
		public string Title, Body, CoverImageURL, IconImageURL;

		public NativeAd(string placementId, int adType) { this.placementId = placementId; }

		/// <summary>
		/// This stub only logs. The SDK registers the object for impression and click tracking;
		/// here those callbacks fire only through ExternalLogImpression and ExternalClick.
		/// </summary>
		public void RegisterGameObjectForImpressionNGUI(GameObject target) { Debug.Log("Native ad " + placementId + " shown on " + target.name); }

		public void LoadAd()
		{
			Debug.Log("Native ad " + placementId + ": no fill");
			SdkCallbacks.Later(() => { if (NativeAdDidFailWithError != null) NativeAdDidFailWithError("No fill"); });
		}

		public void ExternalLogImpression() { if (NativeAdWillLogImpression != null) NativeAdWillLogImpression(); }
		public void ExternalClick() { if (NativeAdDidClick != null) NativeAdDidClick(); }
		public void Dispose() { NativeAdDidLoad = NativeAdWillLogImpression = NativeAdDidClick = null; NativeAdDidFailWithError = null; }

		/// <summary>
		/// This stub only waits for the download. The SDK also keeps the loaded texture.
		/// </summary>
		public IEnumerator LoadCoverImage(string url) { yield return new WWW(url); }
		public IEnumerator LoadIconImage(string url) { yield return new WWW(url); }
	}

	public class InterstitialAd
	{
		readonly string placementId;

		public FBInterstitialAdBridgeCallback InterstitialAdDidLoad;
		public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;

		public InterstitialAd(string placementId) { this.placementId = placementId; }

		public void Register(GameObject gameObject) { Debug.Log("Interstitial " + placementId + " on " + gameObject.name); }
	}
}
