using System.Linq;
using UnityEngine;
using Xunit;

public class OfflineTests
{
	static TableController Table { get { return NewGameManager.Instance.m_kTableController; } }

	// The offline menu as a player reaches it when sign-in fails: the practice button.
	static void OfflineMenu()
	{
		Play.Start();
		PlayerPrefs.SetInt("TutorialState", 6);
		Play.Do("tap LoginUI OnPressValdazoHandler");
		Play.Do("set PopUpLoginUI EmailInput nobody@example.com");
		Play.Do("set PopUpLoginUI PasswordInput wrong1");
		Play.Do("tap PopUpLoginUI OnPressLoginHandler");
		Play.Do("wait 3");
		Play.Do("tap LoginFailedUI OnPressPracticeHandler");
	}

	// Waits while the table settles and the computer plays, until the player may shoot or the game
	// is over; returns whether the computer had a turn meanwhile.
	static bool Settle()
	{
		bool computer = false;
		for (int i = 0; i < 240 && !NewGameManager.Instance.GameOver && !(DataManager.Instance.IsMyTurn && NewGameManager.Instance.AllIsSleeping && NewGameManager.Instance.CanControlCue
			&& (!NewGameManager.Instance.Shoted || Table.selectBags.Any(b => b.gameObject.activeSelf))); i++)
		{
			Play.Do("wait 1");
			computer |= !DataManager.Instance.IsMyTurn;
		}
		return computer;
	}

	static BattleEndUI End()
	{
		Play.Do("wait 3");
		Assert.Contains("[BattleEndUI]", Play.Screen());
		return UIManager.Instance.GetUI("BattleEndUI") as BattleEndUI;
	}

	// Sets the balls where a synced table would put them: (x, z) per id, the rest pocketed.
	static void Lay(params float[] xz)
	{
		var pos = Enumerable.Repeat(new Vector3(10000, 10000, 10000), Table.AllBallsList.Count).ToArray();
		for (int i = 0; i + 2 < xz.Length; i += 3) pos[(int)xz[i]] = new Vector3(xz[i + 1], 0, xz[i + 2]);
		Table.ForceSetBallsPosition(pos);
	}

	// The referee's coin toss for who breaks, made to come out for the player: the 8-ball referee
	// gives the break to the other side of its draw, the 9-ball referee to the drawn side.
	static void Breaks()
	{
		Toss(ClientServer.Instance, 1);
		Toss(SideClientServer.Instance, 0);
	}

