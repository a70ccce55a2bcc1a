/*
 * Top-left battle HUD holding the chat button, the options/leave button and two ad slots. Show
 * hides chat in the offline game types and hides the whole panel in the tutorial. The options
 * button, or the Android back key, ends offline matches on the spot: it reports the exit and loads
 * GameStart. Other matches open PopupLeaveUI instead. SetShow picks which ad slot to move,
 * preferring the native ad and falling back to the AdMob slot, and the direction depends on whose
 * turn it is.
 */
using UnityEngine;
using Protocol;

public class GameSceneLeftTopUI : BaseUI
{
    public GameObject ChatNode;
    public UISprite RedIcon;

    public GameObject FBAdsObj;
    public TweenPosition FBAdsTweenPos;

    public GameObject AdsObj;
    public TweenPosition AdsTweenPos;
    public UITexture AdsIcon;
    #region UnityEngine

    void Start()
    {
        IsExit = false;
        // Multiplies the prefab's existing scale rather than replacing it.
        transform.localScale *= UIManager.screenRationToNormal;
    }

    public override void Show()
    {
        base.Show();
        // The three offline game types have no chat, so the chat node is switched off.
        if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.OffLineSidePocket)
        {
            NGUITools.SetActive(ChatNode, false);
        }
        if (DataManager.Instance.GameType == GameType.TutorialMode)
        {
            NGUITools.SetActive(gameObject, false);
        }

    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            // The back key is ignored while BattleEndUI is open.
            if ( !UIManager.Instance.ContainsUI("BattleEndUI"))
                OnPressOptionButtonHandler();
        }
    }
    #endregion

    #region handler
    public void OnPressOptionButtonHandler()
    {
        if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.OffLineSidePocket)
        {
            // The flag is set only when the login state is also offline; it stays untouched for
            // offline games played while logged in.
            if (DataManager.Instance.LoginState == LoginType.Offline)
            {
                DataManager.Instance.BackFromBattleAndNotShowAds = true;
            }
            LeaveHandler();
            // The scene load gets an empty callback, and GameOver is set right after the load is
            // requested.
            GameScenesManager.Instance.LoadScene("GameStart", () =>
            {
            });
            NewGameManager.Instance.GameOver = true;
            return;
        }

        // Online and other modes confirm the exit through a popup instead of leaving immediately.
        UIManager.Instance.CreateUI("PopupLeaveUI");
    }

    public void LeaveHandler()
    {
        // Matches against the AI report the stored winnerID through the database session; other
        // matches send ReqExitGame to the room.
        if(NewGameManager.Instance.PlayWithAI)
       {
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayWithAIResult(DataManager.Instance.winnerID);
        }
        else
        {
            PlayerIORoomSessionManager.Instance.SendMsg(new ReqExitGame());

         }

        // Leaving is recorded as a loss: JUSTLOSE is added, JUSTWIN is removed and FINISH_GAME is
        // added.
        NewGameManager.Instance.GameStarted = false;
		AnalyticsManager.Instance.LogScreen ("ExitBattle");
        Eventmanager.Instance.AddState(EventState.JUSTLOSE);
        Eventmanager.Instance.RemoveState(EventState.JUSTWIN);
        AnalyticsManager.Instance.CustomEvent("gameresult", "exitbattle", "all", 1);
        Eventmanager.Instance.AddState(EventState.FINISH_GAME);

    }

    public void OnPressChatHandler()
    {
        UIManager.Instance.CreateUI("ChatMessageSelectUI", UIManager.Instance.LeftTop, true);
    }
    #endregion

    public void OnPressOpenFBAdsHandler()
    {
        UIManager.Instance.CreateUI("GameSceneAdsUI");
    }

    public void OnPressOpenAdsHandler()
    {
        AdmobHelper.Instance.ShowAds();
    }
    /// <summary>
    /// Static, so it is shared by every instance; Start resets it to false.
    /// </summary>
    public static bool IsExit = false;
    void OnDestroy()
    {
    }

    public void SetShow()
    {
        // When the native ad is loaded, its slot tweens forward only on the opponent's turn and
        // reverses on the player's own turn.
        if (NativeAdsManager.Instance.IsLoaded(NativeAdsManager.InGameFbAd))
        {
            RefreshAds();
            if (DataManager.Instance.IsMyTurn)
            {
                FBAdsTweenPos.PlayReverse();
            }
            else
            {
                FBAdsTweenPos.PlayForward();
            }
        }
        else
        {
            // Without a native ad, its slot is reversed and the AdMob slot follows the same turn
            // rule, but only if AdMob has an ad loaded.
            FBAdsTweenPos.PlayReverse();

            if (AdmobHelper.Instance.IsLoaded())
            {
                if (DataManager.Instance.IsMyTurn)
                {
                    AdsTweenPos.PlayReverse();
                }
                else
                {
                    AdsTweenPos.PlayForward();
                }
            }
            else
            {
                AdsTweenPos.PlayReverse();
            }
        }
    }

    public void RefreshAds ()
    {
        if (NativeAdsManager.Instance.GetAds(NativeAdsManager.InGameFbAd) == null) return;
        // Uses the ad's Icon, whereas GameSceneAdsUI uses its full Texture.
        AdsIcon.mainTexture = NativeAdsManager.Instance.GetAds(NativeAdsManager.InGameFbAd).Icon;
    }
}
