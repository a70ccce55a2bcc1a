/*
 * Ranking and reward data for the weekly leaderboard sit in one lazily created singleton. Each
 * fetch method starts an asynchronous BigDB load. Its callback fills a list and then sets a mark
 * flag, which callers poll through the Mark properties. Last week's data comes from two separate
 * indexes, and CombineToOne merges them once both callbacks have run. FristShowRankRewardUI checks
 * whether the player is eligible and then starts the FristLoginChick coroutine. That coroutine
 * resets the flags, starts every load, waits for all of them, and then calls writeToFile to work
 * out ranks and rewards, record the week and open the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PlayerIOClient;
using UnityEngine;

public class WorldRankManager
{
	private static WorldRankManager _instance;
	/// <summary>
	/// Each mark flag starts false and becomes true only inside a load's success callback. An error
	/// callback only logs, so after a failure the flag stays false.
	/// </summary>
	private bool markGetThisWeekWorldRankData = false;
	private bool markGetThisWeekCountryRankData = false;
	private bool markGetWorldReward = false;
	private bool markGetCountryReward = false;
	private bool markGetLastWeekCountryRankData1 = false;
	private bool markGetLastWeekCountryRankData2 = false;
	private bool markGetLastWeekWorldRankData1 = false;
	private bool markGetLastWeekWorldRankData2 = false;
	private List<DatabaseObject> getThisWeekWorldRankData = new List<DatabaseObject>();
	private List<DatabaseObject> getLastWeekWorldRankData = new List<DatabaseObject>();
	private List<DatabaseObject> getThisWeekCountryRankData = new List<DatabaseObject>();
	private List<DatabaseObject> getLastWeekCountryRankData = new List<DatabaseObject>();
	private List<AssetStruct> rewardWorldList = new List<AssetStruct>();
	private List<AssetStruct> rewardCountryList = new List<AssetStruct>();
	private AssetStruct myWorldReward = new AssetStruct();
	private AssetStruct myCountryReward = new AssetStruct();
	private int myWorldRank = -1;
	private int myCountryRank = -1;
	/// <summary>
	/// Starting at -300 seconds makes the first elapsed-time check come out at 300 or more, which
	/// is already outside the five-minute cache window.
	/// </summary>
	private float WorldLastTime = -300;
	private float CountryLastTime = -300;

	/// <summary>
	/// The instance is created on first access, and every caller then shares its lists and flags.
	/// </summary>
	public static WorldRankManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new WorldRankManager();
			}
			return _instance;
		}
	}
	public bool MarkGetThisWeekWorldRankData
	{
		get
		{
			return this.markGetThisWeekWorldRankData;
		}
	}
	public bool MarkGetThisWeekCountryRankData
	{
		get
		{
			return this.markGetThisWeekCountryRankData;
		}
	}
	public bool MarkGetWorldReward
	{
		get
		{
			return this.markGetWorldReward;
		}
	}
	public bool MarkGetCountryReward
	{
		get
		{
			return this.markGetCountryReward;
		}
	}
	public bool MarkGetLastWeekCountryRankData1
	{
		get
		{
			return this.markGetLastWeekCountryRankData1;
		}
	}
	public bool MarkGetLastWeekCountryRankData2
	{
		get
		{
			return this.markGetLastWeekCountryRankData2;
		}
	}
	public bool MarkGetLastWeekWorldRankData1
	{
		get
		{
			return this.markGetLastWeekWorldRankData1;
		}
	}
	public bool MarkGetLastWeekWorldRankData2
	{
		get
		{
			return this.markGetLastWeekWorldRankData2;
		}
	}
	public List<DatabaseObject> GetThisWeekWorldRankData
	{
		get
		{
			return this.getThisWeekWorldRankData;
		}
	}
	public List<DatabaseObject> GetLastWeekWorldRankData
	{
		get
		{
			return this.getLastWeekWorldRankData;
		}
	}
	public List<DatabaseObject> GetThisWeekCountryRankData
	{
		get
		{
			return this.getThisWeekCountryRankData;
		}
	}
	public List<DatabaseObject> GetLastWeekCountryRankData
	{
		get
		{
			return this.getLastWeekCountryRankData;
		}
	}
	public List<AssetStruct> RewardWorldList
	{
		get
		{
			return this.rewardWorldList;
		}
	}
	public List<AssetStruct> RewardCountryList
	{
		get
		{
			return this.rewardCountryList;
		}
	}
	public AssetStruct MyWorldReward
	{
		get
		{
			return this.myWorldReward;
		}
	}
	public AssetStruct MyCountryReward
	{
		get
		{
			return this.myCountryReward;
		}
	}
	public int MyWorldRank
	{
		get
		{
			return myWorldRank;
		}
	}
	public int MyCountryRank
	{
		get
		{
			return myCountryRank;
		}
	}
	/// <summary>
	/// Counts whole days since a fixed start date and divides by 7. For example, 15 days gives week
	/// 2. This number is the key for the ranking queries and for the PlayerPrefs week record.
	/// </summary>
	public int GetThisWeekNumber ()
	{
		DateTime RankStartTime = new DateTime(2017,5,1,0,0,0);          // 发奖开始时间
		return (TimeManager.Instance.ServerTime - RankStartTime).Days / 7;
	}
	/// <summary>
	/// Returns the time left until the next Monday at 00:00 server time. Each weekday maps to the
	/// number of days since Monday, with Sunday as 6.
	/// </summary>
	public TimeSpan RemainingTime()
	{
		int StartDay = 7;
		DateTime RemainingTime = TimeManager.Instance.ServerTime;
		// A TimeSpan built from the DateTime's ticks has the same Hours, Minutes and Seconds as
		// the time of day.
		TimeSpan time = new TimeSpan(RemainingTime.Ticks);
		switch (RemainingTime.DayOfWeek.ToString())
		{
			case "Monday":
				StartDay = 0;
				break;
			case "Tuesday":
				StartDay = 1;
				break;
			case "Wednesday":
				StartDay = 2;
				break;
			case "Thursday":
				StartDay = 3;
				break;
			case "Friday":
				StartDay = 4;
				break;
			case "Saturday":
				StartDay = 5;
				break;
			default:
				StartDay = 6;
				break;
		}

		// Builds the time elapsed since Monday 00:00. For Wednesday at 12:00 this is 2 days 12
		// hours, and subtracting it from 7 days leaves 4 days 12 hours.
		TimeSpan tempTimeSpan1 = new TimeSpan(StartDay, time.Hours, time.Minutes, time.Seconds);
		TimeSpan tempTimeSpan2 = new TimeSpan(7, 0, 0, 0);
		TimeSpan tempTimeSpan3 = tempTimeSpan2.Subtract(tempTimeSpan1).Duration();
		return tempTimeSpan3;
	}

	public void GetThisWeekWorldRank()
	{
		float tempTime = Time.time - WorldLastTime;
		// Cached data is reused for five minutes after the last request was sent. The timer is
		// stamped when the request is sent, not when it completes.
		if (MarkGetThisWeekWorldRankData == true && tempTime < 5 * 60)				// 时间未到 缓存有数据
		{
			return;
		}
		markGetThisWeekWorldRankData = false;									// 向服务器请求数据
		// The list is emptied before the load returns, so readers see an empty list until the
		// callback sets the flag.
		getThisWeekWorldRankData.Clear();
		DataManager.Instance.Client.BigDB.LoadRange("UserBase", "worldrankone", new object[] { GetThisWeekNumber() },
		null, null, 50, delegate (DatabaseObject[] result) {
			getThisWeekWorldRankData.Clear();
			if (result.Length != 0)
			{
				for (int i = 0; i < result.Length; i++)
				{
					getThisWeekWorldRankData.Add(result[i]);
				}
			}
			markGetThisWeekWorldRankData = true;
		}, delegate (PlayerIOError value) {
			Debug.Log("PlayerIOError" + value);
		});
		WorldLastTime = Time.time;
	}

	/// <summary>
	/// Starts two loads on different indexes for the previous week's number. Each callback sets its
	/// own flag and then passes the other load's flag to CombineToOne, so the merge happens only in
	/// whichever callback finishes second.
	/// </summary>
	public void GetLastWeekWorldRank()
	{
		if (MarkGetLastWeekWorldRankData1 == true && MarkGetLastWeekWorldRankData2 == true)                    // 成功获取
		{
			return;
		}
		// These are local lists captured by both callbacks, so the second callback can see what
		// the first one collected.
		List<DatabaseObject> getLastWeekWorldRankData1 = new List<DatabaseObject>();
		List<DatabaseObject> getLastWeekWorldRankData2 = new List<DatabaseObject>();
		DataManager.Instance.Client.BigDB.LoadRange("UserBase", "worldrankone", new object[] { GetThisWeekNumber() - 1 },
		null , null , 50, delegate (DatabaseObject[] result) {
			if (result.Length != 0)
			{
				for (int i = 0; i < result.Length; i++)
				{
					getLastWeekWorldRankData1.Add(result[i]);
				}
			}
			markGetLastWeekWorldRankData1 = true;
			getLastWeekWorldRankData = CombineToOne(MarkGetLastWeekWorldRankData2, getLastWeekWorldRankData1, getLastWeekWorldRankData2, getLastWeekWorldRankData);
		}, delegate (PlayerIOError value) {
			Debug.Log("PlayerIOError" + value);
		});

		DataManager.Instance.Client.BigDB.LoadRange("UserBase", "worldranktwo", new object[] { GetThisWeekNumber() - 1 },
		null, null , 50, delegate (DatabaseObject[] result) {
			if (result.Length != 0)
			{
				for (int i = 0; i < result.Length; i++)
				{
					getLastWeekWorldRankData2.Add(result[i]);
				}
			}
			markGetLastWeekWorldRankData2 = true;
			getLastWeekWorldRankData = CombineToOne(markGetLastWeekWorldRankData1, getLastWeekWorldRankData1, getLastWeekWorldRankData2, getLastWeekWorldRankData);
		}, delegate (PlayerIOError value) {
			Debug.Log("PlayerIOError" + value);
		});
	}

	/// <summary>
	/// Merges two lists that are each ranked in descending order, compared on Winnings1 for s1 and
	/// Winnings2 for s2. The result goes into saveTo and stops at 50 entries. If the readiness flag
	/// is false, or both lists are null, saveTo is returned unchanged. If exactly one list is null
	/// or empty, the other list itself is returned rather than being copied into saveTo.
	/// </summary>
	public List<DatabaseObject> CombineToOne(bool ssss , List<DatabaseObject> s1, List<DatabaseObject> s2, List<DatabaseObject> saveTo)
	{
		if (ssss == false)
		{
			return saveTo;
		}
		if (s1 == null && s2 == null)
		{
			return saveTo;
		}

		if (s1 == null)
		{
			return s2;
		}

		if (s2 == null)
		{
			return s1;
		}

		if (s1.Count == 0)
		{
			return s2;
		}

		if (s2.Count == 0)
		{
			return s1;
		}

		saveTo.Clear();
		int m = 0, n = 0;
		// Example: s1 winnings [9,5] and s2 [7,5] give 9 from s1, then 7 from s2. The 5s tie and
		// are different objects, so s1's 5 goes first. s1 is now exhausted, so s2's 5 follows.
		while (m <= s1.Count && n <= s2.Count && saveTo.Count < 50)
		{
			if (m == s1.Count && n == s2.Count)
			{
				return saveTo;
			}
			if (m == s1.Count)
			{
				saveTo.Add(s2[n++]);
				continue;
			}
			if (n == s2.Count)
			{
				saveTo.Add(s1[m++]);
				continue;
			}
			if (int.Parse(s1[m].GetValue("Winnings1").ToString()) > int.Parse(s2[n].GetValue("Winnings2").ToString()))
			{
				saveTo.Add(s1[m++]);
				continue;
			}
			if (int.Parse(s1[m].GetValue("Winnings1").ToString()) < int.Parse(s2[n].GetValue("Winnings2").ToString()))
			{
				saveTo.Add(s2[n++]);
				continue;
			}
			// On a tie where both positions hold the same object, the s1 entry is skipped so the
			// object appears once, taken later from s2.
			if (s1[m] == s2[n])
			{
				m++;
				continue;
			}
			saveTo.Add(s1[m++]);
		}
		return saveTo;
	}

	/// <summary>
	/// Returns false without querying when the player has no country. Otherwise it uses the same
	/// five-minute cache as the world rank, keyed by country and week.
	/// </summary>
	public bool GetThisWeekCountryRank()
	{
		if ( PlayerDataManager.Instance.currRoledata.userbase.Country == null )
		{
			return false;
		}
		float tempTime = Time.time - CountryLastTime;
		if (MarkGetThisWeekCountryRankData == true && tempTime < 5 * 60) // 时间未到 缓存有数据
		{
			return true;
		}
		markGetThisWeekCountryRankData = false;                                  // 向服务器请求数据
		getThisWeekCountryRankData.Clear();
		DataManager.Instance.Client.BigDB.LoadRange("UserBase", "countryrankone", new object[] {PlayerDataManager.Instance.currRoledata.userbase.Country, GetThisWeekNumber() },
		null, null, 50, delegate (DatabaseObject[] result) {
			getThisWeekCountryRankData.Clear();
			if (result.Length != 0)
			{
				for (int i = 0; i < result.Length; i++)
				{
					getThisWeekCountryRankData.Add(result[i]);
				}
			}
			markGetThisWeekCountryRankData = true;
		}, delegate (PlayerIOError value) {
			Debug.Log("PlayerIOError" + value);
		});
		CountryLastTime = Time.time;
		return true;
	}

	/// <summary>
	/// Works like GetLastWeekWorldRank but filters both indexes by the player's country. It returns
	/// false only when the country is null.
	/// </summary>
	public bool GetLastWeekCountryRank()
	{
		if ( PlayerDataManager.Instance.currRoledata.userbase.Country == null )
		{
			return false;
		}
		if (MarkGetLastWeekCountryRankData1 == true && MarkGetLastWeekCountryRankData2 == true)                    // 成功获取
		{
			return true;
		}
		List<DatabaseObject> getLaseWeekCountryRankData1 = new List<DatabaseObject>();
		List<DatabaseObject> getLastWeekCountryRankData2 = new List<DatabaseObject>();
		DataManager.Instance.Client.BigDB.LoadRange("UserBase", "countryrankone", new object[] {PlayerDataManager.Instance.currRoledata.userbase.Country , GetThisWeekNumber() - 1 },
		null, null, 50, delegate (DatabaseObject[] result) {
			if (result.Length != 0)
			{
				for (int i = 0; i < result.Length; i++)
				{
					getLaseWeekCountryRankData1.Add(result[i]);
				}
			}
			markGetLastWeekCountryRankData1 = true;
			getLastWeekCountryRankData = CombineToOne(markGetLastWeekCountryRankData2, getLaseWeekCountryRankData1, getLastWeekCountryRankData2, getLastWeekCountryRankData);
		}, delegate (PlayerIOError value) {
			Debug.Log("PlayerIOError" + value);
		});

		DataManager.Instance.Client.BigDB.LoadRange("UserBase", "countryranktwo", new object[] {PlayerDataManager.Instance.currRoledata.userbase.Country , GetThisWeekNumber() - 1 },
		null, null	, 50, delegate (DatabaseObject[] result) {
			if (result.Length != 0)
			{
				for (int i = 0; i < result.Length; i++)
				{
					getLastWeekCountryRankData2.Add(result[i]);
				}
			}
			markGetLastWeekCountryRankData2 = true;
			getLastWeekCountryRankData = CombineToOne(markGetLastWeekCountryRankData1, getLaseWeekCountryRankData1, getLastWeekCountryRankData2, getLastWeekCountryRankData);
		}, delegate (PlayerIOError value) {
			Debug.Log("PlayerIOError" + value);
		});
		return true;
	}

	/// <summary>
	/// Turns each string in the configuration object's reward array into an AssetStruct and appends
	/// it to the list. The flag is set only after the whole array has been read.
	/// </summary>
	public void GetWorldReward()
	{
		if (MarkGetWorldReward == true)
		{
			return;
		}
		string tempString = null;
		DataManager.Instance.Client.BigDB.Load("MixConfigure", "WorldRank", delegate (DatabaseObject result) {
			DatabaseArray arr = result.GetArray("reward");
			rewardWorldList.Clear();
			for (int i = 0; i < arr.Count; i++)
			{
				tempString = arr.GetString(i);
				rewardWorldList.Add(new AssetStruct(tempString));
			}
			markGetWorldReward = true;
		}, delegate (PlayerIOError value) {
			Debug.Log("PlayerIOError" + value);
		});
	}

	public void GetCountryReward()
	{
		if (MarkGetCountryReward == true)
		{
			return;
		}
		string tempString = null;
		DataManager.Instance.Client.BigDB.Load("MixConfigure", "NationalRank", delegate (DatabaseObject result) {
			DatabaseArray arr = result.GetArray("reward");
			rewardCountryList.Clear();
			for (int i = 0; i < arr.Count; i++)
			{
				tempString = arr.GetString(i);
				rewardCountryList.Add(new AssetStruct(tempString));
			}
			markGetCountryReward = true;
		}, delegate (PlayerIOError value) {
			Debug.Log("PlayerIOError" + value);
		});
	}

	/// <summary>
	/// Ranks 0 to 9 each get their own entry, while ranks 10 to 49 share entries by tens at index
	/// i/10+9. So 10–19 use 10, and 40–49 use 13, which means the list needs at least 14 entries.
	/// </summary>
	public AssetStruct[] Top50Reward(List<AssetStruct> rewardlist)
	{
		AssetStruct[] top50reward = new AssetStruct[50];
		for (int i = 0; i < 50; i++)
		{
			if (i < 10)
			{
				top50reward[i] = rewardlist[i];
			}
			else
			{
				top50reward[i] = rewardlist[i / 10 + 9];
			}
		}
		return top50reward;
	}

	/// <summary>
	/// Uses the same mapping as Top50Reward on a zero-based rank. For example, rank 23 maps to
	/// index 23/10+9 = 11. An unranked player (-1) gets the list's last entry.
	/// </summary>
	public AssetStruct MyReward(int myRanking , List<AssetStruct> rewardlist )
	{
		if ( myRanking == -1 )
		{
			return rewardlist[rewardlist.Count - 1];
		}
		if (myRanking < 10)
		{
			return rewardlist[myRanking];
		}
		return rewardlist[myRanking / 10 + 9];
	}

	/// <summary>
	/// Returns the zero-based position of the entry whose Key matches sid. It returns -1 when the
	/// list is null or has no match.
	/// </summary>
	public int MyRanking(string sid, List<DatabaseObject> top50)
	{
		if ( top50 == null )
		{
			return -1;
		}
		for (int i = 0; i < top50.Count; i++)
		{
			if (sid == top50[i].Key)
			{
				return i;
			}
		}
		return -1;
	}

	public int IsThisWeekFristLogin()
	{
		// The key is stored per server ID. The default of -2 means that when nothing is stored
		// yet, the week is treated as not yet logged in.
		if (PlayerPrefs.GetInt("ServerIDLastLoginWeek" + PlayerDataManager.Instance.currRoledata.serverID, -2) == GetThisWeekNumber())
			return 0;          // 本周已经登录过
		else
			return 1;                              // 本周内没有登录过
	} 

	/// <summary>
	/// Needs both last-week lists and both reward lists to be loaded. Storing the current week here
	/// makes IsThisWeekFristLogin return 0, which stops the popup flow from running again this
	/// week. The popup opens only for players who appear in the merged world list.
	/// </summary>
	private void writeToFile()
	{
		myWorldRank = MyRanking(PlayerDataManager.Instance.currRoledata.serverID, getLastWeekWorldRankData);					// world rank
		myCountryRank = MyRanking(PlayerDataManager.Instance.currRoledata.serverID, getLastWeekCountryRankData);				// country rank

		myWorldReward = MyReward(myWorldRank, rewardWorldList);
		myCountryReward = MyReward(myCountryRank, rewardCountryList);
		PlayerPrefs.SetInt("ServerIDLastLoginWeek" + PlayerDataManager.Instance.currRoledata.serverID, GetThisWeekNumber());                   //保存数据
		if (myWorldRank > -1)
		{
			UIManager.Instance.CreateUI("PopupRankRewardUI");
		}
	}

	/// <summary>
	/// All six flags are reset so that every load runs again and nothing stale counts as ready. The
	/// loop then waits one frame at a time until all six success callbacks have run.
	/// </summary>
	public IEnumerator FristLoginChick()
	{
		markGetLastWeekWorldRankData1 = false;
		markGetLastWeekWorldRankData2 = false;
		markGetLastWeekCountryRankData1 = false;
		markGetLastWeekCountryRankData2 = false;
		markGetWorldReward = false;
		markGetCountryReward = false;
		GetLastWeekCountryRank();
		GetLastWeekWorldRank();
		GetWorldReward();
		GetCountryReward();
		while ( (MarkGetLastWeekWorldRankData1 == false || MarkGetLastWeekWorldRankData2 == false || 
				MarkGetLastWeekCountryRankData1 == false || MarkGetLastWeekCountryRankData2 == false || 
				MarkGetWorldReward == false || MarkGetCountryReward == false ))
		{
			yield return null;
		}
		writeToFile();
	}
	public void FristShowRankRewardUI()
	{
		// Tutorial mode and players without a country are excluded because the country queries
		// need a country.
		if ( DataManager.Instance.GameType == GameType.TutorialMode || PlayerDataManager.Instance.currRoledata.userbase.Country == null)
		{
			return;
		}
		else if (PlayerDataManager.Instance.currRoledata.userbase.Level > 1)		// 等级为2
		{
			// The player must have winnings recorded for last week in either ranking table, this
			// must be the first login this week, and neither reward week may equal this week or be
			// zero.
			if (((PlayerDataManager.Instance.currRoledata.userbase.Winnings2 > 0 &&
					PlayerDataManager.Instance.currRoledata.userbase.Week2 == Instance.GetThisWeekNumber() - 1)
					|| (PlayerDataManager.Instance.currRoledata.userbase.Winnings1 > 0 &&
					 PlayerDataManager.Instance.currRoledata.userbase.Week1 == Instance.GetThisWeekNumber() - 1))   // 玩家赛季活动参与情况
					&& Instance.IsThisWeekFristLogin() == 1												// 玩家是否是第一次本周内登陆
					&& PlayerDataManager.Instance.currRoledata.userbase.GotWeek != Instance.GetThisWeekNumber()        // 玩家是否本周收到奖励
					&& PlayerDataManager.Instance.currRoledata.userbase.GotCountryWeek != Instance.GetThisWeekNumber()
					&& PlayerDataManager.Instance.currRoledata.userbase.GotWeek != 0                                  
					&& PlayerDataManager.Instance.currRoledata.userbase.GotCountryWeek != 0)        // 这个防止 第一次系统运行时bug
			{
				if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "GameStart")       // 不在战斗界面
				{
					// The coroutine runs on UIManager because this class is not a MonoBehaviour
					// and cannot start coroutines itself.
					UIManager.Instance.StartCoroutine(Instance.FristLoginChick());       // 收到系统生成的结算界面
				}
			}
		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// Recomputes the rank from whatever last-week list is already loaded, without sending a
	/// request.
	/// </summary>
	public void GetMyCountryRankData()
	{
		myCountryRank = MyRanking(PlayerDataManager.Instance.currRoledata.serverID, getLastWeekCountryRankData);
	}

	public void GetMyWorldRankData()
	{
		myWorldRank = MyRanking(PlayerDataManager.Instance.currRoledata.serverID, getLastWeekWorldRankData);
	}
}
