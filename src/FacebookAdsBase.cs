/*
 * Double-buffers Audience Network native ads: nativeAds[now] is the ad on show and
 * nativeAds[1-now] is the one being loaded. LoadAds builds a new ad in the spare slot. When its
 * load callback fires, now flips so the fresh ad becomes current, image downloads start on
 * UIManager's coroutine runner, and title and body go to NativeAdsManager.Refresh under this
 * adType. ChangeAds disposes whatever sits in the spare slot before reloading it.
 */
using AudienceNetwork;
using UnityEngine;

public class FacebookAdsBase
    {
        /// <summary>
        /// Indexed by now and 1-now; now starts at 0 and is only ever flipped, so it stays 0 or 1.
        /// </summary>
        private NativeAd[] nativeAds = new NativeAd[2];
        private int now;
        private string adID  = "YOUR_FB_PLACEMENT_MAIN_MENU";
        private bool isLoaded;

        private int adType;
        public FacebookAdsBase(string AdID,int adType)
        {
            now = 0;
            adID = AdID;
            this.adType = adType;
        }
        public NativeAd NativeAd
        {
            get
            {
                return this.nativeAds[now];
            }
        }
        #region NativeADS
       

        public void LoadAds()
        {
            isLoaded = false;
            // The shown ad stays in nativeAds[now] until this one loads. The failure callback does
            // nothing, so a failed load leaves the old ad current.
            nativeAds[1-now] = new NativeAd( adID,adType );
            nativeAds[1-now].AdImpression = false;
            nativeAds[1 - now].RegisterGameObjectForImpressionNGUI(UIManager.Instance.gameObject);
            nativeAds[1-now].NativeAdDidLoad = new FBNativeAdBridgeCallback(()=>
            {
                this.isLoaded = true;
                // After the flip, NativeAd returns the new ad. For example, with now 0 the ad
                // loads into slot 1; now becomes 1, and the old ad in slot 0 becomes the next
                // spare.
                now = 1 - now;
                UIManager.Instance.StartCoroutine(NativeAd.LoadCoverImage(NativeAd.CoverImageURL));
                UIManager.Instance.StartCoroutine(NativeAd.LoadIconImage(NativeAd.IconImageURL));
                NativeAdsManager.Instance.Refresh(this.adType,NativeAd.Title, NativeAd.Body, null, null);

            });
            nativeAds[1 - now].NativeAdDidFailWithError = new FBNativeAdBridgeErrorCallback((string error) =>
            {
            });

            nativeAds[1 - now].NativeAdWillLogImpression = new FBNativeAdBridgeCallback(()=>
            {
            });
            nativeAds[1 - now].NativeAdDidClick = new FBNativeAdBridgeCallback(() => {
            });

            // Initiate a request to load an ad.
            nativeAds[1 - now].LoadAd();
        }

        public void RecordImpression()
        {
            if (NativeAd == null) return;
            // AdImpression stops the same ad from being logged twice; every new ad starts with it
            // false.
            if (NativeAd.AdImpression == false)
            {
                NativeAd.AdImpression = true;
                NativeAd.ExternalLogImpression();
            }
        }

        public bool IsLoaded()
        {
            return this.isLoaded;
        }

        public void ChangeAds()
        {
            if (nativeAds[1-now] != null)
            {
                nativeAds[1-now].Dispose();
            }

            LoadAds();
        }
        #endregion
    }
