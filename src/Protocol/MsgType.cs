/*
 * Message type codes. A message goes on the wire with its code as a decimal string ("" + code);
 * the room pumps parse it back and look Rlt codes up in map to build the reply. Codes only have
 * to agree with the room server.
 */
using System;
using System.Collections.Generic;

public static class MsgType
{
	public const int ReqActivityProgressInfo = 1;
	public const int ReqAddAchievementsProgress = 2;
	public const int ReqAddTechPoint = 3;
	public const int ReqBindProfile = 4;
	public const int ReqBuy = 5;
	public const int ReqBuyCue = 6;
	public const int ReqBuyLifeTimeLimitCue = 7;
	public const int ReqChangeCue = 8;
	public const int ReqChangeTurn = 9;
	public const int ReqChat = 10;
	public const int ReqDealOrder = 11;
	public const int ReqEnemyUserID = 12;
	public const int ReqExitGame = 13;
	public const int ReqGetConditionActivityReward = 14;
	public const int ReqGetFreeCoins = 15;
	public const int ReqGetLifeTimeLimitCue = 16;
	public const int ReqGetTurntableReward = 17;
	public const int ReqGiveShot = 18;
	public const int ReqInitialPlayerInfos = 19;
	public const int ReqMyServerID = 20;
	public const int ReqOpenBox = 21;
	public const int ReqOthersAchievements = 22;
	public const int ReqPlayWithAIStart = 23;
	public const int ReqPurchaseProduct = 24;
	public const int ReqRankReward = 25;
	public const int ReqReChargeCue = 26;
	public const int ReqReConnectData = 27;
	public const int ReqReMatch = 28;
	public const int ReqReconnectPlayWithAI = 29;
	public const int ReqRingsInfo = 30;
	public const int ReqSaveUserInfo = 31;
	public const int ReqSelectHole = 32;
	public const int ReqSetCountry = 33;
	public const int ReqSign = 34;
	public const int ReqStartGame = 35;
	public const int ReqWonGame = 36;
	public const int SyncAllIsSleeping = 37;
	public const int SyncBallAudio = 38;
	public const int SyncBallPivotTransAndRadius = 39;
	public const int SyncBallPos = 40;
	public const int SyncBallsBodyParam = 41;
	public const int SyncCreateRoomSuccess = 42;
	public const int SyncCueForceValue = 43;
	public const int SyncCuePivotAngles = 44;
	public const int SyncCueSlopeValue = 45;
	public const int SyncInHole = 46;
	public const int SyncPlayWithAIResult = 47;
	public const int SyncRankToAnother = 48;
	public const int SyncShotBall = 49;
	public const int SyncShotBallAI = 50;
	public const int SyncShotCurrTime = 51;
	public const int SyncShotTimeData = 52;
	public const int SyncTriggerEnter = 53;
	public const int SyncWhiteBallPosition = 54;
	public const int Rlt7DaysSign = 55;
	public const int RltAchieveAchievements = 56;
	public const int RltActivityProgressInfo = 57;
	public const int RltAddCupProgressSuccess = 58;
	public const int RltAddTechPointSuccess = 59;
	public const int RltAllInRoomResult = 60;
	public const int RltAllIsSleeping = 61;
	public const int RltAttributeAddition = 62;
	public const int RltBallAudio = 63;
	public const int RltBallPivotTransAndRadius = 64;
	public const int RltBallPos = 65;
	public const int RltBallsBodyParam = 66;
	public const int RltBindProfile = 67;
	public const int RltBuyCue = 68;
	public const int RltBuyLifeTimeLimitCue = 69;
	public const int RltChangeCue = 70;
	public const int RltChat = 71;
	public const int RltCreateRoomSuccess = 72;
	public const int RltCueForceValue = 73;
	public const int RltCuePivotAngle = 74;
	public const int RltCueSlopeValue = 75;
	public const int RltCurrentPlayerAndTime = 76;
	public const int RltCurrentPlayerAndTimeSide = 77;
	public const int RltCurrentPlayerAndTimeSnooker = 78;
	public const int RltCustomEvent = 79;
	public const int RltDealOrder = 80;
	public const int RltEnemyUserID = 81;
	public const int RltExpChanged = 82;
	public const int RltGameFinishedResult = 83;
	public const int RltGetCoinsOrGems = 84;
	public const int RltGetFreeCoins = 85;
	public const int RltGetLifeTimeLimitCue = 86;
	public const int RltGiveShot = 87;
	public const int RltGotAssets = 88;
	public const int RltInitialCoinsSuccess = 89;
	public const int RltLevelUp = 90;
	public const int RltLogin = 91;
	public const int RltMatchSuccessAndNeedCreateRoom = 92;
	public const int RltMyServerID = 93;
	public const int RltOthersAchievements = 94;
	public const int RltPleasePrepareReConnect = 95;
	public const int RltPurchaseProduct = 96;
	public const int RltRankReward = 97;
	public const int RltRankToAnother = 98;
	public const int RltReChargeCueSuccess = 99;
	public const int RltReMatchingState = 100;
	public const int RltResourceEvent = 101;
	public const int RltRingsInfo = 102;
	public const int RltSelectHole = 103;
	public const int RltShotBall = 104;
	public const int RltShotCurrTime = 105;
	public const int RltShotTimeData = 106;
	public const int RltShowTeckSkillOnTips = 107;
	public const int RltSingleGameResult = 108;
	public const int RltSingleRoomMatchResult = 109;
	public const int RltSnookerScore = 110;
	public const int RltTargetBall = 111;
	public const int RltTriggerEnter = 112;
	public const int RltVipLevelUp = 113;
	public const int RltWhiteBallPosition = 114;
	public const int RltWinABox = 115;

