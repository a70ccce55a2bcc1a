/*
 * Stores one player's persistent game data in PlayerIO BigDB and applies the economy changes the
 * client requests. These cover coins and cash, experience and levels, VIP points, cues and
 * fragments, tech points, activities, cups, ranking rewards, purchases and achievements. Init must
 * run first: it resolves the per-player key sid from the "serverid" table, and the other
 * per-player tables are loaded by that key. Each table is cached in a public DatabaseObject field
 * by a lazy Prepare method. Setting a field to null makes the next Prepare reload it, which is how
 * save conflicts (StaleVersion) are retried from fresh data. Operations are chains of asynchronous
 * load, edit and save callbacks that end by telling the client through a Protocol message's
 * handler(), and that fan out to shared helpers such as AddAssets, AddVip and
 * AddAchievementsProgress.
 */
using System;
using System.Collections.Generic;
using PlayerIOClient;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class ClientMyRoom
{
    /// <summary>
    /// Record from the "serverid" table, loaded by the connect user id in Init; its "id" field
    /// supplies sid.
    /// </summary>
    public DatabaseObject PlayerServerID;//字典
    /// <summary>
    /// The DatabaseObject fields from here on each cache one per-player table loaded by sid. Null
    /// means the table is not loaded yet or was dropped after a save conflict, and the matching
    /// Prepare method loads it again on the next use.
    /// </summary>
    public DatabaseObject PlayerUserBase;//UserBase{string id,int Level,int Exp,timeMac}
    public DatabaseObject PlayerCoinsAssets;//{string id,long Coins,int Cash,int Box}
	public DatabaseObject PlayerContestAssets;
    public DatabaseObject PlayerCueFragsAssets;//字典 int cueId,int FragsCount
    public DatabaseObject PlayerCuesAssets;//数组{CuesID,int UsedCount;...}
	public DatabaseObject PlayerFirstBuyAssets;
    public DatabaseObject PlayerActivityAssets;//连续签到活动，跟towerActivity活动接龙活动

    public DatabaseObject PlayerTechAssets;//技能点

	 public DatabaseObject PlayerCupsAssets;//奖杯赛

    /// <summary>
    /// Connection set by Init; BigDB loads and achievement calls in this class go through it,
    /// except the cup lookup in AddCupsProgress.
    /// </summary>
    private Client client;
    /// <summary>
    /// Key for the per-player tables, also stamped on purchase orders. Init reads it back from the
    /// stored "id" field, so the random padding that Encrypt adds is produced only once, on the
    /// first login.
    /// </summary>
    private string sid;
    /// <summary>
    /// Substitution table for Encrypt and Decrypt. Index 0 to 25 stands for the letters a to z and
    /// 26 to 35 for the digits 0 to 9, so it needs 36 characters.
    /// </summary>
    private string key = "POC6VSQMA7dxNu3e1g4ifjyk520zltr9bH8w";
	/// <summary>
	/// Filler alphabet for Encrypt; random.Next(0, 36) indexes it, so it needs at least 36
	/// characters.
	/// </summary>
	private string c = "Bh_JKEUsm_cvsDhI_sDGFaosD_hsFUshs_sD";
    /// <summary>
    /// Ascending cumulative weights for OpenBox, parallel to AwardCueID, whose last entry is the
    /// size of the draw range. Entry i covers draws from the previous entry up to one less than its
    /// own. The first 20 entries each span 85 draws, the next 15 span 16 and the last three span 6.
    /// </summary>
    private int[] CueFragsProbability = new int[] { 85,170,255,340,425,510,595,680,765,850,935,1020,1105,1190,1275,1360,1445,1530,1615,1700,1716,1732,1748,1764,1780,1796,1812,1828,1844,1860,1876,1892,1908,1924,1940,1946,1952,1958};
    /// <summary>
    /// Cue ids awarded by OpenBox, one per entry of CueFragsProbability; both arrays have 38
    /// entries and must stay the same length and order.
    /// </summary>
    private int[] AwardCueID = new int[] { 60,61,62,63,64,65,66,67,68,69,70,71,72,73,74,75,76,77,78,79,80,81,82,83,84,85,86,87,88,89,90,91,92,93,94,95,98,101};
    /// <summary>
    /// Order ids that DealOrder in this instance is currently processing. A true value makes a
    /// second DealOrder for the same id fail at once until the entry is set back to false.
    /// </summary>
    private Dictionary<int,bool> dealingOrderMap = new Dictionary<int, bool>();
    /// <summary>
    /// Cue granted when a tech reaches 60 points, indexed the same way as TechName.
    /// </summary>
    private int[] Cue2ID = new int[7] { 201, 203, 206, 205, 204, 202, 207 };//杆线技能点对应ID
    /// <summary>
    /// Field names in PlayerTechAssets, one per tech; the same name with a "Max" prefix stores the
    /// highest value ever reached. AddThechnologyPoint indexes this array with the client's index,
    /// which is valid from 0 to 6.
    /// </summary>
    private string[] TechName = new string[7] { "Force", "Aim", "Spin", "Trace", "Time", "Exp", "Coins" };
    public ClientMyRoom()
    {
    }

     /// <summary>
     /// Resets all caches, then resolves sid. A first login has no "id" in its serverid record, so
     /// one is made with Encrypt and saved, and the UserBase defaults are written before the server
     /// time is fetched. A returning player just reads the stored id. callback(true) comes only
     /// after GetServerTime succeeds, and any load or save failure reports false.
     /// </summary>
     public void Init(Client client,Action<bool> callback)
     {
        this.PlayerServerID = null;//按玩家id
        this.PlayerUserBase = null;
        this.PlayerCoinsAssets = null;
		this.PlayerContestAssets = null;
        this.PlayerCueFragsAssets = null;
        this.PlayerCuesAssets = null;//数组
		this.PlayerFirstBuyAssets = null;
		this.PlayerActivityAssets = null;
		this.PlayerTechAssets = null;
		this.PlayerCupsAssets = null;

        this.client = client;
        client.BigDB.LoadOrCreate("serverid", client.ConnectUserId, delegate (DatabaseObject obj)
        {
            PlayerServerID = obj;
            if (!obj.Contains("id"))
            {
                // Encrypt adds random padding, so later logins read back this saved value instead
                // of computing it again.
                obj.Set("id", Encrypt(client.ConnectUserId));
                sid = obj.GetString("id");
                // The UserBase defaults are only written after this save succeeds, so a failed
                // save reports false without creating any per-player record.
                obj.Save(false, () =>
                {
                    // 处理第一次玩家登录，服务器没有数据库对象的情况。
                    PreparePlayerUserBase(delegate (bool a)
                    {
                        if (!a)
                        {
                            callback(false);
                            return;
                        }

                        // GetServerTime sets TimeManager.Instance.ServerTime. Week numbers,
                        // activity windows, order dates and cue grant times read it later, and its
                        // result becomes the result of Init.
                        GetServerTime(delegate (bool b)
                        {
                            callback(b);
                        });

                    });

                }, delegate (PlayerIOError error)
                {
                    callback(false);
                });

                return;
            }
            else
            {
                sid = obj.GetString("id");
                Debug.Log(sid);

                GetServerTime(delegate (bool b)
                {
                    callback(b);
                });
            }

        }, delegate (PlayerIOError error)
        {
            callback(false);
        });
     }

     /// <summary>
     /// Drops every cached table without saving, so edits that were never saved are lost. sid and
     /// client are kept, so the next Prepare calls reload the same player.
     /// </summary>
     public void ClearData()
     {
         this.PlayerServerID = null;//按玩家id
         this.PlayerUserBase = null;
         this.PlayerCoinsAssets = null;
         this.PlayerContestAssets = null;
         this.PlayerCueFragsAssets = null;
         this.PlayerCuesAssets = null;//数组
         this.PlayerFirstBuyAssets = null;
         this.PlayerActivityAssets = null;
         this.PlayerTechAssets = null;
         this.PlayerCupsAssets = null;
     }

    /// <summary>
    /// 保存玩家昵称和头像
    /// </summary>
    /// <param name="nickName"></param>
    /// <param name="iconUrl"></param>
    public void SavePlayerNickName(string nickName, string iconUrl)
    {
        // A null or empty value leaves the stored NickName or IconUrl as it is, so either can be
        // changed alone; if UserBase fails to load, nothing happens.
        PreparePlayerUserBase(delegate (bool success)
        {
            if (success)
            {
                if (!string.IsNullOrEmpty(nickName))
                {
                    this.PlayerUserBase.Set("NickName", nickName);
                }
                if (!string.IsNullOrEmpty(iconUrl))
                {
                    this.PlayerUserBase.Set("IconUrl", iconUrl);
                }
                this.PlayerUserBase.Save();
            }

        });
    }

    /// <summary>
    /// 处理请求充能杆
    /// </summary>
    /// <param name="index">第几根杆</param>
    public void ReqReChargeCue(int index)
    {
        // Recharging sets UsedTimes back to 0; ConsumeCuesEnerge raises that count once per shot.
        // The price is the ChargeCost coins from the cue's config.
        this.PreparePlayerCuesAssets(delegate (bool success)
        {
            if (!success)
            {
                return;
            }
            DatabaseArray cuesArr = this.PlayerCuesAssets.GetArray("CuesList");
            // index is a position in CuesList, not a cue id. A missing list or an index at or
            // beyond its end ends the request with no reply.
            if (cuesArr == null || cuesArr.Count <= index)
            {
                return;
            }
            int cueId = cuesArr.GetObject(index).GetInt("Id");
            int costCoins = JsonManager.Instance.findCueByID(cueId).ChargeCost;
            // The cue is reset only after the coins are deducted and saved. With too few coins
            // ConsumeCoinsAndCash never calls back, so nothing changes and no reply is sent.
            this.ConsumeCoinsAndCash(costCoins, 0, () =>
            {
                cuesArr.GetObject(index).Set("UsedTimes", 0);
                // The coins spent count toward each of the six mechanic achievements.
                AddAchievementsProgress("mechanic0", costCoins, 0);
                AddAchievementsProgress("mechanic1", costCoins, 0);
                AddAchievementsProgress("mechanic2", costCoins, 0);
                AddAchievementsProgress("mechanic3", costCoins, 0);
                AddAchievementsProgress("mechanic4", costCoins, 0);
                AddAchievementsProgress("mechanic5", costCoins, 0);
                this.PlayerCuesAssets.Save();

                Protocol.RltReChargeCueSuccess msg = new Protocol.RltReChargeCueSuccess();
                msg.CueIndex = index;
                msg.handler();
            });
        });
    }

    /// <summary>
    /// Equips a cue only if its id is in CuesList. The first match loads UserBase, stores UsingCue
    /// and replies with the cue id and sid; an id the player does not own gets no reply.
    /// </summary>
    public void ReqChangeCue(int id)
    {
        this.PreparePlayerCuesAssets(delegate (bool success)
        {
            if (!success)
            {
                return;
            }
            // 先检查这个ID的杆子玩家是否拥有。
            DatabaseArray arr = this.PlayerCuesAssets.GetArray("CuesList");
            // Only the id is compared, so a timed cue counts as owned here whatever its LifeTime
            // is.
            for (int i = 0; i < arr.Count; i++)
            {
                if (arr.GetObject(i).GetInt("Id") == id)
                {
                    this.PreparePlayerUserBase(delegate (bool success2)
                    {
                        if (success2)
                        {
                            this.PlayerUserBase.Set("UsingCue", id);
                            this.PlayerUserBase.Save();

                            Protocol.RltChangeCue msg = new Protocol.RltChangeCue();
                            msg.CueID = id;
                            msg.ServerID = sid; 
                            msg.handler();
                        }
                    });
                    // Returns after the first match, so one request saves at most once even if the
                    // list holds the same id twice.
                    return;
                }
            }
        });
    }

    /// <summary>
    /// 共享订单的处理
    /// </summary>
    /// <param name="orderID"></param>
    /// <param name="channelID"></param>
    /// <param name="productID"></param>
    /// <param name="receipt"></param>
    public void ReqDealOrder(int orderID,int channelID,string productID,string receipt)
    {
        // DealOrder runs this callback only after the order record matches this player, channel
        // and product and has been saved as verified. The error callback is null, so rejected or
        // failed orders end without a reply here; an order already settled still gets the
        // RltDealOrder that DealOrder sends itself.
        this.DealOrder(orderID, channelID, productID, receipt, delegate ()
        {
			//普通商店
			if (!productID.Equals("coin_4000")
				&& !productID.Equals("jewel_30")
				&& !productID.Equals("goody_bag_45jewel"))
			{
                Console.WriteLine("productID:" + productID);
				// Every product except the three named in the condition above sets the
				// PurchasedUser flag.
				this.MarkAsPurchased();
			}
		
			//首充商店
			this.PreparePlayerFirstBuyAssets(delegate (bool success)
			{
                // Each product ID bought is remembered in the "arr" list of PlayerFirstBuyAssets.
                // multi is 2 the first time a product appears and 1 after that. Only the jewel_8
                // to jewel_1600 branches multiply by it, so a first jewel_48 credits 96 cash
                // before BuyCoinsAndCash applies the VIP rate.
                DatabaseArray idsArr = this.PlayerFirstBuyAssets.GetArray("arr");
               
				if (idsArr == null)
				{
					idsArr = new DatabaseArray();
				}
				int multi = 2;
				for (int i = 0;i < idsArr.Count;i++)
				{
					if (productID.Equals(idsArr.GetString(i)))
					{
						multi = 1;
						break; 
					}
				}
				// A repeat purchase saves nothing here; a new ID is added and saved before the
				// reward calls start.
				if (multi != 1)
				{
					idsArr.Add(productID);
					this.PlayerFirstBuyAssets.Save();
				}
				// Branches match the exact product ID string. An ID with no branch still gets the
				// RltDealOrder reply below, but no reward.
				if (productID.Equals("jewel_8"))
				{
					BuyCoinsAndCash(0, 8 * multi);
					AddVip(90);
				}
				else if (productID.Equals("jewel_18"))
				{
					BuyCoinsAndCash(0, 18 * multi);
					AddVip(230);
				}
				else if (productID.Equals("jewel_48"))
				{
					BuyCoinsAndCash(0, 48 * multi);
					AddVip(700);
				}
				else if (productID.Equals("jewel_100"))
				{
					BuyCoinsAndCash(0, 100 * multi);
					AddVip(1700);
				}
				else if (productID.Equals("jewel_230"))
				{
					BuyCoinsAndCash(0, 230 * multi);
					AddVip(4000);
				}
				else if (productID.Equals("jewel_666"))
				{
					BuyCoinsAndCash(0, 666 * multi);
					AddVip(12900);
				}
				else if (productID.Equals("jewel_1600"))
				{
					BuyCoinsAndCash(0, 1600 * multi);
					AddVip(31000);
				}
				else if (productID.Equals("goody_bag_8jewel"))
				{ 
					// The second argument picks one entry of the activity's Assets list; BuyGift
					// also checks that the activity is a gift activity and that the server time is
					// inside its window.
					BuyGift(1, 0);// 活动ID=1的超值大礼包，index为0，表示是那个8钻大礼包
				}
				else if (productID.Equals("goody_bag_18jewel"))
				{
					BuyGift(1, 1);
				}
				else if (productID.Equals("goody_bag_100jewel"))
				{
					BuyGift(1, 2);
				}
				else if (productID.Equals("level_gift_5"))
				{
					// The argument is the bit that BuyLevelGift checks in LevelGiftMask, so each
					// level gift is granted at most once per player.
					BuyLevelGift(0);
				}
				else if (productID.Equals("level_gift_10"))
				{
					BuyLevelGift(1);
				}
				else if (productID.Equals("level_gift_20"))
				{
					BuyLevelGift(2);
				}
				else if (productID.Equals("level_gift_30"))
				{
					BuyLevelGift(3);
				}
				else if (productID.Equals("level_gift_50"))
				{
					BuyLevelGift(4);
				}
				else if (productID.Equals("level_gift_60"))
				{
					BuyLevelGift(5);
				}
				else if (productID.Equals("coin_4000"))
				{
					// Coin packs also go through BuyCoinsAndCash, so the VIP GoldCoinsPurchase
					// rate scales them; multi is not applied to them.
					BuyCoinsAndCash(4000,0);
					AddVip(230);
				}
				else if (productID.Equals("coin_15000"))
				{
					BuyCoinsAndCash(15000, 0);
					AddVip(700);
				}
				else if (productID.Equals("coin_40000"))
				{
					BuyCoinsAndCash(40000, 0);
					AddVip(1700);
				}
				else if (productID.Equals("coin_100000"))
				{
					BuyCoinsAndCash(100000, 0);
					AddVip(4000);
				}
				else if (productID.Equals("coin_400000"))
				{
					BuyCoinsAndCash(400000, 0);
					AddVip(12900);
				}
				else if (productID.Equals("coin_1200000"))
				{
					BuyCoinsAndCash(1200000, 0);
					AddVip(31000);
				}
				else if (productID.Equals("jewel_30"))
				{
					BuyCoinsAndCash(0, 30);
					AddVip(230);
				}
				else if (productID.Equals("jewel_90"))
				{
					BuyCoinsAndCash(0, 90);
					AddVip(700);
				}
				else if (productID.Equals("jewel_200"))
				{
					BuyCoinsAndCash(0, 200);
					AddVip(1700);
				}
				else if (productID.Equals("jewel_450"))
				{
					BuyCoinsAndCash(0, 450);
					AddVip(4000);
				}
				else if (productID.Equals("jewel_1400"))
				{
					BuyCoinsAndCash(0, 1400);
					AddVip(12900);
				}
				else if (productID.Equals("jewel_3300"))
				{
					BuyCoinsAndCash(0, 3300);
					AddVip(31000);
				}
				else if (productID.Equals("goody_bag_45jewel"))
				{
					// Bundles go straight to AddAssets, so no VIP purchase rate applies to their
					// coins or cash. Their VIP points still pass through AddVip and its VIPBonus.
					AssetStruct data = new AssetStruct();
					data.addCoins(5000);
					data.addCash(45);
					data.addVip(230);
					this.AddAssets(data);
				}
				else if (productID.Equals("goody_bag_200jewel"))
				{
					AssetStruct data = new AssetStruct();
					data.addCoins(20000);
					data.addCash(200);
					data.addBox(2);
					data.addVip(700);
					this.AddAssets(data);
				}
				else if (productID.Equals("goody_bag_500jewel"))
				{
					AssetStruct data = new AssetStruct();
					data.addCoins(60000);
					data.addCash(500);
					data.addBox(5);
					data.addVip(1700);
					this.AddAssets(data);
				}

				// The confirmation follows the reward calls as soon as they start, not when they
				// finish, since each of them saves asynchronously.
				Protocol.RltDealOrder msg = new Protocol.RltDealOrder();
				msg.OrderID = orderID;
				msg.handler();
			});
        }, null);
    }

    /// <summary>
    /// 关卡中实时修改金钱和钻石数
    /// </summary>
    /// <param name="coins"></param>
    /// <param name="cash"></param>
    public void ChangeCoinsCashInClient(long coins = 0, int cash = 0)
    {
        // Changes only the cached coin record and mirrors it into PlayerDataManager; nothing here
        // saves it, so BigDB sees the change only when PlayerCoinsAssets is saved later. A missing
        // Coins field reads as 200, the same start value that PreparePlayerCoinsAssets writes.
        this.PreparePlayerCoinsAssets(delegate (bool success)
        {
            if (!success)
            {
                return;
            }
            this.PlayerCoinsAssets.Set("Coins", this.PlayerCoinsAssets.GetLong("Coins", 200L) + coins);
            this.PlayerCoinsAssets.Set("Cash", this.PlayerCoinsAssets.GetInt("Cash", 0) + cash);
            PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins = this.PlayerCoinsAssets.GetLong("Coins");
            PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash = this.PlayerCoinsAssets.GetInt("Cash");
        });
    }

    /// <summary>
    /// Like ChangeCoinsCashInClient, this edits only the cache and the client role data without
    /// saving. It raises Level by at most one per call and keeps the whole sum in Exp.
    /// </summary>
    public void ChangeExpInClient(long exp = 0)
    {
        this.PreparePlayerUserBase(delegate (bool success)
        {
            if (success)
            {
                this.PlayerUserBase.Set("Exp", this.PlayerUserBase.GetLong("Exp", 0L) + exp);

                if (MathHelper.Instance.GetExpByLevel(this.PlayerUserBase.GetInt("Level", 0)) <= this.PlayerUserBase.GetLong("Exp", 0L))
                {
                    this.PlayerUserBase.Set("Level", this.PlayerUserBase.GetInt("Level", 0) + 1);
                }
                PlayerDataManager.Instance.currRoledata.userbase.Exp = this.PlayerUserBase.GetLong("Exp", 0);
                PlayerDataManager.Instance.currRoledata.userbase.Level = this.PlayerUserBase.GetInt("Level", 0);
            }
        });
    }

    /// <summary>
    /// Settles a finished single-player match, where sid is the winner's server id and the room
    /// number comes from the server object of the current game type. The winner gets coins minus
    /// tax plus win experience, the loser gets only loss experience, and both get contest
    /// statistics. In room 9 an Elo-style rating also moves between the player and a shared AI
    /// score.
    /// </summary>
    public void PlayWithAIResult(string sid)
    {
        long WinExp = 0, WinCoins = 0, LoseExp = 0, LoseCoins = 0; int RoomId = 0;
        List<SingleRoomUIInfoConfigure> room = null;
        // The config list only serves as a guard: any game type other than the three single-player
        // types returns before anything is recorded.
        if(DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
        {
            RoomId = SnookerClientServer.Instance.RoomID;
            room = JsonManager.Instance.singleRoomConfigureSnooker;
        }
        else if(DataManager.Instance.GameType == GameType.SingleOnline8Ball)
        {
            RoomId = ClientServer.Instance.RoomID;
            room = JsonManager.Instance.singleRoomConfigure8Ball;
        }
        else if(DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
        {
            RoomId = SideClientServer.Instance.RoomID;
            room = JsonManager.Instance.singleRoomConfigure9Ball;
        } 
        if(room == null)
        {
            return;
        }
        // Rooms 100 and 101 pay like rooms 1 and 2. Any other room id leaves every reward at 0, so
        // the game still counts as played but grants nothing.
        if (RoomId == 1)
        {
            WinCoins = 20; WinExp = 80; LoseExp = 18;
        }
        else if (RoomId == 2)
        {
            WinCoins = 40; WinExp = 180; LoseExp = 38;
        }
        else if (RoomId == 3)
        {
            WinCoins = 200; WinExp = 388; LoseExp = 88;
        }
        else if (RoomId == 4)
        {
            WinCoins = 400; WinExp = 688; LoseExp = 138;
        }
        else if (RoomId == 5)
        {
            WinCoins = 2000; WinExp = 1888; LoseExp = 388;
        }
        else if (RoomId == 6)
        {
            WinCoins = 4000; WinExp = 2888; LoseExp = 588;
        }
        else if (RoomId == 7)
        {
            WinCoins = 20000; WinExp = 3888; LoseExp = 888;
        }
        else if (RoomId == 8)
        {
            WinCoins = 40000; WinExp = 4888; LoseExp = 988;
        }
        else if (RoomId == 9)
        {
            WinCoins = 200000; WinExp = 6888; LoseExp = 1388;
        }
        else if (RoomId == 100)
        {
            WinCoins = 20;WinExp = 80; LoseExp = 18;
        }
        else if(RoomId == 101)
        {
            WinCoins = 40;WinExp = 180; LoseExp = 38;
        }
        // Snooker doubles the coins and triples both experience values, so snooker room 3 pays 400
        // coins and 1164 win experience.
        if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)//斯诺克翻两倍
        {
            WinCoins = WinCoins * 2;
            WinExp = WinExp * 3;
            LoseExp = LoseExp * 3;
        }
        if (sid.Equals(this.sid))
        {
            // Integer tax of one twentieth: 200 coins give a tax of 10 and a credit of 190, and
            // any win under 20 coins pays no tax.
            long taxPay = WinCoins / 20;
            // 赢了。
            Protocol.RltGameFinishedResult msg = new Protocol.RltGameFinishedResult();
            // The same message object is sent twice: first with the coin gain and IsExpOrCoins
            // true, then again with the experience and IsExpOrCoins false.
            msg.Data = WinCoins - taxPay;
            msg.IsExpOrCoins = true;
            this.AddCoinsAssets(msg.Data, 0);
            msg.handler();

			// Only room 9 moves the rating. The player's "score" is kept in PlayerCoinsAssets and
			// the AI's shared score in the MixConfigure record "AIScore", and both read as 1500
			// when missing.
			if (RoomId == 9)
			{
				client.BigDB.Load("MixConfigure", "AIScore", delegate(DatabaseObject obj)
				{
					//系数k为常数时
					float myscore = this.PlayerCoinsAssets.GetFloat("score", 1500);
					float aiscore = obj.GetFloat("score", 1500);

					// ea is the AI's expected chance of winning, and each side moves by ea times
					// its own K. With both scores at 1500, ea is 0.5 and K is 30, so the player
					// rises to 1515 and the AI falls to 1485.
					float ea = 1 / (1+(float)Math.Pow(10, (myscore - aiscore) / 400.0f)); 

					myscore = myscore + ea * CalculateParamK(myscore); 
					aiscore = aiscore - ea * CalculateParamK(aiscore);
					//第一种方法，适用于前期只有小部分玩家参与，不需要个人化计算
					obj.Set("score", aiscore);
					this.PlayerCoinsAssets.Set("score",myscore);

					obj.Save();
					this.PlayerCoinsAssets.Save();
				});                
			}

            // Week winnings get the after-tax amount. AddSingleContestRecord is given the gross
            // amount and the tax and subtracts the tax itself.
            this.AddWeekWinnins(WinCoins - taxPay);
            this.AddExp(WinExp);
            this.AddSingleContestRecord(true, WinCoins, (int)taxPay);

            msg.IsExpOrCoins = false;
            msg.Data = WinExp;
            msg.handler();
            // Snooker adds 100 to the room id, so 8-ball room 3 feeds cup 3 and snooker room 3
            // feeds cup 103; the other two game types share the plain room ids.
            int cupId = DataManager.Instance.GameType == GameType.SingleOnlineSnooker ? 100 + RoomId : 0 + RoomId;
            this.AddCupsProgress(cupId);
        }
        else
        {
			if (RoomId == 9)
			{
				client.BigDB.Load("MixConfigure", "AIScore", delegate (DatabaseObject obj)
				{
					//系数k为常数时
					float myscore = this.PlayerCoinsAssets.GetFloat("score", 1500);
					float aiscore = obj.GetFloat("score", 1500);

					// Here ea is the player's expected chance of winning, and the player loses ea
					// times K. Two ratings of 1500 move to 1485 for the player and 1515 for the
					// AI.
					float ea = 1 / (1 + (float)Math.Pow(10, (aiscore - myscore) / 400.0f));

					myscore = myscore - ea * CalculateParamK(myscore);
					aiscore = aiscore + ea * CalculateParamK(aiscore);
					//第一种方法，适用于前期只有小部分玩家参与，不需要个人化计算
					obj.Set("score", aiscore);
					this.PlayerCoinsAssets.Set("score", myscore);

					obj.Save();
					this.PlayerCoinsAssets.Save();
				});
			}
			// A loss still grants LoseExp through AddExp, and the result message carries only
			// experience.
			this.AddExp(LoseExp);
            this.AddSingleContestRecord(false, 0, 0);
            // 输了
            Protocol.RltGameFinishedResult msg = new Protocol.RltGameFinishedResult();
            msg.IsExpOrCoins = false;
            msg.Data = LoseExp;
            msg.handler();
        }
    }

    /// <summary>
    /// 奖杯赛增加比赛场次
    /// </summary>
    /// <param name="cupId"></param>
    private void AddCupsProgress(int cupId)
    {
        // Counts one win toward cup cupId. The ServerCupsInfo record holds NeedWins, and the
        // player's "arr" list holds Progress and Count for each cup.
        this.PreparePlayerCupsAssets(delegate (bool success)
        {
            if (!success)
            {
                return;
            }
            // This load goes through DataManager.Instance.Client rather than the client field.
            DataManager.Instance.Client.BigDB.Load("ServerCupsInfo", cupId.ToString(), delegate (DatabaseObject cup)
            {
                DatabaseArray cupArr = this.PlayerCupsAssets.GetArray("arr");
                if (cupArr == null)
                {
                    cupArr = new DatabaseArray();
                    // A new array is stored on the object right away, so entries added to it below
                    // are saved with PlayerCupsAssets.
                    this.PlayerCupsAssets.Set("arr", cupArr);
                }

                // 拷贝的对象。
                DatabaseObject cupObj = null;

                for (int i = 0; i < cupArr.Count; i++)
                {
                    if (cupArr.GetObject(i).GetInt("Id") == cupId)
                    {
                        // 存在，则完成进度+1,完成次数不变
                        cupObj = cupArr.GetObject(i);
                        break;
                    }
                }

                // A cup the player has never played gets a new entry with Progress and Count at 0.
                if (cupObj == null)
                {
                    cupObj = new DatabaseObject();
                    cupObj.Set("Id", cupId);
                    cupObj.Set("Progress", 0);
                    cupObj.Set("Count", 0);
                    cupArr.Add(cupObj);
                }
                int prog = cupObj.GetInt("Progress");
                bool addCup = false;
                // The goal grows by one with each completion. With NeedWins 3, the first cup comes
                // on the third win (2 + 1 equals 3 + 0); progress then resets to 0, and the next
                // cup needs four more wins.
                if (prog + 1 == cup.GetInt("NeedWins") + cupObj.GetInt("Count"))
                {
                    // 完成进度+1归零，完成次数加1
                    cupObj.Set("Progress", 0);
                    cupObj.Set("Count", cupObj.GetInt("Count") + 1);
                    // 获得杯赛终结者成就奖励
                    addCup = true;
                }
                else
                {
                    // 完成进度加1
                    cupObj.Set("Progress", prog + 1);
                }
                // The achievement and the client message wait for the save to succeed.
                this.PlayerCupsAssets.Save(() =>
                {
                    if (addCup)
                    {
                        // Completing a cup also adds one to the "fledging" achievement.
                        this.AddAchievementsProgress("fledging", 1);
                    }

                    Protocol.RltAddCupProgressSuccess msg = new Protocol.RltAddCupProgressSuccess();
                    msg.AddCup = addCup;
                    msg.handler();

                });
            });
        });
    }

    /// <summary>
    /// 玩家升级
    /// </summary>
    /// <param name="level"></param>
    private void LevelUp(int level)
    {
        // AddExpNotCalculateVip calls this with the new level, once per level gained, before the
        // new level is saved.
        this.AddAchievementsProgress("growup0", 1);
        this.AddAchievementsProgress("growup1", 1);
        this.AddAchievementsProgress("growup2", 1);
        this.AddAchievementsProgress("growup3", 1);
        this.AddAchievementsProgress("growup4", 1);
        Protocol.RltLevelUp msg = new Protocol.RltLevelUp();
        msg.Level = level;
        // The message carries the fixed reward that the calls below credit: 8 coins, 1 cash, 25
        // VIP points and the skill point.
        msg.Cash = 1;
        msg.VipPoint = 25;
        msg.Coins = 8;// 升级加8金币
        // (level + 1) % 2 is 1 on even levels and 0 on odd ones, so reaching level 2 gives a skill
        // point and level 3 does not.
        msg.SkillPoint = (level + 1) % 2;
        msg.handler();
        // 奖励信息
        this.AddCoinsAssets(8, 1);
        this.AddVip(25);
        this.AddLastTechnologyPoint((level + 1) % 2);

        // Condition1 activities of type 2 take the level as absolute progress; Condition2
        // activities of type 2 count one more level-up.
        ChangeAchieve1ByConditionType(2, level);
        ChangeAchieve2ByConditionType(2, 1);
    }

    /// <summary>
    /// 验证订单
    /// </summary>
    /// <param name="orderID"></param>
    /// <param name="channelID"></param>
    /// <param name="productID"></param>
    /// <param name="receipt"></param>
    /// <param name="successCallBack"></param>
    /// <param name="errorCallBack"></param>
    private void DealOrder(int orderID, int channelID, string productID, string receipt, Action successCallBack, Action errorCallBack=null)
    {
        // 避免同时处理同一个订单
        if (dealingOrderMap.ContainsKey(orderID) && dealingOrderMap[orderID])
        {
            if(errorCallBack != null)
            {
                errorCallBack();
            }
            return;
        }

        // The order is marked as in progress before the asynchronous load. It is set back to false
        // when the order is settled, rejected or fails to load.
        dealingOrderMap[orderID] = true;
        // AddOrder created the order record with state 0. State 1 means verified and credited;
        // state 2 means verification failed.
        this.client.BigDB.Load("PurchaseOrder", orderID.ToString(), delegate (DatabaseObject ret)
        {
            // 已经成功处理的订单。
            if (ret.GetInt("state") == 1 || ret.GetInt("state") == 2)
            {
                // An order already settled either way is reported to the client with RltDealOrder
                // but takes the error path, so one order never grants its rewards twice.
                Protocol.RltDealOrder msg = new Protocol.RltDealOrder();
                msg.OrderID = orderID;
                msg.handler();
                if (errorCallBack != null)
                {
                    errorCallBack();
                }
                dealingOrderMap[orderID] = false;
                return;
            }

            // The receipt is saved with the verified or failed state below; a mismatched order
            // returns without saving it.
            ret.Set("receipt", receipt);
            bool flag = false;
            // Channel 0 receipts are parsed as text. The signature runs from just after
            // "signature: " (11 characters) to the next comma. The signed data is everything after
            // "json: " (6 characters) up to the end of the receipt, so the signed text must come
            // last.
            if (channelID == 0)
            {
                // 区分大小写，小写提取json与Verify失败
                int signatureIndex = receipt.IndexOf("signature: ");
                if(signatureIndex != -1)
                {
                    string signature = receipt.Substring(signatureIndex + 11);
                    signatureIndex = signature.IndexOf(",");
                    if (signatureIndex != -1)
                    {
                        signature = signature.Substring(0, signatureIndex);
                        signatureIndex = receipt.IndexOf("json: ");
                        if (signatureIndex != -1)
                        {
                            string purchaseData = receipt.Substring(signatureIndex + 6);
                            // If any marker is missing, flag stays false and the order is marked
                            // as failed below, provided it matches this player.
                            flag = this.Verify(purchaseData, signature);
                        }
                    }
                }
            }
            else if (channelID == 1)
            {
                // AppStore暂时不验证服务器，以充值金额为准
                flag = true;
            }
            // The order must belong to this player and match the channel and product it was
            // created with. A mismatch is rejected without changing its state, so the order stays
            // open. Any channel other than 0 or 1 keeps flag false and is marked as failed.
            if (!ret.GetString("sid").Equals(this.sid) || ret.GetInt("channelid") != channelID || !ret.GetString("productid").Equals(productID))
            {
                if (errorCallBack != null)
                {
                    errorCallBack();
                }
                dealingOrderMap[orderID] = false;
                return;
            }

            if (!flag)
            {
                // 验证失败
                ret.Set("state", 2);
                // The first argument turns on optimistic locking, so a concurrent change to the
                // same order record makes the save fail instead of overwriting it.
                ret.Save(true, false);
                if (errorCallBack != null)
                {
                    errorCallBack();
                }
                dealingOrderMap[orderID] = false;
            }
            else
            {
                // 验证成功
                ret.Set("state", 1);
                // successCallBack runs only after state 1 is saved, so rewards follow a stored
                // verification.
                ret.Save(true, false, () =>
                {
                    successCallBack();
                    dealingOrderMap[orderID] = false;
                },(value)=>
                {
                    if (errorCallBack != null)
                    {
                        errorCallBack();
                    }
                });
            }

        }, delegate (PlayerIOError error)
        {
            if (errorCallBack != null)
            {
                errorCallBack();
            }
            dealingOrderMap[orderID] = false;
        });
    }

    /// <summary>
    /// 玩家充值服务器发送的钱数信息
    /// </summary>
    /// <param name="coins"></param>
    /// <param name="cash"></param>
    private void BuyCoinsAndCash(long coins, int cash)
    {
        // Applies the purchase rates of the player's current VIP level before crediting. With a
        // GoldCoinsPurchase of 1.1, for example, 4000 coins become 4400. The float product is
        // truncated, and the client is told the scaled amounts.
        this.PreparePlayerUserBase(delegate (bool success)
        {
            int vipLevel = this.GetVipLevel(this.PlayerUserBase.GetUInt("Vip"));
            coins = (long)(coins * (float)JsonManager.Instance.vipConfigure[vipLevel].GoldCoinsPurchase);
            cash = (int)(cash * (float)JsonManager.Instance.vipConfigure[vipLevel].JewelsPurchase);

            // activityRecord is true, so purchased coins and cash also count toward Condition2
            // activities that track them.
            this.AddCoinsAssets(coins, cash, 0, true);

            AssetStruct data = new AssetStruct();
            data.addCoins(coins);
            data.addCash(cash);

            Protocol.RltGotAssets msg = new Protocol.RltGotAssets();
            msg.AssetsCode = data.ToString();
            msg.handler();
        });
    }

    /// <summary>
    /// Adds experience that is already scaled, gaining at most one level per saved step. Reaching
    /// the threshold for the current level stores Exp as exactly that threshold, raises Level by
    /// one, and adds the surplus again after the save. With a threshold of 100, Exp 90 and a gain
    /// of 50, the first step stores Exp 100 and the next level; the second step adds the remaining
    /// 40 and checks it against the next threshold.
    /// </summary>
    private void AddExpNotCalculateVip(long exp)
    {
        // 未计算效率的经验增加逻辑
        this.PreparePlayerUserBase(delegate (bool success)
        {
            long nowExp = this.PlayerUserBase.GetLong("Exp", 0) + exp;
            // A missing Level counts as 1, the default that PreparePlayerUserBase writes.
            int nowLevel = this.PlayerUserBase.GetInt("Level", 1);
            long extendExp = 0;
            long levelExp = MathHelper.Instance.GetExpByLevel(nowLevel);
            if (nowExp >= levelExp)
            {
                // 升级
                extendExp = nowExp - levelExp;
                this.PlayerUserBase.Set("Level", nowLevel + 1);
                // LevelUp credits its rewards as soon as the level is set, before this save
                // finishes.
                LevelUp(nowLevel + 1);
            }
            this.PlayerUserBase.Set("Exp", nowExp - extendExp);
            // After the save, any surplus starts the next step. The last step instead reloads the
            // UserBase copy in the client role data, so the level and experience shown match the
            // saved ones.
            this.PlayerUserBase.Save(() =>
            {
                // 未免玩家升级经验丢失
                if (extendExp > 0)
                {
                    AddExpNotCalculateVip(extendExp);
                }
                else
                {
                    // 有经验值的话，记得刷新UI上显示的的级别
                    PlayerDataManager.Instance.currRoledata.userbase.Load(sid, () =>
                    {

                    });
                }
            }, delegate (PlayerIOError e)
            {
                // On a version conflict the cache is dropped and the whole gain is applied again
                // to the reloaded record; any other error ends the call.
                if (e.ErrorCode == ErrorCode.StaleVersion)
                {
                    //有可能玩家在别的地方操作过记录，这里就会重新加载，如果两个地方操作太频发的话，会导致上面直接获取到的金钱无效。
                    PlayerUserBase = null;
                    this.AddExpNotCalculateVip(exp);
                }
            });
        });
    }

    /// <summary>
    /// VIP等级提升
    /// </summary>
    /// <param name="level"></param>
    private void VipLeveUp(int level)
    {
		// level is the zero-based index from GetVipLevel, so the client and the activities receive
		// it as level + 1.
		Protocol.RltVipLevelUp msg = new Protocol.RltVipLevelUp();
        msg.Level = level + 1;
        msg.handler();

        ChangeAchieve1ByConditionType(3, level + 1);
        ChangeAchieve2ByConditionType(3, 1);
    }

    /// <summary>
    /// 增加经验值
    /// </summary>
    /// <param name="exp"></param>
    private void AddExp(long exp)
    {
        // Scales raw experience by the ExpBonus of the current VIP level before the level logic;
        // if UserBase fails to load, nothing is added.
        this.PreparePlayerUserBase(delegate (bool success) {

            if (!success) {
                return;
            }

            int vipLevel = this.GetVipLevel(this.PlayerUserBase.GetUInt("Vip"));
            // The float product is truncated: a bonus of 1.5, for example, turns 388 into 582.
            exp = (long)(exp * (float)JsonManager.Instance.vipConfigure[vipLevel].ExpBonus);

			AddExpNotCalculateVip(exp);
        });
    }

    /// <summary>
    /// 增加Vip
    /// </summary>
    /// <param name="value"></param>
    private void AddVip(uint value)
    {
        // The added points are scaled by the VIPBonus of the current level. nowLevel and nextLevel
        // compare the level before and after the addition, so VipLeveUp runs once with the final
        // level even when several levels are crossed at once.
        this.PreparePlayerUserBase(delegate (bool success)
        {
            int nowLevel = GetVipLevel(PlayerUserBase.GetUInt("Vip"));
            // 计算VIP系数。
            uint baseValue = value;
            value = (uint)((float)value * (float)JsonManager.Instance.vipConfigure[nowLevel].VIPBonus);
            int nextLevel = this.GetVipLevel(PlayerUserBase.GetUInt("Vip") + value);

            PlayerUserBase.Set("Vip", PlayerUserBase.GetUInt("Vip") + value);
            PlayerUserBase.Save(false, () =>
            {
                // 如果Vip升级，则额外处理奖励
                if (nextLevel > nowLevel)
                {
                    VipLeveUp(nextLevel);
                }
            }, delegate (PlayerIOError e)
            {
                if (e.ErrorCode == ErrorCode.StaleVersion)
                {
                    //有可能玩家在别的地方操作过记录，这里就会重新加载，如果两个地方操作太频发的话，会导致上面直接获取到的金钱无效。
                    PlayerUserBase = null;
                    this.AddVip(baseValue);
                }
            });
        });
    }

    /// <summary>
    /// Returns the zero-based VIP level: the index just below the first config entry whose
    /// NeedPoint exceeds the points, or the last index when none does. If entries 1 and 2 need 100
    /// and 300 points, 150 points return 1 and 99 return 0. The NeedPoint of entry 0 is never read,
    /// and the entries must be in ascending order.
    /// </summary>
    private int GetVipLevel(uint vipPoint)
    {
        // 计算VIP等级
        for(int i = 1;i<JsonManager.Instance.vipConfigure.Count;i++)
        {
            if(JsonManager.Instance.vipConfigure[i].NeedPoint > vipPoint)
            {
                return i - 1;
            }
        }
        return JsonManager.Instance.vipConfigure.Count - 1;
    }

    /// <summary>
    /// 单次活动进度
    /// </summary>
    /// <param name="id"></param>
    /// <param name="addCount"></param>
    /// <param name="index"></param>
    public void ChangeActivityProgress(int id, long addCount, int index, Action<DatabaseObject> callback)
    {
        // Each activity's state is a sub-object of PlayerActivityAssets, keyed by the activity id
        // as text. It holds a running "count" and a "mark" bitmask of claimed reward indexes, and
        // is created on first use.
        this.PreparePlayerActivityAssets(delegate (bool success)
        {
            DatabaseObject obj = null;
            if (!PlayerActivityAssets.Contains(id.ToString()))
            {
                obj = new DatabaseObject();
                PlayerActivityAssets.Set(id.ToString(), obj);
            }
            else
            {
                obj = PlayerActivityAssets.GetObject(id.ToString());
            }
            // Only positive amounts change the count; reward claims pass 0 and only set a mark.
            if (addCount > 0)
            {
                if (!obj.Contains("count"))
                {
                    obj.Set("count", addCount);
                }
                else
                {
                    obj.Set("count", obj.GetLong("count") + addCount);
                }
            }

            int oldMark = 0;
            if (obj.Contains("mark"))
            {
                oldMark = obj.GetInt("mark");
            }
            // index -1 means no claim. A new claim sets bit index, so mark 1 with index 2 becomes
            // 5; adding the bit gives the same result as OR because the bit is known to be clear.
            if (index != -1 && ((oldMark & (1 << index)) == 0))
            {
                obj.Set("mark", oldMark + (1 << index));
            }
            else if (addCount == 0)
            {
                // A claim whose bit is already set, with nothing to add, returns before saving and
                // never calls callback. This is what stops ReqGetConditionActivityReward from
                // paying the same reward twice.
                return;
            }

            // callback gets the updated sub-object only after the save. On a version conflict the
            // table is reloaded and the whole change, mark included, is applied again.
            this.PlayerActivityAssets.Save(false, () =>
            {
                callback(obj);
            }, delegate (PlayerIOError e)
            {
                if (e.ErrorCode == ErrorCode.StaleVersion)
                {
                    this.PlayerActivityAssets = null;
                    this.ChangeActivityProgress(id, addCount, index, callback);
                }
            });
        });
    }

    /// <summary>
    /// 总胜局金额
    /// </summary>
    /// <param name="value"></param>
    /// <param name="taxPay"></param>
    private void AddTotalWinnins(long value, int taxPay)
    {
        // Adds the net winnings to the contest totals and, after the save, feeds the tax paid into
        // the six taxpayer achievements; a conflict reloads and retries.
        this.PreparePlayerContestAssets(delegate (bool success)
        {
            this.PlayerContestAssets.Set("TotalWinnings", this.PlayerContestAssets.GetLong("TotalWinnings") + value - taxPay);
            this.PlayerContestAssets.Save(() =>
            {
                this.AddAchievementsProgress("taxpayer0", taxPay);
                this.AddAchievementsProgress("taxpayer1", taxPay);
                this.AddAchievementsProgress("taxpayer2", taxPay);
                this.AddAchievementsProgress("taxpayer3", taxPay);
                this.AddAchievementsProgress("taxpayer4", taxPay);
                this.AddAchievementsProgress("taxpayer5", taxPay);
            }, delegate (PlayerIOError e)
            {
                if (e.ErrorCode == ErrorCode.StaleVersion)
                {
                    this.PlayerContestAssets = null;
                    this.AddTotalWinnins(value, taxPay);
                }
            });
        });
    }

    /// <summary>
    /// 返回的是表示第几个星期的数字，以5.1为第0周
    /// </summary>
    /// <returns></returns>
    private int GetCurrentWeek()
    {
        // Counts whole weeks from a fixed reference date to the server time set by GetServerTime.
        // Integer division puts days 0 to 6 in week 0 and day 7 in week 1.
        DateTime dt = new DateTime(2017, 5, 1, 0, 0, 0);

		int r = (TimeManager.Instance.ServerTime - dt).Days / 7;

        return r;
    }

    /// <summary>
    /// 玩家排名活动时间同一个周
    /// </summary>
    /// <param name="value"></param>
    private void AddWeekWinnins(long value)
    {
        // Keeps two weekly buckets in UserBase: Week1 and Winnings1 for the current week, and
        // Week2 and Winnings2 for the last earlier week that had winnings.
        this.PreparePlayerUserBase(delegate (bool success)
        {
            int week = GetCurrentWeek();
            // On a new week the current bucket moves down. With Week1 10 and 500 won, a win of 40
            // in week 11 leaves Week2 10, Winnings2 500, Week1 11 and Winnings1 40. After a gap,
            // Week2 holds the last active week, which need not be the one just before.
            if (PlayerUserBase.Contains("Week1") && PlayerUserBase.GetInt("Week1") != week)
            {
                PlayerUserBase.Set("Week2", PlayerUserBase.GetInt("Week1", 0));
                PlayerUserBase.Set("Winnings2", PlayerUserBase.GetLong("Winnings1", 0));
                PlayerUserBase.Set("Week1", week);
                PlayerUserBase.Set("Winnings1", value);
            }
            else if (PlayerUserBase.Contains("Week1"))
            {
                PlayerUserBase.Set("Winnings1", PlayerUserBase.GetLong("Winnings1") + value);
            }
            else
            {
                PlayerUserBase.Set("Week1", week);
                PlayerUserBase.Set("Winnings1", value);
            }

            PlayerUserBase.Save(null, delegate (PlayerIOError e)
            {
                if (e.ErrorCode == ErrorCode.StaleVersion)
                {
                    //有可能玩家在别的地方操作过记录，这里就会重新加载，如果两个地方操作太频发的话，会导致上面直接获取到的金钱无效。
                    PlayerUserBase = null;
                    this.AddWeekWinnins(value);
                }
            });
        });
    }

    /// <summary>
    /// K factor for the rating update, which falls as the score rises: 30 below 2000, 10 above
    /// 2400, and 130 minus score/20 in between. The middle formula meets both ends: 2000 gives 30,
    /// 2200 gives 20 and 2400 gives 10.
    /// </summary>
    private float CalculateParamK(float currentscore)
    {
        if (currentscore < 2000)
        {
            return 30;
        }
        else if (currentscore > 2400)
        {
            return 10;
        }

        return 130 - currentscore / 20;
    }


    /// <summary>
    /// 增加金币
    /// </summary>
    /// <param name="addCoins"></param>
    /// <param name="addCash"></param>
    /// <param name="box"></param>
    private void AddCoinsAssets(long addCoins, int addCash, int box = 0, bool activityRecord = false)
    {
        // Adds coins, cash and boxes in one save. If the coin record fails to load, the cache is
        // dropped and the call starts again at once.
        this.PreparePlayerCoinsAssets(delegate (bool success)
        {
            if (!success)
            {
                this.PlayerCoinsAssets = null;
                this.AddCoinsAssets(addCoins, addCash, box, activityRecord);
                return;
            }

            this.PlayerCoinsAssets.Set("Coins", this.PlayerCoinsAssets.GetLong("Coins", 0) + addCoins);
            this.PlayerCoinsAssets.Set("Cash", this.PlayerCoinsAssets.GetInt("Cash", 0) + addCash);
            this.PlayerCoinsAssets.Set("Box", this.PlayerCoinsAssets.GetInt("Box", 0) + box);

            this.PlayerCoinsAssets.Save(false, false, () =>
            {
                // With activityRecord set, each listed Condition2 activity that is open at the
                // server time and counts coins (type 0) or cash (type 1) gets this gain as
                // progress. Its new state is then sent as "id|mark|count#".
                if (activityRecord && ActivityManager.Instance.ActivitiesList != null && ActivityManager.Instance.ActivitiesList.list != null)
                {
                    for (int i = 0; i < ActivityManager.Instance.ActivitiesList.list.Count; i++)
                    {
                        int id = ActivityManager.Instance.ActivitiesList.list[i];
                        if (!ActivityManager.Instance.map.ContainsKey(id))
                        {
                            continue;
                        }
                        ActivityBase activity = ActivityManager.Instance.map[id];
                        if (activity.type == (int)LTACTIVITY_TYPE.Condition2)
                        {
                            LTAchieveCondition2 condition2 = activity as LTAchieveCondition2;
                            if (condition2.startTime > TimeManager.Instance.ServerTime || condition2.closeTime < TimeManager.Instance.ServerTime)
                            {
                                continue;
                            }

                            if (condition2.ConditionType == 0 || condition2.ConditionType == 1)
                            {
                                long Acount = addCoins;
                                if (condition2.ConditionType == 1)
                                {
                                    Acount = addCash;
                                }
                                this.ChangeActivityProgress(id, Acount, -1, (obj) =>
                                {
                                    Protocol.RltActivityProgressInfo msg = new Protocol.RltActivityProgressInfo();
                                    msg.ActivityInfo = id + "|" + obj.GetInt("mark", 0) + "|" + obj.GetLong("count", 0) + "#";
                                    msg.handler();

                                });
                            }
                        }

                    }
                }
            }, delegate (PlayerIOError e)
            {
                if (e.ErrorCode == ErrorCode.StaleVersion)
                {
                    //有可能玩家在别的地方操作过记录，这里就会重新加载，如果两个地方操作太频发的话，会导致上面直接获取到的金钱无效。
                    this.PlayerCoinsAssets = null;
                    // A conflict discards the cache and adds the same amounts to the reloaded
                    // record, so the gain lands once, on the current balance.
                    this.AddCoinsAssets(addCoins, addCash, box, activityRecord);
                }
            });
        });
    }

    /// <summary>
    /// 自动匹配所有正常游戏，单人所有正常游戏，记录输赢的统计数据，
    /// 同时处理是赢还是输了的交易流程（输赢的成就，输赢金币变化，输赢之后的的金币记录等等）
    /// </summary>
    /// <param name="IsWinner"></param>
    /// <param name="value"></param>
    /// <param name="taxPay"></param>
    private void AddSingleContestRecord(bool IsWinner, long value, int taxPay)
    {
        //这个方法只在赢了和输了的时候调用，那么IsWinner为true代表赢了，为false代表输了，value代表赢的钱数，taxPay代表赢了的时候的交税钱数
        this.PreparePlayerContestAssets(delegate (bool success)
        {
            // TotalWinnings grows by the net amount, value minus taxPay; a loss adds nothing.
            if (IsWinner)
            {
                this.PlayerContestAssets.Set("TotalWinnings", this.PlayerContestAssets.GetLong("TotalWinnings", 0) + value - taxPay);
            }

            this.PlayerContestAssets.Set("TotalGames", this.PlayerContestAssets.GetInt("TotalGames", 0) + 1);
            // A win extends WinStreak and zeroes LoseStreak, and a loss does the reverse. Three
            // wins, a loss and then a win leave WinStreak 1 and LoseStreak 0.
            int streak = 0;
            if (IsWinner)
            {
                streak = this.PlayerContestAssets.GetInt("WinStreak", 0) + 1;
                this.PlayerContestAssets.Set("WinGames", this.PlayerContestAssets.GetInt("WinGames", 0) + 1);
                this.PlayerContestAssets.Set("WinStreak", streak);
                this.PlayerContestAssets.Set("LoseStreak", 0);
            }
            else
            {
                streak = this.PlayerContestAssets.GetInt("LoseStreak", 0) + 1;
                this.PlayerContestAssets.Set("LoseStreak", streak);
                this.PlayerContestAssets.Set("WinStreak", 0);
            }

            // The achievements wait for the save. taxPay is 0 for a loss, so the taxpayer calls
            // then add nothing.
            this.PlayerContestAssets.Save(false, () =>
            {
                // 总税收
                this.AddAchievementsProgress("taxpayer0", taxPay);
                this.AddAchievementsProgress("taxpayer1", taxPay);
                this.AddAchievementsProgress("taxpayer2", taxPay);
                this.AddAchievementsProgress("taxpayer3", taxPay);
                this.AddAchievementsProgress("taxpayer4", taxPay);
                this.AddAchievementsProgress("taxpayer5", taxPay);

                // 参与总场次
                this.AddAchievementsProgress("totalbasic", 1);
                this.AddAchievementsProgress("totaladvanced", 1);
                this.AddAchievementsProgress("totalprofessional", 1);
                this.AddAchievementsProgress("totalmaster", 1);

                if (IsWinner)
                {
                    // 增加胜场
                    this.AddAchievementsProgress("win0", 1);
                    this.AddAchievementsProgress("win1", 1);
                    this.AddAchievementsProgress("win2", 1);
                    this.AddAchievementsProgress("win3", 1);
                    // 连胜
                    this.SetAchievementsProgressMax("winstreak0", streak);
                    // Streak achievements use SetAchievementsProgressMax, which completes them
                    // once the streak reaches their goal.
                    this.SetAchievementsProgressMax("winstreak1", streak);
                    this.SetAchievementsProgressMax("winstreak2", streak);
                }
                else
                {
                    // 轮空失败不算输，对手不在线也不算输
                    this.AddAchievementsProgress("lose0", 1);
                    this.AddAchievementsProgress("lose1", 1);
                    this.AddAchievementsProgress("lose2", 1);
                    this.AddAchievementsProgress("lose3", 1);
                    this.SetAchievementsProgressMax("losestreak0", streak);
                    this.SetAchievementsProgressMax("losestreak1", streak);
                    this.SetAchievementsProgressMax("losestreak2", streak);
                }
            }, delegate (PlayerIOError e)
            {
                if (e.ErrorCode == ErrorCode.StaleVersion)
                {
                    // 资源冲突时
                    this.PlayerContestAssets = null;
                    // The retry counts the game again on the reloaded record, so the totals and
                    // streaks come from fresh data.
                    this.AddSingleContestRecord(IsWinner, value, taxPay);
                }
            });
        });
    }

    /// <summary>
    /// 给客户端发送活动进度
    /// </summary>
    public void ReqActivityProgressInfo()
    {
        // Sends the client one RltActivityProgressInfo for each Sign, Gift or Condition2 activity
        // in the active list, each formatted as "id|...#". Condition1 activities of condition type
        // 2 or 3 instead refresh their progress through ChangeAchieve1ByConditionType, which sends
        // its own message.
        this.PreparePlayerActivityAssets(delegate(bool success)
        {
            if (ActivityManager.Instance.ActivitiesList == null || ActivityManager.Instance.ActivitiesList.list == null)
            {
                return;
            }

            for (int i = 0;i < ActivityManager.Instance.ActivitiesList.list.Count;i++)
            {
                int id = ActivityManager.Instance.ActivitiesList.list[i];
                if (ActivityManager.Instance.map == null || !ActivityManager.Instance.map.ContainsKey(id))
                {
                    continue;
                }

                ActivityBase activity = ActivityManager.Instance.map[id];
                if (activity == null)
                {
                    return;
                }
                StringBuilder sb = new StringBuilder(string.Empty);

                if (activity.type == (int)LTACTIVITY_TYPE.Condition1 || activity.type == (int)LTACTIVITY_TYPE.Condition2 ||
                    activity.type == (int)LTACTIVITY_TYPE.Gift || activity.type == (int)LTACTIVITY_TYPE.Sign)
                {
                    DatabaseObject obj = null;
                    // An activity the player never touched is read from an empty object that is
                    // not stored, so asking for progress creates no record.
                    if (!PlayerActivityAssets.Contains(id.ToString()))
                    {
                        obj = new DatabaseObject();
                    }
                    else
                    {
                        obj = PlayerActivityAssets.GetObject(id.ToString());
                    }

                    sb.Append(id);
                    sb.Append('|');

                    // Sign replies are "id|count|time#". With no sign-in yet, the reply has count
                    // 0 and a time ten days before the server time, which never falls on today.
                    if (activity.type == (int)LTACTIVITY_TYPE.Sign)
                    {
                        if (!obj.Contains("count"))
                        {
                            sb.Append(0);
                            sb.Append('|');
                            sb.Append(TimeManager.Instance.ServerTime.AddDays(-10));
                        }
                        else
                        {
                            sb.Append(obj.GetInt("count"));
                            sb.Append('|');
                            sb.Append(obj.GetDateTime("time"));
                        }
                    }
                    else if (activity.type == (int)LTACTIVITY_TYPE.Gift)
                    {
                        // Gift replies are "id|mark#", where mark has one bit for each gift index
                        // already bought.
                        if (!obj.Contains("mark"))
                        {
                            sb.Append(0);
                        }
                        else
                        {
                            sb.Append(obj.GetInt("mark"));
                        }
                    }
                    else if (activity.type == (int)LTACTIVITY_TYPE.Condition2)
                    {
                        // Condition2 replies are "id|mark|count#".
                        sb.Append(obj.GetInt("mark", 0));
                        sb.Append('|');
                        sb.Append(obj.GetLong("count", 0));
                    }
                    else if (activity.type == (int)LTACTIVITY_TYPE.Condition1)
                    {
                        LTAchieveCondition1 activityX = activity as LTAchieveCondition1;
                        // Condition type 2 tracks the player level and type 3 the one-based VIP
                        // level. Both are set as absolute values, and
                        // ChangeAchieve1ByConditionType sends their messages after its save.
                        if (activityX.ConditionType == 2)
                        {
                            this.PreparePlayerUserBase(delegate (bool success2)
                            {
                                if (!success2)
                                {
                                    return;
                                }
                                this.ChangeAchieve1ByConditionType(activityX.ConditionType, PlayerUserBase.GetInt("Level", 1));
                            });
                        }
                        else if (activityX.ConditionType == 3)
                        {
                            this.PreparePlayerUserBase(delegate (bool success2)
                            {
                                if (!success2)
                                {
                                    return;
                                }
                                this.ChangeAchieve1ByConditionType(activityX.ConditionType, GetVipLevel(PlayerUserBase.GetUInt("Vip", 0)) + 1);
                            });
                        }
                    }
                    sb.Append('#');

                    // Condition1 entries skip this message, so their only reply comes from the
                    // refresh above, and Condition1 entries of other condition types get none.
                    if (activity.type != (int)LTACTIVITY_TYPE.Condition1)
                    {
                        Protocol.RltActivityProgressInfo msg = new Protocol.RltActivityProgressInfo();
                        msg.ActivityInfo = sb.ToString();
                        msg.handler();
                    }
                }
            }
        });
    }

    public void ReqMyServerID()
    {
        // Reports sid and the current server time as text; Mask is always sent as 7.
        Protocol.RltMyServerID msg = new Protocol.RltMyServerID();
        msg.MyServerID = sid;
		msg.ServerTime = TimeManager.Instance.ServerTime.ToString();
        msg.Mask = 7L;
        msg.handler();
    }

    /// <summary>
    /// 提取玩家金钱的DatabaseObject
    /// </summary>
    /// <param name="success"></param>
    public void PreparePlayerCoinsAssets(Action<bool> success)
    {
        // Lazy loader used by the coin operations. A null cache loads or creates the record; a new
        // record gets 200 coins, 0 cash and 0 boxes, and success(true) follows without waiting for
        // that first save.
        if (PlayerCoinsAssets == null)
        {
            client.BigDB.LoadOrCreate("PlayerCoinsAssets", sid, (obj) =>
            {
                PlayerCoinsAssets = obj;
                if (!PlayerCoinsAssets.Contains("Coins"))
                {
                    PlayerCoinsAssets.Set("Coins", 200L);
                    PlayerCoinsAssets.Set("Cash", 0);
                    PlayerCoinsAssets.Set("Box", 0);
                    PlayerCoinsAssets.Save();
                }
                success(true);
            }, (error) =>
            {
                success(false);
            });
        }
        else
        {
            success(true);
        }
    }

    /// <summary>
    /// 用于玩家奖杯赛数据
    /// </summary>
    /// <param name="success"></param>
    public void PreparePlayerCupsAssets(Action<bool> success)
    {
        // Same lazy pattern with no defaults; AddCupsProgress creates the "arr" list when it is
        // missing.
        if (PlayerCupsAssets == null)
        {
            client.BigDB.LoadOrCreate("PlayerCupsAssets", sid, (obj) =>
            {
                PlayerCupsAssets = obj;
                success(true);
            }, (error) =>
            {
                success(false);
            });
        }
        else
        {
            success(true);
        }
    }

    /// <summary>
    /// 增加一个限时球杆
    /// </summary>
    /// <param name="id"></param>
    /// <param name="minutes"></param>
    private void AddLifeTimeLimitCue(int id, int minutes)
    {
        // Adds a timed copy of a cue: LifeTime holds the minutes and GotTime the server time of
        // the grant. A cue whose LifeTime is -1 or missing is permanent, which ConsumeCuesEnerge
        // and ReqBuyCue rely on.
        this.PreparePlayerCuesAssets(delegate (bool success)
        {
            if (!success)
            {
                return;
            }
            DatabaseObject cue = new DatabaseObject();
            cue.Set("Id", id);
            cue.Set("UsedTimes", 0);
            cue.Set("LifeTime", minutes);
            cue.Set("GotTime",TimeManager.Instance.ServerTime);
            // The new entry goes into the CuesList array of the cached record, which must already
            // exist, and the record is then saved.
            this.PlayerCuesAssets.GetArray("CuesList").Add(cue);
            this.PlayerCuesAssets.Save(null, delegate (PlayerIOError e)
            {
                if (e.ErrorCode == ErrorCode.StaleVersion)
                {
                    //有可能玩家在别的地方操作过记录，这里就会重新加载，如果两个地方操作太频发的话，会导致上面直接获取到的金钱无效。
                    this.PlayerCuesAssets = null;
                    this.AddLifeTimeLimitCue(id, minutes);
                }
            });
        });
    }

    /// <summary>
    /// 玩家购买升级奖励
    /// </summary>
    /// <param name="mask"></param>
    private void BuyLevelGift(int mask)
    {
        // LevelGiftMask holds one bit per level gift, and a gift whose bit is already set grants
        // nothing, so each of the six gifts is granted once. mask 2 adds the value 4, so a mask of
        // 1 becomes 5.
        this.PreparePlayerUserBase(delegate (bool success)
        {
            int myMask = 0;
            if (PlayerUserBase.Contains("LevelGiftMask"))
            {
                myMask = PlayerUserBase.GetInt("LevelGiftMask");
            }
            if ((myMask & (1 << mask)) == 0)
            {
                PlayerUserBase.Set("LevelGiftMask", myMask + (1 << mask));
                // The bit is saved before the rewards are granted, and the save is not awaited.
                PlayerUserBase.Save();
                AssetStruct data = new AssetStruct();

                RltGetLifeTimeLimitCue msg = new RltGetLifeTimeLimitCue();
                switch (mask)
                {
                    case 0:
                        data.addCoins(3000);
                        AddLifeTimeLimitCue(32, 2880);
                        msg.Id = 32;
                        msg.Minutes = 2880;
                        msg.GotTime = TimeManager.Instance.ServerTime.ToString();
                        break;
                    case 1:
                        data.addCoins(5000);
                        data.addCash(50);
                        AddLifeTimeLimitCue(34, 2880);
                        msg.Id = 34;
                        msg.Minutes = 2880;
                        msg.GotTime = TimeManager.Instance.ServerTime.ToString();
                        break;
                    case 2:
                        data.addCash(100);
                        data.addCoins(100000);
                        AddLifeTimeLimitCue(37, 4320);
                        msg.Id = 37;
                        msg.Minutes = 4320;
                        msg.GotTime = TimeManager.Instance.ServerTime.ToString();
                        break;
                    case 3:
                        data.addCash(100);
                        data.addBox(10);
                        AddLifeTimeLimitCue(39, 4320 + 2880);
                        msg.Id = 39;
                        msg.Minutes = 4320 + 2880;
                        msg.GotTime = TimeManager.Instance.ServerTime.ToString();
                        break;
                    case 4:
                        data.addCash(400);
                        data.addBox(20);
                        AddLifeTimeLimitCue(46, 4320 + 2880 * 2);
                        msg.Id = 46;
                        msg.Minutes = 4320 + 2880 * 2;
                        msg.GotTime = TimeManager.Instance.ServerTime.ToString();
                        break;
                    case 5:
                        data.addCash(500);
                        data.addBox(20);
                        AddLifeTimeLimitCue(52, 4320 + 2880 * 2);
                        msg.Id = 52;
                        msg.Minutes = 4320 + 2880 * 2;
                        msg.GotTime = TimeManager.Instance.ServerTime.ToString();
                        break;
                }
                // Coins, cash and boxes go through AddAssets with activity recording on, so they
                // also count toward coin and cash activities. An unknown mask sets its bit and
                // grants an empty bundle.
                AddAssets(data, true);
            }
        });
    }

    /// <summary>
    /// 提取玩家活动DatabaseObject
    /// </summary>
    private void PreparePlayerActivityAssets(Action<bool> success)
    {
        // Lazy loader for the activity table with no defaults; the callers create the per-activity
        // sub-objects.
        if (PlayerActivityAssets == null)
        {
            client.BigDB.LoadOrCreate("PlayerActivityAssets", sid, (result) =>
            {
                PlayerActivityAssets = result;
                success(true);
            }, (error) =>
            {
                success(false);
            });
        }
        else
        {
            success(true);
        }
    }

    /// <summary>
    /// 提取玩家输赢的DatabaseObject
    /// </summary>
    /// <param name="success"></param>
    public void PreparePlayerContestAssets(Action<bool> success)
    {
        // Lazy loader for the contest statistics; the first write to each counter creates it.
        if (PlayerContestAssets == null)
        {
            client.BigDB.LoadOrCreate("PlayerContestAssets", sid, (obj) =>
            {
                PlayerContestAssets = obj;
                success(true);
            }, (error) =>
            {
                success(false);
            });
        }
        else
        {
            success(true);
        }
    }

    /// <summary>
    /// 提取玩家技能面板DatabaseObject
    /// </summary>
    /// <param name="success"></param>
    public void PreparePlayerTechAssets(Action<bool> success)
    {
        // Lazy loader for the tech point record, with no defaults.
        if (PlayerTechAssets == null)
        {
            client.BigDB.LoadOrCreate("PlayerTechAssets", sid, (obj) =>
            {
                PlayerTechAssets = obj;
                success(true);
            });
        }
        else
        {
            success(true);
        }
    }

    /// <summary>
    /// 提取玩家UserBase DatabaseObject 
    ///{string id,int Level,int Exp,timeMac}
    /// </summary>
    /// <param name="success"></param>
    public void PreparePlayerUserBase(Action<bool> success)
    {
        // A new UserBase gets Level 1, cue 400 equipped, Exp 0 and Vip 0. Vip is stored as a uint
        // because the readers in this class use GetUInt.
        if (PlayerUserBase == null)
        {
            client.BigDB.LoadOrCreate("UserBase", sid, (obj) =>
            {
                PlayerUserBase = obj;
                if (!PlayerUserBase.Contains("Level"))
                {
                    PlayerUserBase.Set("Level", 1);
                    PlayerUserBase.Set("UsingCue", 400);
                    PlayerUserBase.Set("Exp", 0L);
                    PlayerUserBase.Set("Vip", (uint)0);
                    PlayerUserBase.Save();
                }
                success(true);
            }, (error) =>
            {
                success(false);
            });
        }
        else
        {
            success(true);
        }
    }

    /// <summary>
    /// 提取玩家购买球杆DatabaseObject
    /// </summary>
    /// <param name="success"></param>
    public void PreparePlayerCuesAssets(Action<bool> success)
    {
        // Lazy loader for owned cues. No CuesList default is written, so the code that adds cues
        // needs the list to exist already.
        if (PlayerCuesAssets == null)
        {
            client.BigDB.LoadOrCreate("PlayerCuesAssets", sid, (obj) =>
            {
                PlayerCuesAssets = obj;
                success(true);
            }, (error) =>
            {
                success(false);
            });
        }
        else
        {
            success(true);
        }
    }

    /// <summary>
    /// 用于玩家碎片数据
    /// </summary>
    /// <param name="success"></param>
    public void PreparePlayerCueFragsAssets(Action<bool> success)
    {
        // Lazy loader for fragment counts, stored as one integer field per cue id written as text.
        if (PlayerCueFragsAssets == null)
        {
            client.BigDB.LoadOrCreate("PlayerCueFragsAssets", sid, (obj) =>
            {
                PlayerCueFragsAssets = obj;
                success(true);
            }, (error) =>
            {
                success(false);
            });
        }
        else
        {
            success(true);
        }
    }

    /// <summary>
    /// 用于玩家首次充值数据
    /// </summary>
    /// <param name="success"></param>
	public void PreparePlayerFirstBuyAssets(Action<bool> success)
	{
		// Lazy loader for the list of products already bought, which ReqDealOrder uses to decide
		// the first-purchase bonus.
		if (PlayerFirstBuyAssets == null)
		{
			client.BigDB.LoadOrCreate("PlayerFirstBuyAssets", sid, (obj) =>
			{
				this.PlayerFirstBuyAssets = obj;
				success(true);
			}, (error) =>
			{
				success(false);
			});
		}
		else
		{
			success(true);
		}
	}

	/// <summary>
	/// 设置玩家签到活动的签到天数
	/// </summary>
	/// <param name="id"></param>
	/// <param name="count"></param>
	/// <param name="callback"></param>
	private void SetActivityProgress(int id, long count, Action<DatabaseObject> callback)
    {
        // Sets an absolute count, where ChangeActivityProgress adds to it. An equal count skips
        // the save but still calls callback, so the client message is sent either way.
        this.PreparePlayerActivityAssets(delegate (bool success) {
            if (!success) {
                return;
            }
            DatabaseObject obj = null;
            if (!PlayerActivityAssets.Contains(id.ToString()))
            {
                obj = new DatabaseObject();
                PlayerActivityAssets.Set(id.ToString(), obj);
            }
            else
            {
                obj = PlayerActivityAssets.GetObject(id.ToString());
            }

            if (obj.Contains("count") && obj.GetLong("count") == count)
            {
                callback(obj);
                return;
            }
            obj.Set("count", count);

            PlayerActivityAssets.Save(false, () =>
            {
                callback(obj);
            }, delegate (PlayerIOError e)
            {
                if (e.ErrorCode == ErrorCode.StaleVersion)
                {
                    //有可能玩家在别的地方操作过记录，这里就会重新加载，如果两个地方操作太频发的话，会导致上面直接获取到的金钱无效。
                    PlayerActivityAssets = null;
                    this.SetActivityProgress(id, count, callback);
                }
            });
        });
    }

    /// <summary>
    /// 玩家购买活动礼包
    /// </summary>
    /// <param name="activityID"></param>
    /// <param name="index"></param>
    private void BuyGift(int activityID, int index)
    {
        // The activity must be in ActivityManager's map and be a gift activity before the table is
        // even loaded; otherwise nothing is recorded or granted.
        if (ActivityManager.Instance.map == null || !ActivityManager.Instance.map.ContainsKey(activityID))
        {
            return;
        }

        ActivityBase activity = ActivityManager.Instance.map[activityID];
        if (activity.type != (int)LTACTIVITY_TYPE.Gift) // 礼包活动ID=1
        {
            return;
        }

        this.PreparePlayerActivityAssets(delegate (bool success)
        {
            if (!success)
            {
                return;
            }
            DatabaseObject obj = null;
            if (!PlayerActivityAssets.Contains(activityID.ToString()))
            {
                obj = new DatabaseObject();
                PlayerActivityAssets.Set(activityID.ToString(), obj);
            }
            else
            {
                obj = PlayerActivityAssets.GetObject(activityID.ToString());
            }

            LTGift giftActivity = activity as LTGift;
            // 时效检查
            if (giftActivity.startTime > TimeManager.Instance.ServerTime || giftActivity.closeTime < TimeManager.Instance.ServerTime)
            {
                return;
            }

            // 可以重复领取
            int oldMark = 0;
            if (obj.Contains("mark"))
            {
                oldMark = obj.GetInt("mark");
            }
            // Buying sets bit index in mark with OR, so a repeat purchase leaves mark unchanged
            // and still grants the gift again.
            oldMark = oldMark | (1 << index);
            obj.Set("mark", oldMark);

            // The gift's asset string is granted only after the mark is saved, with activity
            // recording on.
            PlayerActivityAssets.Save(() =>
            {
                this.AddAssets(new AssetStruct(giftActivity.Assets[index]), true);
            }, delegate (PlayerIOError e)
            {
                if (e.ErrorCode == ErrorCode.StaleVersion)
                {
                    //有可能玩家在别的地方操作过记录，这里就会重新加载，如果两个地方操作太频发的话，会导致上面直接获取到的金钱无效。
                    PlayerActivityAssets = null;
                    this.BuyGift(activityID, index);
                }
            });
        });
    }

    /// <summary>
    /// 改变第一种活动的进度
    /// </summary>
    /// <param name="conditionType"></param>
    /// <param name="value"></param>
    private void ChangeAchieve1ByConditionType(int conditionType, long value)
    {
        // Sends an absolute value, such as the new level or VIP level, to each active Condition1
        // activity of that condition type. Each one is saved through SetActivityProgress and
        // echoed to the client as "id|mark|count#".
        if (ActivityManager.Instance.ActivitiesList == null || ActivityManager.Instance.ActivitiesList.list == null)
        {
            return;
        }
        for (int i = 0; i < ActivityManager.Instance.ActivitiesList.list.Count; i++)
        {
            if (!ActivityManager.Instance.map.ContainsKey(ActivityManager.Instance.ActivitiesList.list[i]))
            {
                continue;
            }

            if (ActivityManager.Instance.map[ActivityManager.Instance.ActivitiesList.list[i]].type == (int)LTACTIVITY_TYPE.Condition1) // 条件达标获得奖励
            {
                LTAchieveCondition1 activity = ActivityManager.Instance.map[ActivityManager.Instance.ActivitiesList.list[i]] as LTAchieveCondition1;
                if (activity.ConditionType == conditionType)
                {
                    this.SetActivityProgress(activity.id, value, (obj) =>
                    {
                        Protocol.RltActivityProgressInfo msg = new Protocol.RltActivityProgressInfo();
                        msg.ActivityInfo = activity.id.ToString() + "|" + obj.GetInt("mark",0) + "|" + obj.GetLong("count") + "#";
                        msg.handler();
                    });
                }

            }
        }
    }

    /// <summary>
    /// 处理获得限时球杆的请求
    /// </summary>
    /// <param name="id"></param>
    /// <param name="minutes"></param>
    public void ReqGetLifeTimeLimitCue(int id, int minutes)
    {
        // The cue is stored asynchronously, while the client is told at once with the same id and
        // minutes and the current server time.
        this.AddLifeTimeLimitCue(id, minutes);
        // 获取限时球杆
        RltGetLifeTimeLimitCue msg = new RltGetLifeTimeLimitCue();
        msg.Id = id;
        msg.Minutes = minutes;
        msg.GotTime = TimeManager.Instance.ServerTime.ToString();
        msg.handler();

    }

    /// <summary>
    /// 处理赎回限时球杆的请求
    /// </summary>
    /// <param name="id"></param>
    public void ReqBuyLifeTimeLimitCueHandler(int id)
    {
        // Makes a timed cue permanent for half its shop price in coins and cash. Integer division
        // rounds down, so a price of 1001 coins costs 500. Each failed check replies with Success
        // false.
        this.PreparePlayerCuesAssets(delegate (bool success)
        {
            Protocol.RltBuyLifeTimeLimitCue msg = new Protocol.RltBuyLifeTimeLimitCue();
            msg.Id = id;
            if (!success || !this.PlayerCuesAssets.Contains("CuesList"))
            {
                msg.Success = false;
                msg.handler();
                return;
            }

            CueConfigure cue = JsonManager.Instance.findCueByID(id);
            if (cue == null)
            {
                msg.Success = false;
                msg.handler();
                return;
            }
            long coins = cue.CostCoins / 2;
            int cash = cue.CostCash / 2;

            this.PreparePlayerCoinsAssets(delegate (bool success2)
            {
                if (!success2)
                {
                    msg.Success = false;
                    msg.handler();
                    return;
                }
                long coins2 = this.PlayerCoinsAssets.GetLong("Coins");
                int cash2 = this.PlayerCoinsAssets.GetInt("Cash");
                // Checking the balance here lets a shortfall get a failure reply;
                // ConsumeCoinsAndCash checks again and never calls back on a shortfall.
                if (coins > coins2 || cash > cash2)
                {
                    msg.Success = false;
                    msg.handler();
                    return;
                }
                // 价格等于原来的一半
                this.ConsumeCoinsAndCash(coins, cash, () =>
                {
                    // 购买成功
                    msg.Success = true;
                    msg.handler();
                });
                this.BuyLifeTimeLimitCue(id);
            });
        });
    }

    /// <summary>
    /// 处理永久化限时球杆
    /// 此处只设置数据库
    /// </summary>
    /// <param name="id"></param>
    private void BuyLifeTimeLimitCue(int id)
    {
        // Marks the first CuesList entry with this id as permanent by setting LifeTime to -1, then
        // feeds the collector and upgrade achievements. Upgrade progress is the sum of the cue's
        // five stats from its config. If no entry matches, nothing is saved.
        this.PreparePlayerCuesAssets(delegate (bool success)
        {
            DatabaseArray arr = this.PlayerCuesAssets.GetArray("CuesList");
            if (arr == null)
            {
                return;
            }
            DatabaseObject obj;
            bool isFind = false;
            for (int i = 0; i < arr.Count; i++)
            {
                obj = arr.GetObject(i);
                if (obj != null && obj.GetInt("Id") == id)
                {
                    obj.Set("LifeTime", -1);
                    isFind = true;
                    break;
                }
            }
            if (!isFind)
            {
                return;
            }
            else
            {
                // 购买限时球杆，永久化处理奖励。生死6西境迷踪11普罗米修斯17限时增加成就进度。
                this.AddAchievementsProgress("collector0", 1);
                this.AddAchievementsProgress("collector1", 1);
                this.AddAchievementsProgress("collector2", 1);
                this.AddAchievementsProgress("collector3", 1);
                CueConfigure cue = JsonManager.Instance.findCueByID(id);
                int sum = cue.Force + cue.Aim + cue.Trace + cue.Time + cue.Spin;
                this.SetAchievementsProgressMax("upgrade0", sum);
                this.SetAchievementsProgressMax("upgrade1", sum);
                this.SetAchievementsProgressMax("upgrade2", sum);
                this.SetAchievementsProgressMax("upgrade3", sum);
                this.PlayerCuesAssets.Save();
            }
        });
    }

    /// <summary>
    /// 国家科技树
    /// </summary>
    /// <param name="country"></param>
    public void ReqSetCountry(string country)
    {
        // The country is stored in lower case, whatever case it arrives in.
        this.PreparePlayerUserBase(delegate (bool success)
        {
            PlayerUserBase.Set("Country", country.ToLower());
            PlayerUserBase.Save();
        });
    }

    /// <summary>
    /// 使用金钱请求
    /// </summary>
    /// <param name="coins"></param>
    public void ReqUesCoins(long coins)
    {
        // Deducts the coins only if the balance covers them; no reply is sent either way.
        ConsumeCoinsAndCash(coins, 0, () =>
        {
            // 成功奖励，暂时什么都没有
        });
    }

    /// <summary>
    ///处理玩家签到活动 
    /// </summary>
    /// <param name="activityID"></param>
    /// <param name="reSign"></param>
    public void ReqSignHandler(int activityID, bool reSign)
    {
        // One sign-in per UTC day per activity. count is how many days are signed and picks the
        // next reward from the activity's AssetsList; time records the last sign-in.
        this.PreparePlayerActivityAssets(delegate (bool success)
        {
            if (!success)
            {
                return;
            }
            // A missing sub-object is created and stored with count 0 and a time ten days back,
            // which never matches today.
            DatabaseObject obj = PlayerActivityAssets.GetObject(activityID.ToString());
            if (obj == null)
            {
                obj = new DatabaseObject();
                PlayerActivityAssets.Set(activityID.ToString(), obj);
            }
            if (!obj.Contains("count"))
            {
                obj.Set("count", 0);
                obj.Set("time", DateTime.UtcNow.AddDays(-10));
            }
            
            // 不是补签的话，今天签过就不能签了
            if (!reSign)
            {
                // Compares calendar dates on this machine's UTC clock, not on ServerTime, so
                // sign-ins on either side of midnight UTC count as different days. A re-sign skips
                // this check.
                if (obj.GetDateTime("time").Date == DateTime.UtcNow.Date)
                {
                    return;
                }
            }
            int count = obj.GetInt("count");
            if (ActivityManager.Instance.map != null && ActivityManager.Instance.map.ContainsKey(activityID))
            {
                ActivitySign activity = ActivityManager.Instance.map[activityID] as ActivitySign;
                // Once count reaches the length of AssetsList, every reward has been taken and
                // nothing more happens.
                if (activity.AssetsList.Count <= count)
                {
                    return;
                }

                string assets = activity.AssetsList[count];
                // A re-sign first pays 8 cash through CheckResign; without the cash nothing is
                // signed.
                this.CheckResign(reSign, () =>
                {
                    obj.Set("count", count + 1);
                    obj.Set("time", DateTime.UtcNow);

                    // The reward is granted, and the client told "id|count|time#", only after the
                    // new count is saved.
                    PlayerActivityAssets.Save(false, false, () =>//slave保存
                    {
                        // 加道具
                        this.AddAssets(new AssetStruct(assets));
                        // 通知玩家签到情况
                        Protocol.RltActivityProgressInfo msg = new Protocol.RltActivityProgressInfo();
                        msg.ActivityInfo = activityID + "|" + obj.GetInt("count") + "|" + obj.GetDateTime("time").ToString() + "#";
                        msg.handler();
                    });
                });
            }
        });
    }

    /// <summary>
    /// 增加技能点
    /// </summary>
    /// <param name="value"></param>
    public void AddLastTechnologyPoint(int value)
    {
        // Last holds the unspent tech points that AddThechnologyPoint spends; the save is not
        // awaited.
        this.PreparePlayerTechAssets(delegate (bool success)
        {
            if (!success)
            {
                return;
            }
            this.PlayerTechAssets.Set("Last", this.PlayerTechAssets.GetInt("Last", 0) + value);
            this.PlayerTechAssets.Save();
        });
    }

    /// <summary>
    /// 买奖杯赛宝箱
    /// </summary>
    /// <param name="itemId"></param>
    public void ReqBuy(int itemId)
    {
        // Shop purchases paid in cash. Item 0 is 1 box for 15 cash and item 1 is 11 boxes for 150;
        // items 2 to 5 buy 100, 1100, 11500 or 120000 coins for 1, 10, 100 or 1000 cash. Goods
        // come only after the cash deduction is saved, and unknown ids do nothing.
        AssetStruct assets = new AssetStruct();
        switch(itemId)
        {
            case 0://宝箱单个
                ConsumeCoinsAndCash(0, 15, () =>
                {
                    assets.addBox(1);
                    this.AddAssets(assets, true);
                });
                break;
            case 1://宝箱多个
                ConsumeCoinsAndCash(0, 150, () =>
                {
                    assets.addBox(11);
                    this.AddAssets(assets, true);
                });
                break;
            case 2:
                ConsumeCoinsAndCash(0, 1, () =>
                {
                    // Coins go through BuyCoinsAndCash, so the VIP purchase rate scales them just
                    // as it does for coin packs bought with real money.
                    this.BuyCoinsAndCash(100, 0);
                });
                break;
            case 3:
                ConsumeCoinsAndCash(0, 10, () =>
                {
                    this.BuyCoinsAndCash(1100, 0);
                });
                break;
            case 4:
                ConsumeCoinsAndCash(0, 100, () =>
                {
                    this.BuyCoinsAndCash(11500, 0);
                });
                break;
            case 5:
                ConsumeCoinsAndCash(0, 1000, () =>
                {
                    this.BuyCoinsAndCash(120000, 0);
                });
                break;
        }
    }

    /// <summary>
    /// 技能点加点处理（提取数据库、扣除技能点、保存数据库...）
    /// </summary>
    /// <param name="index"></param>
    /// <param name="addPoints"></param>
    public void AddThechnologyPoint(int index, int addPoints)
    {
        // Spends unspent points on one tech, with a ceiling of 60 points per tech. Too few points,
        // or a total above 60, ends the request without a reply.
        this.PreparePlayerTechAssets(delegate (bool success)
        {
            if (!success)
            {
                return;
            }
            int last = this.PlayerTechAssets.GetInt("Last", 0);
            if (last < addPoints)
            {
                return;
            }
            if (this.PlayerTechAssets.GetInt(this.TechName[index], 0) + addPoints > 60)
            {
                // 不能加点，提高客户端健壮性，理论上不会执行这步
                return;
            }
            last = last - addPoints;
            this.PlayerTechAssets.Set("Last", last);
            int maygivebox = 0;
            bool mayGiveCue = false;
            // Rewards are paid once per threshold. The "Max" field keeps the highest value ever
            // reached, and a threshold counts only when Max is below it and the new total reaches
            // it. Going from 10 to 45 with Max 10 passes both 12 and 40 and gives two boxes;
            // climbing past 12 again later gives nothing.
            if (this.PlayerTechAssets.GetInt("Max" + this.TechName[index], 0) < 12 && this.PlayerTechAssets.GetInt(this.TechName[index], 0) + addPoints >= 12)
            {
                // 给宝箱
                maygivebox++;
            }
            if (this.PlayerTechAssets.GetInt("Max" + this.TechName[index], 0) < 40 && this.PlayerTechAssets.GetInt(this.TechName[index], 0) + addPoints >= 40)
            {
                // 给宝箱
                maygivebox++;
            }
            if (this.PlayerTechAssets.GetInt("Max" + this.TechName[index], 0) < 60 && this.PlayerTechAssets.GetInt(this.TechName[index], 0) + addPoints >= 60)
            {
                // 给杆子
                mayGiveCue = true;
            }
            this.PlayerTechAssets.Set(this.TechName[index], this.PlayerTechAssets.GetInt(this.TechName[index], 0) + addPoints);

            // Max never decreases, since it is only ever raised to the current value.
            if (this.PlayerTechAssets.GetInt(this.TechName[index], 0) > this.PlayerTechAssets.GetInt("Max" + this.TechName[index], 0))
            {
                this.PlayerTechAssets.Set("Max" + this.TechName[index], this.PlayerTechAssets.GetInt(this.TechName[index], 0));
            }
            // Rewards wait for the save; the cue for reaching 60 is the Cue2ID entry at the same
            // index.
            this.PlayerTechAssets.Save(() =>
            {
                // 加完点后，给客户端通知。
                Protocol.RltAddTechPointSuccess msg = new Protocol.RltAddTechPointSuccess();
                msg.handler();
                // 加完点后，再根据情况给额外奖励
                if (mayGiveCue)
                {
                    // 再加完在给杆子
                    mayGiveCue = false;

                    // 获取道具奖励
                    AssetStruct assets = new AssetStruct();
                    assets.addCue(this.Cue2ID[index]);

                    // 物品奖励信息
                    Protocol.RltGotAssets msg1 = new Protocol.RltGotAssets();
                    msg1.AssetsCode = assets.ToString();
                    msg1.handler();
                    this.AddCue(this.Cue2ID[index]);
                }
                AssetStruct assets1 = new AssetStruct();
                assets1.addBox(maygivebox);
                if (maygivebox > 0)
                {
                    // 再加完在给宝箱
                    maygivebox = 0;
                    // Boxes from both thresholds go out in a single AddAssets call.
                    this.AddAssets(assets1);
                }
            });
        });
    }

    /// <summary>
    /// 玩家游戏中一杆完成，清零此杆正在使用中杆子的使用次数（AI没有统计）
    /// </summary>
    public void SyncShotBall()
    {
        //AI的不入数据库
        if ((DataManager.Instance.GameType == GameType.SingleOnline8Ball && !ClientServer.Instance.IsAI()) ||
            (DataManager.Instance.GameType == GameType.SingleOnlineSnooker && !SnookerClientServer.Instance.IsAI()) ||
            (DataManager.Instance.GameType == GameType.SingleOnLineSidePocket && !SideClientServer.Instance.IsAI()))
        {
            // A shot counts against the equipped cue only in the three single-player modes, and
            // only when the server object of that mode reports IsAI() as false.
            this.ConsumeCuesEnerge();
        }
    }

    public void SyncInHole(int ballID, int holeID)
    {

    }

    public void SyncAllIsSleepingHandler()
    {
        
    }

    /// <summary>
    /// 处理购买球杆
    /// </summary>
    /// <param name="cueID"></param>
    public void ReqBuyCue(int cueID)
    {
        // Buys a permanent cue for its CostCoins and CostCash; a reply with CueId -1 means the
        // purchase was refused. A timed copy does not count as owned, so it can be bought
        // outright.
        Protocol.RltBuyCue msg = new Protocol.RltBuyCue();

        this.PreparePlayerCuesAssets(delegate (bool success)
        {
            if (!success || !this.PlayerCuesAssets.Contains("CuesList"))
            {
                msg.CueId = -1;
                msg.handler();
                return;
            }
            CueConfigure cue = JsonManager.Instance.findCueByID(cueID);
            if (cue == null)
            {
                msg.CueId = -1;
                msg.handler();
                return;
            }

            // 我拥有该杆
            DatabaseArray arr = this.PlayerCuesAssets.GetArray("CuesList");
            for (int i = 0; i < arr.Count; i++)
            {
                // An entry without LifeTime reads as -1, so cues added by AddCue count as
                // permanent.
                if (arr.GetObject(i).GetInt("Id") == cueID && arr.GetObject(i).GetInt("LifeTime", -1) == -1)
                {
                    msg.CueId = -1;
                    msg.handler();
                    return;
                }
            }
            long coins = cue.CostCoins;
            int cash = cue.CostCash;

            this.PreparePlayerCoinsAssets(delegate (bool success2)
            {
                if (!success2)
                {
                    msg.CueId = -1;
                    msg.handler();
                    return;
                }
                long coins2 = this.PlayerCoinsAssets.GetLong("Coins");
                int cash2 = this.PlayerCoinsAssets.GetInt("Cash");
                if (coins > coins2 || cash > cash2)
                {
                    msg.CueId = -1;
                    msg.handler();
                    return;
                }

                this.ConsumeCoinsAndCash(coins, cash, () =>
                {
                    this.AddCue(cueID);
                });
                // 购买成功
                msg.CueId = cueID;
                msg.handler();
            });
        });
    }

    /// <summary>
    /// 改变第二种活动的进度
    /// </summary>
    /// <param name="conditionType"></param>
    /// <param name="value"></param>
    private void ChangeAchieve2ByConditionType(int conditionType, long value)
    {
        // Adds value to the count of each active Condition2 activity of that condition type,
        // through ChangeActivityProgress with no claim index.
        if (ActivityManager.Instance.ActivitiesList == null || ActivityManager.Instance.ActivitiesList.list == null)
        {
            return;
        }
        for (int i = 0; i < ActivityManager.Instance.ActivitiesList.list.Count; i++)
        {
            if (!ActivityManager.Instance.map.ContainsKey(ActivityManager.Instance.ActivitiesList.list[i]))
            {
                continue;
            }

            if (ActivityManager.Instance.map[ActivityManager.Instance.ActivitiesList.list[i]].type == (int)LTACTIVITY_TYPE.Condition2) // 条件累积获得奖励
            {
                LTAchieveCondition2 activity = ActivityManager.Instance.map[ActivityManager.Instance.ActivitiesList.list[i]] as LTAchieveCondition2;
                if (activity.ConditionType == conditionType)
                {
                    this.ChangeActivityProgress(ActivityManager.Instance.map[ActivityManager.Instance.ActivitiesList.list[i]].id, value, -1, (obj) =>
                    {
                        Protocol.RltActivityProgressInfo msg = new Protocol.RltActivityProgressInfo();
                        msg.ActivityInfo = activity.id.ToString() + "|" + obj.GetInt("mark",0) + "|" + obj.GetLong("count") + "#";
                        msg.handler();
                    });
                }
            }
        }
    }

    /// <summary>
    /// A normal sign-in runs successCallBack at once; a re-sign runs it only after 8 cash are
    /// deducted and saved.
    /// </summary>
    private void CheckResign(bool reSign, Action successCallBack)
    {
        if (!reSign)
        {
            successCallBack();
        }
        else
        {
            this.ConsumeCoinsAndCash(0, 8, successCallBack);
        }
    }


    //精力
    private void ConsumeCuesEnerge()
    {
        // Raises UsedTimes of the equipped cue by one per shot, up to 50. Cues whose config has
        // ChargeCost 0, and timed cues (LifeTime other than -1), are not counted. ReqReChargeCue
        // sets the count back to 0.
        this.PreparePlayerUserBase(delegate (bool success)
        {
            if (!success)
            {
                return;
            }
            int cueId = this.PlayerUserBase.GetInt("UsingCue");
            CueConfigure cue = JsonManager.Instance.findCueByID(cueId);
            if (cue == null || cue.ChargeCost == 0)
            {
                return;
            }

            this.PreparePlayerCuesAssets(delegate (bool success2)
            {
                if (!success2)
                {
                    return;
                }
                DatabaseArray cuesArr = this.PlayerCuesAssets.GetArray("CuesList");
                // Only the first entry with the equipped id is counted.
                for (int i = 0; i < cuesArr.Count; i++)
                {
                    if (cuesArr.GetObject(i).GetInt("Id") ==  cueId)
                    {
                        if (cuesArr.GetObject(i).GetInt("UsedTimes") >= 50)
                        {
                            return;
                        }

                        if (cuesArr.GetObject(i).Contains("LifeTime") &&
                            cuesArr.GetObject(i).GetInt("LifeTime") != -1)
                        {
                            return;
                        }
                        cuesArr.GetObject(i).Set("UsedTimes", cuesArr.GetObject(i).GetInt("UsedTimes") + 1);
                        this.PlayerCuesAssets.Save();
                        break;
                    }
                }
            });
        });
    }

    /// <summary>
    /// 两种宝箱套壳通用开宝箱
    /// </summary>
    public void OpenBox()
    {
        // Consumes one box, then draws from 0 up to one less than the last cumulative weight and
        // turns the draw into a cue fragment. Draws 0 to 84 give cue 60, 85 to 169 give cue 61,
        // and 1952 to 1957 give cue 101.
        this.ConsumeBox(delegate
        {
            int value = new System.Random().Next(this.CueFragsProbability[this.CueFragsProbability.Length - 1]);
            this.AddCueFrags(this.AwardCueID[this.QuickFindAwardIndex(this.CueFragsProbability, value)]);
        });
    }

    /// <summary>
    /// 处理玩家领取免费的金币
    /// </summary>
    public void ReqGetFreeCoins()
    {
        // Free coins build up at one unit per 10 minutes since FreeTime, up to 48, and the very
        // first claim gives the full 48. A claim within 10 minutes of the last one gets no reply.
        this.PreparePlayerCoinsAssets(delegate (bool success)
        {
            if (!success)
            {
                return;
            }

            RltGetFreeCoins msg = new RltGetFreeCoins();

            if (!PlayerCoinsAssets.Contains("FreeTime"))
            {
                AddFreeCoins(48, TimeManager.Instance.ServerTime);
                msg.Success = true;
                msg.handler();
            }
            else
            {
                TimeSpan value = TimeManager.Instance.ServerTime - PlayerCoinsAssets.GetDateTime("FreeTime");
                if (value.TotalMinutes > 10)
                {
                    // FreeTime is reset to now, so leftover minutes are not carried over: 35
                    // minutes give 3 units and the remaining 5 start over, while 600 minutes give
                    // the cap of 48. AddFreeCoins then applies the VIP rate.
                    AddFreeCoins(Math.Min((long)value.TotalMinutes / 10, 48), TimeManager.Instance.ServerTime);
                    msg.Success = true;
                    msg.handler();
                }
            }
        });
    }

    /// <summary>
    /// 处理FB绑定的请求
    /// </summary>
    /// <param name="uid"></param>
    public void ReqBindProfile(string uid)
    {
        // Links uid to this player by creating a "serverid" record under uid whose id is the
        // current sid, so Init given that connect user id reads this sid. A uid that already has
        // an id is refused, and so is a player already marked Fb.
        Protocol.RltBindProfile msg = new Protocol.RltBindProfile();

        this.PreparePlayerUserBase(delegate (bool success)
        {
            if (!success || !PlayerUserBase.Contains("Fb"))
            {
                client.BigDB.LoadOrCreate("serverid", uid, delegate (DatabaseObject result)
                {
                    if (!result.Contains("id"))
                    {
                        result.Set("id", sid);
                    }
                    else
                    {
                        msg.Success = false;
                        msg.handler();
                        return;
                    }

                    result.Save(false, false, () => //slave保存
                    {
                        // sid is read back from the saved record, which holds the value set just
                        // above.
                        sid = result["id"].ToString();

                        // 绑定成功
                        msg.Success = true;
                        msg.handler();

                        // 现金奖。
                        AssetStruct data = new AssetStruct();
                        // A first link pays 5 cash and sets Fb, which blocks any further link.
                        data.addCash(5);
                        this.AddAssets(data);
                        PlayerUserBase.Set("Fb", true);
                        PlayerUserBase.Save();
                    }, delegate (PlayerIOError error) //error保存
                    {
                        msg.Success = false;
                        msg.handler();
                    });
                });
            }
            else
            {
                msg.Success = false;
                msg.handler();
            }
        });
    }

    /// <summary>
    /// 将转盘转到的东西奖励给玩家
    /// </summary>
    /// <param name="reward">物品序列化串</param>
    public void ReqGetTurntableReward(String reward)
    {
        // Grants the serialized bundle without sending a RltGotAssets message.
        this.AddAssetsNotSendMsgToClient(new AssetStruct(reward));
    }

    /// <summary>
    /// 复制的二分查找
    /// 这里用于快速查找转盘奖励配置项
    /// </summary>
    /// <param name="a"></param>
    /// <param name="probability"></param>
    /// <returns></returns>
    private int QuickFindAwardIndex(int[] a, int probability)
    {
        // Binary search on an ascending array for the first index whose entry is greater than
        // probability; a value at or past the last entry returns the last index. In
        // CueFragsProbability, 84 returns 0, 85 returns 1 and 1940 returns 35.
        int lo = 0, hi = a.Length - 1;
        while (lo < hi)
        {
            int mi = (lo + hi) / 2;
            if (probability < a[mi])
            {
                hi = mi;
            }
            else
            {
                lo = mi + 1;
            }
        }
        return hi;
    }

    /// <summary>
    /// 根据活动ID，index奖励index领取数据
    /// </summary>
    /// <param name="activityID"></param>
    public void ReqGetConditionActivityReward(int activityID, int index)
    {
        // Claims reward index of a Condition1 or Condition2 activity once the activity's count
        // reaches that index's ConditionValue.
        if (ActivityManager.Instance.map == null || !ActivityManager.Instance.map.ContainsKey(activityID))
        {
            return;
        }

        ActivityBase activity = ActivityManager.Instance.map[activityID];
        if (activity.type != (int)LTACTIVITY_TYPE.Condition1 && activity.type != (int)LTACTIVITY_TYPE.Condition2)
        {
            return;
        }

        this.PreparePlayerActivityAssets(delegate (bool success)
        {
            if (!success)
            {
                return;
            }
            DatabaseObject obj = PlayerActivityAssets.GetObject(activityID.ToString());
            // Without a count nothing has been reached yet, so the claim is ignored.
            if (!obj.Contains("count"))
            {
                return;
            }
            if (activity.type == (int)LTACTIVITY_TYPE.Condition1)
            {
                LTAchieveCondition1 condition1 = activity as LTAchieveCondition1;
                if (obj.GetLong("count") < condition1.ConditionValue[index])
                {
                    return;
                }
            }
            else if (activity.type == (int)LTACTIVITY_TYPE.Condition2)
            {
                LTAchieveCondition2 condition2 = activity as LTAchieveCondition2;
                if (obj.GetLong("count") < condition2.ConditionValue[index])
                {
                    return;
                }
            }
            // The reward is paid inside the callback, and ChangeActivityProgress skips the
            // callback when the index bit is already set, so each reward is paid only once.
            this.ChangeActivityProgress(activityID, 0, index, (ret) =>
            {
                // 给物品奖励
                if (activity.type == (int)LTACTIVITY_TYPE.Condition1)
                {
                    this.AddAssets(new AssetStruct(((LTAchieveCondition1)activity).assets[index]));
                }
                else
                {
                    this.AddAssets(new AssetStruct(((LTAchieveCondition2)activity).assets[index]));
                }

                Protocol.RltActivityProgressInfo msg = new Protocol.RltActivityProgressInfo();
                // The reply is "id|mark|count#"; a record without a mark replies with mark 0.
                if (ret.Contains("mark")) // 有任务完成情况数据
                {
                    // 活动进度
                    msg.ActivityInfo = activityID + "|" + ret.GetInt("mark") + "|" + ret.GetLong("count") + "#";
                    msg.handler();
                }
                else
                {
                    msg.ActivityInfo = activityID + "|0|" + ret.GetLong("count") + "#";
                    msg.handler();
                }
            });
        });
    }

    /// <summary>
    /// 处理玩家购买请求
    /// </summary>
    /// <param name="channelID"></param>
    /// <param name="productID"></param>
    public void ReqPurchaseProduct(int channelID, string productID)
    {
        // Opens a purchase: reserves an order id, stores an order with state 0 for this player,
        // channel and product, and returns the id. ReqDealOrder later checks the receipt against
        // this record. The defaults above are overwritten before the only reply, so if a step
        // fails, nothing is sent.
        Protocol.RltPurchaseProduct msg = new Protocol.RltPurchaseProduct();
        msg.OrderID = -1;
        msg.Channel = 0;
        msg.ProductID = string.Empty;

        this.GetCountAndAddOrderDB(delegate (int orderID)
        {
            // 能支持多少玩家同时刷反馈再说吧。
            this.AddOrder(orderID, channelID, productID, () =>
            {
                msg.OrderID = orderID;
                msg.Channel = channelID;
                msg.ProductID = productID;
                msg.handler();
            });
        });
    }


    /// <summary>
    /// Pays a weekly ranking reward once per week and ranking type. Type 0 uses GotWeek and type 1
    /// uses GotCountryWeek; each holds one more than the last week claimed.
    /// </summary>
    public void ReqRankReward(int week, int rank, int rankType)
    {
        // rank arrives zero-based and is made one-based before the reward table below.
        rank++;
        this.PreparePlayerUserBase(delegate (bool success)
        {
            int maxRankWeek = -10;
            if (rankType == 0)
            {
                if (PlayerUserBase.Contains("GotWeek"))
                {
                    maxRankWeek = PlayerUserBase.GetInt("GotWeek");
                }
            }
            else if (rankType == 1)
            {
                if (PlayerUserBase.Contains("GotCountryWeek"))
                {
                    maxRankWeek = PlayerUserBase.GetInt("GotCountryWeek");
                }
            }

            // Claiming week 12 stores 13, so week 12 is refused after that while week 13 or later
            // is allowed. With no stored record the limit is -10.
            Protocol.RltRankReward gssg = new Protocol.RltRankReward();
            // 传进来的比记录的小
            if (week < maxRankWeek)
            {
                gssg.Success = false;
                gssg.RankType = rankType;
                gssg.handler();
                return;
            }

            gssg.Success = true;
            gssg.RankType = rankType;
            gssg.handler();

            this.ChangeRankRewardMask(week + 1, rankType);

            AssetStruct data = new AssetStruct();
            int coins = 0, cash = 0, box = 0, tech = 0;
            // Type 0 pays more cash plus boxes, and first place in type 0 also gives a tech point.
            // Ranks 11 to 50 pay in bands of ten; anything past 50 pays 100 coins, plus 1 cash for
            // type 0.
            if (rank == 1)
            {
                if (rankType == 0)
                {
                    cash = 250; box = 8; tech = 1;
                }
                else if (rankType == 1)
                {
                    cash = 30; box = 1;
                }
            }
            else if (rank == 2)
            {
                if (rankType == 0)
                {
                    cash = 200; box = 5;
                }
                else if (rankType == 1)
                {
                    cash = 20; box = 1;
                }
            }
            else if (rank == 3)
            {
                if (rankType == 0)
                {
                    cash = 150; box = 3;
                }
                else if (rankType == 1)
                {
                    cash = 15; box = 1;
                }
            }
            else if (rank == 4)
            {
                if (rankType == 0)
                {
                    cash = 100; box = 2;
                }
                else if (rankType == 1)
                {
                    cash = 12;
                }
            }
            else if (rank == 5)
            {
                if (rankType == 0)
                {
                    cash = 75; box = 2;
                }
                else if (rankType == 1)
                {
                    cash = 10;
                }
            }
            else if (rank == 6)
            {
                if (rankType == 0)
                {
                    cash = 50; box = 1;
                }
                else if (rankType == 1)
                {
                    cash = 9;
                }
            }
            else if (rank == 7)
            {
                if (rankType == 0)
                {
                    cash = 45; box = 1;
                }
                else if (rankType == 1)
                {
                    cash = 8;
                }
            }
            else if (rank == 8)
            {
                if (rankType == 0)
                {
                    cash = 40; box = 1;
                }
                else if (rankType == 1)
                {
                    cash = 7;
                }
            }
            else if (rank == 9)
            {
                if (rankType == 0)
                {
                    cash = 35; box = 1;
                }
                else if (rankType == 1)
                {
                    cash = 6;
                }
            }
            else if (rank == 10)
            {
                if (rankType == 0)
                {
                    cash = 30; box = 1;
                }
                else if (rankType == 1)
                {
                    cash = 5;
                }
            }
            else if (rank >= 11 && rank <= 20)
            {
                if (rankType == 0)
                {
                    cash = 25; box = 1;
                }
                else if (rankType == 1)
                {
                    cash = 4;
                }
            }
            else if (rank >= 21 && rank <= 30)
            {
                if (rankType == 0)
                {
                    cash = 20; box = 1;
                }
                else if (rankType == 1)
                {
                    cash = 3;
                }
            }
            else if (rank >= 31 && rank <= 40)
            {
                if (rankType == 0)
                {
                    cash = 15; box = 1;
                }
                else if (rankType == 1)
                {
                    cash = 2;
                }
            }
            else if (rank >= 41 && rank <= 50)
            {
                if (rankType == 0)
                {
                    cash = 10; box = 1;
                }
                else if (rankType == 1)
                {
                    cash = 1;
                }
            }
            else
            {
                if (rankType == 0)
                {
                    coins = 100; cash = 1;
                }
                else if (rankType == 1)
                {
                    coins = 100; cash = 0;
                }
            }
            data.addCoins(coins);
            data.addCash(cash);
            data.addBox(box);
            data.addTechPoint(tech);
            this.AddAssets(data);
        });
    }

    /// <summary>
    /// Charges the table fee, half of the room's bulletExp, which is doubled for snooker: room 3
    /// costs 100 coins, or 200 in snooker. Unknown rooms cost 0, and with too few coins the balance
    /// stays unchanged and no reply is sent.
    /// </summary>
    public void ReqPlayWithAIStart(int RoomId, bool isSnooker)
    {
        long bulletExp = 0;
        if (RoomId == 1)
        {
            bulletExp = isSnooker ? 40 : 20;
        }
        else if (RoomId == 2)
        {
            bulletExp = isSnooker ? 80 : 40;
        }
        else if (RoomId == 3)
        {
            bulletExp = isSnooker ? 400 : 200;
        }
        else if (RoomId == 4)
        {
            bulletExp = isSnooker ? 800 : 400;
        }
        else if (RoomId == 5)
        {
            bulletExp = isSnooker ? 4000 : 2000;
        }
        else if (RoomId == 6)
        {
            bulletExp = isSnooker ? 8000 : 4000;
        }
        else if (RoomId == 7)
        {
            bulletExp = isSnooker ? 40000 : 20000;
        }
        else if (RoomId == 8)
        {
            bulletExp = isSnooker ? 80000 : 40000;
        }
        else if (RoomId == 9)
        {
            bulletExp = isSnooker ? 400000 : 200000;
        }
        else if (RoomId == 100)
        {
            bulletExp = isSnooker ? 40 : 20;
        }
        else if (RoomId == 101)
        {
            bulletExp = isSnooker ? 80 : 40;
        }

        long RoomFee = bulletExp / 2;
        this.ConsumeCoinsAndCash(RoomFee, 0, () =>
        {
        });
    }

	public void ReqGetActivitySevenSignReward(string asstes)
	{
		// Tracks the weekly sign-in in PlayerCoinsAssets. SevenSignCount grows within one week and
		// restarts at 1 in a new week, with weeks counted from the same reference date as
		// GetCurrentWeek. The reward is the asset string passed in.
		PreparePlayerCoinsAssets(delegate (bool success)
		{
				DateTime dt = new DateTime(2017, 5, 1, 0, 0, 0);
				// A missing time reads as DateTime.MinValue, which falls in a far earlier week, so
				// the first sign-in starts the count at 1.
				int lastRecordWeek = (int)(PlayerCoinsAssets.GetDateTime("SevenSignLasetTime", DateTime.MinValue) - dt).TotalDays / 7;
				int nowWeek = (int)(TimeManager.Instance.ServerTime - dt).TotalDays / 7;
				if (lastRecordWeek == nowWeek)
				{
					PlayerCoinsAssets.Set("SevenSignLasetTime", TimeManager.Instance.ServerTime);

					PlayerCoinsAssets.Set("SevenSignCount", PlayerCoinsAssets.GetInt("SevenSignCount", 0) + 1);
					PlayerCoinsAssets.Save();
					this.AddAssets(new AssetStruct(asstes));
				}
				else//存取记录的时间是上一周，所以本次签到放第一天
				{
					PlayerCoinsAssets.Set("SevenSignLasetTime", TimeManager.Instance.ServerTime);
					PlayerCoinsAssets.Set("SevenSignCount", 1);
					PlayerCoinsAssets.Save();
					this.AddAssets(new AssetStruct(asstes));
				}
		});

	}

	/// <summary>
	/// Writes the order record that DealOrder checks later: owner sid, channel, product, state 0
	/// and the server time. successCallBack runs only once BigDB has created it.
	/// </summary>
	private void AddOrder(int orderID, int channelID, string productID, Action successCallBack)
    {
        DatabaseObject data = new DatabaseObject();
        data.Set("sid", sid);
        data.Set("channelid", channelID);
        data.Set("productid", productID);
        data.Set("state", 0);
        data.Set("date", TimeManager.Instance.ServerTime);
        this.client.BigDB.CreateObject("PurchaseOrder", orderID.ToString(), data, delegate (DatabaseObject ret)
        {
            successCallBack();
        });
    }

    private void GetCountAndAddOrderDB(Action<int> successCallBack)
    {
        // Order ids come from a shared counter record: the caller gets the old value, and the
        // record is saved with value + 1. The save uses optimistic locking, so when two requests
        // increment at once, the one that loses gets StaleVersion and starts over from a fresh
        // load; no id is handed out twice.
        this.client.BigDB.Load("PurchaseOrder", "count", delegate (DatabaseObject obj)
        {
            int count = obj.GetInt("value");
            obj.Set("value", 1 + count);
            // 避免插入代码前被修改
            // 可能会更新失败，则尝试重新插入。
            obj.Save(true, false, () => //slave快速保存。
            {
                successCallBack(count);
            }, delegate (PlayerIOError error)
            {
                if (error.ErrorCode == ErrorCode.StaleVersion)
                {
                    // 可能会更新失败，则尝试重新插入。
                    this.GetCountAndAddOrderDB(successCallBack);
                }
            });
        });
    }
    /// <summary>
    /// 消费一个宝箱
    /// </summary>
    /// <param name="callback"></param>
    private void ConsumeBox(Action callback)
    {
        // Opening requires at least one box. The decrement is saved without waiting and callback
        // runs at once.
        this.PreparePlayerCoinsAssets(delegate (bool success)
        {
            if (!success)
            {
                return;
            }

            if (this.PlayerCoinsAssets.GetInt("Box") <= 0)
            {
                return;
            }
            this.PlayerCoinsAssets.Set("Box", this.PlayerCoinsAssets.GetInt("Box") - 1);
            this.PlayerCoinsAssets.Save();
            callback();
        });
    }

    /// <summary>
    /// 获取服务器时间
    /// </summary>
    /// <param name="success"></param>
    private void GetServerTime(Action<bool> success)
    {
        // Sets ServerTime from the shared MixConfigure record "UtcTime". A stored time within an
        // hour of this machine's UTC clock is moved halfway toward it and saved; one an hour or
        // more away, or exactly equal, is used unchanged.
        this.client.BigDB.LoadOrCreate("MixConfigure", "UtcTime", delegate (DatabaseObject obj)
        {
            DateTime time = obj.GetDateTime("time", DateTime.UtcNow);

            // 时间差在1小时以内时，向当前时间靠拢并保存。
            bool IsNormalTi = false;
            if (time > DateTime.UtcNow)
            {
                if ((time - DateTime.UtcNow).TotalHours < 1)
                {
                    IsNormalTi = true;
                }
            }
            else if (time < DateTime.UtcNow)
            {
                if ((DateTime.UtcNow - time).TotalHours < 1)
                {
                    IsNormalTi = true;
                }
            }

            if (IsNormalTi)
            {
                DateTime now = DateTime.UtcNow;
                // The new time is now plus half the difference: a stored time 40 minutes ahead
                // becomes 20 minutes ahead, and one 30 minutes behind becomes 15 minutes behind. A
                // new record has no time, reads as now, and is saved at about now.
                time = now.AddHours((time - DateTime.UtcNow).TotalHours / 2);
                obj.Set("time", time);
                obj.Save();
            }

            TimeManager.Instance.ServerTime = time;
            success(true);
        }, delegate (PlayerIOError e)
        {
            success(false);
        });
    }

    /// <summary>
    /// 给玩家加AssetStruct中所有可以加的东西
    /// </summary>
    /// <param name="data"></param>
    /// <param name="RecordActivity">活动进度记录标志 为真增加活动进度</param>
    private void AddAssets(AssetStruct data, bool RecordActivity = false)
    {
        // Grants the bundle, then reports the whole bundle in one RltGotAssets message while the
        // grants themselves are still saving.
        this.AddAssetsNotSendMsgToClient(data, RecordActivity);

		// 道具奖励信息
		Protocol.RltGotAssets msg = new Protocol.RltGotAssets();
		msg.AssetsCode = data.ToString();
		msg.handler();

    }

    /// <summary>
    /// 给玩家加AssetStruct中所有可以加的东西
    /// </summary>
    /// <param name="data"></param>
    /// <param name="ActivityProgressRecord">活动进度记录标志 为真增加活动进度</param>
    private void AddAssetsNotSendMsgToClient(AssetStruct data, bool ActivityProgressRecord = false)
    {
        // Hands each part of the bundle to its own helper, and each helper loads and saves its own
        // table. Fragments still send their own messages, because false is passed for dontSendMsg.
        for (int i = 0; i < data.fragsCueID.Count; ++i)
        {
            this.AddCueFrags(data.fragsCueID[i], false);
        }

        // Coins, cash and boxes are combined into one AddCoinsAssets call, which is skipped when
        // all three are 0.
        if (data.coins != 0 || data.cash != 0 || data.box != 0)
        {
            this.AddCoinsAssets(data.coins, data.cash, data.box, ActivityProgressRecord);
        }

        if (data.vip != 0)
        {
            // VIP points go through AddVip, so the VIPBonus of the current level scales them.
            this.AddVip((uint)data.vip);
        }

        for (int i = 0; i < data.cueID.Count; ++i)
        {
            this.AddCue(data.cueID[i]);
        }

        if (data.tech != 0)
        {
            this.AddLastTechnologyPoint(data.tech);
        }
    }

    /// <summary>
    /// 增加一个球杆
    /// </summary>
    /// <param name="id"></param>
    private void AddCue(int id)
    {
        // Appends a permanent entry (no LifeTime field) to CuesList without checking for
        // duplicates. After the save it updates the collector achievements, and the upgrade
        // achievements with the sum of the cue's five stats.
        this.PreparePlayerCuesAssets(delegate (bool success)
        {
            DatabaseObject cue = new DatabaseObject();
            cue.Set("Id", id);
            cue.Set("UsedTimes", 0);
            cue.Set("GotTime",TimeManager.Instance.ServerTime);
            this.PlayerCuesAssets.GetArray("CuesList").Add(cue);
            this.PlayerCuesAssets.Save(true, false, () =>
            {
                this.AddAchievementsProgress("collector0", 1);
                this.AddAchievementsProgress("collector1", 1);
                this.AddAchievementsProgress("collector2", 1);
                this.AddAchievementsProgress("collector3", 1);
                CueConfigure cue2 = JsonManager.Instance.findCueByID(id);
                int sum = cue2.Force + cue2.Aim + cue2.Trace + cue2.Time + cue2.Spin;
                this.SetAchievementsProgressMax("upgrade0", sum);
                this.SetAchievementsProgressMax("upgrade1", sum);
                this.SetAchievementsProgressMax("upgrade2", sum);
                this.SetAchievementsProgressMax("upgrade3", sum);
            }, delegate (PlayerIOError e)
            {
                if (e.ErrorCode == ErrorCode.StaleVersion)
                {
                    //有可能玩家在别的地方操作过记录，这里就会重新加载，如果两个地方操作太频发的话，会导致上面直接获取到的金钱无效。
                    this.PlayerCuesAssets = null;
                    this.AddCue(id);
                }
            });
        });
    }

    /// <summary>
    /// 修改领取排名奖励记录
    /// </summary>
    /// <param name="week">领取的排名的编号</param>
    private void ChangeRankRewardMask(int week, int rankType)
    {
        // Stores week in GotWeek or GotCountryWeek depending on rankType; any other type saves
        // nothing new. A conflict reloads and retries.
        this.PreparePlayerUserBase(delegate (bool success)
        {
            if (rankType == 0)
            {
                PlayerUserBase.Set("GotWeek", week);
            }
            else if (rankType == 1)
            {
                PlayerUserBase.Set("GotCountryWeek", week);
            }
            PlayerUserBase.Save(null, delegate (PlayerIOError e)
            {
                if (e.ErrorCode == ErrorCode.StaleVersion)
                {
                    //有可能玩家在别的地方操作过记录，这里就会重新加载，如果两个地方操作太频发的话，会导致上面直接获取到的金钱无效。
                    PlayerUserBase = null;
                    this.ChangeRankRewardMask(week, rankType);
                }
            });
        });
    }

    /// <summary>
    /// Counts fragments per cue id in PlayerCueFragsAssets. A count of 0 to 2 just goes up by one;
    /// the fragment that finds 3 also grants the whole cue and stores 4. Once the count is 4, each
    /// further fragment pays 888 coins instead and the count stays at 4.
    /// </summary>
    private void AddCueFrags(int cueID, bool dontSendMsg = false)
    {
        this.PreparePlayerCueFragsAssets(delegate (bool success)
        {
            if (!success)
            {
                return;
            }
            int currentFragCount = 0;
            if (this.PlayerCueFragsAssets.Contains(cueID.ToString()))
            {
                currentFragCount = this.PlayerCueFragsAssets.GetInt(cueID.ToString());
            }

            AssetStruct assets = new AssetStruct();
            assets.addCueFrag(cueID);
            if (currentFragCount < 4)
            {
                if (currentFragCount == 3)
                {
                    this.AddCue(cueID);
                    assets.addCue(cueID);
                    if (!dontSendMsg)
                    {
                        Protocol.RltGotAssets gotAssetsMsg = new Protocol.RltGotAssets();
                        gotAssetsMsg.AssetsCode = assets.ToString();
                        gotAssetsMsg.handler();
                    }
                }
                else
                {
                    if (!dontSendMsg)
                    {
                        Protocol.RltGotAssets gotAssetsMsg2 = new Protocol.RltGotAssets();
                        gotAssetsMsg2.AssetsCode = assets.ToString();
                        gotAssetsMsg2.handler();
                    }
                }
                this.PlayerCueFragsAssets.Set(cueID.ToString(), currentFragCount + 1);
            }
            else
            {
                // 获得球杆+金币
                assets.addCoins(888);
                this.AddCoinsAssets(888, 0);
                if (!dontSendMsg)
                {
                    Protocol.RltGotAssets gotAssetsMsg3 = new Protocol.RltGotAssets();
                    gotAssetsMsg3.AssetsCode = assets.ToString();
                    gotAssetsMsg3.handler();
                }
                // The coin branch returns before the save, since the fragment count has not
                // changed.
                return;
            }

            this.PlayerCueFragsAssets.Save(null, delegate (PlayerIOError e)
            {
                if (e.ErrorCode == ErrorCode.StaleVersion)
                {
                    //有可能玩家在别的地方操作过记录，这里就会重新加载，如果两个地方操作太频发的话，会导致上面直接获取到的金钱无效。
                    this.PlayerCueFragsAssets = null;
                    this.AddCueFrags(cueID, true);
                }
            });
        });
    }

    /// <summary>
    /// 标记充值
    /// </summary>
    private void MarkAsPurchased()
    {
        this.PreparePlayerUserBase(delegate (bool success)
        {
            if (!success) {
                return;
            }
            this.PlayerUserBase.Set("PurchasedUser", true);
            this.PlayerUserBase.Save();
        });
    }

    /// <summary>
    /// 消费玩家金币和点券
    /// </summary>
    /// <param name="costCoins"></param>
    /// <param name="costCash"></param>
    /// <param name="callback"></param>
    private void ConsumeCoinsAndCash(long costCoins, int costCash, Action callback)
    {
        // Deducts coins and cash together, only if both balances cover them. callback runs after
        // the save; on a shortfall or a failed load it never runs, so work placed in callback
        // simply does not happen.
        this.PreparePlayerCoinsAssets(delegate (bool success)
        {
            if (!success)
            {
                return;
            }
            if (this.PlayerCoinsAssets.GetLong("Coins", 0L) < costCoins || this.PlayerCoinsAssets.GetInt("Cash", 0) < costCash)
            {
                return;
            }
            this.PlayerCoinsAssets.Set("Coins", this.PlayerCoinsAssets.GetLong("Coins", 0L) - costCoins);
            this.PlayerCoinsAssets.Set("Cash", this.PlayerCoinsAssets.GetInt("Cash", 0) - costCash);

            this.PlayerCoinsAssets.Save(() =>
            {
                callback();
            }, delegate (PlayerIOError e)
            {
                if (e.ErrorCode == ErrorCode.StaleVersion)
                {
                    //有可能玩家在别的地方操作过记录，这里就会重新加载，如果两个地方操作太频发的话，会导致上面直接获取到的金钱无效。
                    this.PlayerCoinsAssets = null;
                    // The retry checks the balance again on the reloaded record.
                    this.ConsumeCoinsAndCash(costCoins, costCash, callback);
                }
            });
        });
    }

    /// <summary>
    /// 增加玩家金币
    /// </summary>
    /// <param name="coins"></param>
    /// <param name="now"></param>
    private void AddFreeCoins(long coins, DateTime now)
    {
        // Scales the free coins by the FreeGoldCoins rate of the player's VIP level and saves them
        // together with the new FreeTime in one write.
        this.PreparePlayerCoinsAssets(delegate (bool success)
        {
            if (!success)
            {
                return;
            }
            // 为了免费领取金币获取VIP收益
            this.PreparePlayerUserBase(delegate (bool success2)
            {
                int vipLevel = this.GetVipLevel(this.PlayerUserBase.GetUInt("Vip"));
                long baseCoins = coins;
                coins = (long)(coins * (float)JsonManager.Instance.vipConfigure[vipLevel].FreeGoldCoins);

                this.PlayerCoinsAssets.Set("Coins", this.PlayerCoinsAssets.GetLong("Coins") + coins);
                this.PlayerCoinsAssets.Set("FreeTime", now);

                this.PlayerCoinsAssets.Save(() =>
                {
                    // 给玩家获取物品的通知
                    AssetStruct assets = new AssetStruct();
                    assets.addCoins(coins);
                    Protocol.RltGotAssets msg = new Protocol.RltGotAssets();
                    msg.AssetsCode = assets.ToString();
                    msg.handler();
                    // The scaled amount is what the client is told and what is added to the
                    // littlebylittle achievements.
                    this.AddAchievementsProgress("littlebylittle0", (int)coins);
                    this.AddAchievementsProgress("littlebylittle1", (int)coins);
                    this.AddAchievementsProgress("littlebylittle2", (int)coins);
                    this.AddAchievementsProgress("littlebylittle3", (int)coins);
                }, delegate (PlayerIOError e)
                {
                    if (e.ErrorCode == ErrorCode.StaleVersion)
                    {
                        //有可能玩家在别的地方操作过记录，这里就会重新加载，如果两个地方操作太频发的话，会导致上面直接获取到的金钱无效。
                        this.PlayerCoinsAssets = null;
                        // Retries with the unscaled amount, since coins already holds the scaled
                        // value.
                        this.AddFreeCoins(baseCoins, now);
                    }
                });
            });
        });
    }

    #region 玩家成就

    /// <summary>
    /// 增加玩家成就，如果数目小于最大值则自动调整。
    /// </summary>
    /// <param name="id"></param>
    /// <param name="value"></param>
    /// <param name="loop"></param>
    public void AddAchievementsProgress(string id, int value, int loop = 0)
    {
        // Adds value to a PlayerIO achievement unless it is missing or already completed. If the
        // achievement list is not loaded yet, Refresh loads it first.
        if (client.Achievements.MyAchievements != null)
        {
            Achievement achi = client.Achievements.Get(id);
            if (achi == null || achi.Completed)
            {
                return;
            }

            client.Achievements.ProgressAdd(id, value, delegate (Achievement achi1)
            {
                if (achi1 != null &&  achi1.Completed)
                {
                    // 完成了
                    string strVip = achi1.Description;
                    // Completing an achievement pays VIP points read from its Description, up to
                    // the first '#'. A description starting with "50#", for example, gives 50
                    // points, so the description must start with a number followed by '#'.
                    this.AddVip(uint.Parse(strVip.Substring(0, strVip.IndexOf('#'))));
                    Protocol.RltAchieveAchievements msg = new Protocol.RltAchieveAchievements();
                    msg.Id = achi1.Id;
                    msg.handler();
                }
            });
        }
        else
        {
            client.Achievements.Refresh(delegate
            {
                Achievement achi = client.Achievements.Get(id);
                if (achi == null || achi.Completed)
                {
                    return;
                }

                client.Achievements.ProgressAdd(id, value, delegate (Achievement achi1)
                {
                    if (achi1 != null && achi1.Completed)
                    {
                        // 完成了
                        string strVip = achi1.Description;
                        this.AddVip(uint.Parse(strVip.Substring(0, strVip.IndexOf('#'))));
                        Protocol.RltAchieveAchievements msg = new Protocol.RltAchieveAchievements();
                        msg.Id = achi1.Id;
                        msg.handler();
                    }
                });
            });
        }
    }

    /// <summary>
    /// 设置成就进度
    /// </summary>
    /// <param name="id"></param>
    /// <param name="value"></param>
    /// <param name="loop"></param>
    public void SetAchievementsProgressMax(string id, int value, int loop = 0)
    {
        // Completes the achievement outright when value reaches its ProgressGoal, paying its VIP
        // points in the same way as AddAchievementsProgress. Below the goal, the value is passed
        // to ProgressMax and no reward is paid.
        if (client.Achievements.MyAchievements != null)
        {
            Achievement achi = client.Achievements.Get(id);
            if (achi == null || achi.Completed)
            {
                return;
            }

            if (achi.ProgressGoal <= value)
            {
                client.Achievements.ProgressComplete(id, delegate (Achievement achi1)
                {
                    if (achi1 == null)
                        return;
                    // 完成了
                    string strVip = achi1.Description;
                    this.AddVip(uint.Parse(strVip.Substring(0, strVip.IndexOf('#'))));
                    Protocol.RltAchieveAchievements msg = new Protocol.RltAchieveAchievements();
                    msg.Id = achi1.Id;
                    msg.handler();
                });
            }
            else
            {
                client.Achievements.ProgressMax(id, value, delegate (Achievement achi1)
                {
                });
            }
        }
        else
        {
            client.Achievements.Refresh(delegate
            {
                Achievement achi = client.Achievements.Get(id);
                if (achi == null || achi.Completed)
                {
                    return;
                }

                if (achi.ProgressGoal <= value)
                {
                    client.Achievements.ProgressComplete(id, delegate (Achievement achi1)
                    {
                        if (achi1 == null)
                            return;
                        // 完成了
                        string strVip = achi1.Description;
                        this.AddVip(uint.Parse(strVip.Substring(0, strVip.IndexOf('#'))));
                        Protocol.RltAchieveAchievements msg = new Protocol.RltAchieveAchievements();
                        msg.Id = achi1.Id;
                        msg.handler();
                    });
                }
                else
                {
                    client.Achievements.ProgressMax(id, value, delegate (Achievement achi1)
                    {
                    });
                }
            });
        }
    }
    #endregion

    /// <summary>
    /// FB账号绑定
    /// </summary>
    /// <param name="plainStr"></param>
    /// <returns></returns>
    private string Encrypt(string plainStr)
    {
        // Drops the first six characters of the id and lower-cases the rest, so the input must be
        // at least six characters long.
        plainStr = plainStr.Substring(6);
        plainStr = plainStr.ToLower();
        string text = "";
        int length = plainStr.Length;
        System.Random random = new System.Random();
        // Letters and digits are replaced through key; any other character passes through. While
        // the output count is under 30, a random filler from c follows each character, and any
        // shortfall is padded with fillers at the end. A 10-character input gives its 10 mapped
        // characters, each followed by a filler, then 10 trailing fillers. A 20-character input
        // gets fillers after its first 10 characters only.
        for (int i = 0; i < plainStr.Length; i++)
        {
            char c = plainStr[i];
            if (c <= 'z' && c >= 'a')
            {
                c = this.key[(int)(c - 'a')];
            }
            else
            {
                if (c <= '9' && c >= '0')
                {
                    c = this.key[(int)(c - '0' + 26)];
                }
            }
            text += c;
            if (length < 30)
            {
                text += this.c[random.Next(0, 36)];
                length++;
            }
        }
        for (; length < 30; length++)
        {
            text += this.c[random.Next(0, 36)];
        }
        return text;
    }

    /// <summary>
    /// FB绑定解密
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private string Decrypt(string str)
    {
        // Copies '-' as it is. A character found at position j of key becomes the letter a+j when
        // j is under 26, or the digit j-26 otherwise; characters not in key are dropped. The
        // result is prefixed with "simple".
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] == '-')
            {
                sb.Append('-');
            }
            for (int j = 0; j < 36; j++)
            {
                if (str[i] == key[j])
                {
                    if (j < 26)
                    {
                        sb.Append((char)(97 + j));
                    }
                    else
                    {
                        sb.Append(j - 26);
                    }
                    break;
                }
            }
        }

        return "simple" + sb.ToString();
    }

    #region 验证开始

    /// <summary>
    /// Base64 fragments of the key used by Verify, which joins neighbouring fragments with '+' and
    /// decodes the result once.
    /// </summary>
    private string[] publicKeys = new string[]{
                "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAjZ7nYcGwrqTvDxVvKwgvPLW4agdsRscurLxaSKKCXZ",
                "xbHrlBTUg/8b16TMtGtCjiLaxWDohS4BGBLQ0Co1Kc/",
                "9LfC7jPPo59YFy5q2YuXnjGMCCFG",
                string.Empty,
                "rbkGZud/xfp3jIb4UdbognCT0CUC5wj081qaUfwDFEhjcUlf3lX/rhpJNcNfuGdWV9oXmYkGA8nB7tRWLKOsXeqwBN9eFv4TWhJIMVDXMiRBbEZQcFnwzBIFevmrpqhObHhlccm0yuZSamrwGn1YGn2lGG/NCJiTA5hD",
                "vmeErtRWJGFkY0FAmli1e6",
                "iGWEg1gqWIUv1zl1IXefmTFZgnmvIm6jEXtowIDAQAB"};


    /// <summary>
    /// Decoded key bytes, filled by the first Verify call and reused after that.
    /// </summary>
    private byte[] publicKey = null;

    /// <summary>
    /// Checks a channel 0 purchase: the signed data is the UTF-8 bytes of the json text and the
    /// signature is Base64. A signature that is not valid Base64 makes Convert.FromBase64String
    /// throw instead of returning false.
    /// </summary>
    private bool Verify(string data, string signture)
    {
        if (publicKey == null)
        {
            StringBuilder pk = new StringBuilder(publicKeys[0]);
            for (int i = 1; i < publicKeys.Length; i++)
            {
                pk.Append('+');
                pk.Append(publicKeys[i]);
            }
            publicKey = Convert.FromBase64String(pk.ToString());
        }

        return this.VerifySignature_2048_Bit_PKCS1_v1_5(Encoding.UTF8.GetBytes(data), Convert.FromBase64String(signture), this.publicKey);
    }

    /// <summary>
    /// Reads the key at fixed byte positions: 256 bytes from offset 33 become the modulus and 3
    /// bytes from offset 291 the exponent, so it only works for a key with exactly this layout.
    /// </summary>
    private RSAParameters GetRsaParameters_2048_Bit_PKCS1_v1_5(byte[] publicKey)
    {
        RSAParameters RSA = new RSAParameters();
        int index = 33;
        int ModulusLength = 256;
        int ExponentIndex = 291;
        int ExponentLength = 3;
        byte[] Modulus = new byte[ModulusLength];
        for (int i = 0; i < ModulusLength; ++i)
        {
            Modulus[i] = publicKey[index + i];
        }
        byte[] Exponent = new byte[ExponentLength];
        for (int i = 0; i < ExponentLength; ++i)
        {
            Exponent[i] = publicKey[ExponentIndex + i];
        }
        RSA.Modulus = Modulus;
        RSA.Exponent = Exponent;
        return RSA;
    }

    /// <summary>
    /// Hashes the data with SHA1 and checks the signature as RSA PKCS#1 v1.5 over that hash with
    /// the given key; a mismatch returns false.
    /// </summary>
    private bool VerifySignature_2048_Bit_PKCS1_v1_5(byte[] data, byte[] signature, byte[] publicKey)
    {
        //SHA1 hash
        SHA1 sha = SHA1.Create();
        byte[] hash = sha.ComputeHash(data);

        //ImportParameters
        RSAParameters RSA = GetRsaParameters_2048_Bit_PKCS1_v1_5(publicKey);

        //RSA
        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(2048);
        rsa.ImportParameters(RSA);

        //RSAPKCS1SignatureDeformatter 
        RSAPKCS1SignatureDeformatter deformatter = new RSAPKCS1SignatureDeformatter(rsa);
        deformatter.SetHashAlgorithm("SHA1");

        //Verify
        return deformatter.VerifySignature(hash, signature);
    }


    #endregion 验证结束

}
