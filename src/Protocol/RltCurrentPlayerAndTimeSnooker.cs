/*
 * Applies the server's start-of-turn message for snooker, in the same way as the eight-ball
 * handler. It also sets the target ball, allows a white-ball drag, and adds the points the server
 * reports to the running break. The server fills the fields through the properties, then `handler`
 * resets `NewGameManager` turn state, updates the turn owner and break, refreshes any table UIs
 * that are open, and reseeds `MathHelper`. When rules were broken, or the target value is 2 or
 * less, it also rebuilds the list of potted colour balls and puts the colours back on the table.
 */
using System;
using UnityEngine;
using AssemblyCSharp;

namespace Protocol
{
    public class RltCurrentPlayerAndTimeSnooker : RltProtocolBase
    {
        private string currentID;          //当前进行击球的玩家
        private float serverTime;

        private bool isObeyRules;          //是否遵守规则
        private bool needResetWhiteBall = false;   //是否需要重置白球位置
        private bool isFirstShot = false;  //第一杆

        /// <summary>
        /// 用于产生随机数的种子数
        /// </summary>
        private long randNow;
        /// <summary>
        /// Sent to `NewGameManager.TargetBall`. It also sets the start index of the potted-colour
        /// scan in `handler`.
        /// </summary>
        private int targetBall;

        /// <summary>
        /// Points scored by the previous shot, added to `ComboCount` when the same shooter
        /// continues. It is public and is also exposed through `DeltaScore`.
        /// </summary>
        public int deltaScore;

        public RltCurrentPlayerAndTimeSnooker()
        {

        }

        public string CurrentID
        {
            set
            {
                currentID = value;
            }
            get
            {
                return currentID;
            }
        }

        public float ServerTime
        {
            set
            {
                serverTime = value;
            }
            get
            {
                return serverTime;
            }
        }

        public bool IsObeyRules
        {
            set
            {
                isObeyRules = value;
            }
            get
            {
                return isObeyRules;
            }
        }

        public bool NeedResetWhiteBall
        {
            set
            {
                needResetWhiteBall = value;
            }
            get
            {
                return needResetWhiteBall;
            }
        }

        public bool IsFirstShot
        {
            set
            {
                isFirstShot = value;
            }
            get
            {
                return isFirstShot;
            }

        }

        public long RandNow
        {
            set
            {
                randNow = value;
            }
            get
            {
                return randNow;
            }
        }

        public int TargetBall
        {
            set
            {
                targetBall = value;
            }
            get
            {
                return targetBall;
            }
        }

        public int DeltaScore
        {
            set
            {
                deltaScore = value;
            }
            get
            {
                return deltaScore;
            }
        }

