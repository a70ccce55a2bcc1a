using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PlayerIOClient;
using UnityEngine;
using Xunit;

public class EconomyTests
{
	// A new player in the menu.
	static void Menu()
	{
		Play.Start();
		PlayerPrefs.SetInt("TutorialState", 6);
		Play.Do("tap LoginUI OnPressGuestHandler");
		Play.Do("wait 3");
	}

	static string Id { get { return PlayerDataManager.Instance.currRoledata.serverID; } }

	// What the server holds for this player.
	static DatabaseObject Stored(string table, string key = null)
	{
		DatabaseObject found = null;
		DataManager.Instance.Client.BigDB.Load(table, key ?? Id, o => found = o);
		Play.Do("wait 0.3"); // the answer comes after a round trip
		return found;
	}

	// The player's balance as the server would have it from earlier play.
	static void Has(int cash, long coins)
	{
		var db = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCoinsAssets;
		db.Set("Cash", cash);
		db.Set("Coins", coins);
		db.Save();
		PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash = cash;
		PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins = coins;
	}

	static T UI<T>(string name) where T : class { return UIManager.Instance.GetUI(name) as T; }

	[Fact]
	public void ShopSellsCoinsAndBoxesForGemsAndTheBoxGivesAFragment()
	{
		Menu();
		Has(300, 200);
		Play.Do("tap MainLeftBottomUI OnPressShopPanel");
		Play.Do("tap ShopUI OnPressGoldHandler");
		Play.Do("tap GoldComponentUIScript#1 OnPressBuyHandler");
		Assert.Contains("Spend 10 jewels for 1100 coins?", Play.Screen());
		Play.Do("tap WarnningUI OnPressSureHandler");
		Play.Do("wait 3"); // the coins count up into the balance
		Assert.DoesNotContain("[Loading]", Play.Screen());
		Play.Do("tap ShopUI OnPressBoxHanlder");
		Play.Do("tap TreasureComponentUIScript#0 OnPressPurchaseHandler");
		Play.Do("tap WarnningUI OnPressSureHandler");
		var coins = Stored("PlayerCoinsAssets");
		Assert.Equal((1300L, 275, 1), (coins.GetLong("Coins"), coins.GetInt("Cash"), coins.GetInt("Box")));
		Assert.Contains("coinsLabel: 1,300", Play.Screen());

		Play.Do("tap MainLeftTopUI OnPressTreasurehandler");
		Play.Do("tap OpenBoxUI OnPressOpenBoxHandler");
		Play.Do("wait 3");
		Assert.Equal(0, Stored("PlayerCoinsAssets").GetInt("Box"));
		Assert.Contains("You got a piece of", Play.Screen());
		Assert.Single(Stored("PlayerCueFragsAssets").Properties);

		// two queued rewards of other amounts: a grant is credited once, and its jewels too
		Has(0, 0);
		GoldAndDiamongManager.Instance.Add(new GoldAndDiamondData("ShopUI", 500, 0, null));
		GoldAndDiamongManager.Instance.Add(new GoldAndDiamondData("ShopUI", 700, 0, null));
		GoldAndDiamongManager.Instance.SetGoldOrDiamondEffect(500, 20);
		var balance = PlayerDataManager.Instance.currRoledata.playerCoinsAssets;
		Assert.Equal((500L, 20), (balance.Coins, balance.Cash));
		Play.NoErrors();
	}

	[Fact]
	public void AGemPackNotPaidStaysAnUnpaidOrderAndGivesNothing()
	{
		Menu();
		Play.Do("tap MainLeftBottomUI OnPressShopPanel");
		Play.Do("tap ShopUI OnPressDiamondHandler");
		Play.Do("tap DiamondScript#0 OnPressBuyHandler");
		Play.Do("wait 3");
		var order = Stored("PurchaseOrder", "0");
		Assert.Equal((Id, "jewel_8", 0), (order.GetString("sid"), order.GetString("productid"), order.GetInt("state")));
		Assert.Equal(0, Stored("PlayerCoinsAssets").GetInt("Cash"));
		Assert.Contains("cashLabel: 0", Play.Screen());
		Play.NoErrors();
	}

