/*
 * Drives the cue around the ball at index 0 of the table. Each frame it follows that ball, turns
 * the cue and sets shot force from mouse or touch input, and asks Trajectory to preview the shot.
 * A shot begins locally through Shot, or from a server message through ShotFromServer or the
 * ShotFromServerFackAIPhysicsStart/End pair. Each sets ShotingInProgress, after which FixedUpdate
 * slides the cue texture forward and then hits the ball with Shot or AdvancedShot. Aim is kept
 * both as this transform's Z rotation and as the unit vector VectorCue, and
 * DataManager.CuePivotAngles is updated after each local turn of the cue. The Draw* methods show
 * the aiming lines and ghost ball, and the remaining methods pick the cue texture and effects and
 * track how many times a cue has been used.
 */
using UnityEngine;

/// <summary>
/// All input and shot state below is per instance and is read and written from Update and
/// FixedUpdate.
/// </summary>
public class NewCueController : MonoBehaviour
{
    #region 公有接口列表
    public TableController TableController;
    public LineRenderer LineRendererWhiteBall;
    public LineRenderer LineRendererColorBall;
    public LineRenderer LineRendererUnrealBall;
    public LineRenderer LineRendererInitial;
    public Trajectory Trajectory;
    public NewBallController UnrealBall;
    /// <summary>
    /// When true, LookAtMousePos and the touch-drag rotation return early, so pressing that button
    /// does not also aim the cue.
    /// </summary>
    public bool IsShotButton;//屏蔽掉是在点击按钮,不是点击屏幕区域的情况,在13车轮战更新产品逻辑时有用
    /// <summary>
    /// Recomputed on every animation step as 0.6 - 0.4 * CueForceValue, so this start value is
    /// replaced before it is used. Force 1 gives 0.2 s and force 0 gives 0.6 s.
    /// </summary>
    float ShotNeedTime = 0.2f;
    public UITexture CueTex;
    public UISprite CueAni1;
    public UISprite CueAni2;
    public UISpriteAnimation CueSprAni1;
    public UISpriteAnimation CueSprAni2;
    public UIAtlas Atlas1;
    public UIAtlas Atlas2;

    public PlayerCuesAssets cuesAssets;
    #endregion

    #region 非线程安全变量声明

    /// <summary>
    /// True from Shot or a server shot until the forward slide ends. While it is set, ControleCue,
    /// UpdateCueLength and the trajectory preview do nothing.
    /// </summary>
    public bool ShotingInProgress;
    /// <summary>
    /// Set only by ShotFromServerFackAIPhysicsStart. It selects AdvancedAssumeShot for the preview
    /// and AdvancedShot for the hit, and is cleared once a shot is fired.
    /// </summary>
    bool FaceAIPhysics;
    /// <summary>
    /// False for a local Shot and true for server-driven shots. It picks which branch fires the
    /// ball when the slide ends.
    /// </summary>
    bool ShotedByServer;
    float ShotingInProgressTime;
    bool ShowCue;
    /// <summary>
    /// Aim direction in UI space. Shots and previews use its perpendicular (-y, x) as the cue
    /// direction argument.
    /// </summary>
    Vector3 VectorCue;
    /// <summary>
    /// Resting X of the cue texture. The texture is drawn CueForceValue * 150 units behind it. It
    /// is set in Awake and SetCueSlope.
    /// </summary>
    float CueTexDefaultX;

    /// <summary>
    /// While set and it is not this player's turn, FixedUpdate blends the rotation from
    /// LastPivotAngle to ServerPivotAngle over SyncTime.
    /// </summary>
    bool IsSyncingCuePivoAngle;//正在从服务端同步角度
    Quaternion ServerPivotAngle;//服务端传来的角度
    float LastSyncPivotAngleTime;
    Quaternion LastPivotAngle;//开始同步服务端角度时本地的角度记录
    /// <summary>
    /// Fraction of SyncTime elapsed since LastSyncPivotAngleTime. Quaternion.Lerp clamps it, so
    /// values past 1 hold the server angle.
    /// </summary>
    float SyncPivotAngleTemp;
    CueConfigure cueData;
    /// <summary>
    /// Last server shot message. UpdateCueWhenShotingInProgress reads it when the slide ends, so it
    /// must be stored before ShotingInProgress is set.
    /// </summary>
    Protocol.RltShotBall ShotMsg;
    CueConfigure cueConfigure;
    #region 用于联机的暂存外推发射参数
    /// <summary>
    /// Scratch vector that GetMousePosInUI overwrites on every call, so callers must not expect it
    /// to survive a call.
    /// </summary>
    Vector3 ControleCueTempV3;
    float ControleCueTempF;
    Quaternion ControleCueTempQuarnion;
    /// <summary>
    /// Pointer position at press time. In touch drags it is moved to the current position each
    /// frame, so movement is measured frame to frame.
    /// </summary>
    Vector3 ControlCueTempPressDownPos;
    Vector3 UnrealBallPos;
    bool ControlCueTempOnPress;
    /// <summary>
    /// Adds half a turn about Z; used when the aim point lies to the left of the pivot.
    /// </summary>
    Vector3 ControleCueTemp180 = new Vector3(0, 0, 180);
    float NowFloatSign;
    /// <summary>
    /// LastSign and NowSign start at 2. The product of the two signs decides whether PendingFrame
    /// grows (same direction) or resets (reversal).
    /// </summary>
    int LastSign = 2;
    int NowSign = 2;
    float ControlCueTempTime;
    bool TutorialOn = false;
    /// <summary>
    /// Counts frames spent turning in one direction. Rotation is applied only once it exceeds
    /// ReverseNeedPendingFrame, so a reversal is held back for several frames.
    /// </summary>
    int PendingFrame;
    int ReverseNeedPendingFrame = 5;
    /// <summary>
    /// Current angular speed in rad/s. It eases toward DeltaOmiga at AddOmiga rad/s². Example: from
    /// 0 to 3 rad/s takes 3 / 30 = 0.1 s.
    /// </summary>
    float Omiga = 0f;
    float DeltaOmiga = 0f;
    float AddOmiga = 30f;
    /// <summary>
    /// Opens a short window after a server angle change of under one degree, during which Update
    /// scrolls the AngleFinetune icon.
    /// </summary>
    bool syncCuePivotAngles=false;
    float lastSyncCuePivotAnglesTime;
    /// <summary>
    /// After SetCuePivotAnglesFromServer, z1 holds the absolute angle gap in degrees (0 to 180) and
    /// z2 holds the scroll direction, +1 or -1.
    /// </summary>
    float z1;
    float z2;
    #endregion

    float SetCueSlopeTempScale;

    // 各个线对应的上次圆
    bool tempShowColorLine;
    /// <summary>
    /// These flags mirror the active state of each line and of the ghost ball, so the Draw* methods
    /// call SetActive only when the state changes.
    /// </summary>
    bool tempShowUnrealLine;
    bool tempShowInitialLine;
    bool tempShowBall;

    // 上次的影子球
    NewBallController tempColliderBall;
    #endregion
    private static PlayerIOClient.Callback mj;

