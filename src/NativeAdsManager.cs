/*
 * Routes the four native ad slots by integer type. The constants 0 to 3 pick the main-menu,
 * battle-end, in-game and exit-play helpers, and each helper passes the same number to its
 * FacebookAdsBase as adType. When a slot's ad loads, FacebookAdsBase calls Refresh, which stores
 * title and body in that slot's AdsStruct and updates the matching screen if it is open; GetAds
 * hands the stored data out. For users who have purchased, every entry point except
 * RecordImpression and ClickCallBack returns early with false or null.
 */
using UnityEngine;

/// <summary>
/// Display data for one slot, kept by NativeAdsManager; Refresh fills everything except value.
/// </summary>
public class AdsStruct
{
    public Texture2D Texture;
    public Texture2D Icon;
    public string Title;
    public string Des;
    public int value;
}

public class NativeAdsManager
{
    /// <summary>
    /// These numbers must match the adType given to each helper's FacebookAdsBase, because load
    /// callbacks report back to Refresh with that number.
    /// </summary>
    public const int MainMenuFbAd = 0;
    public const int BattleEndFbAd = 1;
    public const int InGameFbAd = 2;
    public const int ExitPlayFbAd = 3;
    private AdsStruct MainMenuAdStruct;
    private AdsStruct BattleEndFbAdStruct;
    private AdsStruct InGameFbAdStruct;
    private AdsStruct ExitPlayFbAdStruct;
    private NativeAdsManager()
    {
        
    }

