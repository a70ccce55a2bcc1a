/*
 * Runs the nine-ball referee on the client for a match between the local player (index 0) and the
 * computer (index 1). PlayTimeOut starts the match or repeats a turn. During a shot
 * SyncInHoleHandler records pocketed balls. SyncBallPosHandler takes the shot summary, checks for
 * fouls, ends the match or picks the next shooter, and calls Turn. Each turn is announced by
 * building an RltCurrentPlayerAndTimeSide and calling its handler, after which per-turn state and
 * the shooter's cue and skill bonuses are recomputed.
 */
using System;
using UnityEngine;

using Protocol;


/// <summary>
/// Lazily created singleton; the private constructor leaves Instance as the only way to get it.
/// </summary>
public class SideClientServer {
    private SideClientServer() {
    }

    private static SideClientServer instance = null;
    public static SideClientServer Instance {
        get {
            if (instance == null) {
                instance = new SideClientServer();
            }
            return instance;
        }
    }

    /// <summary>
    /// Index 0 holds the local player's serverID and index 1 the string ai; currentTurnPlayerIndex
    /// picks between them.
    /// </summary>
    string[] playersSID = new string[2];

    /// <summary>
    /// With the value 10 it locates the shot summary in SyncBallPosHandler's data, at entries 20
    /// and 21.
    /// </summary>
    uint BallsNumber = 10;

    System.Random rand = new System.Random();

    private int currentTurnPlayerIndex;
    /// <summary>
    /// Indexed by ball number, 0 for the cue ball up to 9.
    /// </summary>
    private bool[] ballsInHole = new bool[10];
    private ushort targetBallId = 1;

    /// <summary>
    /// Lowest ball number still on the table, kept current by UpdateTargetID. It is copied into
    /// targetBallId only after a shot is judged, so the foul check uses the target the shooter
    /// faced.
    /// </summary>
    private ushort lastTarget = 1;
    public ushort TargetBallId {
        get {
            return targetBallId;
        }
    }

    /// <summary>
    /// False until the first shot has been judged; break rules and the break force bonus apply only
    /// while it is false.
    /// </summary>
    private bool Opened;

    private bool ObeyStandardRules;

    public bool Finished;

    private float ShotCurTime;

    private bool HasOneBallInHole;

    /// <summary>
    /// Kind of foul made by the last shot; NotBreak means none.
    /// </summary>
    private enum BreakRuleType {
        NotBreak = -1,
        WhithBallInHole = 0,
        FirstHitError = 1,
        CollisionTimeError = 2
    }
    private BreakRuleType error;

    private int round;

    /// <summary>
    /// Per player; once on, the shot timer gives 60 seconds until a new match resets it.
    /// </summary>
    private bool[] timeSkillOn = new bool[2];
    private bool spinSkillOn;
    private bool aimSkillOn;

    public int RoomID;

    private float forceAddition;
    private float aimAddition;
    private float spinAddition;
    private float traceAddition;
    private float timeAddition;
    private float slopeAddition;
    /// <summary>
    /// Per-player cue ID used for the time bonus; -1 skips that bonus.
    /// </summary>
    private int[] lastUseCueId = new int[2] { -1,-1};
    //行动
    public bool IsAI() {
        Debug.Log("return IsAI enter");
        // True when the computer, index 1, holds the turn.
        return currentTurnPlayerIndex == 1;
    }

    public void AILeaveRoom() {
        GameFinished(0);
    }

    /// <summary>
    /// With isStartGame true, the match is reset and the first shooter is picked at random.
    /// Otherwise the same shooter gets the turn again as a non-break shot.
    /// </summary>
    public void PlayTimeOut(bool isStartGame) {
        if (isStartGame) {

            GameStarted();
            currentTurnPlayerIndex = rand.Next(2);
        }
        // Set before the turn data is built, so a restarted game uses break rules and any other
        // repeated turn does not.
        Opened = !isStartGame;
        InitializeVariableEveryTime();

        RltCurrentPlayerAndTimeSide myRlt = new RltCurrentPlayerAndTimeSide();
        myRlt.CurrentID = playersSID[this.currentTurnPlayerIndex];
        // The conditional binds before the addition: 60 with the time skill, else 30 plus
        // timeAddition, e.g. 30 + 5 = 35.
        myRlt.ServerTime = timeSkillOn[currentTurnPlayerIndex] ? 60 : 30 + timeAddition;

        myRlt.IsFirstShot = isStartGame;
        myRlt.IsObeyRules = false;
        myRlt.NeedSelectHole = NeedSelectTarget();
        myRlt.RandNow = MathHelper.Instance.getSeed();
        myRlt.TargetBall = targetBallId;
        myRlt.handler();
    }


