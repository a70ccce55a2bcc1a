/*
 * Applies the start of a turn on the client. The message carries whose turn it is, the shot time,
 * whether the last shot was legal or is the break, whether a pocket must be chosen, a random seed
 * and the nine-ball target. handler works out whether the local player now shoots and updates the
 * combo count. It also clears every per-shot value in NewGameManager and DataManager, resets the
 * timer bars and cue UI, reseeds MathHelper, and clears or loads ads when the turn passes. All
 * properties must be set before handler runs; SideClientServer fills them and calls handler
 * straight away.
 */
using UnityEngine;
using PoolGame;
using Protocol;

namespace Protocol
{
    public class RltCurrentPlayerAndTimeSide : RltProtocolBase
    {
        /// <summary>
        /// Compared with the local player's serverID to decide whose turn it is.
        /// </summary>
        private string currentID;
        public string CurrentID
        {
            get
            {
                return this.currentID;
            }
            set
            {
                this.currentID = value;
            }
        }

        /// <summary>
        /// Seconds allowed for the shot; passed to StartCalculateShotTime.
        /// </summary>
        private float serverTime;
        public float ServerTime
        {
            get
            {
                return this.serverTime;
            }
            set
            {
                this.serverTime = value;
            }
        }

        /// <summary>
        /// False when the previous shot fouled; together with isFirstShot it turns on the tip
        /// display.
        /// </summary>
        private bool isObeyRules;
        public bool IsObeyRules
        {
            get
            {
                return this.isObeyRules;
            }
            set
            {
                this.isObeyRules = value;
            }
        }

        private bool isFirstShot;
        public bool IsFirstShot
        {
            get
            {
                return this.isFirstShot;
            }
            set
            {
                this.isFirstShot = value;
            }
        }

        private bool needSelectHole;
        public bool NeedSelectHole
        {
            get
            {
                return this.needSelectHole;
            }
            set
            {
                this.needSelectHole = value;
            }
        }

        //for 9 balls
        private long randNow;
        /// <summary>
        /// Seed handed to MathHelper.setSeed, so random results in the coming shot follow from it.
        /// </summary>
        public long RandNow
        {
            get
            {
                return this.randNow;
            }
            set
            {
                this.randNow = value;
            }

        }

        /// <summary>
        /// Number of the ball that must be hit first this turn; copied to
        /// NewGameManager.TargetBall.
        /// </summary>
        private int targetBall;
        public int TargetBall
        {
            get
            {
                return this.targetBall;
            }
            set
            {
                this.targetBall = value;
            }

        }