    private static NativeAdsManager instance = null;
    public static NativeAdsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NativeAdsManager();
            }
            return instance;
        }
    }
    
    /// <summary>
    /// Asks the slot's helper whether its last load succeeded; an unknown type gives false.
    /// </summary>
    public bool IsLoaded(int AdType)
    {
        if (PlayerDataManager.Instance.currRoledata.userbase.PurchasedUser)
        {
            return false;
        }    

        switch (AdType)
        {
            case MainMenuFbAd:
                return MainMenuFaceBookNativeAdsHelper.Instance.GetLoaded();
            case BattleEndFbAd:
                return BattleEndFacebookAdsHelper.Instance.GetLoaded();
            case InGameFbAd:
                return InGameFacebookHelper.Instance.GetLoaded();
            case ExitPlayFbAd:
                return ExitPlayFacebookAdsHelper.Instance.GetLoaded();
        }
        return false;
    }

    /// <summary>
    /// Loading goes through each helper's ChangeAds, so a spare ad still in the buffer is disposed
    /// before a new request starts. An unknown type does nothing.
    /// </summary>
    public void LoadAds(int AdType)
    {
        if (PlayerDataManager.Instance.currRoledata.userbase.PurchasedUser)
        {
            return;
        }

        switch (AdType)
        {       
            case MainMenuFbAd:
                MainMenuFaceBookNativeAdsHelper.Instance.ChangeAds();
                break;
            case BattleEndFbAd:
                BattleEndFacebookAdsHelper.Instance.ChangeAds();
                break;
            case InGameFbAd:
                InGameFacebookHelper.Instance.ChangeAds();
                break;
            case ExitPlayFbAd:
                ExitPlayFacebookAdsHelper.Instance.ChangeAds();
                break;
        }
    }

    public void Refresh(int AdType,string title, string des, Texture2D texture, Texture2D icon)
    {
        if (PlayerDataManager.Instance.currRoledata.userbase.PurchasedUser)
        {
            return;
        }

        // A new AdsStruct replaces the slot's old one. FacebookAdsBase passes null for texture and
        // icon and starts its image downloads separately.
        AdsStruct a = new  AdsStruct();
        a.Title = title;
        a.Texture = texture;
        a.Icon = icon;
        a.Des = des;
        switch (AdType)
        {
            case MainMenuFbAd:
                MainMenuAdStruct = a;
                break;
            case BattleEndFbAd:
                BattleEndFbAdStruct = a;
                break;
            case InGameFbAd:
                InGameFbAdStruct = a;
                break;
            case ExitPlayFbAd:
                ExitPlayFbAdStruct = a;
                break;
        }
        RefreshUI(AdType);
    }
    /// <summary>
    /// Returns null for an unknown type, or for a slot that has never been refreshed.
    /// </summary>
    public AdsStruct GetAds(int AdType)
    {
        if (PlayerDataManager.Instance.currRoledata.userbase.PurchasedUser)
        {
            return null;
        }
        switch (AdType)
        {
            case MainMenuFbAd:
                return MainMenuAdStruct;
            case BattleEndFbAd:
                return BattleEndFbAdStruct;
            case InGameFbAd:
                return InGameFbAdStruct;
            case ExitPlayFbAd:
                return ExitPlayFbAdStruct;
        }
        return null;
    }
    public void RecordImpression(int AdType)
    {
        switch (AdType)
        {
            case MainMenuFbAd:
                MainMenuFaceBookNativeAdsHelper.Instance.RecordImpression();
                break;
            case BattleEndFbAd:
                BattleEndFacebookAdsHelper.Instance.RecordImpression();
                break;
            case InGameFbAd:
                InGameFacebookHelper.Instance.RecordImpression();
                break;
            case ExitPlayFbAd:
                ExitPlayFacebookAdsHelper.Instance.RecordImpression();
                break;
        }
    }

    /// <summary>
    /// The Press_Ads event is logged before the switch, so it is logged even for an unknown type.
    /// </summary>
    public void ClickCallBack(int AdType)
    {
        FacebookHandler.Instance.AlikeLog("Press_Ads", 0f);
        switch (AdType)
        {
            case MainMenuFbAd:
                MainMenuFaceBookNativeAdsHelper.Instance.ClickCallBack();
                break;
            case BattleEndFbAd:
                BattleEndFacebookAdsHelper.Instance.ClickCallBack();
                break;
            case InGameFbAd:
                InGameFacebookHelper.Instance.ClickCallBack();
                break;
            case ExitPlayFbAd:
                ExitPlayFacebookAdsHelper.Instance.ClickCallBack();
                break;
        }
    }

    /// <summary>
    /// Updates only screens the UI manager reports as open. Where an impression is recorded, it
    /// comes before the screen redraws.
    /// </summary>
    private void RefreshUI(int AdType)
    {
        switch (AdType)
        {         
            case MainMenuFbAd:
                if (UIManager.Instance.ContainsUI("MainCenter2DUI"))
                {
                    RecordImpression(AdType);
                    (UIManager.Instance.GetUI("MainCenter2DUI") as MainCenter2DUI).RefreshAds();
                }
                break;
            case BattleEndFbAd:
                if (UIManager.Instance.ContainsUI("BattleEndUI"))
                {
                    RecordImpression(AdType);
                    (UIManager.Instance.GetUI("BattleEndUI") as BattleEndUI).RefreshAds();
                }
                break;
            case InGameFbAd:
                if (UIManager.Instance.ContainsUI("GameSceneLeftTopUI"))
                {
                    // Random.Range(0,100) returns 0 to 99, so only 0, 1 or 2 record an impression:
                    // about 3 in every 100 in-game refreshes.
                    if (UnityEngine.Random.Range(0,100) < 3)
                    {
                        RecordImpression(AdType);
                    }
                    
                    (UIManager.Instance.GetUI("GameSceneLeftTopUI") as GameSceneLeftTopUI).RefreshAds();
                }
                // The in-game slot feeds a second screen as well, and this one refreshes without
                // recording an impression.
                if (UIManager.Instance.ContainsUI("GameSceneAdsUI"))
                {
                    (UIManager.Instance.GetUI("GameSceneAdsUI") as GameSceneAdsUI).RefreshAds();
                }
                break;
            // The exit-play popup refreshes without recording an impression here.
            case ExitPlayFbAd:
                if (UIManager.Instance.ContainsUI("PopupLeaveUI"))
                {
                    (UIManager.Instance.GetUI("PopupLeaveUI") as PopupLeaveUI).RefreshAds();
                }
                break;
        }
    }
}
