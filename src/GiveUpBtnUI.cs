/*
 * Controls the in-match give-up button and, in snooker, the remaining and lead counters. Update
 * refreshes the counters once all balls are at rest, and in any other mode destroys this UI
 * outright. GoToGameOver queues a confirmation dialog whose accept path calls LeaveHandler, then
 * ends the match and shows the battle-end screen. LeaveHandler tells the server or the AI room
 * that the player left, records the lose events and destroys this UI.
 */
using System.Linq;
using UnityEngine;

public class GiveUpBtnUI : BaseUI
{
    public TweenPosition BtnFromTo;

    public GameObject GiveupBtn;
    public GameObject GiveupAll;

    public UILabel Left_Remain_Label2;
    public UILabel Right_Ahead_Label;
    public UILabel Right_Ahead_Label2;

    private void Update()
    {
        if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker || DataManager.Instance.GameType == GameType.OfflineSnooker)
        {
            // Counters change only when NewGameManager reports all balls sleeping, and only if the
            // label reference is set.
            if (Left_Remain_Label2 != null && NewGameManager.Instance.AllIsSleeping)
            {
                ShowRemainAndAhead(NewGameManager.Instance.SnookerRemianCounter(), NewGameManager.Instance.score1 - NewGameManager.Instance.score2);
            }
        }
        else
        {
            OnDestroy1();
        }
    }

    /// <summary>
    /// Empty override, so a Hide call leaves the panel as it is.
    /// </summary>
    public override void Hide()
    {
    }

    public override void Show()
    {
        if (NGUITools.GetActive(GiveupBtn))
        {
            NGUITools.SetActive(GiveupBtn, false);
        }
        // On screens at most 1.25 times the default logical width, the panel is shrunk to 0.8 and
        // the slide tween runs from y = -522 up to y = -320.
        if (UIManager.Instance.logicWidth <= UIManager.defaultWidth * 1.25)
        {
            GiveupAll.transform.localScale =new Vector3 (0.8f, 0.8f,1f);
            GiveupAll.transform.localPosition = new Vector3(-179 , -522, 0);
            BtnFromTo.from = new Vector3(-179, -522, 0);
            BtnFromTo.to = new Vector3(-179, -320, 0);
        }
        BtnFromTo.PlayForward();
    }

    public void OnDestroy1()
    {
        UIManager.Instance.DestroyUI("GiveUpBtnUI");
    }

    public void ShowRemainAndAhead(int remian, int ahead)
    {
        Left_Remain_Label2.text = remian.ToString();
        Right_Ahead_Label2.text = ahead.ToString();
        // Zero counts as behind: scores of 40 and 40 show behind: 0, while 55 and 40 show ahead:
        // 15.
        if (ahead > 0)
        {
            Right_Ahead_Label.text = "ahead:";
        }
        else
        {
            Right_Ahead_Label.text = "behind:";
        }
    }

    public void GoToGameOver()
    {
        string promptText = string.Format(
                                JsonManager.Instance.languageConfigure[541],
                                JsonManager.Instance.languageConfigure[746],
                                JsonManager.Instance.languageConfigure[747]);
        // Accept tears down the match state, while cancel only closes the dialog. GIVEUP is
        // recorded when the dialog is queued, before the player answers.
        WarnningStruct warnningStruct = new WarnningStruct(string.Empty, promptText, delegate
        {
            GameSceneLeftTopUI.IsExit = true;
            LeaveHandler();
            NewGameManager.Instance.GameStarted = false;
            NewGameManager.Instance.CanControlCue = false;
            NewGameManager.Instance.StopCalculateShotTime();
            NewGameManager.Instance.WaitPlayer = true;
            NewGameManager.Instance.GameOver = true;
            // Started on UIManager rather than on this component, which LeaveHandler has just
            // asked UIManager to destroy.
            UIManager.Instance.StartCoroutine(BattleEndUI.WaitShowBattleEndUI());
            UIManager.Instance.Hide("WarnningUI");
        }, delegate
        {
            UIManager.Instance.Hide("WarnningUI");
        }, 1, 0);
        WarnningUI.AddWarnning(warnningStruct);
        Eventmanager.Instance.AddState(EventState.GIVEUP);
    }

    public void LeaveHandler()
    {
        // Against AI, the result goes to the session room with an empty string; against a person,
        // a ReqExitGame message is sent.
        if (NewGameManager.Instance.PlayWithAI)
        {
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayWithAIResult(string.Empty);
        }
        else
        {
            PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.ReqExitGame());
        }
        NewGameManager.Instance.GameStarted = false;
        AnalyticsManager.Instance.LogScreen("ExitBattle");
        // Records the game as finished and lost, and clears any win state.
        Eventmanager.Instance.AddState(EventState.FINISH_GAME);
        Eventmanager.Instance.AddState(EventState.JUSTLOSE);
        Eventmanager.Instance.RemoveState(EventState.JUSTWIN);
        UIManager.Instance.DestroyUI("GiveUpBtnUI");
    }
}
