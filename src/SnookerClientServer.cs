/*
 * Referees an offline snooker match between the local player (index 0) and the AI (index 1). The
 * table reports each potted ball to SyncInHoleHandler, then the final positions and the first ball
 * hit to SyncBallPosHandler. That handler runs CheckTurnResult to judge the shot, add points,
 * choose the next target and announce the next turn. Ball 0 is the cue ball, 1-15 are reds and
 * 16-21 are colours worth id minus 14; targetBall 1 means any red, 0 any colour, and 2-7 the
 * colour targetBall + 14. The last* fields keep the previous shot so ReqGiveShotHandler can hand a
 * foul back, and PlayTimeOut(true) starts a game.
 */
using UnityEngine;
using System.Collections.Generic;

public class SnookerClientServer {
	private static SnookerClientServer instance = null;
	private long prizeCoins;
	private int prizeCash;
	public int RoomID;
	private int currentTurnPlayerIndex;
	private bool Opened;
	private bool obeyRules;
	private bool lastObeyRules;
	private float shotCurTime;
	private int targetBall;
	private int lastTargetBall;
	private int redCount;
	private int lastRedCount;
	private bool needResetWhiteBall;
	private bool lastIsTimeOut;
	private int WinScore;
	private bool hasOneBallInHole;
	private bool spinSkillOn;
	private bool aimSkillOn;
	private float forceAddition;
	private float aimAddition;
	private float spinAddition;
	private float traceAddition;
	private float timeAddition;
	private float slopeAddition;
	public int countReqGiveShot;
	public bool Finished;
	private System.Random rand = new System.Random();
	private string[] playersSID = new string[]{string.Empty, string.Empty};
	private uint ballsNumber = 22u;
	private bool[] ballsInHole = new bool[22];
	private int notEnoughMoneyManIndex = -1;
	private int[] playersScore = new int[2];
	private int LoseScore = 4;
	private List<int> colorBallsInHole = new List<int>();
	private bool[] timeSkillOn = new bool[2];
	private int[] lastUseCueId = new int[]{-1, -1};
	private float[] ballPos = new float[44];
	private float[] lastBallPos = new float[44];

	public static SnookerClientServer Instance
	{
		get{
			if(instance == null){
				instance = new SnookerClientServer();
			}
			return instance;
		}
	}

	/// <summary>
	/// The game is over once no reds are counted and all six colours are marked potted; colours
	/// potted too early are unmarked again by CheckTurnResult.
	/// </summary>
	private bool CheckGameOver(){
		if (redCount > 0) {
			return false;
		}
		for (int i = 16; i < 22; i++) {
			if (!ballsInHole [i]) {
				return false;
			}
		}
		return true;
	}

	private void GameFinished(int WinnerIndex, bool Cheated = false){
		// Finished makes the result report and the room call happen once per game; GameStarted
		// clears it.
		if (!Finished) {
			Protocol.RltSingleGameResult result = new Protocol.RltSingleGameResult ();
			result.WinnerID = playersSID [WinnerIndex];
			result.handler ();
			PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayWithAIResult (result.WinnerID);
			Finished = true;
		}
	}

	private void AddScore(int index, int score){
		playersScore [index] += score;
		Protocol.RltSnookerScore scoreMsg = new Protocol.RltSnookerScore ();
		scoreMsg.FirstPlayerServerId = playersSID [0];
		scoreMsg.Score1 = playersScore [0];
		scoreMsg.Score2 = playersScore [1];
		scoreMsg.handler ();
	}

	public void AILeaveRoom(){
		GameFinished (0, false);
	}

	public bool IsAI(){
		return currentTurnPlayerIndex == 1;
	}

