/*
 * The state of the match being played, shared by the table, the cue, the referees, the protocol
 * handlers and the game screens. A plain singleton that lives across scenes: InitGame runs before a
 * table scene loads, and the table of the loaded scene is looked up when first asked for. It also
 * runs the shot clock, maps ball positions between the ball node and the physics plane, and moves
 * pocketed balls along the return track.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewGameManager
{
    private static NewGameManager _instance;

    public static NewGameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NewGameManager();
            }
            return _instance;
        }
    }

    #region Turn and shot state
    public bool AllIsSleeping = true;
    public bool NetWorkAllIsSleeping = true;
    public bool Shoted;
    public bool CanControlCue;
    public bool IsFirstShot = true;
    public bool IsObeyRules = true;
    public bool IsShowTipInfo;
    public bool IsDragWhiteBall;
    public bool canDragWhiteBallInSnooker;
    /// <summary>
    /// -1 until the cue ball touches a ball this shot.
    /// </summary>
    public int FirstHitBallID = -1;
    public int HitWallsCount;
    public int ComboCount;
    /// <summary>
    /// 8-ball: 0 open, above 0 the local player has 9-15, below 0 has 1-7. Snooker: 1 a red, 0
    /// any colour, n above 1 ball n + 14. 9-ball: the ball id.
    /// </summary>
    public int TargetBall;
    public float TimeAfterShot;
    public float LastMySleepTime = -1f;
    public bool IsGetCurrentPlayerAndTime;
    public float LastGotSyncShotCurrTime;
    #endregion

    #region Game flow
    public bool GameStarted;
    public bool GameOver;
    public bool GamePause;
    public bool WaitPlayer;
    public bool IsDisconnect;
    public bool PlayWithAI;
    public bool ReconnectIn;
    /// <summary>
    /// Index into JsonManager's single room list of the current game type.
    /// </summary>
    public int SingleRoomIndex;
    #endregion

    #region Cue modifiers
    public float ForceAddition = 1f;
    public float AimAddition;
    public float TraceAddition;
    public float SpinAddition;
    public float SlopeAddition;
    public bool SpinSkillOn;
    /// <summary>
    /// Impulse of a full-force stroke before the force bonus; the AI uses the same 1500.
    /// </summary>
    public float BaseForceValue = 1500f;
    /// <summary>
    /// Strokes a cue lasts before it needs a repair, as ClientMyRoom counts them.
    /// </summary>
    public int MaxUsetimes = 50;
    #endregion

    #region Shot clock
    /// <summary>
    /// Seconds left for the current shot.
    /// </summary>
    public float shotCurrentTime;
    /// <summary>
    /// Shots the local player let run out this game.
    /// </summary>
    public int OverTimeNum;
    /// <summary>
    /// Bumped to stop the running clock coroutine.
    /// </summary>
    private int clockRun;
    #endregion

    #region Snooker score
    public int score1;
    public int score2;
    public int remain;
    #endregion

    public List<NewBallController> WaitForOutBall = new List<NewBallController>();
    public float ScaleFrom3DTo2D;
    public bool IsTouchScreen = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;

    #region Scene references
    private TableController table;

    /// <summary>
    /// The table of the loaded scene, or null when there is none.
    /// </summary>
    public TableController m_kTableController
    {
        get
        {
            if (table == null)
            {
                table = UnityEngine.Object.FindObjectOfType<TableController>();
            }
            return table;
        }
    }

    /// <summary>
    /// The UI root of the scene, which carries the UIManager.
    /// </summary>
    public Transform m_kUIRootTrans
    {
        get { return UIManager.Instance == null ? null : UIManager.Instance.transform; }
    }

    /// <summary>
    /// The parent of the balls, whose local frame the ball transforms use.
    /// </summary>
    public Transform m_kBallsNodeTrans
    {
        get { return m_kTableController == null ? null : m_kTableController.AllBallsList[0].transform.parent; }
    }
    #endregion

    #region Game flow
    /// <summary>
    /// Called before a table scene loads: clears the last game and sizes the synced ball
    /// positions for the game type (ids 0-21 snooker, 0-9 nine-ball, 0-15 otherwise).
    /// </summary>
    public void InitGame()
    {
        ResetGame();
        ScaleFrom3DTo2D = 0f;
        WaitForOutBall = new List<NewBallController>();
        GameType type = DataManager.Instance.GameType;
        int balls = 16;
        if (type == GameType.SingleOnlineSnooker || type == GameType.OfflineSnooker)
        {
            balls = 22;
        }
        else if (type == GameType.SingleOnLineSidePocket || type == GameType.OffLineSidePocket)
        {
            balls = 10;
        }
        DataManager.Instance.BallsPositions = new Vector3[balls];
    }

    /// <summary>
    /// Starts the next game on the same table (rematch or next round).
    /// </summary>
    public void Reuse()
    {
        ResetGame();
        m_kTableController.Reuse();
    }

    private void ResetGame()
    {
        StopCalculateShotTime();
        shotCurrentTime = 0f;
        GameStarted = GameOver = GamePause = WaitPlayer = IsDisconnect = false;
        AllIsSleeping = NetWorkAllIsSleeping = true;
        Shoted = CanControlCue = IsDragWhiteBall = canDragWhiteBallInSnooker = IsShowTipInfo = false;
        IsFirstShot = IsObeyRules = true;
        IsGetCurrentPlayerAndTime = false;
        FirstHitBallID = -1;
        HitWallsCount = ComboCount = TargetBall = OverTimeNum = 0;
        score1 = score2 = remain = 0;
        TimeAfterShot = 0f;
        LastMySleepTime = -1f;
    }
    #endregion

    #region Shot clock
    /// <summary>
    /// Starts the clock for a new shot. Offline games show no clock, so there it never runs out.
    /// </summary>
    public void StartCalculateShotTime(float seconds)
    {
        StopCalculateShotTime();
        SetShotCurrentTime(seconds);
        TimeAfterShot = 0f;
        GameType type = DataManager.Instance.GameType;
        if (type == GameType.Offline8Ball || type == GameType.OfflineSnooker || type == GameType.TutorialMode || type == GameType.OffLineSidePocket)
        {
            return;
        }
        UIManager.Instance.StartCoroutine(RunShotClock(clockRun));
    }

    /// <summary>
    /// Stops the clock; LeftTime 0 turns the time strip back to white.
    /// </summary>
    public void StopCalculateShotTime()
    {
        clockRun++;
        DataManager.Instance.LeftTime = 0f;
    }

    /// <summary>
    /// Sets the time left, e.g. the opponent's clock as the server relays it.
    /// </summary>
    public void SetShotCurrentTime(float seconds)
    {
        shotCurrentTime = seconds;
        DataManager.Instance.LeftTime = seconds;
    }

    /// <summary>
    /// Counts down each frame while the game is not paused. On the local turn the time left is sent
    /// (SyncShotCurrTime limits itself to once a second); when it runs out the turn is given up.
    /// </summary>
    private IEnumerator RunShotClock(int run)
    {
        while (true)
        {
            yield return null;
            if (run != clockRun)
            {
                yield break;
            }
            if (GamePause)
            {
                continue;
            }
            SetShotCurrentTime(Mathf.Max(0f, shotCurrentTime - Time.deltaTime));
            if (DataManager.Instance.IsMyTurn)
            {
                PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.SyncShotCurrTime(shotCurrentTime));
            }
            if (shotCurrentTime <= 0f)
            {
                clockRun++;
                if (DataManager.Instance.IsMyTurn && !GameOver)
                {
                    OverTimeNum++;
                    CanControlCue = false;
                    PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.ReqChangeTurn());
                }
                yield break;
            }
        }
    }
    #endregion

    #region Rules
    /// <summary>
    /// Whether the shooter may hit this ball first, the same test NewCueController.DrawBall makes
    /// for its stop mark.
    /// </summary>
    public bool CheckIsTargetBall(int id)
    {
        GameType type = DataManager.Instance.GameType;
        if (type == GameType.SingleOnlineSnooker || type == GameType.OfflineSnooker)
        {
            if (TargetBall == 1)
            {
                return id >= 1 && id <= 15;
            }
            if (TargetBall == 0)
            {
                return id > 15;
            }
            return id == TargetBall + 14;
        }
        if (type == GameType.SingleOnLineSidePocket || type == GameType.OffLineSidePocket)
        {
            return id == TargetBall;
        }
        // TargetBall is kept from the local side, so it flips on the opponent's turn.
        int target = DataManager.Instance.IsMyTurn ? TargetBall : -TargetBall;
        if (id == 0)
        {
            return false;
        }
        if (target == 0)
        {
            return id != 8;
        }
        if (id == 8)
        {
            return CountOnTable(target, false) == 0;
        }
        return target * (id - 8) > 0;
    }

    /// <summary>
    /// The local player's group balls on the table plus the 8, so 1 means only the 8 is left.
    /// </summary>
    public int my_ball_counter
    {
        get { return CountOnTable(TargetBall, true); }
    }

    public int your_ball_counter
    {
        get { return CountOnTable(-TargetBall, true); }
    }

    /// <summary>
    /// Object balls on the table of the group with this sign (9-15 above 0, 1-7 below 0, either at 0).
    /// </summary>
    private int CountOnTable(int sign, bool withEight)
    {
        int n = 0;
        foreach (NewBallController ball in m_kTableController.AllBallsList)
        {
            if (ball.ballIsOut || ball.ID == 0)
            {
                continue;
            }
            if (ball.ID == 8 ? withEight : sign * (ball.ID - 8) >= 0)
            {
                n++;
            }
        }
        return n;
    }

    /// <summary>
    /// Snooker points still on the table: 8 per red (red and black), the colours due, and 7 for
    /// a colour owed after a red.
    /// </summary>
    public int SnookerRemianCounter()
    {
        int points = TargetBall == 0 ? 7 : 0;
        foreach (NewBallController ball in m_kTableController.AllBallsList)
        {
            if (ball.ballIsOut)
            {
                continue;
            }
            if (ball.ID >= 1 && ball.ID <= 15)
            {
                points += 8;
            }
            else if (ball.ID >= 16 && (TargetBall <= 1 || ball.ID >= TargetBall + 14))
            {
                points += ball.ID - 14;
            }
        }
        return points;
    }

    /// <summary>
    /// Balls whose collision sound is playing now.
    /// </summary>
    public int BallsAudioPlayingCount
    {
        get
        {
            int n = 0;
            foreach (NewBallController ball in m_kTableController.AllBallsList)
            {
                if (ball.BallBallPeng != null && ball.BallBallPeng.isPlaying)
                {
                    n++;
                }
            }
            return n;
        }
    }
    #endregion

    #region Positions
    /// <summary>
    /// Physics units per ball-node unit: the UI design height over ScaleFrom3DTo2D, the factor the
    /// ball radius is scaled by.
    /// </summary>
    private float BallNodeScale()
    {
        if (ScaleFrom3DTo2D <= 0f)
        {
            ScaleFrom3DTo2D = 2f / (m_kUIRootTrans.localScale.y * m_kBallsNodeTrans.localScale.y);
        }
        return UIManager.defaultHeight / ScaleFrom3DTo2D;
    }

    /// <summary>
    /// Physics position from the ball's local position: the same axes, scaled and FixFloat'd.
    /// </summary>
    public void SetBallPhysicsPosByLocalPos(NewBallController ball)
    {
        Vector3 p = ball.transform.localPosition * BallNodeScale();
        ball.PhysicsPosition = new Vector3(MathHelper.Instance.FixFloat(p.x), MathHelper.Instance.FixFloat(p.y), MathHelper.Instance.FixFloat(p.z));
    }

    /// <summary>
    /// The inverse of SetBallPhysicsPosByLocalPos.
    /// </summary>
    public void SetBallRealLocalPosByPhysicsPos(NewBallController ball)
    {
        ball.transform.localPosition = ball.PhysicsPosition / BallNodeScale();
    }

    /// <summary>
    /// Physics (x, z) to the table UI frame (x, -z), in place.
    /// </summary>
    public void SetUIPositionFromPhysicsPosition(ref Vector3 pos)
    {
        pos = new Vector3(pos.x, -pos.z, 0f);
    }
    #endregion

    #region Return track
    /// <summary>
    /// One step of a pocketed ball along the tray, which runs along x on the pad layout.
    /// </summary>
    public void OnTrackPad(NewBallController ball, float xStart, float xEnd, float zFixed)
    {
        ball.PhysicsPosition = new Vector3(StepOnTrack(ball, xStart, xEnd), ball.PhysicsPosition.y, zFixed);
    }

    /// <summary>
    /// The same along z, for the phone layout.
    /// </summary>
    public void OnTrackPhone(NewBallController ball, float zStart, float zEnd, float xFixed)
    {
        ball.PhysicsPosition = new Vector3(xFixed, ball.PhysicsPosition.y, StepOnTrack(ball, zStart, zEnd));
    }

    /// <summary>
    /// Advances ttrack by one until the end, and returns the position along the track. A step is
    /// 2r/7: TableController moves a ball only while it is more than 7 steps behind the one ahead,
    /// so balls come to rest touching.
    /// </summary>
    private float StepOnTrack(NewBallController ball, float start, float end)
    {
        float step = 2f * NewBallController.radius / 7f;
        int last = (int)((end - start) / step);
        ball.isOnTrack = ball.ttrack < last;
        if (ball.isOnTrack)
        {
            ball.ttrack += 1;
        }
        return start + ball.ttrack * step;
    }
    #endregion
}