        public override void handler()
        {
            if (!CanHandle())
            {
                throw new OutOfParamaterException();
            }
            NewGameManager.Instance.LastMySleepTime = -1;
            NewGameManager.Instance.GameStarted = true;

            if (NewGameManager.Instance.PlayWithAI)
            {
                // The AI's Caluculating flag is cleared only in games against the AI.
                NewGameManager.Instance.m_kTableController._9ballAI.Caluculating = false;
            }

            // The previous turn owner must be read before IsMyTurn is overwritten, because the
            // combo, the your-turn tip and the ad handling all compare against it.
            bool preIsMyTurn = DataManager.Instance.IsMyTurn;
            NewGameManager.Instance.LastMySleepTime = -1;
            DataManager.Instance.IsMyTurn = (currentID.Equals(PlayerDataManager.Instance.currRoledata.serverID));
            // The combo grows when the same side keeps the turn after a non-break shot; a change
            // of side or a break resets it to 0. E.g. a side that keeps the turn twice after the
            // break counts 1, then 2.
            if (preIsMyTurn == DataManager.Instance.IsMyTurn && (!this.isFirstShot))
            {
                ++NewGameManager.Instance.ComboCount;
            }
            else
            {
                NewGameManager.Instance.ComboCount = 0;
            }
            if (DataManager.Instance.IsMyTurn && !preIsMyTurn)
            {
                GameTips1UI.ShowYourTurn();
            }
            // Shows the extended aiming line when the cue of whoever shoots has a Color above 1;
            // the opponent's cue is read from netWorkRoledata.
            if (DataManager.Instance.IsMyTurn)
                Trajectory.SetBoundaryUnrealballLine(JsonManager.Instance.findCueByID(PlayerDataManager.Instance.currRoledata.userbase.UsingCue).Color > 1);
            else
                Trajectory.SetBoundaryUnrealballLine(JsonManager.Instance.findCueByID(PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue).Color > 1);

            if (UIManager.Instance.ContainsUI("CueForceUI"))
            {
                (UIManager.Instance.GetUI("CueForceUI") as CueForceUI).SetUIShow();
                (UIManager.Instance.GetUI("CueForceUI") as CueForceUI).ChangeShotButtonState(false);
            }
            // Records when this sync arrived, measured as real time since startup.
            NewGameManager.Instance.LastGotSyncShotCurrTime = Time.realtimeSinceStartup;
          
            //显示提示信息UI
            NewGameManager.Instance.IsShowTipInfo = this.isFirstShot || !this.isObeyRules;
            NewGameManager.Instance.IsFirstShot = this.isFirstShot;
            NewGameManager.Instance.IsObeyRules = this.isObeyRules;

            // Per-shot values are cleared here so that nothing from the last shot leaks into this
            // one: cue-ball dragging, first hit ball (-1 for none), wall contacts, force, pivot
            // and slope.
            NewGameManager.Instance.IsDragWhiteBall = false;

            NewGameManager.Instance.m_kTableController.IsMoveWhiteBall = false;
            NewGameManager.Instance.FirstHitBallID = -1;
            NewGameManager.Instance.HitWallsCount = 0;
            NewGameManager.Instance.GameStarted = true;
            NewGameManager.Instance.CanControlCue = DataManager.Instance.IsMyTurn;
            DataManager.Instance.SetForceValueFromServer(0.0f);
            DataManager.Instance.SetBallPivotTransFromServer(Vector3.zero);
            DataManager.Instance.SetSlopeValueFromServer(0);
            // The timer starts from serverTime, which SideClientServer sets to 60 with the time
            // skill, or to 30 plus the time bonus otherwise.
            NewGameManager.Instance.StartCalculateShotTime(this.serverTime);
            NewGameManager.Instance.NetWorkAllIsSleeping = true;

            GameTips2UI.ThisTurnShownCombo = false;

            // Pocket selection is cleared every turn and set up again only when needSelectHole is
            // true; Shoted is true in that case and false otherwise.
            NewGameManager.Instance.m_kTableController.ResetSelectBallBag();
            if (this.needSelectHole)
            {
                if (DataManager.Instance.IsMyTurn)
                {
                    if (!UIManager.Instance.ContainsUI("TipsInfoUI"))
                        UIManager.Instance.CreateUI("TipsInfoUI", UIManager.Instance.RightBottom);
                    else UIManager.Instance.Show("TipsInfoUI");
                    (UIManager.Instance.GetUI("TipsInfoUI") as TipsInfoUI).Init(JsonManager.Instance.languageConfigure[707]);
                    // The tip hides itself after five seconds through a coroutine run on
                    // UIManager.
                    UIManager.Instance.StartCoroutine(TipsInfoUI.WaitHide(5.0f));
                }
                NewGameManager.Instance.Shoted = true;
                NewGameManager.Instance.m_kTableController.InitSelectBag();
            }
            else
            {
                NewGameManager.Instance.Shoted = false;
            }

            if (UIManager.Instance.ContainsUI("GameSceneRightTopUI"))
            {
                (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).PointNode.SetActive(false);
            }

            if (UIManager.Instance.ContainsUI("GameSceneLeftTopUI"))
            {
                (UIManager.Instance.GetUI("GameSceneLeftTopUI") as GameSceneLeftTopUI).SetShow();
            }
            if (UIManager.Instance.ContainsUI("GameSceneRightTopUI"))
            {
                (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).ResetPivot();
                (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).RestSlop();
            }
            

            //for 9 balls 接收需要打击的目标 
            NewGameManager.Instance.TargetBall = this.targetBall;
            //设置需要击打的目标球
            if (UIManager.Instance.ContainsUI("GameSceneTopPlayerInfoUI"))
            {
                // Both timer bars return to full and white, and LastTime is set to -1 for the new
                // turn.
                GameSceneTopPlayerInfoUI sceneTopPlayerInfoUI = UIManager.Instance.GetUI("GameSceneTopPlayerInfoUI") as GameSceneTopPlayerInfoUI;
                sceneTopPlayerInfoUI.RefreshBallsShow();
                sceneTopPlayerInfoUI.MyTimeStrip.fillAmount = 1;
                sceneTopPlayerInfoUI.EneTimeStrip.fillAmount = 1;
                sceneTopPlayerInfoUI.LastTime = -1;
                sceneTopPlayerInfoUI.MyTimeStrip.color =Color.white;
                sceneTopPlayerInfoUI.EneTimeStrip.color=Color.white;
                sceneTopPlayerInfoUI.SetUIBgShow();
            }
           
            // Reseeds the shared MathHelper generator with randNow before the per-shot achievement
            // state is reset.
            MathHelper.Instance.setSeed(this.randNow);
            AchievementManager.Instance.InitPerShot();

            // Marks that a turn message has been applied.
            NewGameManager.Instance.IsGetCurrentPlayerAndTime = true;
            NewGameManager.Instance.m_kTableController.CueController.SetCuesTexture();

            // Ad screens left from the other side's turn are removed and new ads loaded only when
            // the turn has just come to the local player. On a break that is not the local
            // player's turn, ads are only loaded.
            if (DataManager.Instance.IsMyTurn)
            {
                if (!preIsMyTurn)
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
            else if (this.isFirstShot)
            {
                NativeAdsManager.Instance.LoadAds(2);
                AdmobHelper.Instance.LoadAds();
            }
        }
        private bool CanHandle()
        {
            return true;
        }
    }
}
/// <summary>
/// Thrown by handler when CanHandle returns false; the message text is fixed.
/// </summary>
public class OutOfParamaterException : System.Exception
{
    public OutOfParamaterException() : base()
    {

    }

    public override string Message
    {
        get
        {
            return "RltCurrentPlayerAndTimeSide handler method need initialize all paramater on unity editor ";
        }
    }
}