    bool NeedSelectTarget() {
        return false;
    }
    /// <summary>
    /// Recomputes the shooter's bonuses first, because later checks read the skill flags it sets,
    /// and then clears the foul state for the coming shot.
    /// </summary>
    void InitializeVariableEveryTime() {
        //计算属性与技能，会设置技能状态值，再下面的判断会用到
        CalculateAtrribute(this.currentTurnPlayerIndex);

        ObeyStandardRules = true;
        HasOneBallInHole = false;
        this.error = BreakRuleType.NotBreak;
        this.round += 1;

        //白球入袋惩罚后激活白球重新击球
        this.ballsInHole[0] = false;
        // Refreshes the lowest ball on the table and hands it to the AI as its only target.
        UpdateTargetID();
    }

    /// <summary>
    /// Full reset for a new match. It also clears Finished, so GameFinished must set Finished after
    /// calling it.
    /// </summary>
    void InitializeVariableFirst() {

        playersSID[0] = PlayerDataManager.Instance.currRoledata.serverID;
        playersSID[1] = "ai";


        timeSkillOn[0] = timeSkillOn[1] = false;
        Finished = false;
        ObeyStandardRules = true;
        lastTarget = 1;
        targetBallId = 1;
        Opened = false;

        for (int i = 0; i < ballsInHole.Length; i++) {
            ballsInHole[i] = false;
        }
        HasOneBallInHole = false;
    }
    void GameStarted() {
        InitializeVariableFirst();
    }

    /// <summary>
    /// ballId must be 0 to 9, and holeId is not read. Any pocketed ball, the cue ball included,
    /// sets HasOneBallInHole.
    /// </summary>
    public void SyncInHoleHandler(int holeId, int ballId) {
        ballsInHole[ballId] = true;
        HasOneBallInHole = true;

        UpdateTargetID();
        if (ballId != 0) {
            UpdateTargetID();
        }
    }