	public void PlayTimeOut(bool isStartGame){
		if (currentTurnPlayerIndex == 0) {
			countReqGiveShot = 0;
		}
		ChangeTurn ();
		// After ChangeTurn, the opponent of the player who timed out is current and receives 4
		// points. On a start, GameStarted draws a random first player, which overrides the
		// ChangeTurn.
		if (!isStartGame) {
			AddScore (currentTurnPlayerIndex, 4);
		} else {
			GameStarted ();
		}
		// After a timeout lastObeyRules is false, so the new player may hand the turn back.
		// lastIsTimeOut then stops the unmoved positions from being restored or resent.
		lastRedCount = redCount;
		lastObeyRules = isStartGame;
		lastIsTimeOut = !isStartGame;
		lastTargetBall = targetBall;
		if (redCount > 0) {
			targetBall = 1;
		} else if (targetBall == 0) {
			targetBall = 2;
		}
		// Must run before the message is built because it sets timeAddition.
		CalculateAtrribute (currentTurnPlayerIndex, true);
		if (NewGameManager.Instance.m_kTableController != null && NewGameManager.Instance.m_kTableController.snookerAI != null) {
			NewGameManager.Instance.m_kTableController.snookerAI.SetTargets (targetBall, redCount);
		}
		Protocol.RltCurrentPlayerAndTimeSnooker turnMsg = new Protocol.RltCurrentPlayerAndTimeSnooker ();
		turnMsg.CurrentID = playersSID [currentTurnPlayerIndex];
		// The ternary binds before +, so the turn is 60 s with the time skill and otherwise 30 +
		// timeAddition, e.g. 35 s for an addition of 5.
		turnMsg.ServerTime = timeSkillOn [currentTurnPlayerIndex] ? 60f : 30f + timeAddition;
		turnMsg.DeltaScore = isStartGame ? 0 : 4;
		turnMsg.TargetBall = targetBall;
		turnMsg.NeedResetWhiteBall = false;
		turnMsg.RandNow = MathHelper.Instance.getSeed ();
		turnMsg.IsObeyRules = isStartGame;
		turnMsg.IsFirstShot = isStartGame;
		turnMsg.handler ();
	}

	/// <summary>
	/// Runs once per ball potted in a shot, so WinScore, LoseScore, redCount and colorBallsInHole
	/// accumulate until CheckTurnResult judges the shot.
	/// </summary>
	public void SyncInHoleHandler(int holeId, int ballId){
		hasOneBallInHole = true;
		ballsInHole [ballId] = true;
		if (ballId != 0) {
			NewGameManager.Instance.m_kTableController.snookerAI.RemoveTargets (ballId);
		}
		if (ballId == 0) {
			needResetWhiteBall = true;
		}
		if (ballId > 15) {
			colorBallsInHole.Add (ballId);
		}
		//目标为红球
		if (targetBall == 1) {
			if (ballId == 0 || ballId > 15) {
				obeyRules = false;
			}
		}
		//目标为任意彩球
		if (targetBall == 0) {
			if (ballId <= 15 || colorBallsInHole.Count > 1) {
				obeyRules = false;
			}
		}
		// With a set colour due, potting any other ball, the cue ball included, is a foul.
		if (targetBall > 1 && ballId != targetBall + 14) {
			obeyRules = false;
		}
		if (ballId <= 15 && ballId > 0) {
			redCount--;
		}
		// The penalty is at least 4 and rises to the highest ball's value; potting ball 21 makes
		// it 7.
		LoseScore = System.Math.Max (LoseScore, ballId - 14);
		WinScore += GetBallScore (ballId);
	}

	/// <summary>
	/// data holds 22 x/z pairs as 44 boxed floats, then the first-hit ball id as a boxed int at
	/// index 44; unboxing another type throws.
	/// </summary>
	public void SyncBallPosHandler(bool isAI, object[] data){
		if (notEnoughMoneyManIndex != -1) {
			GameFinished (1 - notEnoughMoneyManIndex, true);
			return;
		}
		int firstHitBall = (int)data [ballsNumber * 2u];
		if (targetBall == 1) {
			if (firstHitBall < 1 || firstHitBall > 15) {
				obeyRules = false;
			}
		}
		if (targetBall == 0) {
			// When any colour is due, the first ball hit must be a colour, and only that one
			// colour may be potted; -1 below means nothing was hit.
			if (firstHitBall <= 15) {
				obeyRules = false;
			}
			if (colorBallsInHole.Count > 1) {
				obeyRules = false;
			}
			if (colorBallsInHole.Count == 1 && colorBallsInHole [0] != firstHitBall) {
				obeyRules = false;
			}
		}
		if (!isAI) {
			lastUseCueId [0] = PlayerDataManager.Instance.currRoledata.userbase.UsingCue;
		} else {
			lastUseCueId [1] = PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue;
		}
		if (targetBall > 1 && firstHitBall != targetBall + 14) {
			obeyRules = false;
		}
		if (firstHitBall == -1) {
			obeyRules = false;
		}
		LoseScore = System.Math.Max (LoseScore, firstHitBall - 14);
		// Pre-shot positions are kept so a give-back can restore them.
		for (uint i = 0u; i < ballsNumber * 2u; i++) {
			lastBallPos [i] = ballPos [i];
			ballPos [i] = (float)data [i];
		}
		// From here on, the level-9 force bonus in CalculateAtrribute no longer applies.
		Opened = true;
		CheckTurnResult ();
	}

