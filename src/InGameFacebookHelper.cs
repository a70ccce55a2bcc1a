/// <summary>
/// Holds one lazily created FacebookAdsBase for the in-game native ad slot (type 2). It uses a
/// separate placement on the Test channel and forwards NativeAdsManager's load, loaded-check,
/// impression and refresh calls to it.
/// </summary>
public class InGameFacebookHelper
    {
        
        private static InGameFacebookHelper instance = null;

        private FacebookAdsBase facebookAds;
        private InGameFacebookHelper()
        {
            if (DataManager.Instance.VersionConf.ChannelID == ChannelType.Android8ball)
            {
                facebookAds = new FacebookAdsBase("YOUR_FB_PLACEMENT_IN_GAME",2);
            }
            else if (DataManager.Instance.VersionConf.ChannelID == ChannelType.Test)
            {
                facebookAds = new FacebookAdsBase("YOUR_FB_PLACEMENT_IN_GAME_TEST",2);
            }

        }

        public static InGameFacebookHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new InGameFacebookHelper();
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
            // The click goes to the ad on show only; unlike the main-menu and exit-play helpers,
            // no replacement ad is requested here.
            facebookAds.NativeAd.ExternalClick();
        }
        public void ChangeAds()
        {
            facebookAds.ChangeAds();
        }
    }