    #region 生命周期函数Awake, Update, FixedUpdate, 以及它们调用的主要函数
    /// <summary>
    /// Reads the equipped cue, stores the texture's start X, hides the ghost ball, loads the cue
    /// list if it is missing, then applies atlases and the cue look.
    /// </summary>
    void Awake()
    {
        IsSyncingCuePivoAngle = false;
        ShowCue = true;
        VectorCue = new Vector3(1, 0, 0);
        IsShotButton = false;
        cueData = JsonManager.Instance.findCueByID(PlayerDataManager.Instance.currRoledata.userbase.UsingCue); 
        CueTexDefaultX = CueTex.transform.localPosition.x;
        NGUITools.SetActive(UnrealBall.gameObject, false);

        cuesAssets = PlayerDataManager.Instance.currRoledata.playerCuesAssets;
        // The load runs only when the list is null and a client exists. Its callback is empty, so
        // CheckCuesUseTime below returns early if the list is still null.
        if (cuesAssets.CuesList == null && DataManager.Instance.Client != null)
        {
            cuesAssets.Load(PlayerDataManager.Instance.currRoledata.serverID, delegate { }, null);
        }

        // The atlas materials are assigned before SetCuesEffectShow, so the effect sprites it
        // turns on draw with them.
        Atlas1.spriteMaterial = Resources.Load<Material>("Material/CuesEffectAtlas");
        Atlas2.spriteMaterial = Resources.Load<Material>("Material/RareCuesAtlas");
        CheckCuesUseTime();
        SetCuesEffectShow(PlayerDataManager.Instance.currRoledata.userbase.UsingCue);

    }

    void Update()
    {
        // Nothing moves or reads input while the game is paused.
        if (NewGameManager.Instance.GamePause)
            return;

        if (syncCuePivotAngles)
        {
            if (UIManager.Instance.ContainsUI("AngleFinetune"))
            {
                AngleFinetune t = UIManager.Instance.GetUI("AngleFinetune") as AngleFinetune;
                // Scrolls the icon by z2 * 0.0035 UV units each frame. z2 = +1 moves the texture
                // right.
                t.icon.uvRect = new Rect(t.icon.uvRect.x + z2 * 0.0035f, 0, 1, 1);
            }

            if(Time.time-lastSyncCuePivotAnglesTime>DataManager.Instance.SyncTime)
                syncCuePivotAngles = false;
        }

        // The cue pivot follows ball 0. Physics Z maps to negative UI Y.
        transform.localPosition = new Vector3(TableController.AllBallsList[0].PhysicsPosition.x, -TableController.AllBallsList[0].PhysicsPosition.z, 0);
        // ControleCue runs first so UpdateCueLength pulls the cue back by this frame's force.
        ControleCue();
        UpdateCueLength();
    }

