/*
 * Drives the top-right coin and cash bar of the main screen and the free-cue, half-price-cue and
 * level-gift buttons beside it. Show hides the three buttons, hides red dots the player has
 * dismissed and plays the slide-in tweens, waiting 0.4 s on the first visit; RefreshUI then
 * decides which buttons appear once cue data is loaded. Rewards come in through the static
 * AddCoinsAndCash, which queues amounts in CoinsAdd and CashAdd. Update waits until no new grant
 * has arrived for AnimatePlayDeltaTime, then starts a coroutine that moves the queued amount into
 * the player's assets in steps. Static flags carry cue-data readiness and red-dot state across
 * instances.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class MainRightTopUI : BaseUI
{
    /// <summary>
    /// While false, Show and WaitForShow skip RefreshUI, so the three buttons stay as Show left
    /// them, all hidden.
    /// </summary>
    public static bool IsCuesDataLoadFinish = false;
    /// <summary>
    /// Red-dot flags start true and are only cleared by the matching button handlers; nothing in
    /// this class sets them back to true.
    /// </summary>
    public static bool ShowFreeCueRed = true;
    public static bool SHowHalfPriceCueRed = true;
    public static bool ShowLevelGiftRed = true;

    public static CueAsset LimitCue;
    /// <summary>
    /// Quiet period in seconds: a count-up starts only after this long passes with no further grant
    /// of the same currency.
    /// </summary>
    public float AnimatePlayDeltaTime = 0.8f;
    public TweenPosition CoinsTweenPos;
    public TweenPosition CashTweenPos;
    public TweenPosition FreeRewardTweenPos;
    public TweenPosition BuyCueTweenPos;
    public TweenPosition LevelGiftTweenPos;
    public UILabel coinsLabel;
    public UILabel cashLabel;
    /// <summary>
    /// False until the first WaitForShow completes; it decides whether Show delays the slide-in.
    /// </summary>
    private bool visted;
    public UITexture CoinsFlyIn;
    public UITexture CashFlyIn;
    public UITexture CashFlyFinish;
    public UITexture CoinsFlyFinish;

    public UILabel GotCoinsLabel;
    public UILabel GotCashLabel;
    public Texture2D[] CoinsFlyInArr;
    public Texture2D[] CoinsFlyFinishArr;
    public Texture2D[] CashFlyInArr;
    public Texture2D[] CashFlyFinishArr;
    public TweenAlpha[] GotCoinsTweenAlphaArr;
    public TweenAlpha[] GotCashTweenAlphaArr;
    public TweenPosition GotCoinsTweenPosition;
    public TweenPosition GotCashTweenPosition;
    public GameObject GotCoinsObj;
    public GameObject GotCashObj;
    public GameObject CoinsPanelNodeObj;
    public GameObject CashPanelNodeObj;
    public ParticleSystemMove CoinsParticle;
    public ParticleSystemMove CashParticle;
    //私有变量
    private bool PlayCoinsFlyInAnimate = false;
    private int CoinsFlyInAnimateIndex = 0;
    private bool PlayCashFlyInAnimate = false;
    private int CashFlyInAnimateIndex = 0;
    private float CoinsAnimatePlayLastTime = -1;
    private float CashAnimatePlayLastTime = -1;
    /// <summary>
    /// Amounts granted but not yet moved into the player's assets; grants that arrive during a
    /// count-up add to these and can be drained by the coroutine already running.
    /// </summary>
    private long CoinsAdd = 0;
    private int CashAdd = 0;
    public Animator CoinsAddAnimator;
    public Animator CashAddAnimator;
    public ParticleSystem CoinsAddPar;
    public ParticleSystem CashAddPar;
    public static List<GoldAndDiamondData> GetGoldOrDiamondInfo = new List<GoldAndDiamondData>();

    public UILabel FreeRewardLabel;
    public UILabel BuyLabel;
    public GameObject FreeCueRed;
    public GameObject HalfSpriteRed;
    public GameObject LevelGiftRed;

    //数据缓存
    private Coroutine waitForShowCoroutine;
    /// <summary>
    /// Scratch values holding the per-step increment computed at the start of AddCash and AddCoins.
    /// </summary>
    private int tempInt;
    private long tempLong;

    /// <summary>
    /// One instance is reused by every yield of the count-up loops; 20 steps of 0.04 s take about
    /// 0.8 s.
    /// </summary>
    private WaitForSeconds waitForSeconds = new WaitForSeconds(0.04f);

    /// <summary>
    /// First-visit path of Show: waits 0.4 s before sliding the bar and buttons in, refreshes
    /// button state if cue data is ready, and marks the UI visited so later Shows play the tweens
    /// at once.
    /// </summary>
    IEnumerator WaitForShow()
    {
        yield return new WaitForSeconds(0.4f);
        CashTweenPos.PlayForward();
        CoinsTweenPos.PlayForward();
        FreeRewardTweenPos.PlayForward();
        BuyCueTweenPos.PlayForward();
        LevelGiftTweenPos.PlayForward();

        if (IsCuesDataLoadFinish)
        {
            RefreshUI();
        }
        visted = true;
    }

    /// <summary>
    /// Runs once: scales the coin and cash tween x endpoints and panel scale by
    /// UIManager.screenRationToNormal (a ratio of 1.2 turns from.x 300 into 360), hides the
    /// gained-amount popups, clears the fly-in textures and writes the player's current coins and
    /// cash into the labels.
    /// </summary>
    private void Start()
    {
        //根据屏幕比例重设金币钻石位置
        CoinsTweenPos.from.x = UIManager.screenRationToNormal * CoinsTweenPos.from.x;
        CoinsTweenPos.to.x = UIManager.screenRationToNormal * CoinsTweenPos.to.x;
        CashTweenPos.from.x = UIManager.screenRationToNormal * CashTweenPos.from.x;
        CashTweenPos.to.x = UIManager.screenRationToNormal * CashTweenPos.to.x;
        CoinsTweenPos.transform.localScale *= UIManager.screenRationToNormal;
        CashTweenPos.transform.localScale *= UIManager.screenRationToNormal;

        PlayCoinsFlyInAnimate = false;
        PlayCashFlyInAnimate = false;

        NGUITools.SetActive(GotCashObj, false);
        NGUITools.SetActive(GotCoinsObj, false);

        CashFlyFinish.mainTexture = CashFlyIn.mainTexture = CoinsFlyFinish.mainTexture = CoinsFlyIn.mainTexture = null;
        Refresh(PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins, PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash);
    }

    void Update()
    {
        //刷新FreeReward倒计时
        if (FreeRewardTweenPos.gameObject.activeSelf)
        {
            // Every frame the button is active, re-reads the claim time saved under a key suffixed
            // with the server ID and shows its one-day countdown text.
            FreeRewardLabel.text = MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.OneDayCountDown(System.DateTime.Parse(PlayerPrefs.GetString("ActivityRewardClaimTime" + PlayerDataManager.Instance.currRoledata.serverID))));
        }

        if (BuyCueTweenPos.gameObject.activeSelf)
        {
            // Countdown for the half-price cue, looked up by PopupBestOfferUI.HalfPriceCueId.
            BuyLabel.text = MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.BuyTimeLimitCueCounterDown(PopupBestOfferUI.HalfPriceCueId));
        }

        // Each grant resets CoinsAnimatePlayLastTime, so with the default 0.8 s, grants at t=1.0
        // and t=1.5 start a single count-up just after t=2.3 for their sum; the flag is cleared
        // first so the coroutine starts only once.
        if (PlayCoinsFlyInAnimate && Time.time-CoinsAnimatePlayLastTime>AnimatePlayDeltaTime)
        {
            PlayCoinsFlyInAnimate = false;
            CoinsAddAction();
        }

        if (PlayCashFlyInAnimate && Time.time - CashAnimatePlayLastTime > AnimatePlayDeltaTime)
        {
            PlayCashFlyInAnimate = false;
            CashAddAction();
        }
    }

    /// <summary>
    /// Moves CashAdd into the player's Cash in up to 20 equal steps, one per 0.04 s, then adds any
    /// remainder at once. For 45 cash the step is 45/20 = 2, twenty steps add 40 and the last 5
    /// come after the loop; for 7 cash there are seven steps of 1.
    /// </summary>
    IEnumerator AddCash()
    {
        CashAddPar.Play();
        CashAddAnimator.enabled = true;
        AddCashAnimatorsPlay(true);

        int addTimes = 20;
        if (CashAdd > addTimes)
        {
            tempInt = (int)CashAdd / addTimes;
        }
        else
        {
            addTimes = (int)CashAdd;
            tempInt = 1;
        }

        int step = tempInt;
        for (int i = 0; i < addTimes; i++)
        {
            // Keeps a step from exceeding what is still queued, for example when a second count-up
            // drains CashAdd at the same time.
            if (step > CashAdd) step = CashAdd;
            PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash += step;
            CashAdd -= step;

            yield return waitForSeconds;
        }

        // Integer division leaves CashAdd % 20 behind, plus anything granted during the loop; all
        // of it is added here in one go.
        if (CashAdd > 0)
        {
            PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash += (int)CashAdd;
            CashAdd = 0;
        }
        cashLabel.transform.localScale = Vector3.one * 0.5f;
        CashAddPar.Stop();
        CashAddAnimator.enabled = false;
        AddCashAnimatorsPlay(false);
    }

    /// <summary>
    /// Turns the cash-gain animator on or off on whichever of ShopUI, ShopCuesUI and
    /// PopUpActivityUI is open, so they animate together with this bar's count-up.
    /// </summary>
    void AddCashAnimatorsPlay(bool enable)
    {
        if (UIManager.Instance.ContainsUI("ShopUI"))
        {
            (UIManager.Instance.GetUI("ShopUI") as ShopUI).CashAddAni.enabled = enable;
        }

        if (UIManager.Instance.ContainsUI("ShopCuesUI"))
        {
            (UIManager.Instance.GetUI("ShopCuesUI") as ShopCuesUI).CashAddAni.enabled = enable;
        }

        if (UIManager.Instance.ContainsUI("PopUpActivityUI"))
        {
            (UIManager.Instance.GetUI("PopUpActivityUI") as PopUpActivityUI).CashAddAni.enabled = enable;
        }
    }

    /// <summary>
    /// Same stepping as AddCash, but with long amounts: 1,000,005 coins give a step of 50,000,
    /// twenty steps add 1,000,000 and the last 5 follow after the loop.
    /// </summary>
    IEnumerator AddCoins()
    {
        CoinsAddPar.Play();
        AddCoinsAnimatorsPlay(true);
        CoinsAddAnimator.enabled = true;
        int addTimes = 20;
        if (CoinsAdd > addTimes)
        {
            tempLong = CoinsAdd / addTimes;
        }
        else
        {
            // Only reached when CoinsAdd is at most 20, so the int cast is exact; zero gives no
            // loop iterations.
            addTimes = (int)CoinsAdd;
            tempLong = 1;
        }

        long step = tempLong;
        for (int i = 0; i < addTimes; i++)
        {
            if (step > CoinsAdd) step = CoinsAdd;
            PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins += step;
            CoinsAdd -= step;

            yield return waitForSeconds;
        }

        if (CoinsAdd > 0)
        {
            PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins += CoinsAdd;
            CoinsAdd = 0;
        }
        coinsLabel.transform.localScale = Vector3.one * 0.5f;
        CoinsAddPar.Stop();
        AddCoinsAnimatorsPlay(false);
        CoinsAddAnimator.enabled = false;
    }

    /// <summary>
    /// Like AddCashAnimatorsPlay, but it also covers OpenBoxUI.
    /// </summary>
    void AddCoinsAnimatorsPlay(bool enable)
    {
        if (UIManager.Instance.ContainsUI("ShopUI"))
        {
            (UIManager.Instance.GetUI("ShopUI") as ShopUI).CoinsAddAni.enabled = enable;
        }

        if (UIManager.Instance.ContainsUI("ShopCuesUI"))
        {
            (UIManager.Instance.GetUI("ShopCuesUI") as ShopCuesUI).CoinsAddAni.enabled = enable;
        }

        if (UIManager.Instance.ContainsUI("PopUpActivityUI"))
        {
            (UIManager.Instance.GetUI("PopUpActivityUI") as PopUpActivityUI).CoinsAddAni.enabled = enable;
        }

        if (UIManager.Instance.ContainsUI("OpenBoxUI"))
        {
            (UIManager.Instance.GetUI("OpenBoxUI") as OpenBoxUI).CoinsAddAni.enabled = enable;
        }

    }

    void CashAddAction()
    {
        StartCoroutine(AddCash());
    }

    void CoinsAddAction()
    {
        StartCoroutine(AddCoins());
    }

    /// <summary>
    /// The three buttons are reset to hidden on every show so that RefreshUI decides them afresh,
    /// and any red dot cleared earlier is hidden again at once.
    /// </summary>
    public override void Show()
    {
        //刷新奖券状态需要在Show方法里面
        FreeRewardTweenPos.gameObject.SetActive(false);
        BuyCueTweenPos.gameObject.SetActive(false);
        LevelGiftTweenPos.gameObject.SetActive(false);

        RefreshRed();
        if (!visted)
        {
            // The handle is kept so Hide can stop a pending first-visit delay.
            waitForShowCoroutine = StartCoroutine(WaitForShow());
        }
        else
        {
            CashTweenPos.PlayForward();
            CoinsTweenPos.PlayForward();
            FreeRewardTweenPos.PlayForward();
            BuyCueTweenPos.PlayForward();
            LevelGiftTweenPos.PlayForward();
            if (IsCuesDataLoadFinish)
            {
                RefreshUI();
            }
        }
    }

    public override void Hide()
    {
        CoinsTweenPos.PlayReverse();
        CashTweenPos.PlayReverse();
        FreeRewardTweenPos.PlayReverse();
        BuyCueTweenPos.PlayReverse();
        LevelGiftTweenPos.PlayReverse();
        StopCoroutine(waitForShowCoroutine);
    }

    /// <summary>
    /// Registers a one-shot handler on the coin tween's finish that calls Show and then unregisters
    /// itself; temp is declared before the lambda so the lambda can pass its own delegate to
    /// RemoveOnFinished.
    /// </summary>
    public void OnFinished()
    {
        EventDelegate temp = null;
        temp = EventDelegate.Add(CoinsTweenPos.onFinished, delegate ()
        {
            Show();
            CoinsTweenPos.RemoveOnFinished(temp);

        });
    }

    public void OnPressCoinsPanel()
    {
        //显示银币面板
        UIManager.Instance.CreateUI("ShopUI");
        (UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressGoldHandler();
    }

    public void OnPressCashPanel()
    {
        //显示钻石面板
        UIManager.Instance.CreateUI("ShopUI");
        (UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressDiamondHandler();
    }

    public void OnPressClaimRewardHandler()
    {
        // The free-cue popup opens and its red dot clears only when MarkCueUsed returns false for
        // the free cue; otherwise the press does nothing.
        if (!NewTimeLimitCue.Instance.MarkCueUsed(PopupFreeCueUI.FreeCueAssets()))
        {
            ShowFreeCueRed = false;
            RefreshRed();
            UIManager.Instance.CreateUI("PopupFreeCueUI");
        }
    }
    /// <summary>
    /// 打开限时球
    /// </summary>
    public void OnPressBuyCueHandler()
    {
        SHowHalfPriceCueRed = false;
        RefreshRed();
        UIManager.Instance.CreateUI("PopupBestOfferUI");
    }

    public void OPressBuyLevelGift()
    {
        // The popup decision is left to PopUpLevelGiftUI.CheckClickToShow; only the red dot is
        // handled here.
        ShowLevelGiftRed = false;
        RefreshRed();
        PopUpLevelGiftUI.CheckClickToShow();
    }

    /// <summary>
    /// Reverses every alpha tween in GotCoinsTweenAlphaArr; the cash version does the same for its
    /// own array.
    /// </summary>
    public void GotCoinsTweenPositionFinish()
    {
        for (int i = 0; i < GotCoinsTweenAlphaArr.Length; i++)
        {
            GotCoinsTweenAlphaArr[i].PlayReverse();
        }
    }

    public void GotCashTweenPositionFinish()
    {
        for (int i = 0; i < GotCashTweenAlphaArr.Length; i++)
        {
            GotCashTweenAlphaArr[i].PlayReverse();
        }
    }

    /// <summary>
    /// Queues a grant. Only positive amounts count, and each one restarts its currency's quiet
    /// period and flies particles from trans toward the finish texture; the player's totals are not
    /// touched until Update starts the count-up.
    /// </summary>
    public void GotCoinsAndCash(long coins, int cash, Transform trans)
    {
        if (coins > 0)
        {
            PlayCoinsFlyInAnimate = true;
            CoinsAnimatePlayLastTime = Time.time;
            PlayCoinsParticle(trans);
            CoinsAdd += coins;
        }

        if (cash > 0)
        {
            PlayCashParticle(trans);
            PlayCashFlyInAnimate = true;
            CashAnimatePlayLastTime = Time.time;
            CashAdd += cash;
        }

    }

    /// <summary>
    /// Formats both totals with Get888Comma888FormatString; within this class only Start calls it.
    /// </summary>
    public void Refresh(long coins,int cash)
    {
        coinsLabel.text = MathHelper.Instance.Get888Comma888FormatString(coins);
        cashLabel.text = MathHelper.Instance.Get888Comma888FormatString(cash);
    }

    /// <summary>
    /// Static entry point for granting rewards; if UIManager holds no MainRightTopUI, the call does
    /// nothing, so this path adds no amounts.
    /// </summary>
    public static void AddCoinsAndCash(long coins, int cash, Transform trans = null)
    {
        if (UIManager.Instance.ContainsUI("MainRightTopUI"))
        {
            (UIManager.Instance.GetUI("MainRightTopUI") as MainRightTopUI).GotCoinsAndCash(coins, cash, trans);
        }
    }

    void PlayCashParticle(Transform startTrans)
    {
        CashParticle.Play(startTrans, CashFlyFinish.transform, 9);
    }

    void PlayCoinsParticle(Transform startTrans)
    {
        CoinsParticle.Play(startTrans, CoinsFlyFinish.transform, 10);
    }

    /// <summary>
    /// 从主界面刷新半价球UI
    /// </summary>
    void HalfPriceBuyCue()
    {
        // If the cue in use is in the expired list, switches to cue 400 locally and asks the room
        // session to change to it; break stops after the first match.
        for (int i = 0; i < NewTimeLimitCue.Instance.ExpiredCue.Count; i++)
        {
            if (NewTimeLimitCue.Instance.ExpiredCue[i].Id == PlayerDataManager.Instance.currRoledata.userbase.UsingCue)
            {
                PlayerDataManager.Instance.currRoledata.userbase.UsingCue = 400;
                PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqChangeCue(400);
                break;
            }
        }

        // Expires at most one run-out cue per call and may move the half-price cue on before the
        // checks below.
        RefreshBestOffestUI();
        // With HalfPriceCueId -1 the buttons keep their current state; otherwise the buy button
        // shows only while that cue is unbought and its countdown text is non-empty, and the free
        // button is hidden in every branch here.
        if (PopupBestOfferUI.HalfPriceCueId != -1)
        {
            if (!NewTimeLimitCue.Instance.CheckCueIsBuy(PopupBestOfferUI.HalfPriceCueId))
            {
                
                if (MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.BuyTimeLimitCueCounterDown(PopupBestOfferUI.HalfPriceCueId)) != string.Empty)
                {
                    FreeRewardTweenPos.gameObject.SetActive(false);
                    BuyCueTweenPos.gameObject.SetActive(true);
                }
                else
                {
                    FreeRewardTweenPos.gameObject.SetActive(false);
                    BuyCueTweenPos.gameObject.SetActive(false);
                }
            }
            else
            {
                FreeRewardTweenPos.gameObject.SetActive(false);
                BuyCueTweenPos.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 刷新半价球UI
    /// </summary>
    void RefreshBestOffestUI()
    {
        // An empty countdown string marks a usable time-limited cue whose life is over; the loop
        // stops at the first one, so several expired cues take several refreshes.
        for (int i = 0; i < NewTimeLimitCue.Instance.TimeLimitCueListCanUse.Count; i++)
        {
            if (MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.CueLifeTimeCountDown(NewTimeLimitCue.Instance.TimeLimitCueListCanUse[i])) == string.Empty)
            {
                //更改球状态
                NewTimeLimitCue.Instance.WhenCueLiftTimeIsOver(NewTimeLimitCue.Instance.TimeLimitCueListCanUse[i]);
                //初始化半价球的CueID为下个球
                PopupBestOfferUI.HalfPricCue();
                break;
            }
        }
    }
    /// <summary>
    /// 界面刷新状态
    /// </summary>
    public void RefreshUI()
    {
        // When MarkCueUsed returns false for the free cue, an unbought cue shows the free button
        // only if a claim time is saved, and a bought cue hides both buttons; when it returns
        // true, the half-price path decides. An unbought cue with no saved claim time leaves both
        // buttons as they were.
        if (!NewTimeLimitCue.Instance.MarkCueUsed(PopupFreeCueUI.FreeCueAssets()))
        {
            //判断是否已购买
            if (!NewTimeLimitCue.Instance.CheckCueIsBuy(PopupFreeCueUI.CueId))
            {
                //判断按钮状态，如果已记录领取时间，则显示按钮
                if (PlayerPrefs.GetString("ActivityRewardClaimTime" + PlayerDataManager.Instance.currRoledata.serverID) != string.Empty)
                {
                    FreeRewardTweenPos.gameObject.SetActive(true);
                    BuyCueTweenPos.gameObject.SetActive(false);
                }
            }
            else
            {
                FreeRewardTweenPos.gameObject.SetActive(false);
                BuyCueTweenPos.gameObject.SetActive(false);
            }
        }
        else
        {
            HalfPriceBuyCue();
        }

        // The level-gift button sits at y -220 under a visible free or buy button and at y -100
        // otherwise; from.y and to.y are set too so its slide tween keeps that height. This method
        // only turns it on; Show turns it off.
        if (FreeRewardTweenPos.gameObject.activeSelf || BuyCueTweenPos.gameObject.activeSelf)
        {
            if (PopUpLevelGiftUI.CheckNeedShow())
            {
                LevelGiftTweenPos.transform.localPosition = new Vector3(LevelGiftTweenPos.transform.localPosition.x, -220, 0);
                LevelGiftTweenPos.from.y = -220;
                LevelGiftTweenPos.to.y = -220;

                LevelGiftTweenPos.gameObject.SetActive(true);
            }
        }
        else
        {
            if (PopUpLevelGiftUI.CheckNeedShow())
            {
                LevelGiftTweenPos.transform.localPosition = new Vector3(LevelGiftTweenPos.transform.localPosition.x, -100, 0);
                LevelGiftTweenPos.from.y = -100;
                LevelGiftTweenPos.to.y = -100;
                LevelGiftTweenPos.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Called by Show and by each button handler so that a dismissed dot disappears immediately; it
    /// only hides dots and never shows one.
    /// </summary>
    void RefreshRed()
    {
        if (!ShowFreeCueRed)
        {
            FreeCueRed.SetActive(false);
        }

        if (!SHowHalfPriceCueRed)
        {
            HalfSpriteRed.SetActive(false);
        }

        if (!ShowLevelGiftRed)
        {
            LevelGiftRed.SetActive(false);
        }

    }
}
