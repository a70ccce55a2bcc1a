/*
 * Sorts the player's cues into those usable now (owned for good, or rented and still in time),
 * the rented ones in time, and the rented ones whose time is over. A cue whose rental ended can be
 * bought for good at half price during one day after the end. When a rented cue in use runs out,
 * the player goes back to cue 400.
 */
using System;
using System.Collections.Generic;

public class NewTimeLimitCue
{
	/// <summary>
	/// How long after its rental ends a cue is offered at half price.
	/// </summary>
	const int BuyMinutes = 1440;

	static NewTimeLimitCue _instance;

	public static NewTimeLimitCue Instance
	{
		get
		{
			if (_instance == null)
				_instance = new NewTimeLimitCue();
			return _instance;
		}
	}

	public List<CueAsset> MyCueList = new List<CueAsset>();
	public List<CueAsset> TimeLimitCueListCanUse = new List<CueAsset>();
	public List<CueAsset> ExpiredCue = new List<CueAsset>();
	public List<CueAsset> HalfPriseCueList = new List<CueAsset>();

	static List<CueAsset> CuesList
	{
		get { return PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList; }
	}

	public void ClearAlllist()
	{
		MyCueList.Clear();
		TimeLimitCueListCanUse.Clear();
		ExpiredCue.Clear();
		HalfPriseCueList.Clear();
	}

	/// <summary>
	/// Rebuilds the lists from the player's cues once they are loaded.
	/// </summary>
	public void WhenLogin()
	{
		ClearAlllist();
		if (CuesList == null)
		{
			return;
		}
		foreach (CueAsset cue in CuesList)
		{
			if (cue.LifeTime > 0 && CheckCueIsBuy(cue.Id))
				continue;
			if (!CheckCueTimeIsOver(cue))
			{
				MyCueList.Add(cue);
				if (cue.LifeTime > 0)
					TimeLimitCueListCanUse.Add(cue);
			}
		}
		foreach (CueAsset cue in CuesList)
		{
			if (CheckCueTimeIsOver(cue) && !MyCueList.Exists(c => c.Id == cue.Id) && !ExpiredCue.Exists(c => c.Id == cue.Id))
				Expire(cue);
		}
	}

	void Expire(CueAsset cue)
	{
		ExpiredCue.Add(cue);
		if (BuyTimeLimitCueCounterDown(cue.Id) > TimeSpan.Zero)
			HalfPriseCueList.Add(cue);
	}

	public void WhenGetTimeLimitCue(CueAsset asset)
	{
		ExpiredCue.RemoveAll(c => c.Id == asset.Id);
		HalfPriseCueList.RemoveAll(c => c.Id == asset.Id);
		TimeLimitCueListCanUse.RemoveAll(c => c.Id == asset.Id);
		TimeLimitCueListCanUse.Add(asset);
		MyCueList.RemoveAll(c => c.Id == asset.Id && c.LifeTime > 0);
		MyCueList.Add(asset);
	}

	/// <summary>
	/// A cue now owned for good replaces any rented copy of it.
	/// </summary>
	public void WhenBuyCue(CueAsset asset)
	{
		TimeLimitCueListCanUse.RemoveAll(c => c.Id == asset.Id);
		ExpiredCue.RemoveAll(c => c.Id == asset.Id);
		HalfPriseCueList.RemoveAll(c => c.Id == asset.Id);
		CuesList.RemoveAll(c => c.Id == asset.Id && c.LifeTime > 0);
		MyCueList.RemoveAll(c => c.Id == asset.Id);
		MyCueList.Add(asset);
	}

	public void WhenCueLiftTimeIsOver(CueAsset cue)
	{
		if (ExpiredCue.Exists(c => c.Id == cue.Id))
		{
			return;
		}
		TimeLimitCueListCanUse.RemoveAll(c => c.Id == cue.Id);
		MyCueList.RemoveAll(c => c.Id == cue.Id && c.LifeTime > 0);
		Expire(cue);
		if (PlayerDataManager.Instance.currRoledata.userbase.UsingCue == cue.Id && !CheckCueIsBuy(cue.Id))
		{
			PlayerDataManager.Instance.currRoledata.userbase.UsingCue = 400;
			PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqChangeCue(400);
		}
	}

	/// <summary>
	/// Drops the half-price offers whose day has passed.
	/// </summary>
	public void WhenBuyLimitCueTimeIsOver()
	{
		HalfPriseCueList.RemoveAll(c => BuyTimeLimitCueCounterDown(c.Id) <= TimeSpan.Zero);
	}

	public List<CueAsset> GetCuesICanUseNow()
	{
		foreach (CueAsset cue in new List<CueAsset>(TimeLimitCueListCanUse))
		{
			if (CheckCueTimeIsOver(cue))
				WhenCueLiftTimeIsOver(cue);
		}
		return MyCueList;
	}

	public bool CheckCueIsBuy(int id)
	{
		return CuesList != null && CuesList.Exists(c => c.Id == id && c.LifeTime <= 0);
	}

	public bool CheckCueTimeIsOver(CueAsset cue)
	{
		return cue.LifeTime > 0 && CueLifeTimeCountDown(cue) <= TimeSpan.Zero;
	}

	/// <summary>
	/// True when the player has had this cue on rent, whether its time is over or not.
	/// </summary>
	public bool MarkCueUsed(CueAsset cue)
	{
		return cue != null && (TimeLimitCueListCanUse.Exists(c => c.Id == cue.Id) || ExpiredCue.Exists(c => c.Id == cue.Id));
	}

	public TimeSpan CueLifeTimeCountDown(CueAsset cue)
	{
		return cue.LifeTime > 0 ? cue.GotTime.AddMinutes(cue.LifeTime) - TimeManager.Instance.ServerTime : TimeSpan.Zero;
	}

	/// <summary>
	/// Time left to buy the expired cue id at half price; zero when it is not on offer.
	/// </summary>
	public TimeSpan BuyTimeLimitCueCounterDown(int id)
	{
		CueAsset cue = ExpiredCue.Find(c => c.Id == id);
		return cue == null ? TimeSpan.Zero : cue.GotTime.AddMinutes(cue.LifeTime + BuyMinutes) - TimeManager.Instance.ServerTime;
	}

	public TimeSpan OneDayCountDown(DateTime time)
	{
		return time.AddDays(1) - TimeManager.Instance.ServerTime;
	}

	public void OnPressBuyBtn(int id)
	{
		PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqBuyLifeTimeLimitCueHandler(id);
	}

	public void OnPressUseBtn(CueAsset cue)
	{
		PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqGetLifeTimeLimitCue(cue.Id, cue.LifeTime);
	}
}