    void FixedUpdate()
    {
        if (ShotingInProgress)
        {
            UpdateCueWhenShotingInProgress();
        }

        #region 如果进入SleepAll状态则显示杆子
        // As soon as anything moves, hides the cue, the effects, every line and the ghost ball
        // once. Clearing the tempShow flags makes the next Draw* call re-activate its object.
        if (ShowCue && !NewGameManager.Instance.AllIsSleeping)
        {
            ShowCue = false;
            ShowControlUI(false);
            NGUITools.SetActive(CueTex.gameObject, false);
            NGUITools.SetActive(CueAni1.gameObject, false);
            NGUITools.SetActive(CueAni2.gameObject, false);
            NGUITools.SetActive(LineRendererWhiteBall.gameObject, false);
            NGUITools.SetActive(LineRendererColorBall.gameObject, false);
            NGUITools.SetActive(LineRendererUnrealBall.gameObject, false);
            NGUITools.SetActive(LineRendererInitial.gameObject, false);
            NGUITools.SetActive(UnrealBall.gameObject, false);
            tempShowColorLine = false;
            tempShowUnrealLine = false;
            tempShowInitialLine = false;
            tempShowBall = false;
        }
        // Shows the cue again once everything sleeps and no shot is pending. The effect matches
        // whoever's turn it is. Only the white-ball line is re-activated here; the other lines
        // wait for their Draw* calls.
        if (!ShowCue && NewGameManager.Instance.AllIsSleeping && !NewGameManager.Instance.Shoted)
        {
            ShowControlUI(true);
            ShowCue = true;
            NGUITools.SetActive(CueTex.gameObject, true);
            if (DataManager.Instance.IsMyTurn)
            {
                SetCuesEffectShow(PlayerDataManager.Instance.currRoledata.userbase.UsingCue);
            }
            else
            {
                SetCuesEffectShow(PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue);
            }
            NGUITools.SetActive(LineRendererWhiteBall.gameObject, true);
        }
        #endregion

        if (NGUITools.GetActive(CueTex.gameObject) && !ShotingInProgress)
        {
            // Hit offset on the ball, scaled from the pivot widget to ball radius. Example:
            // BallPivotTrans (10,0) with BallPivotRadius 40 gives a quarter of
            // NewBallController.radius in X.
            Vector3 Temp = DataManager.Instance.BallPivotTrans / DataManager.Instance.BallPivotRadius * NewBallController.radius;
            if (DataManager.Instance.IsMyTurn)
            {
                // The first shot in 8-ball and side-pocket modes gets 1.5 times the force, the
                // same as the real hit below, so the preview matches it.
                if (NewGameManager.Instance.IsFirstShot && ((DataManager.Instance.GameType == GameType.SingleOnline8Ball)
                    || (DataManager.Instance.GameType == GameType.Offline8Ball) 
                    || DataManager.Instance.GameType == GameType.OffLineSidePocket
                    || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket))
                {
                    // Arguments: force; spin offset X; flipped Y; elevation CueSlopeValue / 90
                    // clamped to 0..1 times π/2 (so 45 gives π/4); cue direction.
                    Trajectory.AssumeShot(1.5f * DataManager.Instance.CueForceValue * NewGameManager.Instance.BaseForceValue * NewGameManager.Instance.ForceAddition, Temp.x, -Temp.y, Mathf.Clamp(DataManager.Instance.CueSlopeValue / 90f, 0f, 1f) * Mathf.PI / 2, new Vector2(-VectorCue.y, VectorCue.x));
                }
                else
                {
                    Trajectory.AssumeShot(DataManager.Instance.CueForceValue * NewGameManager.Instance.BaseForceValue * NewGameManager.Instance.ForceAddition, Temp.x, -Temp.y, Mathf.Clamp(DataManager.Instance.CueSlopeValue / 90f, 0f, 1f) * Mathf.PI / 2, new Vector2(-VectorCue.y, VectorCue.x));
                }
            }
            else if (FaceAIPhysics)
            {
                #region 先和My turn时候一样获取vectorCue
                // ControleCue does not aim on the opponent's turn, so VectorCue is rebuilt here
                // from the synced rotation.
                float angleTemp = (transform.localEulerAngles.z) * Mathf.PI / 180f;
                VectorCue = new Vector3(Mathf.Cos(angleTemp), Mathf.Sin(angleTemp), 0f);
                #endregion
                // The server vectors are scaled by CueForceValue, so the preview grows with the
                // shown force. At force 1 it uses the message values as they are.
                Trajectory.AdvancedAssumeShot(new Vector3(Mathf.Lerp(0f, ShotMsg.Cuex, DataManager.Instance.CueForceValue), 0, Mathf.Lerp(0f, ShotMsg.Cuey, DataManager.Instance.CueForceValue)), new Vector3(Mathf.Lerp(0f, ShotMsg.WhiteBallPos_X, DataManager.Instance.CueForceValue), 0, Mathf.Lerp(0f, ShotMsg.WhiteBallPos_Z, DataManager.Instance.CueForceValue)), new Vector2(-VectorCue.y, VectorCue.x), AI.AdvancedLogicSolver.quadratic_pub, AI.AdvancedLogicSolver.f);
            }
            else
            {
                #region 求Vervtor VectorCue
                float angleTemp = (transform.localEulerAngles.z) * Mathf.PI / 180f;
                VectorCue = new Vector3(Mathf.Cos(angleTemp), Mathf.Sin(angleTemp), 0f);
                #endregion

                if (NewGameManager.Instance.IsFirstShot && ((DataManager.Instance.GameType == GameType.SingleOnline8Ball)
                    || (DataManager.Instance.GameType == GameType.Offline8Ball )
                    || DataManager.Instance.GameType == GameType.OffLineSidePocket
                    || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket))
                {
                    Trajectory.AssumeShot(1.5f * DataManager.Instance.CueForceValue * NewGameManager.Instance.BaseForceValue * NewGameManager.Instance.ForceAddition, Temp.x, -Temp.y, Mathf.Clamp(DataManager.Instance.CueSlopeValue / 90f, 0f, 1f) * Mathf.PI / 2, new Vector2(-VectorCue.y, VectorCue.x));
                }
                else
                {
                    Trajectory.AssumeShot(DataManager.Instance.CueForceValue * NewGameManager.Instance.BaseForceValue * NewGameManager.Instance.ForceAddition, Temp.x, -Temp.y, Mathf.Clamp(DataManager.Instance.CueSlopeValue / 90f, 0f, 1f) * Mathf.PI / 2, new Vector2(-VectorCue.y, VectorCue.x));
                }
            }
        }

        #region 如果是网络对手回合则不主动控杆
        // Blends the opponent's cue toward the last server angle. Example: SyncTime 0.2 and 0.1 s
        // elapsed gives the midpoint; at 1 syncing stops.
        if (!DataManager.Instance.IsMyTurn && IsSyncingCuePivoAngle)
        {
            SyncPivotAngleTemp = (Time.time - LastSyncPivotAngleTime) / DataManager.Instance.SyncTime;
            transform.localRotation = Quaternion.Lerp(LastPivotAngle, ServerPivotAngle, SyncPivotAngleTemp);
            if (SyncPivotAngleTemp >= 1f)
            {
                IsSyncingCuePivoAngle = false;
            }
        }
        #endregion
    }
    /// <summary>
    /// Called every FixedUpdate while a shot is in progress. It slides the cue and fires the ball
    /// exactly once, then clears ShotingInProgress.
    /// </summary>
    private void UpdateCueWhenShotingInProgress()
    {
        ShotingInProgressTime += Time.deltaTime;
        ShotNeedTime = .6f - DataManager.Instance.CueForceValue * 0.4f;
        // The cue moves from CueForceValue * 150 units back to rest. Example: force 0.5 gives
        // ShotNeedTime 0.4; after 0.2 s the cue is 37.5 units back. Lerp clamps past the end.
        CueTex.transform.localPosition = new Vector3(CueTexDefaultX - Mathf.Lerp(DataManager.Instance.CueForceValue * 150f, 0f, ShotingInProgressTime / ShotNeedTime), 0, 0);
        if (ShotingInProgressTime > ShotNeedTime)
        {
            ShotingInProgress = false;
            // Clearing AllIsSleeping makes FixedUpdate hide the cue and lines on the next step.
            NewGameManager.Instance.AllIsSleeping = false;
            if (!ShotedByServer)
            {
                Vector3 Temp = DataManager.Instance.BallPivotTrans / DataManager.Instance.BallPivotRadius * NewBallController.radius;
                //成就判记击打的力度和位置
                if (DataManager.Instance.CueForceValue <= 0.999f)
                {
                    AchievementManager.Instance.PowerGame = false;
                }
                if (DataManager.Instance.CueForceValue > 0.25f)
                {
                    AchievementManager.Instance.CarefulGame = false;
                }
                // A steep cue (60 or more) combined with a hit offset where 4 * (x² + y²) exceeds
                // NewBallController.r_2 counts as a spin shot.
                if (DataManager.Instance.CueSlopeValue >= 60 && 4 * (Temp.x * Temp.x + Temp.y * Temp.y) > NewBallController.r_2)
                {
                    AchievementManager.Instance.SpinShot = true;
                }

                if (NewGameManager.Instance.IsFirstShot && ((DataManager.Instance.GameType == GameType.SingleOnline8Ball)
                        || (DataManager.Instance.GameType == GameType.Offline8Ball)
                        || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket
                        || DataManager.Instance.GameType == GameType.OffLineSidePocket))
                {
                    // Same arguments as the preview in FixedUpdate, including the 1.5 multiplier,
                    // so the ball follows the line that was shown.
                    TableController.AllBallsList[0].Shot(1.5f * DataManager.Instance.CueForceValue * NewGameManager.Instance.BaseForceValue * NewGameManager.Instance.ForceAddition, Temp.x, -Temp.y, Mathf.Clamp(DataManager.Instance.CueSlopeValue / 90f, 0f, 1f) * Mathf.PI / 2, new Vector2(-VectorCue.y, VectorCue.x));
                    FaceAIPhysics = false;

                    if ((DataManager.Instance.GameType == GameType.SingleOnline8Ball) || (DataManager.Instance.GameType == GameType.SingleOnLineSidePocket))
                    {
                        AnalyticsManager.Instance.CustomEvent("ingame", "8ball_firstshot", "all", 1);
                    }
                    if ((DataManager.Instance.GameType == GameType.Offline8Ball)||(DataManager.Instance.GameType==GameType.OffLineSidePocket))
                    {
                        AnalyticsManager.Instance.CustomEvent("ingame", "practice8ball_firstshot", "all", 1);
                    }
                    if (Eventmanager.Instance.OnState(EventState.FIRST_IN))
                    {
                        if ((DataManager.Instance.GameType == GameType.SingleOnline8Ball))
                        {
                            AnalyticsManager.Instance.CustomEvent("ingame", "8ball_firstshot", "firstin", 1);
                        }
                        if ((DataManager.Instance.GameType == GameType.Offline8Ball))
                        {
                            AnalyticsManager.Instance.CustomEvent("ingame", "practice8ball_firstshot", "firstin", 1);
                        }
                    }
                }
                else
                {
                    TableController.AllBallsList[0].Shot(DataManager.Instance.CueForceValue * NewGameManager.Instance.BaseForceValue * NewGameManager.Instance.ForceAddition, Temp.x, -Temp.y, Mathf.Clamp(DataManager.Instance.CueSlopeValue / 90f, 0f, 1f) * Mathf.PI / 2, new Vector2(-VectorCue.y, VectorCue.x));
                    FaceAIPhysics = false;
                    // The half-shot event uses CueForceUI.rate, not CueForceValue.
                    if ((DataManager.Instance.GameType == GameType.SingleOnline8Ball) && CueForceUI.rate < 0.5f)
                    {
                        AnalyticsManager.Instance.CustomEvent("ingame", "8ball_halfshot", "all", 1);
                        Eventmanager.Instance.AddState(EventState.EIGHTBALL_HALFSHOT);
                        if (Eventmanager.Instance.OnState(EventState.FIRST_IN))
                        {
                            AnalyticsManager.Instance.CustomEvent("ingame", "8ball_halfshot", "firstin", 1);
                        }
                    }

                    if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
                    {
                        AnalyticsManager.Instance.CustomEvent("ingame", "snooker_shot", "all", 1);
                        if (CueForceUI.rate < 0.5f)
                        {
                            AnalyticsManager.Instance.CustomEvent("ingame", "snooker_halfshot", "all", 1);
                        }
                    }
                    if (DataManager.Instance.GameType == GameType.Offline8Ball||DataManager.Instance.GameType==GameType.OffLineSidePocket)
                    {
                        AnalyticsManager.Instance.CustomEvent("ingame", "practice8ball_shot", "all", 1);
                    }
                    if (DataManager.Instance.GameType == GameType.OfflineSnooker)
                    {
                        AnalyticsManager.Instance.CustomEvent("ingame", "practicesnooker_shot", "all", 1);
                    }
                }

            }
            else if (FaceAIPhysics)
            {
                #region 根据服务端消息击球(启用了AI本地物理)
                // Unlike the preview, AdvancedShot gets the message vectors unscaled.
                TableController.AllBallsList[0].AdvancedShot(new Vector3(ShotMsg.Cuex, 0, ShotMsg.Cuey), new Vector3(ShotMsg.WhiteBallPos_X, 0, ShotMsg.WhiteBallPos_Z), AI.AdvancedLogicSolver.quadratic_pub, AI.AdvancedLogicSolver.f);
                FaceAIPhysics = false;
                #endregion
            }
            else
            {
                #region 根据服务端消息击球(未启用AI本地物理)
                // The server's own force, spin, angle and direction are used as they are, with the
                // final flag set to true.
                TableController.AllBallsList[0].Shot(ShotMsg.I, ShotMsg.X, ShotMsg.Z, ShotMsg.Phi, new Vector2(ShotMsg.Cuex, ShotMsg.Cuey), true);
                #endregion
            }
        }
    }

