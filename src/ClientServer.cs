/*
 * Referees an eight-ball match against the computer on this device: index 0 is the local player
 * and index 1 is the AI. PlayTimeOut starts a match or passes the turn. SyncInHoleHandler records
 * each ball pocketed during a shot, and SyncBallPosHandler closes the shot by checking the losing
 * rule, then fouls, then game over, before CheckTurnResult picks the next player. Outcomes reach
 * the game by building Protocol Rlt objects and calling handler() on them directly, while the
 * match start and the winner are also sent to the PlayerIO room. The per-shot flags must be reset
 * after every shot, and CheckTurnResult does this as its last step.
 */
using System;
using Mono.Xml;
using Json;
using UnityEngine;
using PlayerIOClient;


public class ClientServer
{
	#region
    private static ClientServer instance = null;

    private ClientServer()
    {

    }

    public static ClientServer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ClientServer();
            }
            return instance;
        }
    }
    #endregion

    /// <summary>
    /// Selects the called-pocket rule in NeedSelectHole: rooms 0, 3 and 4, rooms 1 and 2, and every
    /// other room each follow a different rule.
    /// </summary>
    public int RoomID;

    /// <summary>
    /// GameStarted fills this with the local serverID and "ai"; the entries are sent as the current
    /// player and the winner.
    /// </summary>
    string[] playersSID = new string[] { string.Empty, string.Empty };
    /// <summary>
    /// Always 0 or 1, so ^= 1 passes the turn.
    /// </summary>
    private int currentTurnPlayerIndex;
    private System.Random rand = new System.Random();

    //游戏规则有关
    private bool Opened;
   
    /// <summary>
    /// SyncBallPosHandler reads the first-hit ball at data[32] and the cushion count at data[33].
    /// </summary>
    private uint BallsNumber = 16;

    /// <summary>
    /// These hold each player's inclusive range of group ball numbers; playersTargetR[0] equal to 0
    /// means groups are not yet assigned, and afterwards one player has 1..7 and the other 9..15.
    /// </summary>
    private int[] playersTargetL = new int[2];
    private int[] playersTargetR = new int[2];
    /// <summary>
    /// This is a snapshot of playersTargetR taken at each turn change and read by the default
    /// branch of NeedSelectHole.
    /// </summary>
    private int[] lastTargetR = new int[2];
  
    /// <summary>
    /// Once set true, this cache stays true until GameStarted; lastOnlyLeft8Ball is the state as it
    /// stood when the current shot began.
    /// </summary>
    private bool[] _OnlyLeft8ball = new bool[2];
    private bool[] lastOnlyLeft8Ball = new bool[2];
    /// <summary>
    /// Indexed by ball number, where 0 is the cue ball and 8 is the eight ball.
    /// </summary>
    bool[] ballsInHole = new bool[16];

    /// <summary>
    /// ObeyStandardRules is cleared by a foul and ObeyGGRules by an illegal eight-ball pot, which
    /// loses; CheckTurnResult sets both back to true after every shot.
    /// </summary>
    private bool ObeyStandardRules;
    private bool ObeyGGRules;
    
    /// <summary>
    /// Holds the first ball pocketed on an open table after the break, or 0 if none.
    /// </summary>
    private int MayBeTargetBall;
    
    private float ShotCurTime;

    private bool HasOneBallInHole;
    private bool HasTargetBallInHole;

    public bool Finished;

	/// <summary>
	/// This is the called pocket, where -1 means none; only the first request in a turn is
	/// accepted.
	/// </summary>
	protected int selectHoleId = -1;
    //技术有关
    private bool spinSkillOn;
    private bool aimSkillOn;
    /// <summary>
    /// Once triggered for a side, this stays on until GameStarted and gives that side a 60-second
    /// shot clock.
    /// </summary>
    private bool[] timeSkillOn = new bool[2];
    /// <summary>
    /// Holds the cue each side used on its last completed shot, or -1 before that side has shot;
    /// the time bonus depends on it.
    /// </summary>
    private int[] lastUseCueId = new int[] { -1, -1 };

    /// <summary>
    /// These are filled by CalculateAtrribute and sent in RltAttributeAddition; timeAddition
    /// extends the 30-second clock.
    /// </summary>
    private float forceAddition = 0f, aimAddition = 0f, spinAddition = 0f, traceAddition = 0f, timeAddition = 0f;
    private float slopeAddition = 0f;

    /// <summary>
    /// 检查本次撞击是否符合标准规则
    /// </summary>
    /// <param name="firstHitID"></param>
    /// <param name="ballWallCollisonsCount"></param>
    /// <returns></returns>
    private bool CheckStanderRules(int firstHitID, int ballWallCollisonsCount)
    {
		Debug.Log ("CheckStanderRules");
        // Once a foul is recorded for this shot, for example by a wrong pocket in
        // SyncInHoleHandler, the shot stays a foul with no further checks.
        if (!ObeyStandardRules)
        {
            LogHelper.Instance.Log("r0");
            return false;
        }

        // The checks are chained with else-if, so only the first matching foul is logged, and a
        // pocketed cue ball takes precedence.
        if (ballsInHole[0])   //犯了空杆
        {
            LogHelper.Instance.Log("r1");
            ObeyStandardRules = false;
        }
        else if (firstHitID == -1)  //犯了空杆（需要判断吗？）
        {
            LogHelper.Instance.Log("r2");
            ObeyStandardRules = false;
        }
        else if (ballWallCollisonsCount < 1 && !HasOneBallInHole)    //未击入球没有碰到任何球
        {
            LogHelper.Instance.Log("r3");
            ObeyStandardRules = false;
        }
        else if (firstHitID == 8)   //第一个撞击的是8号球
        {
            // Hitting the eight ball first is legal only if the player had cleared their group
            // before the shot began.
            if (!lastOnlyLeft8Ball[currentTurnPlayerIndex]) //如果不只剩8号球，不符合规则
            {
                LogHelper.Instance.Log("r4");
                ObeyStandardRules = false;
            }
        }
        else if (!Opened)
        {
            // Opened is false only on the break, where nothing pocketed and fewer than four
            // cushion contacts count as a foul.
            if (ballWallCollisonsCount < 4 && !HasOneBallInHole)    //如果最先没有碰到8号球，开球未击入球次数碰库次数少于4
            {
                LogHelper.Instance.Log("r5");
                ObeyStandardRules = false;
            }
        }
        else if (playersTargetR[0] != 0)//发现一个小问题，如果我的目标球为0的情况下，只要我碰任何球都算犯规
        {

            // Once groups are set, the first ball hit must fall inside the player's range; for
            // example, a player on 9..15 who hits 3 first gives 9 > 3, which is a foul.
            if (playersTargetR[currentTurnPlayerIndex] < firstHitID || playersTargetL[currentTurnPlayerIndex] > firstHitID)  //第一个撞击的是对手的球
            {
                LogHelper.Instance.Log("r6");
                ObeyStandardRules = false;
            }
        }
        // SyncBallPosHandler ignores this return value; it and CheckTurnResult read the field
        // instead.
        return ObeyStandardRules;
    }

    /// <summary>
    /// 设置目标球
    /// </summary>
    void SetTargetBall()
    {
		Debug.Log ("SetTargetBall");
        // Groups are assigned once, after a legal shot that pocketed a ball; for example,
        // MayBeTargetBall 11 with player 1 shooting gives player 1 the range 9..15 and player 0
        // the range 1..7, while a value of 0 or 8 leaves the table open.
        if (playersTargetR[0] == 0)   //如果目标球未确定
        {
            if (MayBeTargetBall <= 7 && MayBeTargetBall >= 1) //如果最先撞进桌面的球是1-7，那么小球为当前球员的目标球，该球员是直接投出目标球的
            {
                playersTargetL[currentTurnPlayerIndex] = 1;
                playersTargetR[currentTurnPlayerIndex] = 7;
                playersTargetL[1 - currentTurnPlayerIndex] = 9;
                playersTargetR[1 - currentTurnPlayerIndex] = 15;
            }
            else if (MayBeTargetBall > 8) //如果最先撞进桌面的球是9-15，那么大球为当前球员的目标球
            {
                playersTargetL[currentTurnPlayerIndex] = 9;
                playersTargetR[currentTurnPlayerIndex] = 15;
                playersTargetL[1 - currentTurnPlayerIndex] = 1;
                playersTargetR[1 - currentTurnPlayerIndex] = 7;
            }
            // The AI is index 1, so it is told whether its own group is the low numbers.
            if (playersTargetR[1] == 7)//目标球已经确定
                {
					NewGameManager.Instance.m_kTableController.eightBallAI.SetTargets(true); }
            else if (playersTargetR[1] == 15)
                {
					NewGameManager.Instance.m_kTableController.eightBallAI.SetTargets(false);
            }
            // The notice is sent only when an assignment actually happened, and it reports the
            // shooting player's group.
            if (playersTargetR[0] != 0)//如果开球没进任何目标球，客户端服务器的目标球都设为0（个客户端可以有自己的判断）
            {
                Protocol.RltTargetBall data = new Protocol.RltTargetBall();
                data.IsSmallNumberBall = this.playersTargetR[currentTurnPlayerIndex] < 8;
                data.SID = playersSID[currentTurnPlayerIndex];
                data.handler();
            }
        }
    }

    /// <summary>
    /// 对应玩家是否只剩下8号球了
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <returns></returns>
    bool OnlyLeft8ball(int playerIndex)
    {
		Debug.Log("OnlyLeft8Ball");
        // Caching makes the result stick even if the group range is read later.
        if (_OnlyLeft8ball[playerIndex])
            return true;
        // Before groups are assigned, no player can be on the eight ball.
        if (playersTargetR[0] == 0)
            return false;//目标球看起来似乎不对（还未打向对应的球）
        _OnlyLeft8ball[playerIndex] = true;
        // This scans the inclusive range, for example 1..7, and stays true only if all seven balls
        // are marked pocketed, including any pocketed on this shot.
        for (int i = playersTargetL[playerIndex]; i <= playersTargetR[playerIndex]; i++)
        {
            if (!ballsInHole[i])
            {
                _OnlyLeft8ball[playerIndex] = false;
            }
        }
        return _OnlyLeft8ball[playerIndex];
    }


    /// <summary>
    /// 是否符合GG规则
    /// </summary>
    /// <param name="firstHitBall"></param>
    /// <returns></returns>
    bool CheckGGRules(int firstHitBall)
    {
		Debug.Log("CheckGGRUles");
        if (!ObeyGGRules)
            return false;
        // Pocketing the eight ball is legal only if the group is cleared, the cue ball stays on
        // the table and the eight was hit first; anything else loses the match.
        if (ballsInHole[8]) //如果8号球入袋了
        {
            if (!OnlyLeft8ball(currentTurnPlayerIndex) || ballsInHole[0] || firstHitBall != 8)   //玩家只剩下8号球，小球没入袋，并且最先撞击8号球
            {
                ObeyGGRules = false;
            }
        }
        else
        {
            ObeyGGRules = true;
        } 
        return ObeyGGRules;
    }

    /// <summary>
    /// 游戏开始（开球）
    /// </summary>
    void GameStarted()
    {
		Debug.Log("GameStarted");
        // Resets all match state before the first shot, so ballsInHole and the group ranges start
        // empty.
        playersSID[0] = PlayerDataManager.Instance.currRoledata.serverID;
        playersSID[1] = "ai";
        playersTargetL[0] = playersTargetL[1] = 1;
        lastTargetR[0] = lastTargetR[1] = playersTargetR[0] = playersTargetR[1] = 0;
        _OnlyLeft8ball[0] = _OnlyLeft8ball[1] = false;
        lastOnlyLeft8Ball[0] = lastOnlyLeft8Ball[1] = false;
        timeSkillOn[0] = timeSkillOn[1] = false;
        MayBeTargetBall = 0;
        Finished = false;
        HasOneBallInHole = false;
        ObeyGGRules = ObeyStandardRules = true;
        Opened = false;
        for (int i = 0; i < ballsInHole.Length; i++) ballsInHole[i] = false;
        
        // The match start is reported to the PlayerIO room only when a client exists, with a flag
        // for the snooker game type.
        if (DataManager.Instance.Client != null)
        {
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqPlayWithAIStart(RoomID, DataManager.Instance.GameType == global::GameType.SingleOnlineSnooker);
        }
    }

	bool NeedSelectHole()
	{
        // Rooms 0, 3 and 4 need a called pocket only when the shooter was on the eight ball; rooms
        // 1 and 2 never need one; every other room needs one for every shot once groups are
        // assigned.
        if (RoomID == 0 || RoomID == 3 || RoomID == 4)
		{
			return lastOnlyLeft8Ball[currentTurnPlayerIndex];
		} else if (RoomID == 1 || RoomID == 2) {
			return false;
		}
        else
        {
            return lastTargetR[currentTurnPlayerIndex] > 0;
        }
	}
    /// <summary>
    /// 是否是AI撞击
    /// </summary>
    /// <returns></returns>
    public bool IsAI()
    {
		Debug.Log("IsAI");
        return currentTurnPlayerIndex == 1;
    }

	public void ReqSelectHoleHandler(int holeID)
	{
		// Only the first pocket chosen in a turn is kept and reported; later requests are ignored
		// until the turn resets selectHoleId.
		if(NeedSelectHole() && selectHoleId == -1)
		{
			selectHoleId = holeID;
			Protocol.RltSelectHole data = new Protocol.RltSelectHole();
			data.HoleID = holeID;
			data.handler();
		}
	}
    /// <summary>
    /// 玩家轮换状态
    /// </summary>
    /// <param name="isStartGame"></param>
    public void PlayTimeOut(bool isStartGame)
    {

        Debug.Log("PlayTimeOut");
        // On a new match the index is randomised and then flipped below, so the first shooter is
        // still random.
        if (isStartGame)
        {
            GameStarted();
            this.currentTurnPlayerIndex = rand.Next(2);
        }
        // A timeout passes the turn without any foul check.
        currentTurnPlayerIndex ^= 1;
        // On a new match Opened is still false from GameStarted at this point, so the break-only
        // force bonus can apply.
        CalculateAtrribute(currentTurnPlayerIndex, true);
        Opened = !isStartGame;

        HasTargetBallInHole = false;
		selectHoleId = -1;
        lastTargetR[0] = playersTargetR[0];
        lastTargetR[1] = playersTargetR[1];

        Protocol.RltCurrentPlayerAndTime data = new Protocol.RltCurrentPlayerAndTime();
        data.CurrentID = playersSID[currentTurnPlayerIndex];
        // By operator precedence this gives 60 when the time skill is on, and otherwise 30 +
        // timeAddition; for example, a timeAddition of 5 gives 35.
        data.ServerTime = timeSkillOn[currentTurnPlayerIndex] ? 60 : 30 + timeAddition;
        data.IsFirstShot = isStartGame;
        data.IsObeyRules = false;
        data.NeedSelectHole = NeedSelectHole();

		UnityEngine.Debug.Log(data.NeedSelectHole);

        data.RandNow = MathHelper.Instance.getSeed();
        data.handler();
    }

    /// <summary>
    /// 是否结束
    /// </summary>
    /// <returns></returns>
    bool CheckGameOver()
    {
		Debug.Log("CheckGameOver");
        return ballsInHole[8];
    }

    public void SyncInHoleHandler(int holeId, int ballId)
	{
		LogHelper.Instance.Log("SyncInHole");
        Debug.Log("SyncInHoleHandler");
        // This is called once for each ball pocketed during the shot, before SyncBallPosHandler.
        this.ballsInHole[ballId] = true;
        HasOneBallInHole = true;
		// Balls pocketed on the break are skipped because Opened is false there; only the first
		// ball after that is recorded.
		if (Opened && playersTargetR[0] == 0 && MayBeTargetBall == 0) MayBeTargetBall = ballId;
		// While the table is open, any pocketed ball lets the shooter keep the turn.
		if (playersTargetR[0] == 0)
        {
			HasTargetBallInHole = true;
		} else if ((playersTargetL[currentTurnPlayerIndex] <= ballId && playersTargetR[currentTurnPlayerIndex] >= ballId) || ballId == 8) {
            HasTargetBallInHole = true;
			// Pocketing into a pocket other than the called one is a foul for a group ball and a
			// loss for the eight ball.
			if(NeedSelectHole() && holeId != selectHoleId)
			{
				if(ballId != 8)
				{
					this.ObeyStandardRules = false;
                }
                else
                {
                    ObeyGGRules = false;
                }
                
		    }
		}     

		// Pocketed object balls are removed from the AI's target list; the cue ball is not.
		if (ballId != 0)
		{
            Debug.Log("申请移除目标球");
            NewGameManager.Instance.m_kTableController.eightBallAI.RemoveTargets(ballId);
		}

	}

    public void SyncBallPosHandler(bool isAI, object[] data)
    {
		LogHelper.Instance.Log("SyncBallPos");
        Debug.Log("SyncBallPosHandler");
        // The losing rule is checked first, so an illegal eight ball gives the match to the
        // opponent before any foul checks run.
        if (!CheckGGRules((int)data[this.BallsNumber * 2]))
        {
            GameFinished(1 - currentTurnPlayerIndex);
            return;
        }

        CheckStanderRules((int)data[this.BallsNumber * 2], (int)data[this.BallsNumber * 2 + 1]);

        // Reaching this point with the eight ball pocketed means the eight-ball rules were met; the
        // shooter wins unless the shot was a foul, which loses.
        if (CheckGameOver())
        {
            GameFinished(ObeyStandardRules ? currentTurnPlayerIndex : 1 - currentTurnPlayerIndex);
            return;
        }
        
        // The cue is recorded for whichever side shot, and the time bonus later reads it.
        if(!isAI)
            lastUseCueId[0] = PlayerDataManager.Instance.currRoledata.userbase.UsingCue;
        else
            lastUseCueId[1] = PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue;

        // Every shot after the first one counts as open play.
        Opened = true;
        CheckTurnResult();
    }

    void GameFinished(int WinnerIndex)
    {
        // The guard ensures the result is sent to the room only once per match.
        if (Finished) return;
        Protocol.RltSingleGameResult data = new Protocol.RltSingleGameResult();
        data.WinnerID = this.playersSID[WinnerIndex];
        data.handler();
        PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayWithAIResult(data.WinnerID);
        Finished = true;
    }

    /// <summary>
    /// 确定玩家和目标球信息
    /// </summary>
    void CheckTurnResult()
    {
		Debug.Log ("CheckTurnResult");
        // After a legal shot the player keeps the turn only if a ball counting as a target went
        // down; a foul always passes the turn.
        if (ObeyStandardRules)
        {
            SetTargetBall();
            if (!HasOneBallInHole || !HasTargetBallInHole)
                currentTurnPlayerIndex ^= 1;
        }
        else
        {
            currentTurnPlayerIndex ^= 1;
        }
        
        // Bonuses are recomputed for whoever shoots next.
        CalculateAtrribute(currentTurnPlayerIndex, true);
		LogHelper.Instance.Log("TurnResult NextPlayer:" + currentTurnPlayerIndex + ";ObeyStandardRules:" + ObeyStandardRules);

        lastTargetR[0] = playersTargetR[0];
        lastTargetR[1] = playersTargetR[1];
        // This snapshot feeds the next shot's eight-ball foul check and the called-pocket rule.
        lastOnlyLeft8Ball[0] = OnlyLeft8ball(0);
        lastOnlyLeft8Ball[1] = OnlyLeft8ball(1);

        Protocol.RltCurrentPlayerAndTime data = new Protocol.RltCurrentPlayerAndTime();
        data.CurrentID = playersSID[currentTurnPlayerIndex];
        data.ServerTime = timeSkillOn[currentTurnPlayerIndex] ? 60 : 30 + timeAddition;
        data.IsObeyRules = ObeyStandardRules;
        data.IsFirstShot = false;
        data.NeedSelectHole = NeedSelectHole();
        data.RandNow = MathHelper.Instance.getSeed();
        data.handler();


        // Per-shot flags are reset only after the message is sent, because the message reports
        // ObeyStandardRules; marking the cue ball back on the table keeps the next shot from
        // counting it as pocketed.
        ObeyGGRules = ObeyStandardRules = true;
		selectHoleId = -1;
        ballsInHole[0] = false;
        HasOneBallInHole = false;
        MayBeTargetBall = 0;
        HasTargetBallInHole = false;
        
    }

	public void AILeaveRoom()
	{
		// The local player, index 0, wins when the AI leaves.
		GameFinished(0);
	}
    
    public void CalculateAtrribute(int playerIndexId, bool calculateSkill = true)
    {
		// Player 0 reads from currRoledata, and any other index reads from netWorkRoledata.
		int UsingCueID;
		PlayerTechAssets TechAssets;
        if(playerIndexId == 0)
		{
            UsingCueID = PlayerDataManager.Instance.currRoledata.userbase.UsingCue;
            TechAssets = PlayerDataManager.Instance.currRoledata.playerTechAssets;
		}
		else
		{
            UsingCueID = PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue;
            TechAssets = PlayerDataManager.Instance.netWorkRoledata.playerTechAssets;
		}
		CueConfigure cueConfigure = JsonManager.Instance.findCueByID(UsingCueID);

        //力度计算
        TechnologyConfigure technologyConfigure = JsonManager.Instance.technologyConfigure[0];

        int level = MathHelper.Instance.CalculateTechLevel(technologyConfigure, TechAssets.Force);
        float value = cueConfigure.Force;
        // By precedence the cue value grows by the larger of value × Effect and MinEffect; for
        // example Force 10, Effect 0.2 and MinEffect 3 give 2 < 3, so the result is 13.
        value += value * technologyConfigure.Effect[level] > technologyConfigure.MinEffect[level] ? value * technologyConfigure.Effect[level] : technologyConfigure.MinEffect[level];
        forceAddition = MathHelper.Instance.CalculateAttributeAddition(value, 1.0f, 1.66f, 2.0f);

        // A tech level of 9 or more boosts force by 25% only on the break.
        if (level >= 9 && !Opened)
        {
            forceAddition *= 1.25f;
            new Protocol.RltShowTeckSkillOnTips(playersSID[playerIndexId], 0).handler();
        }

        //瞄准计算
        technologyConfigure = JsonManager.Instance.technologyConfigure[1];
        level = MathHelper.Instance.CalculateTechLevel(technologyConfigure, TechAssets.Aim);
        value = cueConfigure.Aim;
        value += value * technologyConfigure.Effect[level] > technologyConfigure.MinEffect[level] ? value * technologyConfigure.Effect[level] : technologyConfigure.MinEffect[level];
        aimAddition = MathHelper.Instance.CalculateAttributeAddition(value, 1.0f, 4.5f, 6.0f);
        // With calculateSkill true the aim skill is rerolled; with false, an aim skill that was
        // already on keeps doubling the bonus.
        if (calculateSkill)
        {
            aimSkillOn = false;
        }
        else if (aimSkillOn)
        {
            aimAddition *= 2;
        }
        // The chance is 3 in 10, because rand.Next(0, 10) returns 0..9.
        if (calculateSkill && level >= 9 && rand.Next(0, 10) < 3)
        {
            aimAddition *= 2;
            aimSkillOn = true;
            new Protocol.RltShowTeckSkillOnTips(playersSID[playerIndexId], 1).handler();
        }

        //旋转计算
        technologyConfigure = JsonManager.Instance.technologyConfigure[2];
        level = MathHelper.Instance.CalculateTechLevel(technologyConfigure, TechAssets.Spin);

        value = cueConfigure.Spin;
        value += value * technologyConfigure.Effect[level] > technologyConfigure.MinEffect[level] ? value * technologyConfigure.Effect[level] : technologyConfigure.MinEffect[level];
        spinAddition = MathHelper.Instance.CalculateAttributeAddition(value, 0.3f, 0.9f, 1.0f);
        slopeAddition = MathHelper.Instance.CalculateAttributeAddition(value, 30, 75, 90);

        if (calculateSkill)
        {
            spinSkillOn = false;

        }

        // The spin skill has a 1 in 2 chance.
        if (calculateSkill && level >= 9 && rand.Next(0, 2) < 1)
        {
            new Protocol.RltShowTeckSkillOnTips(playersSID[playerIndexId], 2).handler();
            spinSkillOn = true;
        }


        //追踪计算
        technologyConfigure = JsonManager.Instance.technologyConfigure[3];
        level = MathHelper.Instance.CalculateTechLevel(technologyConfigure, TechAssets.Trace);

        value = cueConfigure.Trace;
        value += value * technologyConfigure.Effect[level] > technologyConfigure.MinEffect[level] ? value * technologyConfigure.Effect[level] : technologyConfigure.MinEffect[level];
        // At level 9 or more a flat 2 or 4 is added before scaling.
        if (level >= 9)
        {
            if (value < 10) value += 2;
            else value += 4;
        }
        traceAddition = MathHelper.Instance.CalculateAttributeAddition(value, 55, 125, 165);

        //限时计算
        timeAddition = 0f;
        if (lastUseCueId[currentTurnPlayerIndex] != -1)
        {
            CueConfigure lastCueConfigure = JsonManager.Instance.findCueByID(lastUseCueId[currentTurnPlayerIndex]);

            technologyConfigure = JsonManager.Instance.technologyConfigure[4];
            level = MathHelper.Instance.CalculateTechLevel(technologyConfigure, TechAssets.Time);
            value = lastCueConfigure.Time;
            value += value * technologyConfigure.Effect[level] > technologyConfigure.MinEffect[level] ? value * technologyConfigure.Effect[level] : technologyConfigure.MinEffect[level];
            timeAddition = MathHelper.Instance.CalculateAttributeAddition(value, 0, 7f, 10);

            // The time skill has a 1 in 5 chance and triggers at most once per side per match.
            if (calculateSkill && !timeSkillOn[currentTurnPlayerIndex] && level >= 9 && rand.Next(0, 5) < 1)
            {
                timeSkillOn[currentTurnPlayerIndex] = true;
                new Protocol.RltShowTeckSkillOnTips(playersSID[playerIndexId], 4).handler();
            }
        }

        if (UIManager.Instance.ContainsUI("GameSceneRightTopUI"))
        {
            (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).ResetPivot();
            (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).RestSlop();   
        }
        if (UIManager.Instance.ContainsUI("ShotButtonUI"))
        {
            UIManager.Instance.Hide("ShotButtonUI");
        }
        // Sends the recomputed bonuses, including the spin skill flag, after the aim controls are
        // reset and the shot button UI is hidden.
        new Protocol.RltAttributeAddition(
            forceAddition,
            aimAddition,
            traceAddition,
            spinAddition,
            slopeAddition,
            spinSkillOn).handler();
    }
}