        /// <summary>
        /// Unlike the eight-ball handler, this one runs in any scene and has no hole-selection
        /// step. It reads the old turn owner only after resetting the flags above it.
        /// </summary>
        public override void handler()
        {
            LogHelper.Instance.Log("deltaScore:" + deltaScore);

            NewGameManager.Instance.LastMySleepTime = -1;
            
            NewGameManager.Instance.GameStarted = true;

            // The AI is told to stop calculating only when the table controller and snooker AI
            // both exist.
            if (NewGameManager.Instance.PlayWithAI && NewGameManager.Instance.m_kTableController != null && NewGameManager.Instance.m_kTableController.snookerAI != null)
            {
                NewGameManager.Instance.m_kTableController.snookerAI.Caluculating = false;
            }

            NewGameManager.Instance.IsFirstShot = isFirstShot;

            NewGameManager.Instance.IsObeyRules = isObeyRules;

            NewGameManager.Instance.IsDragWhiteBall = false;

            NewGameManager.Instance.Shoted = false;

            NewGameManager.Instance.FirstHitBallID = -1;

            NewGameManager.Instance.HitWallsCount = 0;

            bool IsMyTurnLast = DataManager.Instance.IsMyTurn;
            // `currentID` must be non-null. It is compared with the local player's server ID to
            // decide who shoots.
            DataManager.Instance.IsMyTurn = currentID.Equals(PlayerDataManager.Instance.currRoledata.serverID);

            if(DataManager.Instance.IsMyTurn && !IsMyTurnLast)
            {
                GameTips1UI.ShowYourTurn();
            }

            // Here ComboCount holds the break score, not a shot count. For example, with
            // ComboCount 5 and deltaScore 3, the break popup shows 8 and ComboCount becomes 8. At
            // ComboCount 0 nothing is shown, but the count still becomes deltaScore.
            if (IsMyTurnLast == DataManager.Instance.IsMyTurn && !isFirstShot)
            {
                if (NewGameManager.Instance.ComboCount > 0)
                {
                    GameTips2UI.ShowBreak(NewGameManager.Instance.ComboCount + deltaScore);
                }

                NewGameManager.Instance.ComboCount += deltaScore;
            }
            else
                NewGameManager.Instance.ComboCount = 0;

            if (DataManager.Instance.IsMyTurn)
            {
                // The boundary line is on when the current shooter's cue has Color above 1. The
                // local cue is used on my turn, the opponent's otherwise.
                Trajectory.SetBoundaryUnrealballLine(JsonManager.Instance.findCueByID(PlayerDataManager.Instance.currRoledata.userbase.UsingCue).Color > 1);
            }          
            else
            {
                Trajectory.SetBoundaryUnrealballLine(JsonManager.Instance.findCueByID(PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue).Color > 1);
            }

            NewGameManager.Instance.LastGotSyncShotCurrTime = Time.realtimeSinceStartup;

            DataManager.Instance.SetForceValueFromServer(0);
            DataManager.Instance.SetBallPivotTransFromServer(Vector3.zero);
            DataManager.Instance.SetSlopeValueFromServer(0);

            NewGameManager.Instance.CanControlCue = DataManager.Instance.IsMyTurn;

            // The white ball can be dragged only when the server asks for it to be reset.
            NewGameManager.Instance.canDragWhiteBallInSnooker = needResetWhiteBall;

            NewGameManager.Instance.NetWorkAllIsSleeping = true;

            if (UIManager.Instance.ContainsUI("CueForceUI"))
            {
                (UIManager.Instance.GetUI("CueForceUI") as CueForceUI).SetUIShow();
                (UIManager.Instance.GetUI("CueForceUI") as CueForceUI).ChangeShotButtonState(false);
            }

            if (UIManager.Instance.ContainsUI("GameSceneLeftTopUI"))
            {
                (UIManager.Instance.GetUI("GameSceneLeftTopUI") as GameSceneLeftTopUI).SetShow();
            }

            if (UIManager.Instance.ContainsUI("GameSceneRightTopUI"))
            {
                (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).PointNode.SetActive(false);
            }

            if (UIManager.Instance.ContainsUI("GameSceneRightTopUI"))
            {
                (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).ResetPivot();
                (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).RestSlop();
            }

            if (UIManager.Instance.ContainsUI("CuesSlopAndBallPivotUI"))
            {
                UIManager.Instance.Hide("CuesSlopAndBallPivotUI");
            }

            NewGameManager.Instance.StartCalculateShotTime(serverTime);

            NewGameManager.Instance.IsShowTipInfo = isFirstShot || !isObeyRules;

            NewGameManager.Instance.TargetBall = targetBall;

            if (UIManager.Instance.ContainsUI("GameSceneTopPlayerInfoUI"))
            {
                GameSceneTopPlayerInfoUI GameSceneTopPlayerInfoUI = UIManager.Instance.GetUI("GameSceneTopPlayerInfoUI") as GameSceneTopPlayerInfoUI;
                GameSceneTopPlayerInfoUI.RefreshBallsShow();
                GameSceneTopPlayerInfoUI.MyTimeStrip.fillAmount = 1.0f;
                GameSceneTopPlayerInfoUI.EneTimeStrip.fillAmount = 1.0f;
                GameSceneTopPlayerInfoUI.LastTime = -1;
                GameSceneTopPlayerInfoUI.MyTimeStrip.color = Color.white;
                GameSceneTopPlayerInfoUI.EneTimeStrip.color = Color.white;
                GameSceneTopPlayerInfoUI.SetUIBgShow();
            }

            MathHelper.Instance.setSeed(randNow);
            AchievementManager.Instance.InitPerShot();

            // The scan starts at index max(16, targetBall + 14). Any targetBall of 2 or less
            // starts at 16, and a rules breach with targetBall 5 starts at 19. Every ball from
            // there whose ballIsOut is set goes into TurnColorBallsInHoleList before the colours
            // are repositioned. If that list is null, the rebuild is skipped but the reposition
            // still runs.
            if (isObeyRules == false || targetBall <= 2)
            {
                if (NewGameManager.Instance.m_kTableController != null)
                {
                    if (NewGameManager.Instance.m_kTableController.TurnColorBallsInHoleList != null)
                    {
                        NewGameManager.Instance.m_kTableController.TurnColorBallsInHoleList.Clear();

                        for (int i = Math.Max(16, targetBall + 14); i < NewGameManager.Instance.m_kTableController.AllBallsList.Count; i++)
                        {
                            if (NewGameManager.Instance.m_kTableController.AllBallsList[i].ballIsOut)
                            {
                                NewGameManager.Instance.m_kTableController.TurnColorBallsInHoleList.Add(NewGameManager.Instance.m_kTableController.AllBallsList[i]);
                            }

                        }
                    }

                    NewGameManager.Instance.m_kTableController.PutColorBallsBackToTheDefaultPosition();
                }
            }

            if (UIManager.Instance.ContainsUI("GameSceneLetrodUI"))
            {
                (UIManager.Instance.GetUI("GameSceneLetrodUI") as GameSceneLetrodUI).SetShow();
            }

            // Unlike the earlier calls, this one does not check `m_kTableController` for null.
            NewGameManager.Instance.m_kTableController.CueController.SetCuesTexture();

            // Same ad rule as eight-ball: refresh ads on a change to the local player, and load
            // ads during the opponent's first shot.
            if (DataManager.Instance.IsMyTurn)
            {
                if (!IsMyTurnLast)
                {
                    if (UIManager.Instance.ContainsUI("GameSceneAdsUI"))
                    {
                        UIManager.Instance.DestroyUI("GameSceneAdsUI");
                    }
                    if (UIManager.Instance.ContainsUI("PopUpAdsInGameUI"))
                    {
                        AdmobHelper.Instance.DestroyAds();
                        UIManager.Instance.DestroyUI("PopUpAdsInGameUI");
                    }
                    NativeAdsManager.Instance.LoadAds(2);
                    AdmobHelper.Instance.LoadAds();
                }
            }
            else
            {
                if (isFirstShot)
                {
                    NativeAdsManager.Instance.LoadAds(2);
                    AdmobHelper.Instance.LoadAds();
                }
            }
        }

        /// <summary>
        /// Debug text of the received fields; deltaScore is not included.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[RltCurrentPlayerAndTimeSnooker: currentID={0}, serverTime={1}, isObeyRules={2}, needResetWhiteBall={3}, isFirstShot={4}, randNow={5}, targetBall={6}]", currentID, serverTime, isObeyRules, needResetWhiteBall, isFirstShot, randNow, targetBall);
        }
    }
}