	/// <summary>
	/// Time.time of the last send of each code, read by the request throttles; 0 until sent.
	/// </summary>
	public static float[] lastTime = new float[116];

	/// <summary>
	/// Reply class of each Rlt code. RltBallPos, RltShotTimeData and RltOthersAchievements are built
	/// from the whole message; the others get the message values in property order.
	/// </summary>
	public static Dictionary<int, Type> map;

	public static void Init()
	{
		map = new Dictionary<int, Type>();
		map[Rlt7DaysSign] = typeof(Protocol.Rlt7DaysSign);
		map[RltAchieveAchievements] = typeof(Protocol.RltAchieveAchievements);
		map[RltActivityProgressInfo] = typeof(Protocol.RltActivityProgressInfo);
		map[RltAddCupProgressSuccess] = typeof(Protocol.RltAddCupProgressSuccess);
		map[RltAddTechPointSuccess] = typeof(Protocol.RltAddTechPointSuccess);
		map[RltAllInRoomResult] = typeof(Protocol.RltAllInRoomResult);
		map[RltAllIsSleeping] = typeof(Protocol.RltAllIsSleeping);
		map[RltAttributeAddition] = typeof(Protocol.RltAttributeAddition);
		map[RltBallAudio] = typeof(Protocol.RltBallAudio);
		map[RltBallPivotTransAndRadius] = typeof(Protocol.RltBallPivotTransAndRadius);
		map[RltBallPos] = typeof(Protocol.RltBallPos);
		map[RltBallsBodyParam] = typeof(Protocol.RltBallsBodyParam);
		map[RltBindProfile] = typeof(Protocol.RltBindProfile);
		map[RltBuyCue] = typeof(Protocol.RltBuyCue);
		map[RltBuyLifeTimeLimitCue] = typeof(Protocol.RltBuyLifeTimeLimitCue);
		map[RltChangeCue] = typeof(Protocol.RltChangeCue);
		map[RltChat] = typeof(Protocol.RltChat);
		map[RltCreateRoomSuccess] = typeof(Protocol.RltCreateRoomSuccess);
		map[RltCueForceValue] = typeof(Protocol.RltCueForceValue);
		map[RltCuePivotAngle] = typeof(Protocol.RltCuePivotAngle);
		map[RltCueSlopeValue] = typeof(Protocol.RltCueSlopeValue);
		map[RltCurrentPlayerAndTime] = typeof(Protocol.RltCurrentPlayerAndTime);
		map[RltCurrentPlayerAndTimeSide] = typeof(Protocol.RltCurrentPlayerAndTimeSide);
		map[RltCurrentPlayerAndTimeSnooker] = typeof(Protocol.RltCurrentPlayerAndTimeSnooker);
		map[RltCustomEvent] = typeof(Protocol.RltCustomEvent);
		map[RltDealOrder] = typeof(Protocol.RltDealOrder);
		map[RltEnemyUserID] = typeof(Protocol.RltEnemyUserID);
		map[RltExpChanged] = typeof(Protocol.RltExpChanged);
		map[RltGameFinishedResult] = typeof(Protocol.RltGameFinishedResult);
		map[RltGetCoinsOrGems] = typeof(Protocol.RltGetCoinsOrGems);
		map[RltGetFreeCoins] = typeof(global::RltGetFreeCoins);
		map[RltGetLifeTimeLimitCue] = typeof(global::RltGetLifeTimeLimitCue);
		map[RltGiveShot] = typeof(Protocol.RltGiveShot);
		map[RltGotAssets] = typeof(Protocol.RltGotAssets);
		map[RltInitialCoinsSuccess] = typeof(Protocol.RltInitialCoinsSuccess);
		map[RltLevelUp] = typeof(Protocol.RltLevelUp);
		map[RltLogin] = typeof(Protocol.RltLogin);
		map[RltMatchSuccessAndNeedCreateRoom] = typeof(Protocol.RltMatchSuccessAndNeedCreateRoom);
		map[RltMyServerID] = typeof(Protocol.RltMyServerID);
		map[RltOthersAchievements] = typeof(Protocol.RltOthersAchievements);
		map[RltPleasePrepareReConnect] = typeof(Protocol.RltPleasePrepareReConnect);
		map[RltPurchaseProduct] = typeof(Protocol.RltPurchaseProduct);
		map[RltRankReward] = typeof(Protocol.RltRankReward);
		map[RltRankToAnother] = typeof(Protocol.RltRankToAnother);
		map[RltReChargeCueSuccess] = typeof(Protocol.RltReChargeCueSuccess);
		map[RltReMatchingState] = typeof(Protocol.RltReMatchingState);
		map[RltResourceEvent] = typeof(Protocol.RltResourceEvent);
		map[RltRingsInfo] = typeof(Protocol.RltRingsInfo);
		map[RltSelectHole] = typeof(Protocol.RltSelectHole);
		map[RltShotBall] = typeof(Protocol.RltShotBall);
		map[RltShotCurrTime] = typeof(Protocol.RltShotCurrTime);
		map[RltShotTimeData] = typeof(Protocol.RltShotTimeData);
		map[RltShowTeckSkillOnTips] = typeof(Protocol.RltShowTeckSkillOnTips);
		map[RltSingleGameResult] = typeof(Protocol.RltSingleGameResult);
		map[RltSingleRoomMatchResult] = typeof(Protocol.RltSingleRoomMatchResult);
		map[RltSnookerScore] = typeof(Protocol.RltSnookerScore);
		map[RltTargetBall] = typeof(Protocol.RltTargetBall);
		map[RltTriggerEnter] = typeof(Protocol.RltTriggerEnter);
		map[RltVipLevelUp] = typeof(Protocol.RltVipLevelUp);
		map[RltWhiteBallPosition] = typeof(Protocol.RltWhiteBallPosition);
		map[RltWinABox] = typeof(Protocol.RltWinABox);
	}
}
