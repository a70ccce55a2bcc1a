/*
 * Applies the server's start-of-turn message for eight-ball style games. The server fills the
 * current shooter, shot time limit, rule and first-shot flags, hole-selection flag and random seed
 * through the properties, then `handler` runs. It rebuilds the local turn state held by
 * `DataManager` and `NewGameManager`, resets the cue and shot inputs, refreshes any table UIs that
 * are open, and reseeds `MathHelper`. Several steps depend on comparing the previous turn owner
 * with the new one, so that value is read before it is overwritten.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Protocol
{
    public class RltCurrentPlayerAndTime : RltProtocolBase
    {
        private string currentID;          //当前进行击球的玩家
        /// <summary>
        /// Shot time limit from the server, passed to `NewGameManager.StartCalculateShotTime` when
        /// the turn starts.
        /// </summary>
        private float serverTime;

        private bool isObeyRules;          //是否遵守规则
        private bool isFirstShot = false;  //第一杆

        /// <summary>
        /// When true, the handler marks the turn as already shot and starts bag selection instead
        /// of normal play.
        /// </summary>
        private bool needSelectHole = false; //第一杆后是否需要玩家选择袋口


        /// <summary>
        /// 用于产生随机数的种子数
        /// </summary>
        private long randNow;

        public RltCurrentPlayerAndTime()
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

        public bool NeedSelectHole
        {
            set
            {
                needSelectHole = value;
            }
            get
            {
                return needSelectHole;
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

        /// <summary>
        /// Runs once per turn message. It must see the old `IsMyTurn` before changing it, and it
        /// reseeds the random generator near the end, after all turn state has been reset.
        /// </summary>
        public override void handler()
        {
            // In the GameStart scene the message is ignored and no state changes.
            if (SceneManager.GetActiveScene().name == "GameStart")
            {
                return;
            }
            // Kept because the combo count, the "your turn" tip and the ad handling below all
            // compare the old owner with the new one.
            bool IsMyTurnLast = DataManager.Instance.IsMyTurn;

            NewGameManager.Instance.LastMySleepTime = -1;

            // `currentID` must be non-null. The turn is the local player's only when it matches
            // the local player's server ID exactly.
            DataManager.Instance.IsMyTurn = currentID.Equals(PlayerDataManager.Instance.currRoledata.serverID);

            if (IsMyTurnLast == DataManager.Instance.IsMyTurn && !isFirstShot)
                NewGameManager.Instance.ComboCount++;
            else
                NewGameManager.Instance.ComboCount = 0;

            // The tip appears only on a change to the local player, not when the local player
            // continues a run.
            if (DataManager.Instance.IsMyTurn && !IsMyTurnLast)
            {
                GameTips1UI.ShowYourTurn();
            }
            
            if (DataManager.Instance.IsMyTurn)
            {
                // The boundary line is turned on when the current shooter's cue has Color above 1.
                // The local player's cue is used on my turn, and the opponent's stored cue
                // otherwise.
                Trajectory.SetBoundaryUnrealballLine(JsonManager.Instance.findCueByID(PlayerDataManager.Instance.currRoledata.userbase.UsingCue).Color > 1);
            }
            else
            {
                Trajectory.SetBoundaryUnrealballLine(JsonManager.Instance.findCueByID(PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue).Color > 1);
            }

            if(UIManager.Instance.ContainsUI("CueForceUI"))
            {
                (UIManager.Instance.GetUI("CueForceUI") as CueForceUI).SetUIShow();
                (UIManager.Instance.GetUI("CueForceUI") as CueForceUI).ChangeShotButtonState(false);
            }

            // Time of this sync in real seconds since startup. It is unaffected by time scale,
            // which is why it is used as a timestamp.
            NewGameManager.Instance.LastGotSyncShotCurrTime = Time.realtimeSinceStartup;

            // Tips are shown on the first shot or after a rules breach, for example a server flag
            // of isObeyRules false.
            NewGameManager.Instance.IsShowTipInfo = isFirstShot || !isObeyRules;
            NewGameManager.Instance.IsFirstShot = isFirstShot;
            NewGameManager.Instance.IsObeyRules = isObeyRules;

            NewGameManager.Instance.IsDragWhiteBall = false;

            NewGameManager.Instance.m_kTableController.IsMoveWhiteBall = false;
          
            NewGameManager.Instance.FirstHitBallID = -1;

            NewGameManager.Instance.HitWallsCount = 0;

            // Clears the server-synced force, cue-ball pivot and slope so that the new shot starts
            // from neutral values.
            DataManager.Instance.SetForceValueFromServer(0);
            DataManager.Instance.SetBallPivotTransFromServer(Vector3.zero);
            DataManager.Instance.SetSlopeValueFromServer(0);
            
            NewGameManager.Instance.StartCalculateShotTime(serverTime);

            //检查物理引擎，是否所有球都处于休息状态
            NewGameManager.Instance.NetWorkAllIsSleeping = true;

            GameTips2UI.ThisTurnShownCombo = false;

            NewGameManager.Instance.m_kTableController.ResetSelectBallBag();

            // During hole selection the turn counts as already shot (Shoted true) and the table
            // starts bag selection. Only the local shooter sees language entry 707, which hides
            // after 5 seconds.
            if (needSelectHole)
            {
                if(DataManager.Instance.IsMyTurn)
                {
                    TipsInfoUI.LoadTipsInfoUI();
                    if(UIManager.Instance.ContainsUI("TipsInfoUI"))
                    {
                        (UIManager.Instance.GetUI("TipsInfoUI") as TipsInfoUI).Init(JsonManager.Instance.languageConfigure[707]);
                        UIManager.Instance.StartCoroutine(TipsInfoUI.WaitHide(5.0f));
                    }
                }

                NewGameManager.Instance.Shoted = true;
                
                NewGameManager.Instance.m_kTableController.InitSelectBag();
            }
            else
            {
                NewGameManager.Instance.Shoted = false;
            }
            NewGameManager.Instance.GameStarted = true;

            if (NewGameManager.Instance.PlayWithAI)
            {
                NewGameManager.Instance.m_kTableController.eightBallAI.Caluculating = false;
            }

            // Only the player whose turn it is can move the cue.
            NewGameManager.Instance.CanControlCue = DataManager.Instance.IsMyTurn;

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

            // Seeds the shared generator with the server-supplied value after all other turn state
            // is reset, so random draws for this shot start from that seed.
            MathHelper.Instance.setSeed(randNow);

            AchievementManager.Instance.InitPerShot();
            
            NewGameManager.Instance.IsGetCurrentPlayerAndTime = true;

            NewGameManager.Instance.m_kTableController.CueController.SetCuesTexture();


            // When the turn passes to the local player, any in-game ad UIs are destroyed and fresh
            // ads are loaded. Ads also load during the opponent's first shot. When the local
            // player keeps the turn, no ad calls are made.
            if (DataManager.Instance.IsMyTurn)
            {
                if (!IsMyTurnLast)
                {
                    if (UIManager.Instance.ContainsUI("GameSceneAdsUI"))
                    {
                        UIManager.Instance.DestroyUI("GameSceneAdsUI");
                    }
                    if(UIManager.Instance.ContainsUI("PopUpAdsInGameUI"))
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

    }
}
