/// <summary>
/// Holds one lazily created FacebookAdsBase for the battle-end native ad slot (type 1) and forwards
/// load, loaded-check, impression and refresh calls to it. The wrapped object is created only for
/// the Android8ball and Test channels; on any other channel the field stays null.
/// </summary>
public class BattleEndFacebookAdsHelper
    {
        #region NativeADS
        private static BattleEndFacebookAdsHelper instance = null;

        private FacebookAdsBase facebookAds;

        private BattleEndFacebookAdsHelper()
        {
            if (DataManager.Instance.VersionConf.ChannelID == ChannelType.Android8ball)
            {
                facebookAds = new FacebookAdsBase("YOUR_FB_PLACEMENT_BATTLE_END", 1);
            }
            else if (DataManager.Instance.VersionConf.ChannelID == ChannelType.Test)
            {
                facebookAds = new FacebookAdsBase("YOUR_FB_PLACEMENT_BATTLE_END", 1);
            }
        }

        public static BattleEndFacebookAdsHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BattleEndFacebookAdsHelper();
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
            // Unlike the main-menu and exit-play helpers, a click here is ignored when no ad is
            // held, and no replacement ad is requested afterwards.
            if (facebookAds.NativeAd != null)
            {
                facebookAds.NativeAd.ExternalClick();
            }  
        }
        public void ChangeAds()
        {
            facebookAds.ChangeAds();
        }
        #endregion
    }
