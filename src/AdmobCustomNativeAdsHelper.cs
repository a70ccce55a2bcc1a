/*
 * Keeps one lazily created holder for an AdMob custom native template ad. ChangeAds starts a fresh
 * request through RequestAd, which clears the stored ad and both flags. The loaded and failed
 * event handlers then set the flags and keep the ad. IsLoaded reports success only while no
 * failure is flagged, and RecordImpression and ClickCallBack act on the stored ad.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdmobCustomNativeAdsHelper
{
    private static AdmobCustomNativeAdsHelper instance = null;

    private bool isLoaded;
    private bool faildLoaded;

    private CustomNativeTemplateAd nativeAd;

    private AdmobCustomNativeAdsHelper() { }

    public static AdmobCustomNativeAdsHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AdmobCustomNativeAdsHelper();
            }
            return instance;
        }
    }

    private void RequestAd()
    {

        string adUnitId = "YOUR_ADMOB_NATIVE_AD_UNIT_ID";

        AdLoader adLoader = new AdLoader.Builder(adUnitId).ForCustomNativeAd("xxxx", this.HandleOnAdClicked).Build();
        adLoader.LoadAd(new AdRequest.Builder().Build());

        adLoader.OnCustomNativeTemplateAdLoaded += this.HandleOnAdLoaded;
        adLoader.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        this.isLoaded = this.faildLoaded = false;
        this.nativeAd = null;
    }

    private void HandleOnAdClicked(CustomNativeTemplateAd nativeAd, string str)
    {
    }
    private void HandleOnAdLoaded(object sender, CustomNativeEventArgs args)
    {
        this.isLoaded = true;
        this.faildLoaded = false;
        this.nativeAd = args.nativeAd;
    }

    private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Only the failure flag is set; isLoaded and any held ad are left unchanged, but IsLoaded
        // still returns false while this flag is true.
        this.faildLoaded = true;
    }
    public void RecordImpression()
    {
        nativeAd.RecordImpression();
    }

    /// <summary>
    /// The click goes to the ad's MainImage asset when it has one, otherwise to its Headline. An ad
    /// with neither, or no ad at all, ignores the click.
    /// </summary>
    public void ClickCallBack()
    {
        if (nativeAd != null)
        {
        
            
            if (nativeAd.GetTexture2D("MainImage") != null)
            {
                nativeAd.PerformClick("MainImage");

            }
            else if (nativeAd.GetText("Headline") != null)
            {
                nativeAd.PerformClick("Headline");
            }
        }
    }

    public bool IsLoaded()
    {
        return !this.faildLoaded && this.isLoaded == true;
    }

    public void ChangeAds()
    {
        RequestAd();
    }
}
