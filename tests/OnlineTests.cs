using System.Collections.Generic;
using System.Linq;
using PlayerIOClient;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OnlineTests
{
	// A player past the tutorial in the menu.
	static void Menu()
	{
		Play.Start();
		PlayerPrefs.SetInt("TutorialState", 6);
		Play.Do("tap LoginUI OnPressGuestHandler");
		Play.Do("wait 3");
		new UserBase { NickName = "Rival", Level = 2, IconUrl = "X" }.Save("rival");
	}

	// Opens a game's room cards (0 8-ball, 1 snooker, 2 9-ball) and enters room 1 (fee 200); matching sits in the room it joined or created.
	static Connection EnterRoom(int game = 0)
	{
		Play.Do("tap Main2DComponentUI#" + game + " OnPressOpenUIHandler");
		Play.Do("tap ContestButtonComponentUI#1 OnPressEnterHandler");
		Play.Do("tap ContestButtonComponentUI#1 OnPressEnterHandler");
		Assert.Contains("[RoleMatchingUI]", Play.Screen());
		return Multiplayer.StandInConnections(game == 2 ? "NineBallMatchRoom_MatchRoom" : PlayerPrefs.GetString(Me + "RoomId")).Single();
	}

	static string Me { get { return PlayerDataManager.Instance.currRoledata.serverID; } }

	static long StoredCoins()
	{
		long coins = -1;
		DataManager.Instance.Client.BigDB.Load("PlayerCoinsAssets", Me, o => coins = o.GetLong("Coins"));
		Play.Do("wait 0.3"); // the answer comes after a round trip
		return coins;
	}


	// Two players wait in room 1; a level 1 player joins the one nearer its level, the server names the opponent and the table loads.
	static Connection HumanTable()
	{
		var mp = DataManager.Instance.Client.Multiplayer;
		mp.CreateRoom(null, "ESingle1", true, new Dictionary<string, string> { { "count", "1" }, { "level", "9" } }, id => { });
		mp.CreateRoom("near", "ESingle1", true, new Dictionary<string, string> { { "count", "1" }, { "level", "2" } }, id => { });
		var room = EnterRoom();
		Assert.Equal("near", room.RoomId);
		Play.Do("deliver table RltEnemyUserID rival");
		Assert.Contains("role2Name: Rival", Play.Screen());
		// the pot of 2 x 200 fills, then the table loads
		Play.Do("wait 14");
		return room;
	}

	[Fact]
	public void HumanMatchShowsOpponentAndLoadsTable()
	{
		Menu();
		var coins = PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins;
		var room = HumanTable();
		Assert.Equal("PhysicsTest", SceneManager.GetActiveScene().name);
		Assert.Contains("EneNameLabel: Rival", Play.Screen());
		Assert.Contains(room.Sent, m => m.Type == MsgType.ReqStartGame.ToString());
		Assert.Equal(coins - 200, PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins);
		Play.NoErrors();
	}

	// The server gives the turn to the opponent and relays its shot: the cue ball runs into the rack here too. Our own shot goes out.
	[Fact]
	public void OpponentShotPlaysOnTheTableAndOursGoesOut()
	{
		Menu();
		var room = HumanTable();
		Play.Do("deliver table RltCurrentPlayerAndTime rival 30 true true false 0");
		Assert.False(DataManager.Instance.IsMyTurn);
		var balls = NewGameManager.Instance.m_kTableController.AllBallsList;
		var rack = balls[1].PhysicsPosition;
		Play.Do("deliver table RltShotBall 1500 0 0 0 0 1 " + balls[0].PhysicsPosition.x + " " + balls[0].PhysicsPosition.z);
		Play.Do("wait 8");
		Assert.NotEqual(rack, balls[1].PhysicsPosition);
		Assert.Contains(room.Sent, m => m.Type == MsgType.SyncAllIsSleeping.ToString());
		// then our turn: the shot goes to the server for the opponent
		Play.Do("deliver table RltCurrentPlayerAndTime " + Me + " 30 true false false 0");
		Play.Do("aim 0 1");
		Play.Do("tap CueForceUI ShotHandler");
		Assert.Equal(8u, room.Sent.Last(m => m.Type == MsgType.SyncShotBall.ToString()).Count);
		Play.NoErrors();
	}

	// Nobody comes within 30 s: the menu returns.
	[Fact]
	public void MatchingTimesOutToMenu()
	{
		Menu();
		EnterRoom();
		Play.Do("wait 31");
		var s = Play.Screen();
		Assert.DoesNotContain("[RoleMatchingUI]", s);
		Assert.Contains("[MainSingleMatch3DUI]", s);
		Assert.Contains("coinsLabel: 200", s);
		Play.NoErrors();
	}

	// 9-ball meets in the shared match room; the server names the room to create, whose id goes back to it.
	[Fact]
	public void NineBallCreatesTheRoomTheMatchRoomNames()
	{
		Menu();
		var match = EnterRoom(2);
		Play.Do("deliver match RltMatchSuccessAndNeedCreateRoom NSingle1");
		var id = PlayerPrefs.GetString(Me + "RoomId");
		Assert.Equal(MsgType.SyncCreateRoomSuccess + "(" + id + ")", match.Sent.Last().ToString());
		Play.Do("deliver table RltEnemyUserID rival");
		Assert.Contains("role2Name: Rival", Play.Screen());
		Play.NoErrors();
	}

	// A new player gets the tutorial table; after its shot the menu matches by itself; no player comes, so a computer
	// opponent from AIBaseData plays and the fee is taken; conceding pays the loser's share.
	[Fact]
	public void TutorialThenMatchFallsBackToComputer()
	{
		Play.Start();
		Play.Do("tap LoginUI OnPressGuestHandler");
		Play.Do("wait 3");
		Assert.Equal(GameType.TutorialMode, DataManager.Instance.GameType);
		Assert.True(NewGameManager.Instance.m_kTableController.Tutorial0Obj.activeSelf);
		var coins = StoredCoins();
		// turn the cue, then aim: the force bar comes
		Play.Do("touch 896 360");
		Play.Do("touch 896 432");
		Assert.Equal(2, TutorialLogicHelper.Instance.TutorialState);
		Play.Do("aim 0 1");
		Play.Do("tap CueForceUI ShotHandler");
		Play.Do("wait 12");
		var s = Play.Screen();
		Assert.Matches("role2Name: [A-Z][a-z]+[0-9]+", s);
		Assert.True(NewGameManager.Instance.PlayWithAI);
		Play.Do("wait 14");
		Assert.Equal("PhysicsTest", SceneManager.GetActiveScene().name);
		Assert.Equal(coins - 10, StoredCoins());
		Play.Do("tap GameSceneLeftTopUI OnPressOptionButtonHandler");
		Play.Do("tap PopupLeaveUI OnPressLeaveHandler");
		Play.Do("wait 3");
		Assert.Equal(18, PlayerDataManager.Instance.currRoledata.userbase.Exp);
		Assert.Contains("[BattleEndUI]", Play.Screen());
		Play.NoErrors();
	}

	// The tutorial again from the menu's course button: the next room card searches as usual.
	[Fact]
	public void CourseTutorialLeavesRoomSearchAsUsual()
	{
		Menu();
		Play.Do("tap MainLeftBottomUI OnPressCourseBtn");
		Play.Do("wait 3");
		Assert.Equal(GameType.TutorialMode, DataManager.Instance.GameType);
		Play.Do("touch 896 360");
		Play.Do("touch 896 432");
		Play.Do("aim 0 1");
		Play.Do("tap CueForceUI ShotHandler");
		Play.Do("wait 12");
		Assert.Contains("[MainCenter2DUI]", Play.Screen());
		EnterRoom();
		Assert.False(MathHelper.Instance.ForceAIlevelMax);
		Play.NoErrors();
	}

	// A player above the levels the opponent records cover meets the strongest record.
	[Fact]
	public void ComputerOpponentBeyondTheRecordsIsTheLast()
	{
		Menu();
		PlayerDataManager.Instance.currRoledata.userbase.Level = 12;
		bool found = false;
		AIDataHelper.Instance.Init(() => found = true, e => { });
		Play.Do("wait 1");
		Assert.True(found);
		Assert.Equal("Lena119", AIDataHelper.Instance.NickName);
	}

	// The game is closed mid-match while the opponent stays: the next start rejoins the saved room and, asked by the server, reloads the table without a second fee.
	[Fact]
	public void RestartRejoinsTheUnfinishedMatch()
	{
		Menu();
		var room = HumanTable();
		DataManager.Instance.Client.Multiplayer.JoinRoom(room.RoomId, null, c => { });
		Play.Restart();
		Play.Do("wait 3");
		// the room, read back from the server's file, has our seat again
		var back = Multiplayer.StandInConnections(room.RoomId).Single();
		Play.Do("deliver table RltPleasePrepareReConnect");
		Play.Do("wait 5");
		Assert.Equal("PhysicsTest", SceneManager.GetActiveScene().name);
		Assert.Contains(back.Sent, m => m.Type == MsgType.ReqReConnectData.ToString());
		Assert.Equal(200, PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins);
		Play.NoErrors();
	}
}