	[Fact]
	public void ACueIsBoughtForCoinsThenUsed()
	{
		Menu();
		Has(0, 5000);
		Play.Do("tap MainLeftBottomUI OnPressCuesHandler");
		Play.Do("tap ShopCuesComponentUI#0 OnPressBuyCuesHandler");
		Play.Do("tap WarnningUI OnPressSureHandler");
		Assert.Equal(4000, Stored("PlayerCoinsAssets").GetLong("Coins"));
		Assert.Equal(13, Stored("PlayerCuesAssets").GetArray("CuesList").GetObject(1).GetInt("Id"));

		Play.Do("tap ShopCuesUI OnPressOwnedButtonHandler");
		Play.Do("tap ShopCuesComponentUI#1 OnPressUseCuesHandler");
		Assert.Equal(13, Stored("UserBase").GetInt("UsingCue"));
		Assert.Contains("UseLabel: In use", Play.Screen().Split(new[] { "[ShopCuesComponentUI1]" }, StringSplitOptions.None)[1]);

		// the rows rebuilt: the first cue can be used again
		Play.Do("tap ShopCuesUI OnPressCoinsHandler");
		Play.Do("tap ShopCuesUI OnPressOwnedButtonHandler");
		var row = (ShopCuesComponentUI)UIManager.Instance.GetComponentUI("ShopCuesComponentUI", 1);
		Assert.Equal(400, row.cueid);
		Assert.True(row.UseTrans.isEnabled);
		Play.NoErrors();
	}

