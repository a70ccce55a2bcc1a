/*
 * Manages full-screen interstitial ads through one lazily created instance. Load and Show do
 * nothing for users flagged as having purchased. Load starts an AdMob request whose ad unit
 * depends on whether the login state is offline, and the load and failure events set and clear
 * AdmobAdsLoaded. Show displays the ad only when that flag and the SDK's own IsLoaded both agree.
 * An Audience Network request path falls back to AdMob on error when a server switch asks for it.
 */
using AudienceNetwork;
using GoogleMobileAds.Api;
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class InterstitialAdsManager
{
    private InterstitialAdsManager()
    {
    }
    private static InterstitialAdsManager instance = null;
    public static InterstitialAdsManager Inastance
    {
        get
        {
            if (instance == null)
            {
                instance = new InterstitialAdsManager();
            }
            return instance;
        }
    }

    #region Admob
    private GoogleMobileAds.Api.InterstitialAd AdmobAds;
    private bool AdmobAdsLoaded;

    private void RequestAdmobAds()
    {
        AdmobAdsLoaded = false;

        string adUnitId;

        if (DataManager.Instance.LoginState == LoginType.Offline) {
            adUnitId = "YOUR_ADMOB_INTERSTITIAL_OFFLINE_AD_UNIT_ID";
        } else {
            adUnitId = "YOUR_ADMOB_INTERSTITIAL_ONLINE_AD_UNIT_ID";
        }


        // Each request replaces the previous interstitial object; the handlers below are attached
        // to the new one only.
        AdmobAds =
            new GoogleMobileAds.Api.InterstitialAd(adUnitId);
        AdmobAds.LoadAd(new AdRequest.Builder().Build());
        // Called when an ad request has successfully loaded.
        AdmobAds.OnAdLoaded += AdmobHandleOnAdLoaded;
        // Called when an ad request failed to load.
        AdmobAds.OnAdFailedToLoad += AdmobHandleOnAdFailedToLoad;

    }
    
    void AdmobHandleOnAdLoaded(object sender, EventArgs args)
    {
        AdmobAdsLoaded = true;
    }

    void AdmobHandleOnAdFailedToLoad(object sender, EventArgs args)
    {
        AdmobAdsLoaded = false;
    }
    #endregion



    #region Facebook
    //成功加载好了
    bool FaceBookAdsAdded;
    private AudienceNetwork.InterstitialAd FaceBookAds;

    private void RequestFBAds()
    {
        LogHelper.Instance.Log("RequestFBAds");
        FaceBookAdsAdded = false;


        FaceBookAds = new AudienceNetwork.InterstitialAd("YOUR_FB_PLACEMENT_INTERSTITIAL");
        FaceBookAds.Register(UIManager.Instance.gameObject);

        FaceBookAds.InterstitialAdDidLoad = new FBInterstitialAdBridgeCallback(() =>
        {
            FaceBookAdsAdded = true;
        });

        // After a Facebook failure, AdMob is requested only when the version config has the
        // INTERSTITIAL_ADS_FACEBOOK_FIRST switch on.
        FaceBookAds.InterstitialAdDidFailWithError= new FBInterstitialAdBridgeErrorCallback((string error) =>
        {
            FaceBookAdsAdded = false;

            LogHelper.Instance.Log("error:" + error);

            if (DataManager.Instance.VersionConf.GetOnSwitch(ServerSwitchMask.INTERSTITIAL_ADS_FACEBOOK_FIRST))
            {
                RequestAdmobAds();
            }

        });
    }


    #endregion



    #region Logic
    public void Load()
    {
        if (PlayerDataManager.Instance.currRoledata.userbase.PurchasedUser)
        {
            return;
        }
        RequestAdmobAds();
    }

    public void Show()
    {
        if (PlayerDataManager.Instance.currRoledata.userbase.PurchasedUser)
        {
            return;
        }

        if (UIManager.Instance.ContainsUI("StarRatingUI"))
        {//防止卡住界面
            return;
        }
        // Both the local flag and the SDK check must hold. AdmobAds stays null until the first
        // AdMob request.
        if (AdmobAdsLoaded && AdmobAds != null &&AdmobAds.IsLoaded()) {
            AdmobAds.Show();
        }
    }
    #endregion
}
