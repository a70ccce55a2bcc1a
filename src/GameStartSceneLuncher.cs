/*
 * Runs when the main-menu scene starts. It spawns the audio manager, logs a daily visit, and
 * initializes JsonManager once per process. It then branches on login state: offline, logged out,
 * an automatic match right after the tutorial, or the normal menu with its popups. The friend
 * popups wait in coroutines that poll FacebookHandler.MarkGetApprequest. One-time popups are
 * tracked in PlayerPrefs keys suffixed with the player's serverID, so each account gets them once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PlayerIOClient;

public class GameStartSceneLuncher : MonoBehaviour {

    /// <summary>
    /// Static, so once the rating popup has been created it is not offered again for the rest of
    /// the process, even after the scene reloads.
    /// </summary>
    static bool IsCreateStartRating = false;
    /// <summary>
    /// Static, so JsonManager.Init runs only on the first start of this scene in the process.
    /// </summary>
    public static bool FirstStart = true;

    void Start() {

        // A new AudioManager instance is created each time this scene starts.
        Instantiate(Resources.Load("Prefabs/Audion/AudioManager"));

        Week_1day();

        if (FirstStart)
        {
            JsonManager.Instance.Init();
            FirstStart = false;
        }

        // The offline and logged-out branches skip all analytics, background music and menu
        // popups.
        if (DataManager.Instance.LoginState == LoginType.Offline)
        {
            UIManager.Instance.CreateUI("MainBG", UIManager.Instance.Center3D, true);
            (UIManager.Instance.GetUI("MainBG") as MainBG).ShowDefalutBG();
            UIManager.Instance.CreateUI("MainLeftBottomUI", UIManager.Instance.LeftBottom, true);
            (UIManager.Instance.GetUI("MainLeftBottomUI") as MainLeftBottomUI).SetMask();
            UIManager.Instance.CreateUI("PopupOfflineUI");
            UIManager.Instance.CreateUI("MainBackLoginUI", UIManager.Instance.LeftTop, true);
        }
        else if (DataManager.Instance.LoginState == LoginType.OUT)
        {
            UIManager.Instance.CreateUI("LoginUI");
            UIManager.Instance.CreateUI("MainBG", UIManager.Instance.Center3D, true);
            (UIManager.Instance.GetUI("MainBG") as MainBG).ShowDefalutBG();
        }

        else if (TutorialLogicHelper.Instance.IsTutorial && !MainLeftBottomUI.MarkTutorialBtn)
        {
            // Right after the tutorial, while the tutorial button is not marked, the menu is
            // skipped: online 8-ball room 1 is selected and saved, and matching starts.
            DataManager.Instance.GameType = GameType.SingleOnline8Ball;
            NewGameManager.Instance.SingleRoomIndex = 1;
            PlayerPrefs.SetInt(PlayerDataManager.Instance.currRoledata.serverID + "SelectRoom", (int)1);
            // Substring(7) drops the first seven characters of the room type. The remaining text
            // must parse as an integer, or int.Parse throws a FormatException.
            ClientServer.Instance.RoomID = int.Parse(JsonManager.Instance.singleRoomConfigure8Ball[1].RoomType.Substring(7));
            // The snooker client uses the same room id as the 8-ball client.
            SnookerClientServer.Instance.RoomID = ClientServer.Instance.RoomID;
            if (!UIManager.Instance.ContainsUI("MainBG"))
            {
                UIManager.Instance.CreateUI("MainBG", UIManager.Instance.Center3D, true);
            }
            else
            {
                UIManager.Instance.Show("MainBG");
            }
            (UIManager.Instance.GetUI("MainBG") as MainBG).ShowDefalutBG();
            UIManager.Instance.CreateUI("RoleMatchingUI");
            AnalyticsManager.Instance.LogScreen("AfterTutoToMatch");
            // The match result is produced locally two seconds later by WaitEnterRoom.
            StartCoroutine(WaitEnterRoom());
        }
        else
        {
            AnalyticsManager.Instance.LogScreen("EnterMainMenu");
            // The coin assets load starts here and retries on failure without blocking the menu.
            PrepareCoinsAssets();     
            AudioManager.Instance.PlayBGM(0, 0.5f);

            UIManager.Instance.CreateUI("MainLeftTopUI", UIManager.Instance.LeftTop, true);
            UIManager.Instance.CreateUI("MainLeftBottomUI", UIManager.Instance.LeftBottom, true);
            UIManager.Instance.CreateUI("MainRightTopUI", UIManager.Instance.RightTop, true);
            if (DataManager.Instance.uiPanelType == UIPanelType.UIType_3D)
            {    
                // The tutorial type is replaced by the menu's current type so the menu does not
                // keep TutorialMode.
                if (DataManager.Instance.GameType == GameType.TutorialMode)
                {
                    DataManager.Instance.GameType = MainLeftBottomUI.CurrGameType;
                }
                UIManager.Instance.CreateUI("MainSingleMatch3DUI", UIManager.Instance.Center3D, true);

                if (!IsCreateStartRating)
                {
                    // The rating popup needs three things: this player was the last winner,
                    // WinCount is above 2, and GoodPing is 0 (0 when absent). Random.Range(0, 4)
                    // returns 0 to 3 and only 0 passes, so the popup has a 1 in 4 chance.
                    if (PlayerDataManager.Instance.currRoledata.serverID.Equals(DataManager.Instance.winnerID) && PlayerPrefs.GetInt("WinCount") > 2 && PlayerPrefs.GetInt("GoodPing", 0) == 0)
                    {
                        if (UnityEngine.Random.Range(0, 4) < 1)
                        {
                            UIManager.Instance.CreateUI("StarRatingUI");
                            // The flag is set only when the popup is shown, so a failed roll is
                            // tried again on the next menu entry.
                            IsCreateStartRating = true;
                        }
                    }
                }
           
            }
            else if (DataManager.Instance.uiPanelType == UIPanelType.Offline)
            {
                UIManager.Instance.CreateUI("PopupOfflineUI");
            }
            else if (DataManager.Instance.uiPanelType == UIPanelType.UIType_2D)
            {
                UIManager.Instance.CreateUI("MainCenter2DUI", UIManager.Instance.LeftTop, true);
            }
           
            // MainBG may survive from an earlier visit; it is reused rather than created a second
            // time.
            if (!UIManager.Instance.ContainsUI("MainBG"))
            {
                UIManager.Instance.CreateUI("MainBG", UIManager.Instance.Center3D, true);
            }
            else
            {
                UIManager.Instance.Show("MainBG");
            }

            (UIManager.Instance.GetUI("MainBG") as MainBG).ShowDefalutBG();
            CheckLimitFreeCue();
            StartCoroutine(WaitInviteFriendData());
            StartCoroutine(CheckFriendReward());
        }
    }

    /// <summary>
    /// Polls once per frame until the Facebook app requests have arrived, then shows the reward
    /// popup if at least one invitee joined. The coroutine ends when this object is destroyed.
    /// </summary>
    IEnumerator CheckFriendReward()
    {
        while (!FacebookHandler.Instance.MarkGetApprequest)
        {
            yield return null;
        }
        if (FacebookHandler.Instance.IInviteAndTheyComenumber > 0)
        {
            UIManager.Instance.CreateUI("PopupFriendRewardUI");
        }
    }

    /// <summary>
    /// On error it calls itself again, so loading repeats until a call succeeds.
    /// </summary>
    private void PrepareCoinsAssets()
    {
        PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Load(PlayerDataManager.Instance.currRoledata.serverID, () => { }, (PlayerIOError error) =>
        {
            PrepareCoinsAssets();
        });
    }

    IEnumerator WaitInviteFriendData()
    {
        while (!FacebookHandler.Instance.MarkGetApprequest)
        {
            yield return null;
        }

        // GetInt returns -1 when the key is absent, so the popup needs the key already stored as
        // 0. Storing 1 afterwards means it shows once per account. For example, a stored 0 shows
        // the popup, while a missing key or 1 does not.
        if (FacebookHandler.Instance.InviteMeNumeber > 0 && PlayerPrefs.GetInt("FriendInvite" + PlayerDataManager.Instance.currRoledata.serverID, -1) == 0)
        {
            UIManager.Instance.CreateUI("PopupFriendInviteUI");
            PlayerPrefs.SetInt("FriendInvite" + PlayerDataManager.Instance.currRoledata.serverID, 1);
        }
    }

    void Update() 
    {
        // This runs every frame while the condition holds, calling CreateUI each time.
        if (DataManager.Instance.LoginState == LoginType.OUT && DataManager.Instance.uiPanelType != UIPanelType.Offline)
        {
            UIManager.Instance.CreateUI("LoginUI");
            UIManager.Instance.CreateUI("MainBG", UIManager.Instance.Center3D, true);
        }
    }

    /// <summary>
    /// No server reply is awaited: after two seconds a result with entry fee 10 and Rlt "Faild" is
    /// built and its handler runs locally.
    /// </summary>
    IEnumerator WaitEnterRoom()
    {
        yield return new WaitForSeconds(2.0f);
        Protocol.RltSingleRoomMatchResult msg = new Protocol.RltSingleRoomMatchResult();
        msg.EntryFee = 10;
        msg.Rlt = "Faild";
        msg.handler();
    }

    void CheckLimitFreeCue()
    {
        // Nothing is checked until the cue data has finished loading, and only accounts with a
        // stored activity claim time take part.
        if (MainRightTopUI.IsCuesDataLoadFinish == false) return;
        if (PlayerPrefs.GetString("ActivityRewardClaimTime" + PlayerDataManager.Instance.currRoledata.serverID) != string.Empty)
        {
            // On the first round the free-cue popup appears only if the free cue is neither used
            // nor bought. FirstRound is set to 1 on every path, so this block runs once per
            // account.
            if (PlayerPrefs.GetInt("FirstRound" + PlayerDataManager.Instance.currRoledata.serverID, 0) == 0)
            {
                if (!NewTimeLimitCue.Instance.MarkCueUsed(PopupFreeCueUI.FreeCueAssets()))
                {
                    if(!NewTimeLimitCue.Instance.CheckCueIsBuy(PopupFreeCueUI.CueId))
                    {
                        UIManager.Instance.CreateUI("PopupFreeCueUI");
                        PlayerPrefs.SetInt("FirstRound" + PlayerDataManager.Instance.currRoledata.serverID, 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("FirstRound" + PlayerDataManager.Instance.currRoledata.serverID, 1);
                    }
                   
                }
                else
                {
                    PlayerPrefs.SetInt("FirstRound" + PlayerDataManager.Instance.currRoledata.serverID, 1);
                }
            }
            // When the one-day countdown from the stored claim time formats as an empty string,
            // the popup is offered again under the same conditions. FirstRound is not touched
            // here, so this can repeat on each menu entry. DateTime.Parse throws if the stored
            // text is not a date.
            if (MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.OneDayCountDown(DateTime.Parse(PlayerPrefs.GetString("ActivityRewardClaimTime" + PlayerDataManager.Instance.currRoledata.serverID)))) == string.Empty)
            {
                if (!NewTimeLimitCue.Instance.MarkCueUsed(PopupFreeCueUI.FreeCueAssets()))
                { 
                  if(!NewTimeLimitCue.Instance.CheckCueIsBuy(PopupFreeCueUI.CueId))
                  {
                     UIManager.Instance.CreateUI("PopupFreeCueUI"); 
                  }
                }
            }
            for(int i =0;i<NewTimeLimitCue.Instance.TimeLimitCueListCanUse.Count;i++)
            {
                // For each usable time-limited cue whose lifetime countdown is empty, the cue is
                // expired and a half-price cue is chosen. The offer popup shows only when a cue
                // was found (id not -1) and once per account.
                if (MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.CueLifeTimeCountDown(NewTimeLimitCue.Instance.TimeLimitCueListCanUse[i])) == string.Empty)
                {
                    NewTimeLimitCue.Instance.WhenCueLiftTimeIsOver(NewTimeLimitCue.Instance.TimeLimitCueListCanUse[i]);
                    PopupBestOfferUI.HalfPricCue();
                    if (PopupBestOfferUI.HalfPriceCueId != -1 && PlayerPrefs.GetInt("BuyHalfPriceCue" + PlayerDataManager.Instance.currRoledata.serverID, 0) == 0)
                    {
                        UIManager.Instance.CreateUI("PopupBestOfferUI"); 
                        PlayerPrefs.SetInt("BuyHalfPriceCue" + PlayerDataManager.Instance.currRoledata.serverID, 1);
                    }
                     
                }
            }
        }
    }
    /// <summary>
    /// Stores today's UTC date as a tick string and logs "Week_1day" when the key is empty or holds
    /// a different day. On a first launch the first branch sets the key, so the comparison then
    /// matches and only one log is sent that day.
    /// </summary>
    void Week_1day()
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("Enter_date")))
        {
            PlayerPrefs.SetString("Enter_date", DateTime.UtcNow.Date.Ticks.ToString());
            FacebookHandler.Instance.AlikeLog("Week_1day", 0);
        }
        if (!String.Equals(DateTime.UtcNow.Date.Ticks.ToString(), PlayerPrefs.GetString("Enter_date")))
        {
            PlayerPrefs.SetString("Enter_date", DateTime.UtcNow.Date.Ticks.ToString());
            FacebookHandler.Instance.AlikeLog("Week_1day", 0);
        }
    }


    /// <summary>
    /// The ids are matched as substrings, so a CueId of 12 also matches an owned cue id of 112 or
    /// 1205.
    /// </summary>
    bool IsHaveCue()
    {
        bool bk = false;
        for (int i = 0; i < PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList.Count; i++)
        {
            if (PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].Id.ToString().Contains(PopupFreeCueUI.CueId.ToString()))
            {
                bk = true;
                break;
            }
        }
        return bk;
    }
    /// <summary>
    /// The same substring test as IsHaveCue, returning on the first match.
    /// </summary>
    bool IsHaveLimitCue()
    {
        for (int i = 0; i < PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList.Count; i++)
        {
            if (PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].Id.ToString().Contains(PopupFreeCueUI.CueId.ToString()))
            {
                return  true;
            }
        }
        return false;
    }
}