	// The free cue after a first match: rented for two days, then back to cue 400 and offered at half
	// price; buying it keeps it for good and completes an achievement.
	[Fact]
	public void AFreeCueRunsOutAndIsBoughtAtHalfPrice()
	{
		Menu();
		// the server time runs on with the game's clock
		var start = TimeManager.Instance.ServerTime;
		Play.Do("wait 5");
		Assert.InRange((TimeManager.Instance.ServerTime - start).TotalSeconds, 5, 6);
		// the first match ended a day and a half ago
		PlayerPrefs.SetString("ActivityRewardClaimTime" + Id, TimeManager.Instance.ServerTime.AddDays(-1.5).ToString());
		Play.Do("tap MainRightTopUI OnPressClaimRewardHandler");
		Assert.True(UI<PopupFreeCueUI>("PopupFreeCueUI").ClaimBtn.isEnabled);
		Play.Do("tap PopupFreeCueUI OnPressReceiveCueHanlder");
		Assert.Equal(36, Stored("UserBase").GetInt("UsingCue"));
		Play.Do("tap MainLeftBottomUI OnPressCuesHandler");
		Play.Do("tap ShopCuesUI OnPressJewlesHandler");
		// with a cue rented, the gem tab still lists every gem cue
		var gemCues = (List<int>)typeof(ShopCuesUI).GetField("RealContainsCuesID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UI<ShopCuesUI>("ShopCuesUI"));
		Assert.Equal(JsonManager.Instance.cuesShopConfigure.JewelsTabID, gemCues.OrderBy(id => id));

		var cues = Stored("PlayerCuesAssets");
		cues.GetArray("CuesList").GetObject(1).Set("GotTime", DateTime.UtcNow.AddDays(-2.5));
		cues.Save();
		Has(0, 20000);
		Play.Restart();
		Play.Do("wait 3");
		Assert.Equal(400, Stored("UserBase").GetInt("UsingCue"));
		Play.Do("tap MainRightTopUI OnPressBuyCueHandler");
		Assert.Contains("CueHalfPrice: 0", Play.Screen());
		Play.Do("tap PopupBestOfferUI OnPressBuyCueHanlder");
		Play.Do("tap WarnningUI OnPressSureHandler");
		Assert.Equal(8000, Stored("PlayerCoinsAssets").GetLong("Coins"));
		Assert.Equal(-1, Stored("PlayerCuesAssets").GetArray("CuesList").GetObject(1).GetInt("LifeTime"));
		Assert.True(DataManager.Instance.Client.Achievements.Get("upgrade0").Completed);
		Assert.Contains("[ReachedHintUI]", Play.Screen());
		Play.NoErrors();
	}

	[Fact]
	public void DailySignInGivesTheFirstDayReward()
	{
		Menu();
		Play.Do("tap MainLeftBottomUI OnPressActivityPanel");
		Play.Do("wait 3");
		Assert.Contains("desLabel: Signed in 0 days", Play.Screen());
		Play.Do("tap ActivitySignComponentUI#0 OnPressHandler");
		Play.Do("wait 1");
		Assert.Contains("desLabel: Signed in 1 days", Play.Screen());
		Assert.Equal(300, Stored("PlayerCoinsAssets").GetLong("Coins"));
		Assert.Equal(1, Stored("PlayerActivityAssets").GetObject("2").GetInt("count"));

		// the last sign-in on the same day of the month a year ago does not stop today's
		var signs = Stored("PlayerActivityAssets");
		signs.GetObject("2").Set("time", DateTime.UtcNow.AddYears(-1));
		signs.Save();
		PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerActivityAssets = null;
		PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqSignHandler(2, false);
		Play.Do("wait 1");
		Assert.Equal(2, Stored("PlayerActivityAssets").GetObject("2").GetInt("count"));
		Play.NoErrors();
	}

	[Fact]
	public void ATalentPointIsSpent()
	{
		Menu();
		var tech = Stored("PlayerTechAssets");
		tech.Set("Last", 2);
		tech.Save();
		PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets = null;
		Play.Do("tap MainLeftTopUI OnPressTalentHandler");
		Play.Do("tap TechnologyComponentUI#0 OnPressAddButtonHandler");
		tech = Stored("PlayerTechAssets");
		Assert.Equal(1, tech.GetInt("Last"));
		Assert.Contains("lastPoint: 1", Play.Screen());

		// a point past the cap of 60 is refused and the free point stays, also through the next save
		tech = Stored("PlayerTechAssets");
		tech.Set("Force", 60);
		tech.Save();
		var room = PlayerIODataBaseServerSessionManager.Instance.MyRoom;
		room.PlayerTechAssets = null;
		room.AddThechnologyPoint(0, 1);
		room.AddLastTechnologyPoint(0);
		Play.Do("wait 1");
		Assert.Equal(1, Stored("PlayerTechAssets").GetInt("Last"));
		Play.NoErrors();
	}

	[Fact]
	public void TheWeeklyRankingListsThisWeeksWinners()
	{
		Menu();
		int week = WorldRankManager.Instance.GetThisWeekNumber();
		foreach (var p in new[] { "Ann|900", "Bob|4000" })
		{
			var o = new DatabaseObject();
			o.Set("NickName", p.Split('|')[0]); o.Set("Level", 3); o.Set("Week1", week); o.Set("Winnings1", long.Parse(p.Split('|')[1]));
			DataManager.Instance.Client.BigDB.CreateObject("UserBase", p.Split('|')[0], o, x => { });
		}
		Play.Do("tap MainLeftBottomUI OnPressRankPanel");
		Play.Do("wait 2");
		var s = Play.Screen();
		Assert.True(s.IndexOf("Bob") >= 0 && s.IndexOf("Bob") < s.IndexOf("Ann"), s);
		Play.NoErrors();
	}

	// Top of last week's world and country boards: the first login of the week offers the reward.
	[Fact]
	public void LastWeeksRankRewardIsOfferedAtTheFirstLoginOfTheWeek()
	{
		Menu();
		int week = WorldRankManager.Instance.GetThisWeekNumber();
		var u = Stored("UserBase");
		u.Set("Level", 2); u.Set("Country", "US"); u.Set("Week1", week - 1); u.Set("Winnings1", 500L);
		u.Set("GotWeek", week - 2); u.Set("GotCountryWeek", week - 2);
		u.Save();
		Play.Restart();
		Play.Do("wait 3");
		Assert.Contains("[PopupRankRewardUI]", Play.Screen());
		Play.Do("tap PopupRankRewardUI OnPressClaimHandler");
		var coins = Stored("PlayerCoinsAssets");
		Assert.Equal((280, 9), (coins.GetInt("Cash"), coins.GetInt("Box")));
		Assert.Equal(week, Stored("UserBase").GetInt("GotWeek"));

		Play.Restart();
		Play.Do("wait 3");
		Assert.DoesNotContain("[PopupRankRewardUI]", Play.Screen());
		Play.NoErrors();
	}

	// Ten exp short of level 5, the player concedes to the computer: the loser's 18 exp raise the level,
	// the level reward is paid, the match end shows the level-up popup, and the menu offers the level 5 gift.
	[Fact]
	public void ExpFromAMatchRaisesTheLevel()
	{
		Menu();
		var u = Stored("UserBase");
		u.Set("Level", 4); u.Set("Exp", 990L);
		u.Save();
		Play.Restart();
		Play.Do("wait 3");
		Play.Do("tap Main2DComponentUI#0 OnPressOpenUIHandler");
		Play.Do("tap ContestButtonComponentUI#1 OnPressEnterHandler");
		Play.Do("tap ContestButtonComponentUI#1 OnPressEnterHandler");
		// no player takes the seat: the computer plays
		var room = Multiplayer.StandInConnections(PlayerPrefs.GetString(Id + "RoomId"))[0];
		room.Deliver(new Message(MsgType.RltSingleRoomMatchResult.ToString(), 0, "Faild"));
		Play.Do("wait 16");
		Play.Do("tap GameSceneLeftTopUI OnPressOptionButtonHandler");
		Play.Do("tap PopupLeaveUI OnPressLeaveHandler");
		Play.Do("wait 3");
		u = Stored("UserBase");
		Assert.Equal((5, 1008L, 25u), (u.GetInt("Level"), u.GetLong("Exp"), u.GetUInt("Vip")));
		Assert.Equal(1, Stored("PlayerCoinsAssets").GetInt("Cash"));
		Assert.Contains("[PopUpLevelUpUI]\n  VipPoints: +25\n  TechPoints: +0\n  CashLabel: +1\n  CoinsLabel: +8\n  LevelLabel: 5", Play.Screen());
		// no reward video ever fills: its button gives nothing
		Play.Do("tap BattleEndUI RewardVedioButtonOnPressHandler");
		Play.Do("tap PopUpLevelUpUI OnPressCloseHandler");
		Play.Do("wait 2");
		Assert.DoesNotContain("[PopUpLevelUpUI]", Play.Screen());
		Assert.DoesNotContain("[RewardVideoPopupComponentUI", Play.Screen());
		Play.Do("tap BattleEndUI OnPressBackHandler");
		Play.Do("wait 3");
		Assert.Contains("[PopUpLevelGiftUI]\n  OriginalPriceLabel: $2.99", Play.Screen());
		Play.NoErrors();
	}

	// Nothing local opens the seven-day sign: the server credits the day's reward and pushes the notice; the
	// menu holds the amount back, shows the popup over the menu, and claiming counts the coins in.
	[Fact]
	public void ASevenDaySignPushedByTheServerIsClaimed()
	{
		Menu();
		Has(0, 700);
		Play.Do("tap Main2DComponentUI#0 OnPressOpenUIHandler");
		Play.Do("tap ContestButtonComponentUI#1 OnPressEnterHandler");
		Play.Do("tap ContestButtonComponentUI#1 OnPressEnterHandler");
		var room = Multiplayer.StandInConnections(PlayerPrefs.GetString(Id + "RoomId"))[0];
		room.Deliver(new Message(MsgType.Rlt7DaysSign.ToString(), 3, "1|500#"));
		Play.Do("wait 35"); // no opponent: back to the menu
		var sign = UI<SevenDaysSignUI>("SevenDaysSignUI");
		Assert.True(sign.GetObj[1].activeSelf && !sign.GetObj[2].activeSelf);
		Assert.Contains("coinsLabel: 200", Play.Screen());
		Play.Do("tap SevenDaysSignUI OnPressSignButtonHandler");
		Play.Do("wait 4");
		var s = Play.Screen();
		Assert.DoesNotContain("[SevenDaysSignUI]", s);
		Assert.Contains("coinsLabel: 700", s);
		Assert.Equal(700, Stored("PlayerCoinsAssets").GetLong("Coins"));
		Play.NoErrors();
	}
}
