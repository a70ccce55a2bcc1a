/*
 * Holds one lazily created FacebookAdsBase for the main-menu native ad slot (type 0). It uses a
 * separate Test-channel placement and forwards load, loaded-check, impression and refresh calls to
 * it. A click goes to the ad on show, and ChangeAds then requests a replacement that swaps in once
 * it loads.
 */
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuFaceBookNativeAdsHelper
{
    #region NativeADS
    private static MainMenuFaceBookNativeAdsHelper instance = null;

    private FacebookAdsBase facebookAds;

    private MainMenuFaceBookNativeAdsHelper()
    {
        if (DataManager.Instance.VersionConf.ChannelID == ChannelType.Android8ball)
        {
            facebookAds = new FacebookAdsBase("YOUR_FB_PLACEMENT_MAIN_MENU",0);
        }
        else if (DataManager.Instance.VersionConf.ChannelID == ChannelType.Test)
        {
            facebookAds = new FacebookAdsBase("YOUR_FB_PLACEMENT_MAIN_MENU_TEST",0);
        }
    }

    public static MainMenuFaceBookNativeAdsHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MainMenuFaceBookNativeAdsHelper();
            }
            return instance;
        }
    }

    public void LoadAds()
    {
        facebookAds.LoadAds();
    }
    public bool GetLoaded()
    {
        return facebookAds.IsLoaded() ;
    }
    public void RecordImpression()
    {
        facebookAds.RecordImpression();
    }
    public void ClickCallBack()
    {
        facebookAds.NativeAd.ExternalClick();
        ChangeAds();
    }
    public void ChangeAds()
    {
        facebookAds.ChangeAds();
    }
    #endregion
}
