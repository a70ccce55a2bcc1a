/// <summary>
/// Holds one lazily created FacebookAdsBase for the exit-play native ad slot (type 3), created only
/// for the Android8ball and Test channels, and forwards load, loaded-check and impression calls to
/// it.
/// </summary>
public class ExitPlayFacebookAdsHelper
    {
        #region NativeADS
        private static ExitPlayFacebookAdsHelper instance = null;

        private FacebookAdsBase facebookAds;

        private ExitPlayFacebookAdsHelper()
        {
            if (DataManager.Instance.VersionConf.ChannelID == ChannelType.Android8ball)
            {
                facebookAds = new FacebookAdsBase("YOUR_FB_PLACEMENT_EXIT_PLAY", 3);
            }
            else if (DataManager.Instance.VersionConf.ChannelID == ChannelType.Test)
            {
                facebookAds = new FacebookAdsBase("YOUR_FB_PLACEMENT_EXIT_PLAY", 3);
            }
        }

        public static ExitPlayFacebookAdsHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ExitPlayFacebookAdsHelper();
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
            return facebookAds.IsLoaded();
        }
        public void RecordImpression()
        {
            facebookAds.RecordImpression();
        }
        /// <summary>
        /// The click goes to the ad on show. ChangeAds then disposes the spare buffer and requests
        /// the next ad, so each click rotates the slot once the new ad loads.
        /// </summary>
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
