// The "_28" stake game, the slots and lucky turntable, and the physics sandbox, run as a player or the engine starts them.
using System.Linq;
using System.Reflection;
using PlayerIOClient;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MiniGameTests
{
	static object Get(object o, string f) { return o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o); }

	static Connection conn;
	static string Coins() { return string.Join(",", TwentyEightClient.instance.clientMaps.Select(m => ((UILabel)Get(m, "coinsLabel")).text)); }

	// Seated by the server's messages, seat 2 raises, the local player (seat 1) calls, seat 0 folds, seat 1 wins the pot, then leaves.
	[Fact]
	public void TwentyEightRoundPaysTheWinner()
	{
		Login();
		Play.Do("tap _28Enter OnClick");
		conn = (Connection)Get(PlayerIOBlackJackRoomSessionManager.Instance, "connection");
		Assert.Equal(conn, Multiplayer.StandInConnections(conn.RoomId).Single());
		Play.Do("deliver 28 Rlt28GoRoomStart s0,s1,s2 1000,1000,1000 1");
		Assert.Equal("Test", SceneManager.GetActiveScene().name);
		Play.Do("deliver 28 Rlt28StartGame 2 5");
		Play.Do("wait 4");
		Play.Do("deliver 28 Rlt28Raise 2 10 3");
		Play.Do("deliver 28 Rlt28ChangeTurn 1");
		Play.Do("tap buttons Call1Button");
		Assert.Equal("116(10, False, True)", conn.Sent.Last().ToString());
		Play.Do("deliver 28 Rlt28Call 1 10 7 false");
		Play.Do("deliver 28 Rlt28ChangeTurn 0");
		Play.Do("deliver 28 Rlt28Fold 0");
		Assert.Contains("jackpot/coinsDes: 38", Play.Screen());
		Assert.Equal("984,994,984", Coins());
		Play.Do("deliver 28 Rlt28Result 1 0,26,0");
		Assert.Equal("1010,994,984", Coins());
		Assert.True(((GameObject)Get(GlobalUI.instance, "showScoreButton")).activeSelf);
		// the return button sits on the hidden action bar
		Play.Do("tap buttons ReturnButton");
		Play.Do("wait 2");
		Assert.False(conn.Connected);
		Assert.Contains("[MainCenter2DUI]", Play.Screen());
		Play.NoErrors();
	}

	// Joining a table mid-game restores the pot, the stake, each seat's public balls and the turn; the local seat sits the round out.
	[Fact]
	public void TwentyEightRejoinMidGame()
	{
		Login();
		Play.Do("tap _28Enter OnClick");
		Play.Do("deliver 28 Rlt28GoRoomGaming s0,s1,s2 900,900,900 0 1 3 10 36 0:;1:4,6;2:8");
		Play.Do("wait 4");
		var maps = TwentyEightClient.instance.clientMaps;
		Assert.Equal("36", ((JackpotController)Get(GlobalUI.instance, "jackpot")).coinsDes.text);
		Assert.Equal(10, TwentyEightClient.instance.stake);
		Assert.Equal("0:|2:8|1:4,6", string.Join("|", maps.Select(m => m.clientID + ":" + string.Join(",", m.allPublicBall))));
		Assert.False(maps[0].canActive);
		Assert.False(((GameObject)Get(GlobalUI.instance, "buttons")).activeSelf);
		Play.NoErrors();
	}

	static void Login()
	{
		Play.Start();
		PlayerPrefs.SetInt("TutorialState", 6);
		Play.Do("tap LoginUI OnPressGuestHandler");
		Play.Do("wait 3");
	}

	// A new player's slot spin draws from the server's weights (the generous row 2 for the first 20 spins) and records stake and payout.
	[Fact]
	public void SlotSpinRecordsItsPayout()
	{
		Login();
		var s = SlotsManager.Instance;
		s.Getweight();
		Engine.Run(0.5f);
		s.StartSlot(100);
		string sid = PlayerDataManager.Instance.currRoledata.serverID;
		Assert.Equal(2, s.UseWhichOne);
		Assert.Equal(1f, s.rate[2].Sum(), 3);
		Assert.Equal(s.m < 2 ? (int)(s.odds[s.m] * s.Jackpot) : (int)(100 * s.odds[s.m]), s.addCoinsThis);
		Assert.Equal(100, PlayerPrefs.GetInt("usedCoins100" + sid));
		Assert.Equal(s.addCoinsThis, PlayerPrefs.GetInt("wincoins100" + sid));
		Assert.Equal(s.addCoinsThis - 100, PlayerPrefs.GetInt("loseCoins100" + sid));
		Play.NoErrors();
	}

	// The lucky turntable lands on an entry of the "Lucky Spin" list and pays it into the player's stored coins, cash or boxes.
	[Fact]
	public void TurntableSpinPaysItsPrize()
	{
		Login();
		var t = (LuckyBigTurntable)UIManager.Instance.CreateUI("LuckyBigTurntable");
		Engine.Run(1f);
		var assets = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCoinsAssets;
		long coins = assets.GetLong("Coins", 0); int cash = assets.GetInt("Cash", 0), box = assets.GetInt("Box", 0);
		t.OnClick();
		Engine.Run(6f);
		var item = t.WrapItemsList[t.RewardIndex];
		assets = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCoinsAssets;
		Assert.Equal(coins + (item.ItemType == 1 ? item.ItemNum : 0), assets.GetLong("Coins", 0));
		Assert.Equal(cash + (item.ItemType == 2 ? item.ItemNum : 0), assets.GetInt("Cash", 0));
		Assert.Equal(box + (item.ItemType == 3 ? item.ItemNum : 0), assets.GetInt("Box", 0));
		Assert.True(t.RewardObj.activeSelf);
		Assert.Contains((item.ItemType == 0 ? 1 : item.ItemNum).ToString(), t.RewardLable.text);
		Play.NoErrors();
	}

	// The web view sample opens the page its scene names from StreamingAssets.
	[Fact]
	public void LocalHtmlSceneLoadsItsPage()
	{
		Play.Start(false);
		SceneManager.LoadScene("LocalHTML");
		Engine.Step();
		Play.Do("tap LocalHTMLSceneManager LoadFromFile");
		Assert.True(System.IO.File.Exists(new System.Uri(GameObject.Find("WebView").GetComponent<UniWebView>().url).LocalPath));
		Play.NoErrors();
	}

	// The sandbox racks its eleven balls; a ball sent head-on into a resting one hands it most of its speed, keeping the total.
	[Fact]
	public void PhysicsSandboxBallsCollide()
	{
		Play.Start(false);
		SceneManager.LoadScene("PhysicsSandbox");
		Engine.Step();
		var balls = (System.Collections.Generic.List<NewBallController>)Get(Object.FindObjectOfType<PhysicsTest>(), "ballsList");
		Assert.Equal(new Vector3(29.14f, 0, 0), balls[3].transform.localPosition);
		balls[10].transform.localPosition = Vector3.zero;
		balls[0].transform.localPosition = new Vector3(-1.14f, 0, 0);
		balls[0].v = new Vector3(100f, 0, 0);
		Engine.Step();
		Assert.Equal(100f, balls[0].v.x + balls[10].v.x, 2);
		Assert.InRange(balls[10].v.x, 74f, 100f);
		Assert.Equal(0f, balls[10].v.z, 3);
		Play.NoErrors();
	}
}