    /// <summary>
    /// Scans balls 1 to 9 in order and stops at the first one still on the table, e.g. with 1 and 2
    /// pocketed it picks 3. When all nine are down it returns false and leaves lastTarget
    /// unchanged.
    /// </summary>
    bool UpdateTargetID() {
        for(byte i = 1;i< ballsInHole.Length; ++i) {
            if (!ballsInHole[i]) {
                lastTarget = i;
                NewGameManager.Instance.m_kTableController._9ballAI.RemoveTargets(lastTarget);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// data[20] is the first ball the cue ball hit and data[21] the count of wall contacts; both
    /// must be boxed ints or the casts throw. isAI is not read.
    /// </summary>
    public void SyncBallPosHandler(bool isAI,object[] data) {

        //检测犯规
        BreakTheRules((int)data[(int)BallsNumber * 2], (int)data[(int)BallsNumber * 2 +1]);

        // Set after the foul check, so the break shot is still judged by break rules.
        Opened = true;

        targetBallId = lastTarget;

        // Checked before the turn swap, so the winner index is still the shooter.
        if (CheckGameOver()) {
            return;
        }
        //交换上杆者ID   
        if (!ObeyStandardRules) {
            //交换
            currentTurnPlayerIndex = currentTurnPlayerIndex == 0 ? 1 : 0;

            //9号入袋后惩罚归位
            if (ballsInHole[9]) {
                // After a foul the 9 ball is brought back into play rather than counted.
                ballsInHole[9] = false;
            }
            switch (this.error) {
                case BreakRuleType.WhithBallInHole: {//白球入袋

                    //激活白球
                    ballsInHole[0] = false;
                }
                break;
                case BreakRuleType.CollisionTimeError://球碰墙次数不够
                case BreakRuleType.FirstHitError:
                    break;
            }
        }
        else if (!HasOneBallInHole) {
            //交换
            currentTurnPlayerIndex = currentTurnPlayerIndex == 0 ? 1 : 0;
        }

        //进行下轮击球
        Turn();
    }

    /// <summary>
    /// The checks run in this order. First, a foul already flagged or a pocketed cue ball. On the
    /// break, fewer than four wall contacts with nothing pocketed, or a first hit other than ball
    /// 1; if both apply, the first-hit error is the one kept. After the break, a first hit other
    /// than the target, or nothing pocketed and no wall contact. Only a shot that passes every
    /// check sets ObeyStandardRules true.
    /// </summary>
    void BreakTheRules(int firstCollisionID, int ballWallCollisonsCount) {
        if (!ObeyStandardRules || ballsInHole[0]) {
            ObeyStandardRules = false;
            error = BreakRuleType.WhithBallInHole;
            return;
        }

        if (Opened == false) {
            //开球规则

            if (!HasOneBallInHole && ballWallCollisonsCount < 4) {
                ObeyStandardRules = false;
                error = BreakRuleType.CollisionTimeError;
            }

            if (firstCollisionID != 1) {
                ObeyStandardRules = false;
                error = BreakRuleType.FirstHitError;
            }
            return;
        }

        if (firstCollisionID != targetBallId) {
            ObeyStandardRules = false;
            error = BreakRuleType.FirstHitError;
            return;
        }

        if (ballWallCollisonsCount < 1 && !HasOneBallInHole) {
            ObeyStandardRules = false;
            error = BreakRuleType.CollisionTimeError;
            return;
        }

        ObeyStandardRules = true;
    }

    /// <summary>
    /// Announces the next shooter with the result of the shot just judged, then resets per-turn
    /// state. The order matters because the reset sets ObeyStandardRules back to true. wantPutt is
    /// not read.
    /// </summary>
    void Turn(bool wantPutt = false) {
        RltCurrentPlayerAndTimeSide myRlt = new RltCurrentPlayerAndTimeSide();
        myRlt.CurrentID = playersSID[this.currentTurnPlayerIndex];
        myRlt.ServerTime = timeSkillOn[currentTurnPlayerIndex] ? 60 : 30 + timeAddition;
        myRlt.IsObeyRules = ObeyStandardRules;
        myRlt.IsFirstShot = false;
        myRlt.NeedSelectHole = NeedSelectTarget();
        myRlt.RandNow = MathHelper.Instance.getSeed();
        myRlt.TargetBall = targetBallId;
        myRlt.handler();
        InitializeVariableEveryTime();
    }

    //检查游戏是否结束
    bool CheckGameOver() {
        // A 9 pocketed on a legal shot ends the match for the shooter; a 9 pocketed on a foul is
        // put back in SyncBallPosHandler instead.
        if (ObeyStandardRules && ballsInHole[9]) {
            GameFinished(currentTurnPlayerIndex);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Finished blocks a second result for the same match. The result is sent to the server room
    /// only when a DataManager client exists.
    /// </summary>
    void GameFinished(int WinnerIndex) {
        if (Finished == true) {
            UnityEngine.Debug.Log("GameFinished method quit");
            return;
        }
        RltSingleGameResult newRlt = new RltSingleGameResult();
        newRlt.WinnerID = playersSID[WinnerIndex];
        newRlt.handler();
        if (DataManager.Instance.Client != null) {
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayWithAIResult(newRlt.WinnerID);
        }
        InitializeVariableFirst();
        Finished = true;
    }

    /// <summary>
    /// Each attribute is the cue's value plus the larger of value times Effect and MinEffect at the
    /// player's tech level, then mapped through CalculateAttributeAddition. E.g. cue force 10 with
    /// Effect 0.2 and MinEffect 3 gives 10 + max(2, 3) = 13. With calculateSkill true the random
    /// skill rolls are made again; with false an aim skill already on is kept.
    /// </summary>
    public void CalculateAtrribute(int playerIndexId,bool calculateSkill = true) {

        

        CueConfigure cueConfig;
        PlayerTechAssets methodTechAssets;
        //using player cue
        if (playerIndexId == 0) {
            var id = PlayerDataManager.Instance.currRoledata.userbase.UsingCue;
            cueConfig = JsonManager.Instance.findCueByID(id);
            methodTechAssets = PlayerDataManager.Instance.currRoledata.playerTechAssets;
        } else {
            var id = PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue;
            cueConfig = JsonManager.Instance.findCueByID(id);
            methodTechAssets = PlayerDataManager.Instance.netWorkRoledata.playerTechAssets;
        }

        TechnologyConfigure techConfig = JsonManager.Instance.technologyConfigure[0];

        int techLevel = MathHelper.Instance.CalculateTechLevel(techConfig, methodTechAssets.Force);
        float currForce = cueConfig.Force;
        currForce = currForce + (currForce * techConfig.Effect[techLevel] > techConfig.MinEffect[techLevel] ? currForce * techConfig.Effect[techLevel] : techConfig.MinEffect[techLevel]);
        forceAddition = MathHelper.Instance.CalculateAttributeAddition(currForce, 1f, 1.66f, 2.0f);
        // At level 9 or above, force gets a 1.25 times bonus, but only while the break has not
        // been judged.
        if (techLevel >= 9 && !Opened) {
            //在9级时，开球后技能失效
            forceAddition *= 1.25f;
            new RltShowTeckSkillOnTips(playersSID[playerIndexId], 0).handler();
        }

        techConfig = JsonManager.Instance.technologyConfigure[1];
        techLevel = MathHelper.Instance.CalculateTechLevel(techConfig, methodTechAssets.Aim);
        float currAim = cueConfig.Aim;
        currAim = currAim + (currAim * techConfig.Effect[techLevel] > techConfig.MinEffect[techLevel] ? currAim * techConfig.Effect[techLevel] : techConfig.MinEffect[techLevel]);
        aimAddition = MathHelper.Instance.CalculateAttributeAddition(currAim, 1f, 4.5f, 6.0f);
        //超过9级认为有技能，随机多次修瞄准技术后复原
        if (calculateSkill) {
            //当前回合被重新计算技能是否激活
            aimSkillOn = false;
        } else {
            // Keeps an aim skill rolled earlier without rolling again.
            if (aimSkillOn) {
                aimAddition *= 2;
            }
        }
        if (calculateSkill) {
            // rand.Next(0, 10) < 3 passes for 0, 1 or 2, a three in ten chance.
            if (techLevel >= 9 && rand.Next(0, 10) < 3) {
                aimAddition *= 2.0f; ;
                aimSkillOn = true;
                new RltShowTeckSkillOnTips(playersSID[playerIndexId], 1).handler();
            }
        }

        techConfig = JsonManager.Instance.technologyConfigure[2];
        techLevel = MathHelper.Instance.CalculateTechLevel(techConfig, methodTechAssets.Spin);
        float currSpin = cueConfig.Spin;
        currSpin = currSpin + (currSpin * techConfig.Effect[techLevel] > techConfig.MinEffect[techLevel] ? currSpin * techConfig.Effect[techLevel] : techConfig.MinEffect[techLevel]);
        spinAddition = MathHelper.Instance.CalculateAttributeAddition(currSpin, 0.5f, 1f, 1f);
        slopeAddition = MathHelper.Instance.CalculateAttributeAddition(currSpin, 45f, 75f, 90f);

        if (calculateSkill) {
            spinSkillOn = false;
        }
        if(calculateSkill)
        if (techLevel >= 9 && rand.Next(0, 2) < 1) {
            new RltShowTeckSkillOnTips(playersSID[playerIndexId], 2).handler();
            spinSkillOn = true;
        }

        techConfig = JsonManager.Instance.technologyConfigure[3];
        techLevel = MathHelper.Instance.CalculateTechLevel(techConfig, methodTechAssets.Trace);
        float currTrace = cueConfig.Trace;
        currTrace = currTrace + (currTrace * techConfig.Effect[techLevel] > techConfig.MinEffect[techLevel] ? currTrace * techConfig.Effect[techLevel] : techConfig.MinEffect[techLevel]);
        // Level 9 or above adds 2 to a trace below 10 and 4 otherwise, e.g. 8 becomes 10 and 12
        // becomes 16.
        if (techLevel >= 9) {
            if (currTrace < 10) {
                currTrace += 2;
            } else {
                currTrace += 4;
            }
        }
        traceAddition = MathHelper.Instance.CalculateAttributeAddition(currTrace, 40f, 120f, 160f);

        // Indexed by the shooter rather than playerIndexId; while the entry is -1, timeAddition
        // keeps its earlier value.
        if (lastUseCueId[currentTurnPlayerIndex] != -1) {
            CueConfigure config = JsonManager.Instance.findCueByID(lastUseCueId[currentTurnPlayerIndex]);

            techConfig = JsonManager.Instance.technologyConfigure[4];
            techLevel = MathHelper.Instance.CalculateTechLevel(techConfig, methodTechAssets.Time);
            float currTime = config.Time;
            currTime = currTime + (currTime * techConfig.Effect[techLevel] > techConfig.MinEffect[techLevel] ? currTime * techConfig.Effect[techLevel] : techConfig.MinEffect[techLevel]);

            timeAddition = MathHelper.Instance.CalculateAttributeAddition(currTime, 0f, 7f, 10f);

            if (calculateSkill) {
                // One in five chance; once on, it stays on until a new match resets it.
                if (!timeSkillOn[currentTurnPlayerIndex] && techLevel >= 9 && rand.Next(0, 5) < 1) {
                    timeSkillOn[currentTurnPlayerIndex] = true;
                    new RltShowTeckSkillOnTips(playersSID[playerIndexId], 4).handler();
                }
            }
        }
        if (UIManager.Instance.ContainsUI("GameSceneRightTopUI")) {
            (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).ResetPivot();
            (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).RestSlop();
        }

        if (UIManager.Instance.ContainsUI("ShotButtonUI")) {
            UIManager.Instance.Hide("ShotButtonUI");
        }
        // All bonuses go to the UI in one message, sent every time this method runs.
        RltAttributeAddition rlt = new RltAttributeAddition(forceAddition, aimAddition, traceAddition, spinAddition, slopeAddition, spinSkillOn);
        //通知UI显示
        rlt.handler();
    }

}
