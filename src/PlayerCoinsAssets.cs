/*
 * Holds the player's coins, cash, score, free-reward time and box count, and keeps open screens in
 * step with them. Load fills the fields from the room session for the current player, or from the
 * PlayerCoinsAssets table for any other id. The Coins and Cash setters push changes to every open
 * screen that shows them, while FreeTime is forwarded to TimeManager. Setting Coins or Cash also
 * uses up any pending SevenDaysSignUI amount.
 */
using System;
using UnityEngine;
using PlayerIOClient;
using DataPersistence;
public class PlayerCoinsAssets : TableBase {

    private long coins;

	/// <summary>
	/// 玩家总金币
	/// </summary>
	public long Coins
    {
        get
        {
            return coins;
        }
        set
        {
            // Only a real change refreshes the screens, so assigning the same value again does
            // nothing.
            if (coins == value)
            {
                return;
            }
            coins = value;
			// A pending SevenDaysSignUI.TempCoins amount is subtracted once and then cleared.
			// Example: assigning 1000 while TempCoins is 200 stores 800 and resets TempCoins to 0.
			if (SevenDaysSignUI.TempCoins !=0) {
				coins -= SevenDaysSignUI.TempCoins;
				SevenDaysSignUI.TempCoins = 0;
			}
            RefreshCoinsAndCash();
        }
    }

    private int cash;
    /// <summary>
    /// 玩家的Cash
    /// </summary>
    public int Cash
    {
        get
        {
            return cash;
        }
        set
        {
            if (cash == value)
            {
                return;
            }
            cash = value;
			// Same one-time subtraction as Coins, using TempCash.
			if (SevenDaysSignUI.TempCash !=0) {
				cash -= SevenDaysSignUI.TempCash;
				SevenDaysSignUI.TempCash = 0;
			}
            RefreshCoinsAndCash();
        }
    }

    /// <summary>
    /// Starts at 1500, the same default Load uses when the score field is absent.
    /// </summary>
    private float score = 1500f;
    /// <summary>
    /// 玩家的分数
    /// </summary>
    public float Score
    {
        get
        {
            return score;
        }
        set
        {
            score = value;
        }
    }

    private DateTime freeTime;
    /// <summary>
    /// 玩家的在线奖励领取时间
    /// </summary>
    public DateTime FreeTime
    {
        get
        {
            return freeTime;
        }
        set
        {
            freeTime = value;
            // Every assignment, even one that does not change the value, pushes the time to
            // TimeManager.
            RefreshFreeTime();
        }
    }

    /// <summary>
    /// Box has no refresh of its own; its value reaches OpenBoxUI only through the refresh that the
    /// Coins and Cash setters trigger.
    /// </summary>
    private int box;
    /// <summary>
    /// 玩家的可开宝箱数
    /// </summary>
    public int Box
    {
        get
        {
            return box;
        }
        set
        {
            box = value;
        }
    }

    public void Load(string id, Callback callback, Callback<PlayerIOError> errorCallBack = null)
    {
        // The current player's data comes through the room session; any other id is read straight
        // from the database table.
        if (id.Equals(PlayerDataManager.Instance.currRoledata.serverID))
        {
            // The room's object is cleared first, so the values read below come from what
            // PreparePlayerCoinsAssets supplies on this call.
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCoinsAssets = null;
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.PreparePlayerCoinsAssets(delegate (bool success) {
                if (success)
                {
                    Score = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCoinsAssets.GetFloat("score", 1500f);
                    // Box is set before Cash and Coins, so the OpenBoxUI refresh those setters
                    // trigger already shows the new box count.
                    Box = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCoinsAssets.GetInt("Box", 0);
                    // Using the current FreeTime as the default means an absent field leaves it
                    // unchanged.
                    FreeTime = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCoinsAssets.GetDateTime("FreeTime", FreeTime);
                    Cash = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCoinsAssets.GetInt("Cash", 0);
                    // A player's own record with no Coins field starts at 200, while other players
                    // default to 0.
                    Coins = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCoinsAssets.GetLong("Coins", 200L);
                    callback();
                }
                else
                {
                    if (errorCallBack != null)
                    {
                        // This path has no PlayerIOError to pass, so the handler receives null.
                        errorCallBack(null);
                    }
                }
            });
        }
        else
        {
            DataManager.Instance.Client.BigDB.Load("PlayerCoinsAssets", id, delegate (DatabaseObject dataObj) {
                // When no record exists for this id, every field stays as it was, but callback
                // still runs.
                if (dataObj != null)
                {
                    Score = dataObj.GetFloat("score", 1500f);
                    Box = dataObj.GetInt("Box", 0);
                    FreeTime = dataObj.GetDateTime("FreeTime", FreeTime);
                    Cash = dataObj.GetInt("Cash", 0);
                    Coins = dataObj.GetLong("Coins", 0);
                }
                callback();
            }, delegate (PlayerIOError error) {
                if (errorCallBack != null)
                {
                    errorCallBack(error);
                }
            });
        }
    }

    /// <summary>
    /// Updates only screens that are currently open. OpenBoxUI receives the box count instead of
    /// cash, and each screen gets the stored values after any SevenDaysSignUI subtraction.
    /// </summary>
    public void RefreshCoinsAndCash()
    {
        if (UIManager.Instance.ContainsUI("MainRightTopUI"))
        {
            (UIManager.Instance.GetUI("MainRightTopUI") as MainRightTopUI).Refresh(coins, cash);
        }
        if (UIManager.Instance.ContainsUI("ShopCuesUI"))
        {
            (UIManager.Instance.GetUI("ShopCuesUI") as ShopCuesUI).Refresh(coins,cash);
        }
        if (UIManager.Instance.ContainsUI("ShopUI"))
        {
            (UIManager.Instance.GetUI("ShopUI") as ShopUI).Refresh(coins, cash);
        }
        if (UIManager.Instance.ContainsUI("OpenBoxUI"))
        {
            (UIManager.Instance.GetUI("OpenBoxUI") as OpenBoxUI).Refresh(coins, box);
        }
        if (UIManager.Instance.ContainsUI("PopUpActivityUI"))
        {
            (UIManager.Instance.GetUI("PopUpActivityUI") as PopUpActivityUI).Refresh(coins, cash);
        }
        if(UIManager.Instance.ContainsUI("PopUpRankingListUI"))
        {
            (UIManager.Instance.GetUI("PopUpRankingListUI") as PopUpRankingListUI).Refresh(coins, cash);
        }
    }
    public void RefreshFreeTime()
    {
        TimeManager.Instance.FreeTime = freeTime;
    }
}