	private void ChangeTurn(){
		currentTurnPlayerIndex ^= 1;
	}

	private void CheckTurnResult(){
		lastTargetBall = targetBall;
		if (obeyRules) {
			// After a colour the target becomes a red, or 2 once reds are gone, and after a red it
			// becomes any colour. In the colour sequence the target only advances when the due
			// colour was potted.
			if (targetBall == 0) {
				if (redCount > 0) {
					targetBall = 1;
				} else {
					targetBall = 2;
				}
			} else if (targetBall == 1) {
				targetBall = 0;
			} else if (colorBallsInHole.Count > 0) {
				targetBall = targetBall + 1;
			}
			AddScore (currentTurnPlayerIndex, WinScore);
			// If nothing was potted the turn passes, and with reds left the next player is on a
			// red.
			if (!hasOneBallInHole) {
				ChangeTurn ();
				if (redCount > 0) {
					targetBall = 1;
				}
			}
			// Colours potted while reds remain, or right after the last red, go back on the table.
			// Example: a red, then the black with reds left, sets the target back to 1 and unmarks
			// ball 21.
			if (targetBall <= 2) {
				for (int i = 0; i < colorBallsInHole.Count; i++) {
					ballsInHole [colorBallsInHole [i]] = false;
				}
			}
		} else {
			// Foul: the opponent becomes current and receives LoseScore, and every colour potted
			// this shot is put back.
			ChangeTurn ();
			AddScore (currentTurnPlayerIndex, LoseScore);
			if (redCount > 0) {
				targetBall = 1;
			} else if (targetBall <= 1) {
				targetBall = 2;
			}
			for (int i = 0; i < colorBallsInHole.Count; i++) {
				ballsInHole [colorBallsInHole [i]] = false;
			}
		}
		// Only a legal shot can end the game. On equal scores the current player, who kept the
		// turn by potting the last ball, wins.
		if (obeyRules && CheckGameOver ()) {
			if (playersScore [0] == playersScore [1]) {
				GameFinished (currentTurnPlayerIndex, false);
			} else {
				GameFinished (playersScore [0] < playersScore [1] ? 1 : 0, false);
			}
			return;
		}
		NewGameManager.Instance.m_kTableController.snookerAI.SetTargets (targetBall, redCount);
		CalculateAtrribute (currentTurnPlayerIndex, true);
		Protocol.RltCurrentPlayerAndTimeSnooker turnMsg = new Protocol.RltCurrentPlayerAndTimeSnooker ();
		turnMsg.CurrentID = playersSID [currentTurnPlayerIndex];
		turnMsg.ServerTime = timeSkillOn [currentTurnPlayerIndex] ? 60f : 30f + timeAddition;
		turnMsg.DeltaScore = obeyRules ? WinScore : LoseScore;
		turnMsg.NeedResetWhiteBall = needResetWhiteBall;
		turnMsg.RandNow = MathHelper.Instance.getSeed ();
		turnMsg.IsObeyRules = obeyRules;
		turnMsg.IsFirstShot = false;
		turnMsg.TargetBall = targetBall;
		turnMsg.handler ();
		ResetParamsWhenChangeTurn ();
	}

	/// <summary>
	/// lastObeyRules copies the verdict before the reset, so after a foul it is false and a
	/// give-back is possible. This runs even when the same player keeps the turn.
	/// </summary>
	private void ResetParamsWhenChangeTurn(){
		lastObeyRules = obeyRules;
		obeyRules = true;
		ballsInHole [0] = false;
		LoseScore = 4;
		WinScore = 0;
		hasOneBallInHole = false;
		colorBallsInHole.Clear ();
		needResetWhiteBall = false;
		lastIsTimeOut = false;
	}

	/// <summary>
	/// Stores where the cue ball was placed. Setting lastObeyRules blocks a give-back once the new
	/// player has played, and the red count is saved for undoing this shot.
	/// </summary>
	public void SyncShotBallHandler(Vector3 v3){
		if (currentTurnPlayerIndex == 0) {
			countReqGiveShot = 0;
		}
		ballPos [0] = v3.x;
		ballPos [1] = v3.z;
		needResetWhiteBall = false;
		lastObeyRules = true;
		lastRedCount = redCount;
	}