	static void Toss(object referee, int draw)
	{
		int seed = 1;
		while (new System.Random(seed).Next(2) != draw) seed++;
		referee.GetType().GetField("rand", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(referee, new System.Random(seed));
	}

	// The 8-ball table from the offline menu, the player to break.
	static void EightBall()
	{
		Breaks();
		Play.Do("tap PopupOfflineUI Onpress8BallOffline");
		Settle();
	}

	static BattleEndUI BlackTooEarly()
	{
		Lay(0, 250, 50, 8, 350, 150, 1, 0, -100);
		Shoot("315 0.5");
		Settle();
		Assert.True(Table.AllBallsList[8].ballIsOut);
		return End();
	}

	[Fact]
	public void EightBallBreakThenComputerThenBlackEndsTheGame()
	{
		OfflineMenu();
		EightBall();
		Assert.Contains("EneNameLabel: AI", Play.Screen());
		Assert.Equal(new Vector3(-200, 0, 0), Table.AllBallsList[0].PhysicsPosition);

		// the cue ball in hand for the break stays behind the head string, a radius short of it
		Play.Do("place -100 40");
		var cue = Table.AllBallsList[0].PhysicsPosition;
		Assert.Equal(-200 - NewBallController.radius, cue.x, 2);
		Assert.Equal(40, cue.z, 2);

		// the break scatters the rack; then the computer's turns until the player is back
		Shoot(Mathf.Atan2(cue.z, 200 - cue.x) * Mathf.Rad2Deg + " 1");
		Play.Do("wait 2");
		Assert.False(NewGameManager.Instance.AllIsSleeping);
		Assert.NotEqual(new Vector3(200, 0, 0), Table.AllBallsList[1].PhysicsPosition);
		if (!Settle())
		{
			// a ball went down on the break: a soft shot away from every ball is a foul
			Shoot("180 0.1");
			Assert.True(Settle());
		}
		Assert.False(NewGameManager.Instance.IsFirstShot);
		Assert.True(DataManager.Instance.IsMyTurn);

		// the black potted before the player's group is cleared loses the game
		var end = BlackTooEarly();
		Assert.Equal("ai", DataManager.Instance.winnerID);
		Assert.True(end.Winner2Effect.activeSelf);
		Assert.False(end.Winner1Effect.activeSelf);
		Play.NoErrors();
	}

	// The cue ball and one ball laid for a straight pot into the bottom-right pocket (3); the
	// player keeps the table.
	static void Pot(int id)
	{
		Lay(0, 250, 50, id, 350, 150);
		Shoot("315 0.5");
		Assert.False(Settle());
	}

	[Fact]
	public void EightBallClearingTheGroupThenTheBlackInTheCalledPocketWins()
	{
		OfflineMenu();
		EightBall();

		// a ball down on the break keeps the table; the first pot after it gives the player 1-7
		Pot(1);
		Assert.Equal(0, NewGameManager.Instance.TargetBall);
		Pot(2);
		Assert.True(NewGameManager.Instance.TargetBall < 0);
		for (int id = 3; id <= 7; id++) Pot(id);

		// on the black the pocket must be called before the shot
		Assert.True(NewGameManager.Instance.Shoted);
		Assert.True(Table.selectBags.All(b => b.gameObject.activeSelf));
		Play.Do("tap SelectBag3 OnPressHandler");
		Assert.False(NewGameManager.Instance.Shoted);
		Assert.True(Table.selectBags[3].ISelected);
		Pot(8);
		var end = End();
		Assert.Equal(PlayerDataManager.Instance.currRoledata.serverID, DataManager.Instance.winnerID);
		Assert.True(end.Winner1Effect.activeSelf);
		Play.NoErrors();
	}

	// With one ball of the group left, hitting the black first is a foul, and potting it with that
	// ball loses.
	[Fact]
	public void EightBallPottingTheBlackOnAFoulLoses()
	{
		OfflineMenu();
		EightBall();
		for (int id = 1; id <= 6; id++) Pot(id);
		// the black runs on into the pocket behind the seven
		Lay(0, 250, 50, 8, 330, 130, 7, 367, 190);
		MathHelper.Instance.setSeed(1);
		Shoot("315 1");
		Settle();
		Assert.True(Table.AllBallsList[7].ballIsOut && Table.AllBallsList[8].ballIsOut);
		var end = End();
		Assert.True(end.Winner2Effect.activeSelf);
		Assert.False(end.Winner1Effect.activeSelf);
		Play.NoErrors();
	}

	static void Shoot(string aim)
	{
		Play.Do("aim " + aim);
		Play.Do("tap CueForceUI ShotHandler");
	}

	[Fact]
	public void SnookerFoulsHandTheTableBackAndConcedingEndsTheFrame()
	{
		OfflineMenu();
		Play.Do("tap PopupOfflineUI OnpressSnookerOffline");
		Settle();
		Assert.Contains("[GameSceneLetrodUI]", Play.Screen());
		int mine = NewGameManager.Instance.score1, theirs = NewGameManager.Instance.score2;

		// only the colours on the table, on their spots
		Lay(0, 250, -50, 16, -240, 65, 17, -240, -65, 18, -240, 0, 19, 0, 0, 20, 200, 0, 21, 335, 0);
		Assert.Equal(1, NewGameManager.Instance.TargetBall);

		// hitting the blue when a red is due gives the computer 5; with no red to hit, its shot is a
		// foul too, and the player may hand the table back
		var cue = Table.AllBallsList[0].PhysicsPosition;
		Shoot(Mathf.Atan2(cue.z, -cue.x) * Mathf.Rad2Deg + " 0.4");
		Assert.True(Settle());
		Assert.Equal(theirs + 5, NewGameManager.Instance.score2);
		Assert.False(NewGameManager.Instance.IsObeyRules);
		Assert.True((UIManager.Instance.GetUI("GameSceneLetrodUI") as GameSceneLetrodUI).LetrodObj.activeSelf);
		int before = NewGameManager.Instance.score1;
		Assert.True(before >= mine + 4);
		Play.Do("tap GameSceneLetrodUI Letrod");
		Assert.False(DataManager.Instance.IsMyTurn);
		Assert.Equal(before, NewGameManager.Instance.score1);
		Assert.True(Settle());

		// conceding, once confirmed, hands the frame to the computer
		Play.Do("tap GiveUpBtnUI GoToGameOver");
		Play.Do("tap WarnningUI OnPressSureHandler");
		var end = End();
		Assert.True(NewGameManager.Instance.GameOver);
		Assert.True(end.Winner2Effect.activeSelf);
		Play.NoErrors();
	}

	[Fact]
	public void SnookerClearanceEndsTheFrameOnTheBlack()
	{
		OfflineMenu();
		Play.Do("tap PopupOfflineUI OnpressSnookerOffline");
		Settle();
		// each red with the black, which goes back on its spot; then the colours in order
		for (int red = 1; red <= 15; red++)
		{
			Pot(red);
			Pot(21);
			Assert.Equal(new Vector3(335, 0, 0), Table.AllBallsList[21].PhysicsPosition);
		}
		Assert.Equal(2, NewGameManager.Instance.TargetBall);
		for (int colour = 16; colour <= 20; colour++) Pot(colour);
		Assert.Equal(7, NewGameManager.Instance.TargetBall);
		Pot(21);
		var end = End();
		Assert.True(NewGameManager.Instance.score1 >= 147);
		Assert.Contains("Score_Snooker: " + NewGameManager.Instance.score1 + " : ", Play.Screen());
		Assert.True(end.Winner1Effect.activeSelf);
		Play.NoErrors();
	}

	// 9-ball from the offline menu, and again by the rematch after it.
	static void NineBall(string tap)
	{
		Breaks();
		Play.Do(tap);
		Settle();
		Assert.Equal(10, Table.AllBallsList.Count);
		Assert.True(NewGameManager.Instance.IsFirstShot);
		Assert.Equal(1, NewGameManager.Instance.TargetBall);
	}

	[Fact]
	public void NineBallComboOnTheNineWinsAndHittingAnotherBallFirstIsAFoul()
	{
		OfflineMenu();
		NineBall("tap PopupOfflineUI Onpress9BallOffline");

		// the 1 driven into the 9, which drops: a legal shot that pockets the 9 wins
		Lay(0, 250, 50, 1, 295, 95, 9, 345, 145, 2, -300, -150);
		Shoot("315 0.6");
		Settle();
		var end = End();
		Assert.Equal(PlayerDataManager.Instance.currRoledata.serverID, DataManager.Instance.winnerID);
		Assert.True(end.Winner1Effect.activeSelf);

		// next game: the 2 hit before the lowest ball is a foul that gives the computer the table
		NineBall("tap BattleEndUI OnPressReMatchHandler");
		Lay(0, -100, 0, 2, 0, 0, 1, 0, 150, 9, 200, -100);
		Shoot("0 0.4");
		for (int i = 0; i < 20 && DataManager.Instance.IsMyTurn; i++) Play.Do("wait 0.5");
		Assert.False(DataManager.Instance.IsMyTurn);
		Assert.False(NewGameManager.Instance.IsObeyRules);
		Assert.True(Settle());
		Play.NoErrors();
	}
}
