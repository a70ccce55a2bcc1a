using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class OfflineTests
{
	readonly ITestOutputHelper output;
	public OfflineTests(ITestOutputHelper o) { output = o; }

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

	string State()
	{
		var t = Table;
		if (t == null) return "no table";
		return "turn=" + DataManager.Instance.IsMyTurn + " target=" + NewGameManager.Instance.TargetBall + " obey=" + NewGameManager.Instance.IsObeyRules
			+ " sleep=" + NewGameManager.Instance.AllIsSleeping + "\n" + string.Join(" ", t.AllBallsList.Select(b => b.ID + (b.ballIsOut ? ":out" : ":" + b.PhysicsPosition.x.ToString("0") + "," + b.PhysicsPosition.z.ToString("0"))));
	}

	// Waits until the player may shoot (the referee's turn message and a table at rest).
	static void MyTurn()
	{
		for (int i = 0; i < 60 && !(DataManager.Instance.IsMyTurn && NewGameManager.Instance.AllIsSleeping && NewGameManager.Instance.CanControlCue && !NewGameManager.Instance.Shoted); i++)
			Play.Do("wait 1");
		Assert.True(DataManager.Instance.IsMyTurn);
	}

	// Sets the balls where a synced table would put them: (x, z) per id, the rest pocketed.
	static void Lay(params float[] xz)
	{
		var pos = Enumerable.Repeat(new Vector3(10000, 10000, 10000), Table.AllBallsList.Count).ToArray();
		for (int i = 0; i + 2 < xz.Length; i += 3) pos[(int)xz[i]] = new Vector3(xz[i + 1], 0, xz[i + 2]);
		Table.ForceSetBallsPosition(pos);
	}

	// The referee's coin toss for who breaks, made to come out for the player (or the computer).
	static void Breaks(bool player)
	{
		var r = new System.Random(1);
		for (int seed = 1; ; seed++) { r = new System.Random(seed); if (new System.Random(seed).Next(2) == (player ? 1 : 0)) break; }
		foreach (var referee in new object[] { ClientServer.Instance, SnookerClientServer.Instance, SideClientServer.Instance })
		{
			var f = referee.GetType().GetField("rand", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			if (f != null) f.SetValue(referee, r);
		}
	}

	// Waits while the table settles and the computer plays, until the player may shoot or the game is over.
	// Returns whether the computer had a turn meanwhile.
	static bool Settle()
	{
		bool computer = false;
		for (int i = 0; i < 240 && !NewGameManager.Instance.GameOver && !(DataManager.Instance.IsMyTurn && NewGameManager.Instance.AllIsSleeping && NewGameManager.Instance.CanControlCue && !NewGameManager.Instance.Shoted); i++)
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

	[Fact]
	public void EightBallBreakThenComputerThenBlackEndsTheGame()
	{
		OfflineMenu();
		Breaks(true);
		Play.Do("tap PopupOfflineUI Onpress8BallOffline");
		Settle();
		Assert.Contains("EneNameLabel: AI", Play.Screen());
		Assert.Equal(new Vector3(-200, 0, 0), Table.AllBallsList[0].PhysicsPosition);

		// the break scatters the rack; then the computer's turns until the player is back
		Play.Do("aim 0 1");
		Play.Do("tap CueForceUI ShotHandler");
		Play.Do("wait 2");
		Assert.False(NewGameManager.Instance.AllIsSleeping);
		Assert.NotEqual(new Vector3(200, 0, 0), Table.AllBallsList[1].PhysicsPosition);
		if (!Settle())
		{
			// a ball went down on the break: a soft shot away from every ball is a foul
			Play.Do("aim 180 0.1");
			Play.Do("tap CueForceUI ShotHandler");
			Assert.True(Settle());
		}
		Assert.False(NewGameManager.Instance.IsFirstShot);
		Assert.True(DataManager.Instance.IsMyTurn);

		// the black potted before the player's group is cleared loses the game
		Lay(0, 250, 50, 8, 350, 150, 1, 0, -100);
		Play.Do("aim 315 0.5");
		Play.Do("tap CueForceUI ShotHandler");
		Settle();
		Assert.True(Table.AllBallsList[8].ballIsOut);
		var end = End();
		Assert.Equal("ai", DataManager.Instance.winnerID);
		Assert.True(end.Winner2Effect.activeSelf);
		Assert.False(end.Winner1Effect.activeSelf);
		Play.NoErrors();
	}

	[Fact]
	public void SnookerRedScoresThenConcedingEndsTheFrame()
	{
		OfflineMenu();
		Play.Do("tap PopupOfflineUI OnpressSnookerOffline");
		Settle();
		Assert.Contains("[GameSceneLetrodUI]", Play.Screen());
		int mine = NewGameManager.Instance.score1, theirs = NewGameManager.Instance.score2;

		// a red into the bottom-right pocket scores 1 and the player goes on to a colour
		Lay(0, 250, 50, 1, 350, 150, 16, -240, 65, 17, -240, -65, 18, -240, 0, 19, 0, 0, 20, 200, 0, 21, 335, 0);
		Play.Do("aim 315 0.5");
		Play.Do("tap CueForceUI ShotHandler");
		Assert.False(Settle());
		Assert.Equal(mine + 1, NewGameManager.Instance.score1);
		Assert.Contains("Score_Snooker: " + (mine + 1) + " : " + theirs, Play.Screen());
		Assert.Equal(0, NewGameManager.Instance.TargetBall);

		// conceding, once confirmed, hands the frame to the computer
		Play.Do("tap GiveUpBtnUI GoToGameOver");
		Play.Do("tap WarnningUI OnPressSureHandler");
		var end = End();
		Assert.True(NewGameManager.Instance.GameOver);
		Assert.True(end.Winner2Effect.activeSelf);
		Play.NoErrors();
	}

}