	/// <summary>
	/// Only works after a foul. The turn returns to the offender, reds and target go back to their
	/// pre-shot values, and positions are restored and resent unless the foul was a timeout.
	/// The human's requests are counted.
	/// </summary>
	public void ReqGiveShotHandler(){
		if (lastObeyRules) {
			return;
		}
		if (currentTurnPlayerIndex == 0) {
			countReqGiveShot++;
		}
		ChangeTurn ();
		CalculateAtrribute (currentTurnPlayerIndex, true);
		redCount = lastRedCount;
		targetBall = lastTargetBall;
		for (int i = 0; !lastIsTimeOut && i < ballPos.Length; i++) {
			ballPos [i] = lastBallPos [i];
		}
		NewGameManager.Instance.m_kTableController.snookerAI.SetTargets (targetBall, redCount);
		if (!lastIsTimeOut) {
			new Protocol.RltBallPos (ballPos).handler ();
		}
		Protocol.RltCurrentPlayerAndTimeSnooker turnMsg = new Protocol.RltCurrentPlayerAndTimeSnooker ();
		turnMsg.CurrentID = playersSID [currentTurnPlayerIndex];
		turnMsg.ServerTime = timeSkillOn [currentTurnPlayerIndex] ? 60f : 30f + timeAddition;
		turnMsg.DeltaScore = 0;
		turnMsg.NeedResetWhiteBall = false;
		turnMsg.RandNow = MathHelper.Instance.getSeed ();
		turnMsg.IsObeyRules = true;
		turnMsg.IsFirstShot = false;
		turnMsg.TargetBall = targetBall;
		turnMsg.handler ();
		ResetParamsWhenChangeTurn ();
	}

	/// <summary>
	/// Builds the shot modifiers from the cue and tech levels of the player at playerIndexId (0 for
	/// the local role, otherwise the opponent role) and broadcasts them; timeAddition instead feeds
	/// the turn time. With calculateSkill false, the aim skill from the last roll is kept rather
	/// than rolled again.
	/// </summary>
	public void CalculateAtrribute(int playerIndexId, bool calculateSkill = true){
		int cueId;
		PlayerTechAssets techAssets;
		if (playerIndexId == 0) {
			cueId = PlayerDataManager.Instance.currRoledata.userbase.UsingCue;
			techAssets = PlayerDataManager.Instance.currRoledata.playerTechAssets;
		} else {
			cueId = PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue;
			techAssets = PlayerDataManager.Instance.netWorkRoledata.playerTechAssets;
		}
		CueConfigure cue = JsonManager.Instance.findCueByID (cueId);
		//力量
		TechnologyConfigure tech = JsonManager.Instance.technologyConfigure [0];
		int level = MathHelper.Instance.CalculateTechLevel (tech, techAssets.Force);
		float value = cue.Force;
		// Adds the larger of the percentage bonus and the fixed minimum: Force 10, Effect 0.2 and
		// MinEffect 3 give 10 + 3 = 13.
		value += (value * tech.Effect [level] > tech.MinEffect [level]) ? value * tech.Effect [level] : tech.MinEffect [level];
		forceAddition = MathHelper.Instance.CalculateAttributeAddition (value, 1f, 1.66f, 2f);
		// Level 9 or above raises force by a quarter, but only until the first shot has ended.
		if (level >= 9 && !Opened) {
			forceAddition *= 1.25f;
			new Protocol.RltShowTeckSkillOnTips (playersSID [playerIndexId], 0).handler ();
		}
		//瞄准
		tech = JsonManager.Instance.technologyConfigure [1];
		level = MathHelper.Instance.CalculateTechLevel (tech, techAssets.Aim);
		value = cue.Aim;
		value += (value * tech.Effect [level] > tech.MinEffect [level]) ? value * tech.Effect [level] : tech.MinEffect [level];
		aimAddition = MathHelper.Instance.CalculateAttributeAddition (value, 1f, 4.5f, 6f);
		if (calculateSkill) {
			aimSkillOn = false;
		} else if (aimSkillOn) {
			aimAddition *= 2f;
		}
		// Level 9 or above has a 3 in 10 chance (Next gives 0-9) of doubling aim.
		if (calculateSkill && level >= 9 && rand.Next (0, 10) < 3) {
			aimAddition *= 2f;
			aimSkillOn = true;
			new Protocol.RltShowTeckSkillOnTips (playersSID [playerIndexId], 1).handler ();
		}
		//旋转
		tech = JsonManager.Instance.technologyConfigure [2];
		level = MathHelper.Instance.CalculateTechLevel (tech, techAssets.Spin);
		value = cue.Spin;
		value += (value * tech.Effect [level] > tech.MinEffect [level]) ? value * tech.Effect [level] : tech.MinEffect [level];
		spinAddition = MathHelper.Instance.CalculateAttributeAddition (value, 0.3f, 0.9f, 1f);
		slopeAddition = MathHelper.Instance.CalculateAttributeAddition (value, 30f, 75f, 90f);
		if (calculateSkill) {
			spinSkillOn = false;
		}
		if (calculateSkill && level >= 9 && rand.Next (0, 2) < 1) {
			new Protocol.RltShowTeckSkillOnTips (playersSID [playerIndexId], 2).handler ();
			spinSkillOn = true;
		}
		//辅助线
		tech = JsonManager.Instance.technologyConfigure [3];
		level = MathHelper.Instance.CalculateTechLevel (tech, techAssets.Trace);
		value = cue.Trace;
		value += (value * tech.Effect [level] > tech.MinEffect [level]) ? value * tech.Effect [level] : tech.MinEffect [level];
		if (level >= 9) {
			if (value < 10f) {
				value += 2f;
			} else {
				value += 4f;
			}
		}
		traceAddition = MathHelper.Instance.CalculateAttributeAddition (value, 55f, 125f, 175f);
		//时间
		timeAddition = 0f;
		if (lastUseCueId [currentTurnPlayerIndex] != -1) {
			CueConfigure lastCue = JsonManager.Instance.findCueByID (lastUseCueId [currentTurnPlayerIndex]);
			tech = JsonManager.Instance.technologyConfigure [4];
			level = MathHelper.Instance.CalculateTechLevel (tech, techAssets.Time);
			value = lastCue.Time;
			value += (value * tech.Effect [level] > tech.MinEffect [level]) ? value * tech.Effect [level] : tech.MinEffect [level];
			timeAddition = MathHelper.Instance.CalculateAttributeAddition (value, 0f, 7f, 10f);
			// Once on, the time skill lasts for the whole game, since only GameStarted clears it;
			// the chance is 1 in 5 at level 9 or above.
			if (calculateSkill && !timeSkillOn [currentTurnPlayerIndex] && level >= 9 && rand.Next (0, 5) < 1) {
				timeSkillOn [currentTurnPlayerIndex] = true;
				new Protocol.RltShowTeckSkillOnTips (playersSID [playerIndexId], 4).handler ();
			}
		}
		new Protocol.RltAttributeAddition (forceAddition, aimAddition, traceAddition, spinAddition, slopeAddition, spinSkillOn).handler ();
	}