    /// <summary>
    /// Reads mouse or touch input to aim the cue and set CueForceValue. It only runs when control
    /// is allowed, nothing moves on either side, and no shot is pending.
    /// </summary>
    private void ControleCue()
    {
        if (!NewGameManager.Instance.CanControlCue || ShotingInProgress || !NewGameManager.Instance.AllIsSleeping  || !NewGameManager.Instance.NetWorkAllIsSleeping  || NewGameManager.Instance.Shoted)
        {
            // Dropping the press means an interrupted drag does not continue when control returns.
            ControlCueTempOnPress = false;
            return;
        }

        #region PC鼠标部分
        if (!NewGameManager.Instance.IsTouchScreen)
        {
            if (Input.GetMouseButtonDown(0))
            {
                ControlCueTempPressDownPos = Input.mousePosition;
                ControlCueTempOnPress = true;
                NewGameManager.Instance.IsDragWhiteBall = true;
                ShowControlUI(true);
            }
            if (Input.GetMouseButtonUp(0) && ControlCueTempOnPress)
            {
                ControlCueTempOnPress = false;
                #region  新手指引打断逻辑
                // Releasing the mouse advances tutorial state 0 to 1, or any other state to 2, and
                // hides the matching tutorial object only if the change succeeds.
                if(TutorialLogicHelper.Instance.TutorialState == 0)
                {
                    if(TutorialLogicHelper.Instance.ChangeToNextState(1))
                    {
                        UIManager.Instance.SetActive(NewGameManager.Instance.m_kTableController.Tutorial0Obj, false);
                    }
                }
                else
                {
                    if(TutorialLogicHelper.Instance.ChangeToNextState(2))
                    {
                        UIManager.Instance.SetActive(NewGameManager.Instance.m_kTableController.Tutorial1Obj, false);
                    }
                }
                #endregion
                NewGameManager.Instance.IsDragWhiteBall = false;
            }
            else if (ControlCueTempOnPress)
            {
                if (!TableController.DragWhiteBallOnPressed)
                {
                    // Force is the drag projected on VectorCue, clamped to 0..15000, then scaled
                    // to 0..1. Example: VectorCue (1,0,0) and the pointer moved 3000 px toward -x
                    // gives 0.2.
                    DataManager.Instance.CueForceValue = Mathf.Clamp(Vector3.Dot(ControlCueTempPressDownPos - Input.mousePosition, VectorCue), 0f, 15000f) / 15000f;
                }
            }
            else
            {
                // 用鼠标拨动杆角度
                LookAtMousePos(Input.mousePosition);
                // 发射实时显示
                Vector3 Temp = DataManager.Instance.BallPivotTrans / DataManager.Instance.BallPivotRadius * NewBallController.radius;

                DataManager.Instance.CuePivotAngles = transform.localEulerAngles;
            }
            
        }
        #endregion
        else
        #region 触屏触控部分
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // Positions are kept relative to the cue pivot, so cross products below
                    // measure turning around the ball.
                    ControlCueTempPressDownPos = GetMousePosInUI(Input.GetTouch(0).position);
                    ControlCueTempOnPress = true;
                    NewGameManager.Instance.IsDragWhiteBall = true;
                    ControlCueTempTime = Time.time;
                    if(TutorialLogicHelper.Instance.TutorialState == 0)
                    {
                        TutorialOn = true;
                    }
                    ShowControlUI(true);
                    NowSign = 0;
                    Omiga = 0f;
                    // Starting above ReverseNeedPendingFrame lets the first drag frame rotate at
                    // once, without waiting for the direction counter.
                    PendingFrame = ReverseNeedPendingFrame + 1;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    if (ControlCueTempOnPress)
                    {
                        #region  新手指引打断逻辑
                        // If the tutorial moves to state 2, the touch aims the cue directly.
                        if(TutorialLogicHelper.Instance.ChangeToNextState(2))
                        {
                            LookAtMousePos(Input.GetTouch(0).position);
                            DataManager.Instance.CuePivotAngles = transform.localEulerAngles;
                            UIManager.Instance.SetActive(NewGameManager.Instance.m_kTableController.Tutorial1Obj, false);
                        }
                        else
                        {
                            // A tap shorter than 0.15 s aims at the touch point. A longer drag
                            // keeps the angle the drag produced.
                            if (Time.time - ControlCueTempTime < 0.15f)
                            {
                                LookAtMousePos(Input.GetTouch(0).position);
                                DataManager.Instance.CuePivotAngles = transform.localEulerAngles;
                            }
                            if(TutorialOn)
                            {
                                if(TutorialLogicHelper.Instance.ChangeToNextState(1))
                                {
                                    UIManager.Instance.SetActive(NewGameManager.Instance.m_kTableController.Tutorial0Obj, false);
                                }
                            }
                        }
                        #endregion
                        NewGameManager.Instance.IsDragWhiteBall = false;
                        ControlCueTempOnPress = false;
                        // Returning skips the eased rotation for the release frame.
                        return;
                    }
                }
                else if (ControlCueTempOnPress)
                {
                    if (IsShotButton)
                        return;
                    if (DataManager.Instance.IsOldPlayer)
                    {
                        ControleCueTempV3 = GetMousePosInUI(Input.GetTouch(0).position);
                        // The sign of the Z cross product of the finger direction and the finger
                        // movement tells which way the finger circles the pivot. Its size sets the
                        // step.
                        NowFloatSign = Vector3.Cross(ControleCueTempV3.normalized, ControleCueTempV3 - ControlCueTempPressDownPos).z;
                        NowSign = MathHelper.Instance.GetSign(NowFloatSign);
                        if (NowSign * LastSign > 0)
                        {
                            PendingFrame++;
                        }
                        else if (NowSign * LastSign < 0)
                        {
                            PendingFrame = 0;
                        }
                        if (PendingFrame > ReverseNeedPendingFrame && NowSign != 0)
                        {
                            // Step in degrees is NowFloatSign² / 100, clamped to 0.06..20.
                            // Example: NowFloatSign 10 turns the cue by 1 degree.
                            transform.localEulerAngles += new Vector3(0f, 0f, NowSign * Mathf.Clamp(NowFloatSign * NowFloatSign / 100f, 0.06f, 20f));
                        }
                        ControleCueTempF = transform.localEulerAngles.z * Mathf.PI / 180f;
                        VectorCue = new Vector3(Mathf.Cos(ControleCueTempF), Mathf.Sin(ControleCueTempF), 0f);
                        DataManager.Instance.CuePivotAngles = transform.localEulerAngles;

                        ControlCueTempPressDownPos = ControleCueTempV3;

                        // A zero sign is not stored, so a finger that stops does not erase the
                        // last direction.
                        if (NowSign != 0)
                        {
                            LastSign = NowSign;
                        }
                    }
                    else
                    {
                        ControleCueTempV3 = GetMousePosInUI(Input.GetTouch(0).position);
                        ControleCueTempF = Mathf.Sqrt(ControleCueTempV3.x * ControleCueTempV3.x + ControleCueTempV3.y * ControleCueTempV3.y);
                        // A finger on the pivot has no defined direction, so that frame is
                        // skipped.
                        if (ControleCueTempF < MathHelper.Instance.Eps)
                            return;
                        // Normalized cross product of the previous and current finger vectors,
                        // which is the sine of the angle swept. Small values are used as the angle
                        // itself; above 0.18 Asin is applied.
                        DeltaOmiga = ControleCueTempV3.x * ControlCueTempPressDownPos.y - ControleCueTempV3.y * ControlCueTempPressDownPos.x;
                        DeltaOmiga /= ControleCueTempV3.magnitude * ControlCueTempPressDownPos.magnitude;
                        if (Mathf.Abs(DeltaOmiga) > 0.18f)
                        {
                            DeltaOmiga = Mathf.Asin(DeltaOmiga);
                        }
                        // Converts to rad/s with the sign flipped. Example: sine 0.5 gives 0.5236
                        // rad; over 0.02 s that is -26.2 rad/s.
                        DeltaOmiga = -DeltaOmiga / Time.deltaTime;
                        ControlCueTempPressDownPos = ControleCueTempV3;
                    }
                }
            }
            // This runs every frame, even with no touch. Because DeltaOmiga is reset to zero after
            // use, Omiga decays to zero and the cue coasts to a stop.
            if (!DataManager.Instance.IsOldPlayer)
            {
                NowSign = MathHelper.Instance.GetSign(DeltaOmiga);
                if (NowSign * LastSign > 0)
                {
                    PendingFrame++;
                }
                else if (NowSign * LastSign < 0)
                {
                    PendingFrame = 0;
                }
                
                if (DeltaOmiga > Omiga)
                {
                    // Example: Omiga 3 rad/s falling toward 0 loses 30 * 0.02 = 0.6 per 0.02 s
                    // frame and stops after five frames.
                    Omiga += AddOmiga * Time.deltaTime;
                    if (Omiga > DeltaOmiga)
                    {
                        Omiga = DeltaOmiga;
                    }
                }
                else
                {
                    Omiga -= AddOmiga * Time.deltaTime;
                    if (Omiga < DeltaOmiga)
                    {
                        Omiga = DeltaOmiga;
                    }
                }
                if (Omiga == 0f)
                    return;
                if (PendingFrame > ReverseNeedPendingFrame && NowSign != 0)
                {
                    // The speed in rad/s times the frame time is converted to degrees before being
                    // added to the Z angle.
                    transform.localEulerAngles += new Vector3(0f, 0f, Omiga * Time.deltaTime * 180 / Mathf.PI);
                }
                ControleCueTempF = transform.localEulerAngles.z * Mathf.PI / 180f;
                VectorCue = new Vector3(Mathf.Cos(ControleCueTempF), Mathf.Sin(ControleCueTempF), 0f);
                DataManager.Instance.CuePivotAngles = transform.localEulerAngles;
                DeltaOmiga = 0f;
                if (NowSign != 0)
                {
                    LastSign = NowSign;
                }
            }
        }
        #endregion
    }
    #endregion
    /// <summary>
    /// On this player's turn the panel slides in or out. Otherwise it is hidden outright.
    /// </summary>
    public void ShowAngleFinetuneUI(bool show)
    {
        if(DataManager.Instance.IsMyTurn)
        {
            if(show)
            {
                if(UIManager.Instance.ContainsUI("AngleFinetune"))
                {
                    (UIManager.Instance.GetUI("AngleFinetune") as AngleFinetune).ShowIn();
                }
            }
            else
            {
                if(UIManager.Instance.ContainsUI("AngleFinetune"))
                {
                    (UIManager.Instance.GetUI("AngleFinetune") as AngleFinetune).HideOut();
                }
            }
        }
        else
        {
            UIManager.Instance.Hide("AngleFinetune");
        }
    }
    /// <summary>
    /// Showing brings in both the angle and force panels. Hiding slides out only the force panel,
    /// and on the opponent's turn the force panel is hidden outright.
    /// </summary>
    public void ShowControlUI(bool show)
    {
        if (DataManager.Instance.IsMyTurn)
        {
            if (show)
            {
                if (UIManager.Instance.ContainsUI("AngleFinetune"))
                {
                    (UIManager.Instance.GetUI("AngleFinetune") as AngleFinetune).ShowIn();
                }
                if(UIManager.Instance.ContainsUI("CueForceUI"))
                {
                    (UIManager.Instance.GetUI("CueForceUI") as CueForceUI).ShowIn();
                }
            }
            else
            {
                if (UIManager.Instance.ContainsUI("CueForceUI"))
                {
                    (UIManager.Instance.GetUI("CueForceUI") as CueForceUI).HideOut();
                }
            }
        }
        else
        {
            UIManager.Instance.Hide("CueForceUI");
        }
    }
    /// <summary>
    /// angleZ is a relative turn in degrees. VectorCue and CuePivotAngles are rebuilt so the
    /// preview and the shared state follow it.
    /// </summary>
    public void SetCueAngle(float angleZ)
    {
        transform.localEulerAngles += new Vector3(0f, 0f, angleZ);
        ControleCueTempF = transform.localEulerAngles.z * Mathf.PI / 180f;
        VectorCue = new Vector3(Mathf.Cos(ControleCueTempF), Mathf.Sin(ControleCueTempF), 0f);
        DataManager.Instance.CuePivotAngles = transform.localEulerAngles;
    }
    /// <summary>
    /// Stores the start and target for the FixedUpdate blend, and works out the shorter way round
    /// for the icon scroll.
    /// </summary>
    public void SetCuePivotAnglesFromServer(Vector3 v3)
    {
        ServerPivotAngle = Quaternion.Euler(v3);
        LastPivotAngle = transform.localRotation;
        z1 = v3.z;
        z2 = transform.localRotation.eulerAngles.z;
        z1 = z1 - z2;
        // Wraps the gap into 0..360. Example: current 350 and target 10 give -340 + 360 = 20,
        // which is 180 or less, so z2 = -1. Current 10 and target 350 give 340, then 20 with z2 =
        // +1.
        while (z1 < 0f)
            z1 += 360f;
        if (z1 > 180f)
        {
            z1 = 360f-z1;
            z2 = 1;
        }
        else
            z2 = -1;
        // Only changes under one degree start the icon scroll window.
        if (z1 < 1f)
        {
            lastSyncCuePivotAnglesTime = Time.time;
            syncCuePivotAngles = true;
        }
        IsSyncingCuePivoAngle = true;
        LastSyncPivotAngleTime = Time.time;
    }
    /// <summary>
    /// Shows the pull-back for the current force while idle. Example: force 1 draws the cue 150
    /// units behind its resting X.
    /// </summary>
    private void UpdateCueLength()
    {
        if (ShotingInProgress || !NewGameManager.Instance.AllIsSleeping || !NewGameManager.Instance.NetWorkAllIsSleeping)
            return;
        CueTex.transform.localPosition = new Vector3(CueTexDefaultX - DataManager.Instance.CueForceValue * 150f, 0, 0);
    }
    /// <summary>
    /// Maps a screen point to UI logic space centred on the screen, removes the table scale, then
    /// makes it relative to the cue pivot.
    /// </summary>
    private Vector3 GetMousePosInUI(Vector3 pos)
    {
        ControleCueTempV3 = pos;
        ControleCueTempV3 -= new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        ControleCueTempV3 = UIManager.Instance.GetLogicPositionFromScreenPosition(ControleCueTempV3);
        ControleCueTempV3 /= NewGameManager.Instance.m_kTableController.scale;
        ControleCueTempV3 -= transform.localPosition;
        return ControleCueTempV3;
    }
    /// <summary>
    /// Aims the cue at a pointer position. It snaps to the nearest object ball when one lies within
    /// the squared-distance limit NewBallController.d_2.
    /// </summary>
    private void LookAtMousePos(Vector3 pos)
    {
        if (IsShotButton)
            return;
        #region 求鼠标在UI上的位置ControleCueTempV3
        ControleCueTempV3 = GetMousePosInUI(pos);
        #endregion

        #region 根据鼠标所在位置调整第一个球的角度
        Vector2 Temp;
        int SmallBallIterator = -1;
        float SmallDist = NewBallController.d_2;
        for (int i = 0; i < TableController.NotInHoleBallsList.Count; i++)
        {
            if (TableController.NotInHoleBallsList[i].ID != 0)
            {
                // The pivot is added back so the pointer is compared with ball positions in table
                // space. Physics Z is negated to match UI Y.
                Temp.x = TableController.NotInHoleBallsList[i].PhysicsPosition.x - (ControleCueTempV3.x + transform.localPosition.x);
                Temp.y = -TableController.NotInHoleBallsList[i].PhysicsPosition.z - (ControleCueTempV3.y + transform.localPosition.y);
                if (Temp.sqrMagnitude < SmallDist)
                {
                    SmallDist = Temp.sqrMagnitude;
                    SmallBallIterator = i;
                }
            }
        }
        if (SmallBallIterator != -1)
        {
            ControleCueTempV3.x = TableController.NotInHoleBallsList[SmallBallIterator].PhysicsPosition.x - transform.localPosition.x;
            ControleCueTempV3.y = -TableController.NotInHoleBallsList[SmallBallIterator].PhysicsPosition.z - transform.localPosition.y;
        }
        #endregion

        ControleCueTempF = Mathf.Sqrt(ControleCueTempV3.x * ControleCueTempV3.x + ControleCueTempV3.y * ControleCueTempV3.y);
        if (ControleCueTempF < MathHelper.Instance.Eps)
            return;
        // The quaternion's z and w are the sine and cosine of the offset angle θ, which is a 2θ
        // turn. Lerp halfway from identity gives θ. Example: offset (0,1) gives a 180° quaternion
        // and a 90° cue.
        ControleCueTempQuarnion = new Quaternion(0, 0, ControleCueTempV3.y / ControleCueTempF, ControleCueTempV3.x / ControleCueTempF);
        transform.localRotation = Quaternion.Lerp(Quaternion.identity, ControleCueTempQuarnion, .5f);

        VectorCue = new Vector3(ControleCueTempV3.x, ControleCueTempV3.y, 0);

        // Offsets to the left of the pivot get another half turn, so the cue ends up pointing
        // along the offset.
        if (ControleCueTempV3.x < 0)
        {
            transform.localEulerAngles += ControleCueTemp180;
        }
    }
    /// <summary>
    /// Sets the volume on the AudioSource on this object, then plays it.
    /// </summary>
    public void OnPlayCueSound(float volume)
    {
        GetComponent<AudioSource>().volume = volume;
        GetComponent<AudioSource>().Play();
    }
    public void SetCueSlope()
    {
        // The clamped fraction 0..1 is passed to Cos as radians. Example: slope 90 gives cos(1) ≈
        // 0.54, so the texture is scaled to 0.54 and rests at about -116.
        SetCueSlopeTempScale = Mathf.Cos(Mathf.Clamp(DataManager.Instance.CueSlopeValue / 90f, 0f, 1f));
        CueTexDefaultX = -215 * SetCueSlopeTempScale;
        CueTex.transform.localScale = new Vector3(SetCueSlopeTempScale, 1f, 1f);
        CueTex.transform.localPosition = new Vector3(CueTexDefaultX, 0, 0);
    }
    /// <summary>
    /// Starts a local shot; the ball is hit when the slide animation ends. It always returns true.
    /// Tutorial mode leaves NetWorkAllIsSleeping untouched.
    /// </summary>
    public bool Shot()
    {
        NewGameManager.Instance.Shoted = true;
        ShotingInProgressTime = 0f;
        ShotingInProgress = true;
        ShotedByServer = false;
        FaceAIPhysics = false;
        if(DataManager.Instance.GameType != GameType.TutorialMode)
        {
            NewGameManager.Instance.NetWorkAllIsSleeping = false;
        }
        // Counts one use of the equipped cue before the shot lands.
        CheckCuesDurable();//检查杆子使用次数是否消耗完
        #region 自己击打时消除遮挡视野的LetrodUI和UseBallMakeUI
        if (UIManager.Instance.ContainsUI("GameSceneLetrodUI"))
        {
            (UIManager.Instance.GetUI("GameSceneLetrodUI") as GameSceneLetrodUI).LetrodObj.SetActive(false);
        }
        if (UIManager.Instance.ContainsUI("DragWhiteBallShowUI"))
        {
            (UIManager.Instance.GetUI("DragWhiteBallShowUI") as DragWhiteBallShowUI).HideHand();
        }
        #endregion
        return true;
    }
    /// <summary>
    /// A plain server shot. FaceAIPhysics is cleared, so the animation ends with TableController's
    /// Shot using the message values.
    /// </summary>
    public void ShotFromServer(Protocol.RltShotBall ShotMsg)
    {
        #region 收到Shot消息后执行
        this.ShotMsg = ShotMsg;
        ShotingInProgress = true;
        ShotingInProgressTime = 0f;
        FaceAIPhysics = false;
        NewGameManager.Instance.Shoted = true;
        ShotedByServer = true;
        NewGameManager.Instance.NetWorkAllIsSleeping = false;
        #endregion
    }
    /// <summary>
    /// Only stores the message and enables the advanced preview. The shot does not start until
    /// ShotFromServerFackAIPhysicsEnd is called.
    /// </summary>
    public void ShotFromServerFackAIPhysicsStart(Protocol.RltShotBall ShotMsg)
    {
        this.ShotMsg = ShotMsg;
        FaceAIPhysics = true;
    }
    /// <summary>
    /// Must follow the Start call: FaceAIPhysics is left on, so the slide ends in AdvancedShot with
    /// the stored message.
    /// </summary>
    public void ShotFromServerFackAIPhysicsEnd()
    {
        ShotingInProgress = true;
        ShotingInProgressTime = 0f;
        NewGameManager.Instance.Shoted = true;
        ShotedByServer = true;
        NewGameManager.Instance.NetWorkAllIsSleeping = false;
    }
    #region 【线条和球】的显示和隐藏

    /// <summary>
    /// Converts each point to UI space in place, so the caller's array holds UI positions
    /// afterwards.
    /// </summary>
    public void DrawLine(ref Vector3[] pos, int length)
    {
        LineRendererWhiteBall.SetVertexCount(length);
        for (int i = 0; i < length; i++)
        {
            NewGameManager.Instance.SetUIPositionFromPhysicsPosition(ref pos[i]);
            LineRendererWhiteBall.SetPosition(i, pos[i]);
        }
    }


    /// <summary>
    /// Visibility changes only when ShowLine differs from the cached flag. The points are value
    /// copies, so converting them leaves the caller's values alone.
    /// </summary>
    public void DrawColorBallLine(bool ShowLine, Vector3 pos1, Vector3 pos2)
    {
        if (tempShowColorLine != ShowLine)
        {
            NGUITools.SetActive(LineRendererColorBall.gameObject, ShowLine);
            tempShowColorLine = ShowLine;
        }

        if (!ShowLine)
        {
            return;
        }
        NewGameManager.Instance.SetUIPositionFromPhysicsPosition(ref pos1);
        NewGameManager.Instance.SetUIPositionFromPhysicsPosition(ref pos2);
        LineRendererColorBall.SetPosition(0, pos1);
        LineRendererColorBall.SetPosition(1, pos2);
    }


    public void DrawUnrealBallLine(bool ShowLine, Vector3 pos1, Vector3 pos2)
    {
        if (tempShowUnrealLine != ShowLine)
        {
            NGUITools.SetActive(LineRendererUnrealBall.gameObject, ShowLine);
            tempShowUnrealLine = ShowLine;
        }

        if (!ShowLine)
        {
            return;
        }
        NewGameManager.Instance.SetUIPositionFromPhysicsPosition(ref pos1);
        NewGameManager.Instance.SetUIPositionFromPhysicsPosition(ref pos2);
        LineRendererUnrealBall.SetPosition(0, pos1);
        LineRendererUnrealBall.SetPosition(1, pos2);
    }


    /// <summary>
    /// Fewer than two points hide the line. Only the first and last points are drawn, as one
    /// straight segment, with the texture repeated to mimic the full path.
    /// </summary>
    public void DrawInitialLine(bool ShowLine, ref Vector3[] pos, int length)
    {
        if (length < 2)
            ShowLine = false;
        if (tempShowInitialLine != ShowLine)
        {
            NGUITools.SetActive(LineRendererInitial.gameObject, ShowLine);
            tempShowInitialLine = ShowLine;
        }

        if (!ShowLine)
        {
            return;
        }
        // Repeats are 5 * (length - 2) plus 5 times the last segment over the first. Example:
        // length 3, first segment 10 and last 4 give 5 + 2 = 7.
        LineRendererInitial.material.SetTextureScale("_MainTex", new Vector2(5 * (length - 2) + (5 * (pos[length - 1] - pos[length - 2])).magnitude / (pos[1] - pos[0]).magnitude, 1));
        LineRendererInitial.SetVertexCount(2);
        NewGameManager.Instance.SetUIPositionFromPhysicsPosition(ref pos[0]);
        LineRendererInitial.SetPosition(0, pos[0]);
        NewGameManager.Instance.SetUIPositionFromPhysicsPosition(ref pos[length - 1]);
        LineRendererInitial.SetPosition(1, pos[length - 1]);
    }
    /// <summary>
    /// Same as DrawInitialLine, but every point is drawn and converted to UI space in place.
    /// </summary>
    public void DrawInitialLine2(bool ShowLine, ref Vector3[] pos, int length)
    {
        if (length < 2)
            ShowLine = false;
        if (tempShowInitialLine != ShowLine)
        {
            NGUITools.SetActive(LineRendererInitial.gameObject, ShowLine);
            tempShowInitialLine = ShowLine;
        }

        if (!ShowLine)
        {
            return;
        }
        LineRendererInitial.material.SetTextureScale("_MainTex", new Vector2(5 * (length - 2) + (5 * (pos[length - 1] - pos[length - 2])).magnitude / (pos[1] - pos[0]).magnitude, 1));
        LineRendererInitial.SetVertexCount(length);
        for (int i = 0; i < length; i++)
        {
            NewGameManager.Instance.SetUIPositionFromPhysicsPosition(ref pos[i]);
            LineRendererInitial.SetPosition(i, pos[i]);
        }
    }


    /// <summary>
    /// Places the ghost ball at pos and returns whether the ball it meets should carry the stop
    /// mark. A hidden ball, or no ball, returns false.
    /// </summary>
    public bool DrawBall(bool ShowBall, Vector3 pos, NewBallController ball)
    {
        tempColliderBall = ball;

        if (tempShowBall != ShowBall)
        {
            NGUITools.SetActive(UnrealBall.gameObject, ShowBall);
            tempShowBall = ShowBall;
        }

        if (!ShowBall)
        {
            UnrealBall.ShowStopMark(false);
            return false;
        }

        UnrealBall.PhysicsPosition = pos;
        NewGameManager.Instance.SetBallRealLocalPosByPhysicsPos(UnrealBall);

        if (ball == null)
        {
            UnrealBall.ShowStopMark(false);
            return false;
        }

        #region 下面计算商业智能结果ShouldShowStopMark的值（主要针对球碰撞到了对方的球这种情况显示小垃圾桶）
        bool ShouldShowStopMark = false;
        if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.Offline8Ball)//8Ball
        {
            // The sign of TargetBall is flipped on the opponent's turn, so it always describes the
            // shooter's group. Zero means no group yet, and only the 8 is marked.
            int TemTargetBall = NewGameManager.Instance.TargetBall;
            if (!DataManager.Instance.IsMyTurn)
                TemTargetBall = -TemTargetBall;
            if (TemTargetBall == 0 && ball.ID == 8)
                ShouldShowStopMark = true;
            else if (TemTargetBall == 0)
                ShouldShowStopMark = false;
            else if (TemTargetBall * (ball.ID - 8) < 0)
                ShouldShowStopMark = true;
            else if (ball.ID == 8)
            {
                bool FoundMyBall = false;
                // Index 0 is skipped. Hitting the 8 is marked while any ball of the shooter's
                // group is still on the table.
                for (int i = 1; i < NewGameManager.Instance.m_kTableController.NotInHoleBallsList.Count; i++)
                {
                    if (TemTargetBall * (NewGameManager.Instance.m_kTableController.NotInHoleBallsList[i].ID - 8) > 0)
                    {
                        FoundMyBall = true;
                        break;
                    }
                }
                ShouldShowStopMark = FoundMyBall;
            }
            else
                ShouldShowStopMark = false;
        }
        else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker || DataManager.Instance.GameType == GameType.OfflineSnooker)//Snooker
        {
            // Reds are allowed while TargetBall is 1, and colours while it is 0. A target above 1
            // allows only ID target + 14 (example: 3 allows 17). Anything else is marked.
            if (NewGameManager.Instance.TargetBall == 1 && ball.ID <= 15)/*红色在桌上的时候*/
            {
                ShouldShowStopMark = false;
            }
            else if (NewGameManager.Instance.TargetBall == 0 && ball.ID > 15)/*彩色球在桌上的时候*/
            {
                ShouldShowStopMark = false;
            }
            else if (NewGameManager.Instance.TargetBall > 1 && NewGameManager.Instance.TargetBall + 14 == ball.ID)
            {
                ShouldShowStopMark = false;
            }
            else
                ShouldShowStopMark = true;
        }else if(DataManager.Instance.GameType==GameType.OffLineSidePocket||DataManager.Instance.GameType==GameType.SingleOnLineSidePocket)
        {
            // In side pocket, every ball except the target ID is marked.
            ShouldShowStopMark = NewGameManager.Instance.TargetBall != ball.ID;
        }
        #endregion

        UnrealBall.ShowStopMark(ShouldShowStopMark);
        return ShouldShowStopMark;
    }
    #endregion
    /// <summary>
    /// Adds one use to the equipped cue's first matching list entry. Nothing is counted for Color
    /// other than 0, for offline modes, or for a cue whose five stats are all zero.
    /// </summary>
    public void CheckCuesDurable()
    {
        cueConfigure = JsonManager.Instance.findCueByID(PlayerDataManager.Instance.currRoledata.userbase.UsingCue); 
        if (cueConfigure.Color != 0 || DataManager.Instance.GameType==GameType.Offline8Ball
            ||DataManager.Instance.GameType==GameType.OfflineSnooker 
            || DataManager.Instance.GameType==GameType.OffLineSidePocket
            || (cueConfigure.Force == 0 && cueConfigure.Aim == 0 && cueConfigure.Time == 0 && cueConfigure.Spin == 0 && cueConfigure.Trace == 0))
        {
            return;
        }

        for (int i = 0; i < cuesAssets.CuesList.Count; i++)
        {
            if (cuesAssets.CuesList[i].Id == PlayerDataManager.Instance.currRoledata.userbase.UsingCue)
            {
                cuesAssets.CuesList[i].UsedTimes++;
                break;
            }
        }
    }
    /// <summary>
    /// Loads the cue texture by ID. Color 3 uses effects from Atlas1, IDs 201 to 207 use Atlas2,
    /// and every other cue hides all four effect objects.
    /// </summary>
    public void SetCuesEffectShow(int cueid)
    {
        CueTex.mainTexture = Resources.Load(@"Texture/Cues/" + cueid, typeof(Texture2D)) as Texture2D;
        cueConfigure = JsonManager.Instance.findCueByID(cueid);
        if (cueConfigure.Color == 3)
        {
            SetCuesEffect(Atlas1);
        }
        else if (cueConfigure.ID > 200 && cueConfigure.ID < 208)
        {
            SetCuesEffect(Atlas2);
        }
        else 
        {
            NGUITools.SetActive(CueAni1.gameObject, false);
            NGUITools.SetActive(CueAni2.gameObject, false);
            NGUITools.SetActive(CueSprAni1.gameObject, false);
            NGUITools.SetActive(CueSprAni2.gameObject, false);
        }

    }
    /// <summary>
    /// Reads cueConfigure, so SetCuesEffectShow must set it first. Example: ID 205 gives sprites
    /// 205_001 and 205_100 and animation prefixes 205_0 and 205_1.
    /// </summary>
    void SetCuesEffect(UIAtlas atlas)
    {
        NGUITools.SetActive(CueAni1.gameObject, true);
        NGUITools.SetActive(CueAni2.gameObject, true);
        NGUITools.SetActive(CueSprAni1.gameObject, true);
        NGUITools.SetActive(CueSprAni2.gameObject, true);


        CueAni1.atlas = atlas;
        CueAni2.atlas = atlas;
        CueAni1.spriteName = cueConfigure.ID + "_001";
        CueAni2.spriteName = cueConfigure.ID + "_100";
        CueSprAni1.namePrefix = cueConfigure.ID + "_0";
        CueSprAni2.namePrefix = cueConfigure.ID + "_1";
    }
    /// <summary>
    /// On this player's turn it checks wear before showing the player's cue. Otherwise it shows the
    /// opponent's cue with no check.
    /// </summary>
    public void SetCuesTexture()
    {
        if (DataManager.Instance.IsMyTurn)
        {
            CheckCuesUseTime();
            SetCuesEffectShow(PlayerDataManager.Instance.currRoledata.userbase.UsingCue);
        }
        else
        {
            SetCuesEffectShow(PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue);
        }

    }
    /// <summary>
    /// In online modes with a loaded list, it acts on the first entry for the equipped cue whose
    /// uses reached MaxUsetimes.
    /// </summary>
    public void CheckCuesUseTime()
    {
        if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker||DataManager.Instance.GameType==GameType.OffLineSidePocket)
        {
            return;
        }
        if (cuesAssets.CuesList == null)
        {
            return;
        }

        for (int i = 0; i < cuesAssets.CuesList.Count; i++)
        {
            if (cuesAssets.CuesList[i].Id == PlayerDataManager.Instance.currRoledata.userbase.UsingCue && cuesAssets.CuesList[i].UsedTimes >= NewGameManager.Instance.MaxUsetimes)
            {
                // GetInt returns 0 when AutoRepair was never saved, so repair is the default. Any
                // other value swaps the equipped cue for ID 400 and tells the server through the
                // AI room or the room session.
                if(PlayerPrefs.GetInt("AutoRepair")==0)
                {
                    CueConfigure cTemp = JsonManager.Instance.findCueByID(PlayerDataManager.Instance.currRoledata.userbase.UsingCue); 
                    Repair(cTemp, i);
                }
                else
                {
                    //设置自己当前杆子为普通杆
                    PlayerDataManager.Instance.currRoledata.userbase.UsingCue = 400;
                    if (NewGameManager.Instance.PlayWithAI)
                        PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqChangeCue(PlayerDataManager.Instance.currRoledata.userbase.UsingCue);
                    else
                        PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.ReqChangeCue(PlayerDataManager.Instance.currRoledata.userbase.UsingCue));

                    UIManager.Instance.CreateUI("CuesChangeInfoUI", UIManager.Instance.LeftTop,true);
                    (UIManager.Instance.GetUI("CuesChangeInfoUI") as CuesChangeInfoUI).InitData(JsonManager.Instance.languageConfigure[564]);
                }
                break;
            }
        }
    }
    /// <summary>
    /// Charges a rounded repair fee if the player has enough coins. Otherwise it shows a message
    /// and sets ID 400 on the local user data, with no request sent from here.
    /// </summary>
    void Repair(CueConfigure cue, int index)
    {
        // Adding 0.5 before the int cast rounds to the nearest coin. Example: ChargeCost 30 and
        // FixFee 0.75 give 22.5 + 0.5, so the fee is 23.
        int fee = (int)(cue.ChargeCost * DataManager.Instance.SpecialActivityConf.FixFee + 0.5f);
        if (fee > PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins)
        {
            UIManager.Instance.CreateUI("CuesChangeInfoUI", UIManager.Instance.LeftTop,true);
            (UIManager.Instance.GetUI("CuesChangeInfoUI") as CuesChangeInfoUI).InitData(JsonManager.Instance.languageConfigure[578]);
            PlayerDataManager.Instance.currRoledata.userbase.UsingCue = 400;
        }
        else
        {
            // The request carries the list index of the cue, and the message shows the fee.
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqReChargeCue(index);

            UIManager.Instance.CreateUI("CuesChangeInfoUI", UIManager.Instance.LeftTop,true);
            (UIManager.Instance.GetUI("CuesChangeInfoUI") as CuesChangeInfoUI).InitData(string.Format(JsonManager.Instance.languageConfigure[579], fee));
        }
    }
}
