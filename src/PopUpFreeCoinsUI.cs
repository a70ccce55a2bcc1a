/*
 * Shows the free-coin popup: the coins built up since the last free claim, a bar that fills over
 * eight hours, a countdown until it is full, and the VIP multiplier. Update recomputes these from
 * TimeManager at most once a second and keeps the amount in Gold. OnPressReceiveHandler scales
 * Gold by the VIP table, queues a coin fly-in and sends the claim to the server. Awake fills in
 * the VIP icon and multiplier once, when the popup is created.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

/// <summary>
/// 免费金币UI
/// </summary>
public class PopUpFreeCoinsUI : BaseUI {
    public TweenPosition ShowIn;
    public TweenPosition HideOut;
    public TweenAlpha MaskAlpha;

    //领取金币
    public UILabel DesLable;
    //恢复时间
    public UILabel TimeLable;
    //金币
    public UISprite icon;
    public UIProgressBar progressbar;
    public UILabel FreeGoldCoins;
    public UISprite VipIcon;

    //免费金币
    private int Gold;
    /// <summary>
    /// Seconds between refreshes. Because lastUpdateTime starts at -1, the first frame at Time.time
    /// 0 already passes the check (-1 + 1 = 0, which is not greater than 0).
    /// </summary>
    float updateDeltaTime = 1f;
    float lastUpdateTime = -1f;

    //__Awake__________________________________________
    void Awake()
    {
        InitFreeGoldCoinsData();
    }

    public override void Show()
    {
        ShowIn.PlayForward();
        MaskAlpha.PlayForward();
    }

    //关闭
    public override void Hide()
    {
        HideOut.PlayForward();
        MaskAlpha.PlayReverse();
    }

    #region 免费金币
    void Update()
    {
        if (updateDeltaTime + lastUpdateTime > Time.time)
            return;
        lastUpdateTime = Time.time;

        // Fills over eight hours, so 6 hours since the last claim gives 0.75.
        progressbar.value = (float)(TimeManager.Instance.GetFreeCoinsDeltaTime().TotalHours / 8d);
        // FreeTime plus eight hours is the moment the pile is full. Once server time has passed
        // it, the countdown label is cleared.
        System.DateTime time = TimeManager.Instance.FreeTime.AddHours(8d);
        if (time < TimeManager.Instance.ServerTime)
        {
            time = TimeManager.Instance.ServerTime;
            TimeLable.text = string.Empty;
        }
        else
        {
            TimeLable.text = MathHelper.Instance.GetTimeString(time - TimeManager.Instance.ServerTime) + " " + JsonManager.Instance.languageConfigure[423];
        }
        // One coin per ten minutes, capped at 480 minutes. For example, 125 minutes gives 12, and
        // anything past eight hours gives 48.
        int mins = (int)TimeManager.Instance.GetFreeCoinsDeltaTime().TotalMinutes;
        if (mins > 480)
            mins = 480;
        Gold = mins / 10;
        DesLable.text = string.Empty + Gold;

        // Up to three quarters full shows the coins2 sprite; above that, coins1.
        if (progressbar.value <= 0.75f)
        {
            icon.spriteName = "coins2";
        }
        else
        {
            icon.spriteName = "coins1";
        }
    }

    //关闭
    public void OnPressCloseHandler()
    {
        UIManager.Instance.Hide(this.GetType().Name);
    }

    public void PlayHideOutFinished()
    {
        UIManager.Instance.DestroyUI(this.GetType().Name);
    }

    //领取
    public void OnPressReceiveHandler()
    {
        if (Gold > 0)
        {
            // The multiplier row is the VIP level minus one, so level 0 keeps the base amount. For
            // example, 48 coins at a 1.5 multiplier become 72, with the int cast dropping any
            // fraction.
            if(JsonManager.Instance.vipConfigure != null && PlayerDataManager.Instance.currRoledata.userbase != null && MathHelper.Instance.GetVipLevel(PlayerDataManager.Instance.currRoledata.userbase.Vip) - 1 >= 0)
                Gold = (int)(Gold * JsonManager.Instance.vipConfigure[MathHelper.Instance.GetVipLevel(PlayerDataManager.Instance.currRoledata.userbase.Vip) - 1].FreeGoldCoins);

            // The fly-in targets MainRightTopUI and starts from MainLeftBottomUI's
            // FaceBookRewardTrans, so that UI must exist when the button is pressed.
            GoldAndDiamondData data = new GoldAndDiamondData(typeof(MainRightTopUI).Name, Gold, 0, (UIManager.Instance.GetUI(typeof(MainLeftBottomUI).Name) as MainLeftBottomUI).FaceBookRewardTrans, false, 0);
            GoldAndDiamongManager.Instance.Add(data);

            // The server request follows the local animation; Gold is reset here so a second
            // press before Update reruns repeats neither.
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqGetFreeCoins();
            Gold = 0;
        }
    }

    //__InitFreeGoldCoinsData (VIP免费领取金币信息)_____________
    void InitFreeGoldCoinsData()
    {
        // VIP level 0 has no table row, so the multiplier label is set only from level 1, like the
        // guarded check in the receive handler.
        int vipLevel = MathHelper.Instance.GetVipLevel(PlayerDataManager.Instance.currRoledata.userbase.Vip);
        // The sprite name follows the level; for example, level 3 uses 'vip3'.
        VipIcon.spriteName = "vip" + vipLevel;
        if (vipLevel >= 1)
            FreeGoldCoins.text = "x " + JsonManager.Instance.vipConfigure[vipLevel - 1].FreeGoldCoins.ToString();
    }

    #endregion
}