	/// <summary>
	/// Resets all match state for a game against the id "ai" and picks the first player at random.
	/// Rooms 100 and 101 play with reds 1-6 only, so reds 7-15 are marked potted and given far-off
	/// coordinates.
	/// </summary>
	private void GameStarted(){
		playersSID [0] = PlayerDataManager.Instance.currRoledata.serverID;
		playersSID [1] = "ai";
		for (int i = 0; i < ballsInHole.Length; i++) {
			ballsInHole [i] = false;
		}
		playersScore [0] = playersScore [1] = 0;
		timeSkillOn [0] = timeSkillOn [1] = false;
		obeyRules = true;
		lastObeyRules = true;
		Opened = false;
		rand = new System.Random ();
		currentTurnPlayerIndex = rand.Next (2);
		needResetWhiteBall = true;
		hasOneBallInHole = false;
		Finished = false;
		LoseScore = 4;
		WinScore = 0;
		countReqGiveShot = 0;
		for (int i = 0; i < ballsNumber * 2; i++) {
			ballPos [i] = lastBallPos [i] = 0f;
		}
		if (RoomID == 100 || RoomID == 101) {
			//只用6个红球
			for (int i = 7; i <= 15; i++) {
				ballsInHole [i] = true;
				ballPos [i * 2] = ballPos [i * 2 + 1] = 10000f;
				lastBallPos [i * 2] = lastBallPos [i * 2 + 1] = 10000f;
			}
			lastRedCount = redCount = 6;
		} else {
			lastRedCount = redCount = 15;
		}
		colorBallsInHole.Clear ();
		if (DataManager.Instance.Client != null) {
			PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqPlayWithAIStart (RoomID, DataManager.Instance.GameType == GameType.SingleOnlineSnooker);
		}
	}

	/// <summary>
	/// Reds 1-14 score 1 here, and red 15 scores 15 - 14 = 1 on the last line; colours 16-21 score
	/// 2-7, and the cue ball scores 0.
	/// </summary>
	private int GetBallScore(int ballId){
		if (ballId < 15 && ballId != 0) {
			return 1;
		}
		if (ballId == 0) {
			return 0;
		}
		return ballId - 14;
	}
}
