/*
 * Ends a single online match when the server names the winner. Handling first counts the game in
 * persistent and in-memory counters and logs the totals. If a role is loaded, it then updates the
 * win streak, event states and analytics for a win or a loss, and may show a tip. Only when the
 * table controller and its ball lists exist does it go on: it records the winner, credits
 * achievements, queues the battle end screen, marks the game over and clears the saved room ID.
 */
using UnityEngine;
using System;
using PlayerIOClient;
using Protocol.PushMessage;

namespace Protocol
{
    public class RltSingleGameResult : RltProtocolBase
    {
        /// <summary>
        /// Starts empty rather than null, so the Equals calls below still run if the server never
        /// sets a winner.
        /// </summary>
        private string winnerID = string.Empty;

        public string WinnerID
        {
            get { return winnerID; }
            set { winnerID = value; }
        }

        public override void handler()
        {
            {
                // BattleCount is held in Eventmanager and compared with 1 further down, while
                // totalgame is stored in PlayerPrefs and survives restarts.
                Eventmanager.Instance.BattleCount++;
                PlayerPrefs.SetInt("totalgame", PlayerPrefs.GetInt("totalgame", 0) + 1);
                int totalgame = PlayerPrefs.GetInt("totalgame", 0);

                FacebookHandler.Instance.AlikeLog("totalgame", totalgame);

                // The snooker share is logged only from the 20th game on; snookergame is read here
                // but not incremented by this handler.
                if (totalgame >= 20)
                {
                    // Float division gives the snooker share, for example 5/20 =
                    // 0.25.
                    FacebookHandler.Instance.AlikeLog("snooker_percentage", ((float)PlayerPrefs.GetInt("snookergame", 0) / totalgame));
                }

                // Without a current role the counters above are already updated, but no result,
                // achievement or end-of-game state is applied.
                if (PlayerDataManager.Instance.currRoledata == null)
                    return;

                // The local player won when winnerID equals the current role's server ID; an empty
                // or different ID takes the loss path.
                if (winnerID.Equals(PlayerDataManager.Instance.currRoledata.serverID))
                {
                    // Win streaks change only in 8-ball and snooker, so side pocket results leave
                    // them alone.
                    if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
                    {
                        if (PlayerDataManager.Instance.currRoledata.playerContestAssets != null)
                        {
                            PlayerDataManager.Instance.currRoledata.playerContestAssets.WinStreak += 1;
                        }
                        else
                        {
                            // A missing contest record is created on a win so the streak starts at
                            // 1; on a loss a missing record is not created.
                            PlayerDataManager.Instance.currRoledata.playerContestAssets = new PlayerContestAssets();
                            PlayerDataManager.Instance.currRoledata.playerContestAssets.WinStreak += 1;

                        }
                    }

                    GameTips2UI.ShowYouWin();
                    AnalyticsManager.Instance.LogScreen("BattleFinish-win");
                    // The AI-win events are logged only for 8-ball or snooker games against AI.
                    // The further events also need AI level 10, and the last one needs room ID 9
                    // as well.
                    if (NewGameManager.Instance.PlayWithAI)
                    {
                        if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
                        {
                            AnalyticsManager.Instance.CustomEvent("number", "BeatAI", "all", 1);
                            if (MathHelper.Instance.GetAILevel() == 10)
                            {
                                AnalyticsManager.Instance.CustomEvent("number", "BeatAI_10", "all", 1);
                                if (ClientServer.Instance.RoomID == 9)
                                {
                                    AnalyticsManager.Instance.CustomEvent("number", "10W_BeatAI_10", "all", 1);
                                }
                            }
                        }
                    }
                    
                    AnalyticsManager.Instance.CustomEvent("gameresult", "win", "all", 1);
                    // Side pocket wins are counted under the 8-ball win event, and snooker wins
                    // under their own event.
                    if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
                    {
                        AnalyticsManager.Instance.CustomEvent("gameresult", "8ball_win", "all", 1);
                    }
                    if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
                    {
                        AnalyticsManager.Instance.CustomEvent("gameresult", "snooker_win", "all", 1);
                    }
                    // JUSTWIN and JUSTLOSE are kept exclusive: each result adds its own state and
                    // removes the other.
                    Eventmanager.Instance.AddState(EventState.FINISH_GAME);
                    Eventmanager.Instance.AddState(EventState.JUSTWIN);
                    Eventmanager.Instance.RemoveState(EventState.JUSTLOSE);

                    // When BattleCount is 1, the first-win state is added, and the firstin event
                    // is logged if OnState accepts the combined FIRST_IN and WIN_FIRST flags.
                    if (Eventmanager.Instance.BattleCount == 1)
                    {
                        Eventmanager.Instance.AddState(EventState.WIN_FIRST);
                        if (Eventmanager.Instance.OnState(EventState.FIRST_IN | EventState.WIN_FIRST))
                        {
                            AnalyticsManager.Instance.CustomEvent("gameresult", "win", "firstin", 1);
                        }
                    }
                }
                else
                {
                    
                    if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
                    {
                        if (PlayerDataManager.Instance.currRoledata.playerContestAssets != null)
                        {
                            // A loss resets the streak to 0, for example from 3 back to 0, but
                            // only if the contest record exists.
                            PlayerDataManager.Instance.currRoledata.playerContestAssets.WinStreak = 0;
                        }
                    }
                    AnalyticsManager.Instance.LogScreen("BattleFinish-lose");
                    AnalyticsManager.Instance.CustomEvent("gameresult", "lose", "all", 1);
                    
                    Eventmanager.Instance.AddState(EventState.FINISH_GAME);
                    Eventmanager.Instance.AddState(EventState.JUSTLOSE);
                    Eventmanager.Instance.RemoveState(EventState.JUSTWIN);

                    if (Eventmanager.Instance.BattleCount == 1)
                    {
                        Eventmanager.Instance.AddState(EventState.LOSE_FIRST);
                        if (Eventmanager.Instance.OnState(EventState.FIRST_IN | EventState.LOSE_FIRST))
                        {
                            AnalyticsManager.Instance.CustomEvent("gameresult", "lose", "firstin", 1);
                        }
                    }
                }

                // If the table controller or either ball list is missing, the handler returns
                // here. That happens before the winner is recorded and before the end screen and
                // game-over flags are set.
                if (NewGameManager.Instance.m_kTableController != null && NewGameManager.Instance.m_kTableController.NotInHoleBallsList != null && NewGameManager.Instance.m_kTableController.AllBallsList != null)
                {
                    if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
                    {
                        // In snooker the tip appears when the local player won with more than one
                        // ball still on the table.
                        if (NewGameManager.Instance.m_kTableController.NotInHoleBallsList.Count > 1 && winnerID.Equals(PlayerDataManager.Instance.currRoledata.serverID))
                        {
                            TipsInfoUI.LoadTipsInfoUI();
                            if (UIManager.Instance.ContainsUI("TipsInfoUI"))
                            {
                                // Language entry 681 is used unless OverTimeNum equals 3, in which
                                // case entry 710 is used.
                                if (NewGameManager.Instance.OverTimeNum != 3)
                                {
                                    (UIManager.Instance.GetUI("TipsInfoUI") as TipsInfoUI).Init(JsonManager.Instance.languageConfigure[681]);
                                }
                                else
                                {
                                    (UIManager.Instance.GetUI("TipsInfoUI") as TipsInfoUI).Init(JsonManager.Instance.languageConfigure[710]);
                                }
                            }
                        }
                    }
                    else if (DataManager.Instance.GameType == GameType.SingleOnline8Ball && !NewGameManager.Instance.m_kTableController.AllBallsList[8].ballIsOut &&
                    winnerID.Equals(PlayerDataManager.Instance.currRoledata.serverID))
                    {
                        // In 8-ball the same tip logic runs when the local player won while the
                        // ball at index 8 of AllBallsList is not out.
                        TipsInfoUI.LoadTipsInfoUI();
                        if (UIManager.Instance.ContainsUI("TipsInfoUI"))
                        {
                            if (NewGameManager.Instance.OverTimeNum != 3)
                            {
                                (UIManager.Instance.GetUI("TipsInfoUI") as TipsInfoUI).Init(JsonManager.Instance.languageConfigure[681]);
                            }
                            else
                            {
                                (UIManager.Instance.GetUI("TipsInfoUI") as TipsInfoUI).Init(JsonManager.Instance.languageConfigure[710]);
                            }
                        }
                    }
                }
                else
                {
                    return;
                }
                DataManager.Instance.winnerID = winnerID;
            }
            // This reads back the winner just stored in DataManager. Each achievement flagged
            // during the game by AchievementManager gains 1 progress, and only on a win.
            if (DataManager.Instance.winnerID.Equals(PlayerDataManager.Instance.currRoledata.serverID))
            {
                if (AchievementManager.Instance.CarefulGame)
                {
                    AchievementManager.Instance.AddAchievementsProgress("carefulgame", 1);
                }
                if (AchievementManager.Instance.PowerGame)
                {
                    AchievementManager.Instance.AddAchievementsProgress("powergame", 1);
                }
                if (AchievementManager.Instance.CushionBlack)
                {
                    AchievementManager.Instance.AddAchievementsProgress("cushionblack", 1);
                }
            }
            // The end screen is shown through a coroutine started on UIManager, unless
            // GameSceneLeftTopUI.IsExit is set.
            if (!GameSceneLeftTopUI.IsExit)
            {
                UIManager.Instance.StartCoroutine(BattleEndUI.WaitShowBattleEndUI());
            }
            // These lines end the match state: the game stops, cue control is disabled, the shot
            // timer stops, and the game is marked over and waiting.
            NewGameManager.Instance.GameStarted = false;
            NewGameManager.Instance.CanControlCue = false;
            NewGameManager.Instance.StopCalculateShotTime();
            NewGameManager.Instance.GameOver = true;
            NewGameManager.Instance.WaitPlayer = true;
            // A running snooker combo is shown as a break of ComboCount plus 7; for example, a
            // ComboCount of 3 shows 10.
            if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker && NewGameManager.Instance.ComboCount > 0)
            {
                GameTips2UI.ShowBreak(NewGameManager.Instance.ComboCount + 7);
            }
            // The RoomId preference for this server ID is overwritten with an empty string once
            // the match ends.
            PlayerPrefs.SetString(PlayerDataManager.Instance.currRoledata.serverID + "RoomId", string.Empty);
        }
    }
}
