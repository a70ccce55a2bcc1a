/*
 * Runs the end-of-match screen. WaitShowBattleEndUI creates it after a delay, and Show fills in
 * both players' names, levels and icons. WaitShowWinnerIcon then highlights the winner and records
 * the local player's win and weekly winnings. In online modes InitData waits for the static Exp,
 * works out the bonus-adjusted reward, and plays the reward tweens; when they finish it sets
 * IsPlay, so Update drives the experience bar and the coin countdown from one shared start time.
 * When the countdown reaches zero, WaitShowRematch reveals the rematch and back buttons and, if
 * one is loaded, a native ad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BattleEndUI : BaseUI
{
    public TweenPosition GetBoxPos;
    public UILabel role1level;
    public UILabel role1name;
    public UITexture role1Icon;
    public UILabel role2level;
    public UILabel role2name;
    public UITexture role2Icon;
    public UILabel CoinsReward;
    public UILabel ExpReward;
    public static long Coins;

    public UILabel RematchLabel;
    public Animator WaitRematchAni;
    public GameObject WaitRematch;
    public UILabel WaitRematchLabel;
    public GameObject Expobj;
    public UILabel ExpAddition;
    public GameObject VipAdd;
    public UISprite VipIcon;
    public UILabel VipLabel;
    public UIProgressBar ProgressBar;
    public UITexture Role1LightBg;
    public UITexture Role2LightBg;
    public UILabel TotalCoins;
    public GameObject TotalCoinsObj;

    public UIButton RematchObj;
    public GameObject BackObj;

    public GameObject CoinEffect;
    public GameObject Winner1Effect;
    public GameObject Winner2Effect;
    public TweenPosition RewardObjPos;
    public TweenAlpha[] RewardObjAlpha;
    public TweenAlpha[] RematchAlpha;
    public TweenAlpha[] ExpTextAlpha;
    public TweenPosition ExpTextPos;
    public ParticleSystemMove CoinsFlyToWinnerPar;
    public Transform RewardCoinsTrans;
    public TweenPosition RewardVideoNodeTweenPosition;
    public Animator[] IconScaleAnimator;
    public Animator CoinsScaleAnimator;
    public GameObject HideObj;
    public TweenPosition AdsTweenPos;
    public UITexture AdsTexture;
    public UILabel AdsTitle;
    public UILabel AdsDes;
    public GameObject Role1WinnerEct;
    public GameObject Role2WinnerEct;

    /// <summary>
    /// Experience actually granted after the VIP bonus; set by GetRewardExpValue and consumed by
    /// ExpChange and WaitLoadUI.
    /// </summary>
    private long RewardExp = 0;
    /// <summary>
    /// Master switch for the Update animations; cleared by Update once both IsAddExp and
    /// IsCoinsChange have gone false.
    /// </summary>
    private bool IsPlay = false;
    private bool IsCoinsChange;
    private bool IsAddExp;
    private long WinnerCoins;
    /// <summary>
    /// Start time shared by both animations; -1 means not yet captured, and the first Update with
    /// IsPlay set records it.
    /// </summary>
    private float LastTime = -1;
    private bool IsMyWinner;
    private GameObject CreateEffect;
    /// <summary>
    /// Ratio of this match's winnings to the winnings of the room at index 1 of
    /// singleRoomConfigure8Ball, so larger pots count down proportionally faster.
    /// </summary>
    private float multiple;
    /// <summary>
    /// Set to RewardExp / 18 so the bar, filling at 30 * multExp per second, always covers the
    /// whole reward in 0.6 s.
    /// </summary>
    private float multExp;
    /// <summary>
    /// Level span captured before any level-up; kept because ExpChange overwrites
    /// GameSceneTopPlayerInfoUI.CurrLevelTotalExp with the next level's span.
    /// </summary>
    private long CurrDefalutTotalExp;

    /// <summary>
    /// Ensures the level label and the new level span are applied once per level-up, not on every
    /// frame after the threshold.
    /// </summary>
    private bool IsRefreshLevel = true;

    /// <summary>
    /// Delay in seconds after LastTime before either animation starts moving.
    /// </summary>
    private float AnimatePlayDeltaTime = 0.8f;

    /// <summary>
    /// Base experience for the match; InitData polls until it is nonzero before showing rewards.
    /// </summary>
    public static long Exp = 0;

    public override void Show()
    {
        // The screen starts fully hidden and this object deactivated; WaitForShow reactivates it.
        // Because an inactive object cannot run its own coroutines, the coroutine is started on
        // UIManager instead.
        SetObjHide();
        InitInfo();
        WaitRematchAni.enabled = false;
        NGUITools.SetActive(WaitRematch, false);
        NGUITools.SetActive(Winner1Effect, false);
        NGUITools.SetActive(Winner2Effect, false);
        NGUITools.SetActive(Role1LightBg.gameObject, false);
        NGUITools.SetActive(Role2LightBg.gameObject, false);
        NGUITools.SetActive(RematchObj.gameObject, false);
        NGUITools.SetActive(BackObj, false);
        NGUITools.SetActive(this.gameObject, false);
        UIManager.Instance.StartCoroutine(WaitForShow());
        AdmobHelper.Instance.DestroyAds();
        // Both animation flags are armed here but do nothing until IsPlay is set by InitData's
        // tween callback or by WaitLoadUI.
        IsCoinsChange = true;
        IsAddExp = true;
        // The reward-video button only slides in when a rewarded video is ready to play.
        if (AdmobHelper.Instance.IsLoadedRewardVide())
        {
            RewardVideoNodeTweenPosition.Play();
        }
    }



    private void InitInfo()
    {
        float wCoins;
        // Winner's pot is twice the entry fee minus a 5% cut per GameFee unit, truncated. For
        // example, a fee of 100 with GameFee 2 gives 200 - (int)(0.05*2*200) = 180. When GameFee
        // is 1 the full 200 is kept.
        if (DataManager.Instance.SpecialActivityConf.GameFee != 1)
        {
            WinnerCoins = RoleMatchingUI.EntryFee * 2 - (int)(0.05f * DataManager.Instance.SpecialActivityConf.GameFee * (RoleMatchingUI.EntryFee * 2));
            wCoins = JsonManager.Instance.singleRoomConfigure8Ball[1].Entryfee * 2 - (int)(0.05f * DataManager.Instance.SpecialActivityConf.GameFee * (JsonManager.Instance.singleRoomConfigure8Ball[1].Entryfee * 2));
        }
        else
        {
            WinnerCoins = RoleMatchingUI.EntryFee * 2;
            wCoins = JsonManager.Instance.singleRoomConfigure8Ball[1].Entryfee * 2;
        }
        // WinnerCoins is a long and wCoins a float, so this is float division. For example, 1800
        // against a reference of 180 gives 10.
        multiple = WinnerCoins / wCoins;
        TotalCoins.text = "+ " + WinnerCoins;
        role1level.text = PlayerDataManager.Instance.currRoledata.userbase.Level.ToString();
        role1name.text = PlayerDataManager.Instance.currRoledata.userbase.NickName;
        role2name.text = PlayerDataManager.Instance.netWorkRoledata.userbase.NickName;
        role2level.text = PlayerDataManager.Instance.netWorkRoledata.userbase.Level.ToString();
        // The cast makes the starting fill a fraction of the current level. For example, 40 of 100
        // gives 0.4.
        ProgressBar.value = (float)GameSceneTopPlayerInfoUI.CurrLevelExp / GameSceneTopPlayerInfoUI.CurrLevelTotalExp;
        CurrDefalutTotalExp = GameSceneTopPlayerInfoUI.CurrLevelTotalExp;
        PlayerDataManager.Instance.currRoledata.LoadIcon(PlayerDataManager.Instance.currRoledata.userbase.IconUrl, (Texture2D icon) =>
        {
            role1Icon.mainTexture = icon;
        });
        PlayerDataManager.Instance.netWorkRoledata.LoadIcon(PlayerDataManager.Instance.netWorkRoledata.userbase.IconUrl, (Texture2D icon) =>
        {
            role2Icon.mainTexture = icon;
        });
        VipIcon.spriteName = "vip" + MathHelper.Instance.GetVipLevel(PlayerDataManager.Instance.currRoledata.userbase.Vip);
    }

    IEnumerator WaitForShow()
    {

        // If the UI is not registered with UIManager yet, one frame is waited before continuing.
        if (!UIManager.Instance.ContainsUI("BattleEndUI"))
        {
            yield return null;
        }
        NGUITools.SetActive(this.gameObject, true);
        if (DataManager.Instance.GameType != GameType.Offline8Ball && DataManager.Instance.GameType != GameType.OfflineSnooker&&  DataManager.Instance.GameType !=GameType.OffLineSidePocket)
        {
            
            // Started by name on this object, which only works now that it is active.
            StartCoroutine("InitData");
        }
        WaitShowWinnerIcon();
    }


    public void ShowInfo()
    {
        if (DataManager.Instance.GameType != GameType.Offline8Ball && DataManager.Instance.GameType != GameType.OfflineSnooker && DataManager.Instance.GameType != GameType.OffLineSidePocket)
        {

            StartCoroutine("WaitShowInfo");
        }
    }

    public IEnumerator WaitShowInfo()
    {
        yield return new WaitForSeconds(1);
    }


    /// <summary>
    /// Each animation runs until it clears its own flag; IsPlay drops only after both are done.
    /// </summary>
    void Update()
    {
        if (IsPlay)
        {
            if (LastTime < 0)
            {
                LastTime = Time.time;
            }
            if (IsAddExp)
            {
                ExpChange();
            }
            if (IsCoinsChange)
            {
                CoinsChange();
            }
            if (!IsAddExp && !IsCoinsChange)
            {
                IsPlay = false;
            }
        }
    }

    private void CoinsChange()
    {
        // Counts down linearly from WinnerCoins at 40 * multiple coins per second, measured from
        // LastTime + AnimatePlayDeltaTime. For example, 180 coins with multiple 1 hit zero 4.5 s
        // after the delay.
        long coins = WinnerCoins - (long)((Time.time - LastTime - AnimatePlayDeltaTime) * 40 * multiple);
        // Reaching zero or below ends the countdown once: the flag is cleared, so WaitShowRematch
        // is started a single time.
        if (coins <= 0)
        {
            StartCoroutine(WaitShowRematch());
            TotalCoins.text = string.Empty;
            IsCoinsChange = false;
            
        }
        else
        {
            TotalCoins.text = coins.ToString();
        }
        
    }

    IEnumerator WaitShowRematch()
    {
        yield return new WaitForSeconds(0.3f);
        // Offline modes hide the waiting panel. Online games against AI, or after the opponent
        // left, show message 714 with the rematch button disabled.
        if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.OffLineSidePocket)
        {
            NGUITools.SetActive(WaitRematch, false);
        }
        else if (NewGameManager.Instance.PlayWithAI || GameSceneLeftTopUI.IsExit)
        {
            SetWaitReMatchUIShow(JsonManager.Instance.languageConfigure[714], false);
        }
        for (int i = 0; i < RewardObjAlpha.Length; i++)
        {
            RewardObjAlpha[i].PlayForward();
        }
        TotalCoinsObj.SetActive(false);
        NGUITools.SetActive(RematchObj.gameObject, true);


        NGUITools.SetActive(BackObj, true);
        // The ad panel replaces the winner effects when native ad slot 1 is loaded.
        if (NativeAdsManager.Instance.IsLoaded(1))
        {
            RefreshAds();
            AdsTweenPos.PlayForward();
            Role1WinnerEct.SetActive(false);
            Role2WinnerEct.SetActive(false);
        }
    }

    private void CreateCoinsEffect()
    {
        // Returns early when the screen is not registered.
        if (!UIManager.Instance.ContainsUI("BattleEndUI"))
        {
            return;
        }
        // Instantiated only once and reused. It is placed at the centre of Center3D at 0.3 scale,
        // facing y 0 when the local player won and y 180 otherwise.
        if (CreateEffect == null)
        {

            CreateEffect = GameObject.Instantiate(CoinEffect) as GameObject;
            CreateEffect.transform.parent = UIManager.Instance.Center3D;
            CreateEffect.transform.localPosition = Vector3.zero;
            CreateEffect.transform.localScale = Vector3.one * 0.3f;
            if (IsMyWinner)
            {
                CreateEffect.transform.localEulerAngles = new Vector3(CreateEffect.transform.localEulerAngles.x, 0, 0);
            }
            else
            {
                CreateEffect.transform.localEulerAngles = new Vector3(CreateEffect.transform.localEulerAngles.x, 180, 0);
            }
        }
    }




    private void ExpChange()
    {
        // Nothing moves during the first AnimatePlayDeltaTime seconds.
        if (Time.time - LastTime < AnimatePlayDeltaTime)
        {
            return;
        }
        // Level-up branch: has is what fills the current level and last is the overflow. For
        // example, with 80 of 100 and a reward of 36, has is 20 and last is 16. With multExp 2 (60
        // per second), the bar fills after 1/3 s and then restarts from zero to end at 16 of the
        // new level span.
        if (GameSceneTopPlayerInfoUI.CurrLevelExp + RewardExp >= CurrDefalutTotalExp)
        {
            long has = CurrDefalutTotalExp - GameSceneTopPlayerInfoUI.CurrLevelExp;
            long last = RewardExp - has;



            int currExplevelExp = (int)((Time.time - LastTime - AnimatePlayDeltaTime) * 30 * multExp);
            if (currExplevelExp >= has)
            {
                if (IsRefreshLevel)
                {

                    role1level.text = (GameSceneTopPlayerInfoUI.CurrRoleLevel + 1) + string.Empty;
                    // The new span is the experience difference between the next level and the
                    // current one, taken from the player's stored level.
                    GameSceneTopPlayerInfoUI.CurrLevelTotalExp = MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level + 1) - MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level);
                    IsRefreshLevel = false;


                }

                // Elapsed amount beyond has, so the overflow bar starts from zero in the new
                // level.
                int lastExplevelExp = (int)((Time.time - LastTime - AnimatePlayDeltaTime) * 30 * multExp - has);
                if (lastExplevelExp >= last)
                {

                    // Final overflow position; PopUpLevelUpUI.Level is reset here once the
                    // level-up animation completes.
                    ProgressBar.value = (float)last / GameSceneTopPlayerInfoUI.CurrLevelTotalExp;

                    IsAddExp = false;
                    PopUpLevelUpUI.Level = 0;

                }
                else
                {
                    ProgressBar.value = (float)lastExplevelExp / GameSceneTopPlayerInfoUI.CurrLevelTotalExp;
                }




            }
            else
            {
                // Still inside the old level, so the bar is measured against the pre-update total.
                ProgressBar.value = (float)(currExplevelExp + GameSceneTopPlayerInfoUI.CurrLevelExp) / GameSceneTopPlayerInfoUI.CurrLevelTotalExp;
            }
        }
        else
        {
            // No level-up: the bar grows toward (CurrLevelExp + RewardExp) / CurrDefalutTotalExp
            // and stops exactly there.
            int tes = (int)((Time.time - LastTime - AnimatePlayDeltaTime) * 30 * multExp);
            if (tes >= RewardExp)
            {
                ProgressBar.value = (float)(GameSceneTopPlayerInfoUI.CurrLevelExp + RewardExp) / CurrDefalutTotalExp;
                IsAddExp = false;
            }
            else
            {
                ProgressBar.value = (float)(GameSceneTopPlayerInfoUI.CurrLevelExp + tes) / CurrDefalutTotalExp;
            }
        }
    }





    private void WaitShowWinnerIcon()
    {

        // The local player wins when their serverID equals DataManager.winnerID. That decides
        // which icon is lit, which sound plays, and which way coins fly in InitData.
        if (PlayerDataManager.Instance.currRoledata.serverID.Equals(DataManager.Instance.winnerID))
        {

            IsMyWinner = true;
            NGUITools.SetActive(Role1LightBg.gameObject, true);
            NGUITools.SetActive(Role2LightBg.gameObject, false);
            NGUITools.SetActive(Winner1Effect, true);
            // PlayerPrefs.GetInt yields 0 for a missing key, so the first win stores 1.
            PlayerPrefs.SetInt("WinCount", PlayerPrefs.GetInt("WinCount") + 1);
            AudioManager.Instance.PlaySound(AssetsType.Win);
            SaveDate();
        }
        else
        {
            IsMyWinner = false;
            NGUITools.SetActive(Role1LightBg.gameObject, false);
            NGUITools.SetActive(Role2LightBg.gameObject, true);
            NGUITools.SetActive(Winner2Effect, true);
            AudioManager.Instance.PlaySound(AssetsType.Lose);
        }

    }


    /// <summary>
    /// Keeps two week slots. If slot 1 is the current week, WinnerCoins is added to it. Otherwise
    /// slot 1 moves into slot 2 and a new week starts with WinnerCoins. For example, Week1 10 with
    /// 500 becomes Week2 10 with 500, and Week1 becomes the current week.
    /// </summary>
    private void SaveDate()
    {
        if (PlayerDataManager.Instance.currRoledata.userbase.Week1 == WorldRankManager.Instance.GetThisWeekNumber())
        {
            PlayerDataManager.Instance.currRoledata.userbase.Winnings1 += WinnerCoins;
        }
        else
        {
            PlayerDataManager.Instance.currRoledata.userbase.Week2 = PlayerDataManager.Instance.currRoledata.userbase.Week1;
            PlayerDataManager.Instance.currRoledata.userbase.Winnings2 = PlayerDataManager.Instance.currRoledata.userbase.Winnings1;
            PlayerDataManager.Instance.currRoledata.userbase.Week1 = WorldRankManager.Instance.GetThisWeekNumber();
            PlayerDataManager.Instance.currRoledata.userbase.Winnings1 = WinnerCoins;
        }
    }



    public void OnPressBackHandler()
    {
        SetRewardActivityStartTime();
        List<CueAsset> list = new List<CueAsset>();
        // Cues with LifeTime at or below zero are never treated as expired. The others expire once
        // GotTime plus LifeTime minutes is earlier than the server time. Expired cues are gathered
        // first and handled afterwards.
        if (PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList != null)
        {
            for (int i = 0; i < PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList.Count; i++)
            {
                if (PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].LifeTime > 0)
                {

                    if (PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].GotTime.AddMinutes(PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].LifeTime).Ticks < TimeManager.Instance.ServerTime.Ticks)
                    {
                        //when life time is over
                        list.Add(PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i]);
                    }
                }

            }
        }
        // HalfPricCue is called once, however many cues expired.
        if (list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                NewTimeLimitCue.Instance.WhenCueLiftTimeIsOver(list[i]);
            }
            PopupBestOfferUI.HalfPricCue();
        }
        // Only online games against a human send a declined rematch.
        if (DataManager.Instance.GameType != GameType.Offline8Ball && DataManager.Instance.GameType != GameType.OfflineSnooker && !NewGameManager.Instance.PlayWithAI && DataManager.Instance.GameType != GameType.OffLineSidePocket)
        {
            PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.ReqReMatch(false));
        }

        // FINISH_GAME is swapped for END_BACK, so the analytics event counts each finished game at
        // most once.
        if (Eventmanager.Instance.OnState(EventState.FINISH_GAME)) //统计所有对战输赢
        {
            AnalyticsManager.Instance.CustomEvent("number", "pressBack", "all", 1);
            Eventmanager.Instance.RemoveState(EventState.FINISH_GAME);
            Eventmanager.Instance.AddState(EventState.END_BACK);
        }
        HideEct();

        GameScenesManager.Instance.LoadScene("GameStart", () =>
        {
            DataManager.Instance.BackFromBattleAndNotShowAds = true;


        });



    }



    /// <summary>
    /// Polls every frame until Exp is nonzero, then starts the reward tweens. Coins fly to the
    /// winner's icon and the Update animations begin only when the RewardObjPos tween finishes.
    /// </summary>
    IEnumerator InitData()
    {
        while (Exp == 0)
        {
            yield return null;
        }
        GetRewardExpValue();
        RewardObjPos.PlayForward();
        for (int i = 0; i < ExpTextAlpha.Length; i++)
        {
            ExpTextAlpha[i].PlayForward();
        }
        ExpTextPos.PlayForward();
        RewardObjPos.AddOnFinished(new EventDelegate.Callback(() =>
        {
            if (IsMyWinner)
            {
                CoinsFlyToWinnerPar.Play(RewardCoinsTrans, role1Icon.transform, 10);
            }
            else
            {
                CoinsFlyToWinnerPar.Play(RewardCoinsTrans, role2Icon.transform, 10);
            }
            IsPlay = true;
        }));
    }

    private void GetRewardExpValue()
    {
        // The technology bonus only decides whether Expobj is shown and its percentage text;
        // RewardExp depends on Exp and the VIP ExpBonus alone.
        TechnologyConfigure techConf = JsonManager.Instance.technologyConfigure[5];
        int techLevel = MathHelper.Instance.CalculateTechLevel(techConf, PlayerDataManager.Instance.currRoledata.playerTechAssets.Exp);
        int vipLevel = MathHelper.Instance.GetVipLevel(PlayerDataManager.Instance.currRoledata.userbase.Vip);
        // vipConfigure is read with vipLevel - 1, so VIP level 1 maps to entry 0.
        VipLabel.text = "x" + JsonManager.Instance.vipConfigure[vipLevel - 1].ExpBonus;
        if (techConf.Effect[techLevel] <= 0)
        {
            Expobj.gameObject.SetActive(false);
            // Above VIP 1 the reward is Exp * ExpBonus rounded half up. For example, 25 * 1.5 =
            // 37.5 becomes 38. With no technology row shown, VipAdd takes Expobj's position.
            if (vipLevel > 1)
            {
                RewardExp = (long)(Exp * JsonManager.Instance.vipConfigure[vipLevel - 1].ExpBonus + 0.5f);
                ExpReward.text = JsonManager.Instance.languageConfigure[119] + " x " + (int)(Exp * JsonManager.Instance.vipConfigure[vipLevel - 1].ExpBonus + 0.5f);
                VipAdd.gameObject.SetActive(true);
                VipAdd.transform.localPosition = Expobj.transform.localPosition;
            }
            else
            {

                RewardExp = Exp;
                ExpReward.text = JsonManager.Instance.languageConfigure[119] + " x " + Exp;
                VipAdd.gameObject.SetActive(false);
            }
        }
        else
        {
            Expobj.gameObject.SetActive(true);
            // Displayed percentage is Effect * 40. For example, an effect of 0.5 shows "x20 %".
            ExpAddition.text = "x" + techConf.Effect[techLevel] * 0.4f * 100f + " %";
            if (vipLevel > 1)
            {
                VipAdd.gameObject.SetActive(true);
                RewardExp = (long)(Exp * JsonManager.Instance.vipConfigure[vipLevel - 1].ExpBonus + 0.5f);
                ExpReward.text = JsonManager.Instance.languageConfigure[119] + " x " + (int)(Exp * JsonManager.Instance.vipConfigure[vipLevel - 1].ExpBonus + 0.5f);
            }
            else
            {
                RewardExp = Exp;
                VipAdd.gameObject.SetActive(false);
                ExpReward.text = JsonManager.Instance.languageConfigure[119] + " x " + Exp;
            }
        }
        multExp = RewardExp / (float)18;
    }


    public void HideExpText()
    {
        for (int i = 0; i < ExpTextAlpha.Length; i++)
        {
            ExpTextAlpha[i].PlayReverse();
        }
    }

    /// <summary>
    /// The box tween is reversed two seconds after it plays.
    /// </summary>
    public void ShowGetBox()
    {
        GetBoxPos.gameObject.SetActive(true);
        GetBoxPos.PlayForward();
        StartCoroutine(WaitHideBox(2));
    }

    IEnumerator WaitHideBox(float timer)
    {
        yield return new WaitForSeconds(timer);
        GetBoxPos.PlayReverse();
    }

    public void OnPressReMatchHandler()
    {
        // Offline modes restart the same mode directly; side pocket restarts through the 9-ball
        // offline starter.
        if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.OffLineSidePocket)
        {
            Winner1Effect.SetActive(false);
            Winner2Effect.SetActive(false);
            if (DataManager.Instance.GameType == GameType.Offline8Ball)
            {
                GameScenesManager.Instance.Start8BallOffLineMode();
            }
            else if (DataManager.Instance.GameType == GameType.OfflineSnooker)
            {
                GameScenesManager.Instance.StartSnookerOffLineMode(true);
            }
            else if (DataManager.Instance.GameType == GameType.OffLineSidePocket)
            {
                GameScenesManager.Instance.Start9BallOffLineMode();
            }
        }
        else
        {
            // Online sends an accepted rematch and shows message 716 with the button disabled
            // while waiting.
            PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.ReqReMatch(true));
            SetWaitReMatchUIShow(JsonManager.Instance.languageConfigure[716], false);
        }
    }

    /// <summary>
    /// RematchBtnState drives the button, the waiting animation and the label colour together.
    /// Disabled uses grey 165/255.
    /// </summary>
    public void SetWaitReMatchUIShow(string str, bool RematchBtnState)
    {
        NGUITools.SetActive(WaitRematch, true);
        if (RematchBtnState)
        {
            RematchLabel.color = Color.white;
        }
        else
        {
            RematchLabel.color = new Color(165.0f / 255.0f, 165.0f / 255.0f, 165.0f / 255.0f, 1);
        }
        WaitRematchLabel.text = str;
        RematchObj.isEnabled = RematchBtnState;
        WaitRematchAni.enabled = RematchBtnState;
    }

    public void HideEct()
    {
        Winner1Effect.SetActive(false);
        Winner2Effect.SetActive(false);
    }

    public static IEnumerator WaitShowBattleEndUI()
    {
        // After a two-second delay the screen is created if missing. Offline modes jump straight
        // to the rematch step and wait for it; online modes go through WaitLoadUI.
        yield return new WaitForSeconds(2.0f);
        if (!UIManager.Instance.ContainsUI("BattleEndUI"))
        {
            UIManager.Instance.CreateUI("BattleEndUI");
        }
        if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.OffLineSidePocket)
        {
            (UIManager.Instance.GetUI("BattleEndUI") as BattleEndUI).SetObjShow();
            yield return UIManager.Instance.StartCoroutine((UIManager.Instance.GetUI("BattleEndUI") as BattleEndUI).WaitShowRematch());
        }
        else
        {
            (UIManager.Instance.GetUI("BattleEndUI") as BattleEndUI).WaitLoadUI();
        }

    }

    public void SetObjHide()
    {
        NGUITools.SetActive(HideObj, false);
    }

    public void SetObjShow()
    {
        NGUITools.SetActive(HideObj, true);
    }

    public void RewardVedioButtonOnPressHandler()
    {
        AdmobHelper.Instance.ShowRewardVideoAd();
    }

    public void WaitLoadUI()
    {
        // If the reward crosses the level total and a level-up popup is pending
        // (PopUpLevelUpUI.Level not 0), only the popup is created here. A pending level-up with no
        // popup, or a zero reward, starts the animations directly. A reward without a level-up
        // only reveals HideObj, leaving IsPlay to InitData's callback.
        if (RewardExp != 0)
        {
            if (GameSceneTopPlayerInfoUI.CurrLevelExp + RewardExp >= GameSceneTopPlayerInfoUI.CurrLevelTotalExp)
            {
                if (PopUpLevelUpUI.Level != 0)
                {
                    UIManager.Instance.CreateUI("PopUpLevelUpUI", UIManager.Instance.Center3D, true);
                }
                else
                {
                    IsPlay = true;
                    IsCoinsChange = true;
                    SetObjShow();
                }
            }
            else
            {


                SetObjShow();
            }
        }
        else
        {
            IsPlay = true;
            IsCoinsChange = true;
            SetObjShow();
        }
    }

    public void OnPressAdsHandler()
    {
        NativeAdsManager.Instance.ClickCallBack(1);
    }
    public void RefreshAds()
    {
        // Returns when slot 1 has no ad. Otherwise the impression is recorded before the icon,
        // title and description are filled.
        if (NativeAdsManager.Instance.GetAds(1) == null)
        {
            return;
        }
        NativeAdsManager.Instance.RecordImpression(1);
        AdsTexture.mainTexture = NativeAdsManager.Instance.GetAds(1).Icon;
        AdsTitle.text = NativeAdsManager.Instance.GetAds(1).Title;
        AdsDes.text = NativeAdsManager.Instance.GetAds(1).Des;
    }

    private void SetRewardActivityStartTime()
    {
        // Players flagged as old are skipped.
        if (DataManager.Instance.IsOldPlayer)
        {
            return;
        }


        //按赛季奖励活动开始计时
        if (!NewTimeLimitCue.Instance.CheckCueIsBuy(PopupFreeCueUI.CueId))
        {
            // The server time is stored under a per-player key only when none is stored yet, so
            // the first qualifying back press fixes the start time.
            if (PlayerPrefs.GetString("ActivityRewardClaimTime" + PlayerDataManager.Instance.currRoledata.serverID, string.Empty) == string.Empty)
            {
                PlayerPrefs.SetString("ActivityRewardClaimTime" + PlayerDataManager.Instance.currRoledata.serverID, TimeManager.Instance.ServerTime.ToString());
            }
        }
    }

}
