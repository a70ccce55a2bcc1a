/*
 * Offers a one-time paid gift for the player's level tier and shows its cue, stats, prices and
 * bundled coins, cash and boxes. The six-entry arrays and the LevelGiftConfigure list are all
 * indexed by the tier from GetGiftType, which is the last level threshold the player has reached.
 * A set bit in the player's LevelGiftMask marks a tier as taken. The static checks open the popup
 * only when that bit is clear, and the level-up check also remembers, per server, the last tier it
 * opened. Buying sends a purchase request and queues coin and cash animations; Refresh shows the
 * received state.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using AssemblyCSharpFirstpass;

public class PopUpLevelGiftUI : BaseUI {
    public TweenScale ShowIn;
    public TweenScale HideOut;
    public TweenAlpha MaskAlpha;
    public Transform AssetsStartTrans1;
    public Transform AssetsStartTrans2;
    public UIButton BuyButton;
    public UILabel OriginalPriceLabel;
    public UILabel CurrentPriceLabel;
    public UILabel ForceValueLabel;
    public UILabel AimValueLabel;
    public GameObject ReceivedObj;
    public UISprite RedLineSpr;
    public UILabel SpinValueLabel;
    public UILabel TraceValueLabel;
    public UILabel TimeValueLabel;
    public UILabel TimeLimitDescriptionLabel;
    public UISprite PriceOffSpr;
    public UITexture Tex;
    public UILabel CueNameLabel;
    public UISprite LevelValueSpr;
    public UILabel[] AssetsValueLabel;
    public Transform[] AssetsTrans;

    CueConfigure cueConfigure;

    /// <summary>
    /// The tier chosen in Show. OnPressBuyHandler reuses it, so a purchase assumes Show found a
    /// tier.
    /// </summary>
    int giftType;
    /// <summary>
    /// These are parallel per-tier tables in the same order as level. Each must keep six entries to
    /// match the List.Count guard in the static checks.
    /// </summary>
    string[] productsId = new string[] { "level_gift_5", "level_gift_10", "level_gift_20", "level_gift_30", "level_gift_50", "level_gift_60" };
    float[] originalPrice = new float[] { 2.99f, 17.99f, 39.99f, 49.99f, 119.99f, 199.99f };
    float[] currentPrice = new float[] { 0.99f, 4.99f, 9.99f, 9.99f, 19.99f, 19.99f };
    int[] limitTime = new int[] { 2, 2, 3, 5, 7, 7 };
    /// <summary>
    /// The thresholds ascend, and GetGiftType depends on that order.
    /// </summary>
    static int[] level = new int[] { 5, 10, 20, 30, 50, 60 };

    public override void Show() {
        giftType = GetGiftType();
        // Below level 5 nothing is filled in and the show tween is not played.
        if (giftType < 0)
            return;

        NGUITools.SetActive(ReceivedObj, false);

        OriginalPriceLabel.text = "$" + originalPrice[giftType];
        CurrentPriceLabel.text = "$" + currentPrice[giftType];
        // The strike line is sized to the original price label.
        RedLineSpr.width = OriginalPriceLabel.width;

        // The detail section is filled only when the tier lists at least one cue, and only its
        // first cue is shown.
        if (DataManager.Instance.LevelGiftConfigure.List[giftType].cueID.Count > 0)
        {
            cueConfigure = JsonManager.Instance.findCueByID(DataManager.Instance.LevelGiftConfigure.List[giftType].cueID[0]);
            ForceValueLabel.text = JsonManager.Instance.GetAttributeStr(cueConfigure.Force);
            AimValueLabel.text = JsonManager.Instance.GetAttributeStr(cueConfigure.Aim);
            SpinValueLabel.text = JsonManager.Instance.GetAttributeStr(cueConfigure.Spin);
            TraceValueLabel.text = JsonManager.Instance.GetAttributeStr(cueConfigure.Trace);
            TimeValueLabel.text = JsonManager.Instance.GetAttributeStr(cueConfigure.Time);
            CueNameLabel.text = string.Format(JsonManager.Instance.languageConfigure[cueConfigure.Name], JsonManager.Instance.languageConfigure[46]);

            AssetsValueLabel[0].text = MathHelper.Instance.Get888Comma888FormatString (DataManager.Instance.LevelGiftConfigure.List[giftType].coins);
            AssetsValueLabel[1].text = MathHelper.Instance.Get888Comma888FormatString (DataManager.Instance.LevelGiftConfigure.List[giftType].cash);
            AssetsValueLabel[2].text = MathHelper.Instance.Get888Comma888FormatString(DataManager.Instance.LevelGiftConfigure.List[giftType].box);

            // Slots shift left when earlier items are absent. Cash sits at x 310 only if there are
            // coins; box sits at x 310 if there are coins or cash, else 0. For example, coins 0,
            // cash 500 and box 1 put cash at 0 and box at 310, and the coin slot is hidden below.
            AssetsTrans[1].localPosition = new Vector3(DataManager.Instance.LevelGiftConfigure.List[giftType].coins > 0 ? 310 : 0, AssetsTrans[1].localPosition.y, AssetsTrans[1].localPosition.z);
            AssetsTrans[2].localPosition = new Vector3(DataManager.Instance.LevelGiftConfigure.List[giftType].coins > 0 || DataManager.Instance.LevelGiftConfigure.List[giftType].cash > 0 ? 310 : 0, AssetsTrans[2].localPosition.y, AssetsTrans[2].localPosition.z);
            if (DataManager.Instance.LevelGiftConfigure.List[giftType].coins == 0)
            {
                NGUITools.SetActive(AssetsTrans[0].gameObject, false);
            }
            if (DataManager.Instance.LevelGiftConfigure.List[giftType].cash == 0)
            {
                NGUITools.SetActive(AssetsTrans[1].gameObject, false);
            }
            if (DataManager.Instance.LevelGiftConfigure.List[giftType].box == 0)
            {
                NGUITools.SetActive(AssetsTrans[2].gameObject, false);
            }
            TimeLimitDescriptionLabel.text = string.Format(JsonManager.Instance.languageConfigure[741], limitTime[giftType]);
            // Sprite names come from the tier and its level: tier 2 uses 'off2' and '20'.
            // MakePixelPerfect then sizes the level sprite to its art.
            PriceOffSpr.spriteName = "off" + giftType;
            LevelValueSpr.spriteName = level[giftType].ToString();
            LevelValueSpr.MakePixelPerfect();
            Tex.mainTexture = Resources.Load<Texture2D>("Texture/Cues/" + cueConfigure.ID);
        }

        ShowIn.PlayForward();
        MaskAlpha.PlayForward();
    }

    public void OnPressBuyHandler() {
        // The platform code is 0 on Android and 1 on iPhone and on any other platform.
        int platform = 1;
        if (Application.platform == RuntimePlatform.Android)
        {
            platform = 0;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            platform = 1;
        }
        PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqPurchaseProduct(platform, productsId[giftType]);

        // The coin and cash fly-ins are queued as soon as the request is sent, one per currency,
        // each from its own start point.
        GoldAndDiamondData data1 = new GoldAndDiamondData(GetType().Name, DataManager.Instance.LevelGiftConfigure.List[giftType].coins, 0, AssetsStartTrans1, false, 0);
        GoldAndDiamondData data2 = new GoldAndDiamondData(GetType().Name, 0, DataManager.Instance.LevelGiftConfigure.List[giftType].cash, AssetsStartTrans2, false, 0);
        GoldAndDiamongManager.Instance.Add(data1);
        GoldAndDiamongManager.Instance.Add(data2);
    }

    public void Refresh()
    {
        // Leaves the popup in the bought state: the button is disabled and greyed, and the prices
        // give way to the received mark.
        BuyButton.enabled = false;
        BuyButton.SetState(UIButtonColor.State.Disabled, true);
        NGUITools.SetActive(OriginalPriceLabel.gameObject, false);
        NGUITools.SetActive(CurrentPriceLabel.gameObject, false);
        NGUITools.SetActive(RedLineSpr.gameObject, false);
        NGUITools.SetActive(ReceivedObj, true);
    }

    public void OnPressCloseButtonHandler() {
        UIManager.Instance.Hide(GetType().Name);
    }

    public void PlayHideOutFinished()
    {
        UIManager.Instance.DestroyUI(GetType().Name);
    }

    public override void Hide() {
        HideOut.PlayForward();
        MaskAlpha.PlayReverse();
    }

    #region Static
    public static void CheckClickToShow() {

        // The list must hold an entry for every threshold so that List[giftType] is in range.
        if (DataManager.Instance.LevelGiftConfigure.List == null || DataManager.Instance.LevelGiftConfigure.List.Count < level.Length)
            return;

        int giftType = GetGiftType();
        if (giftType < 0)
            return;

        // Bit giftType of LevelGiftMask set means the tier is taken; for example, tier 2 tests 1
        // << 2 = 4.
        if ((PlayerDataManager.Instance.currRoledata.userbase.LevelGiftMask & (1 << giftType)) == 0)
        {
            UIManager.Instance.CreateUI(typeof(PopUpLevelGiftUI).Name);
        }
    }

    /// <summary>
    /// Runs the same test as CheckClickToShow but returns the result instead of opening the popup.
    /// </summary>
    public static bool CheckNeedShow() {
        if (DataManager.Instance.LevelGiftConfigure.List == null || DataManager.Instance.LevelGiftConfigure.List.Count < level.Length)
            return false;

        int giftType = GetGiftType();
        if (giftType < 0)
            return false;

        if ((PlayerDataManager.Instance.currRoledata.userbase.LevelGiftMask & (1 << giftType)) == 0)
        {
            return true;
        }

        return false;
    }

    public static void CheckLevelUpToShow()
    {
        if (DataManager.Instance.LevelGiftConfigure.List == null || DataManager.Instance.LevelGiftConfigure.List.Count < level.Length)
            return;

        int giftType = GetGiftType();
        if (giftType < 0)
            return;

        // Opens automatically at most once per tier for each server id. The last tier shown is
        // saved in PlayerPrefs under serverID + 'GiftType', with a default of -1.
        if (PlayerPrefs.GetInt(PlayerDataManager.Instance.currRoledata.serverID + "GiftType", -1) != giftType
            && ((PlayerDataManager.Instance.currRoledata.userbase.LevelGiftMask & (1 << giftType)) == 0))
        {
            PlayerPrefs.SetInt(PlayerDataManager.Instance.currRoledata.serverID + "GiftType", giftType);
            UIManager.Instance.CreateUI(typeof(PopUpLevelGiftUI).Name);
        }
    }

    /// <summary>
    /// Returns the index of the highest threshold the level has reached. Level 25 stops at 30
    /// (index 3) and returns 2, level 4 returns -1, and level 60 or above returns 5.
    /// </summary>
    public static int GetGiftType() {
        for (int i = 0; i < level.Length; ++i) {
            if (level[i] > PlayerDataManager.Instance.currRoledata.userbase.Level)
                return i - 1;
        }
        return level.Length - 1;
    }
    #endregion
}
