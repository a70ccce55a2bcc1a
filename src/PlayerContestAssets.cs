/*
 * Holds one player's match statistics: games played and won, tournaments, win streak, total
 * winnings, BallsPotted and League. Load reads them from the room session when the id is the
 * current player's. For any other id it hands the request to TableBase.Load. The properties only
 * store values; unlike the coin and tech classes, setting them triggers no screen refresh.
 */
using System;
using PlayerIOClient;
using UnityEngine;

public class PlayerContestAssets : TableBase
{

    /// <summary>
    /// Plain counters with no range checks; with the parameterless constructor they all start at
    /// zero.
    /// </summary>
    private int totalGames;
    private int winGames;
    private int totalTurnaments;
    private int winTurnaments;
    private int winStreak;
    private long totalWinnings;
    private int ballsPotted;
    private int league;
    
    public PlayerContestAssets() { }

    /// <summary>
    /// Copies the given counters into the fields exactly as passed, without validation.
    /// </summary>
    public PlayerContestAssets(int totalGames, int winGames, float winRate, int totalTurnaments, int winTurnaments, 
        int winStreak, long totalWinnings, int ballsPotted)
    {
        this.totalGames = totalGames;
        this.winGames = winGames;
        this.totalTurnaments = totalTurnaments;
        this.winTurnaments = winTurnaments;
        this.winStreak = winStreak;
        this.totalWinnings = totalWinnings;
        this.ballsPotted = ballsPotted;
    }

    /// <summary>
    /// Games played and games won are stored separately and no rate is kept; a rate must be derived
    /// from them, for example 30 wins of 40 games is 0.75.
    /// </summary>
    public int TotalGames
    {
        get
        {
            return totalGames;
        }
        set
        {
            totalGames = value;
        }
    }
    public int WinGames
    {
        get
        {
            return winGames;
        }
        set
        {
            winGames = value;
        }
    }
    /// <summary>
    /// 参与锦标赛的次数
    /// </summary>
    public int TotalTurnaments
    {
        get
        {
            return totalTurnaments;
        }
        set
        {
            totalTurnaments = value;
        }
    }
    /// <summary>
    /// 获得几次冠军
    /// </summary>
    public int WinTurnaments
    {
        get
        {
            return winTurnaments;
        }
        set
        {
            winTurnaments = value;
        }
    }

    public int WinStreak
    {
        get
        {
            return winStreak;
        }
        set
        {
            winStreak = value;
        }
    }
    /// <summary>
    /// 总盈利
    /// </summary>
    public long TotalWinnings
    {
        get
        {
            return totalWinnings;
        }
        set
        {
            totalWinnings = value;
        }
    }
    /// <summary>
    /// 一杆清台的次数
    /// </summary>
    public int BallsPotted
    {
        get
        {
            return ballsPotted;
        }
        set
        {
            ballsPotted = value;
        }
    }

    public int League
    {
        get
        {
            return league;
        }
        set
        {
            league = value;
        }
    }

    public void Load(string id, Callback callback, Callback<PlayerIOError> errorCallBack = null)
    {
        // Matching the current player's server id selects the room-session source; every other id
        // goes through the shared base loader.
        if (id.Equals(PlayerDataManager.Instance.currRoledata.serverID))
        {
            // The room's copy is cleared first, so the values below come from what
            // PreparePlayerContestAssets supplies on this call.
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerContestAssets = null;
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.PreparePlayerContestAssets(delegate (bool success) {
                if (success)
                {
                    // Each missing field falls back to 0, so a player with an empty record reads
                    // as all zeros.
                    TotalGames = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerContestAssets.GetInt("TotalGames", 0);
                    WinGames = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerContestAssets.GetInt("WinGames", 0);
                    TotalTurnaments = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerContestAssets.GetInt("TotalTurnaments", 0);
                    WinTurnaments = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerContestAssets.GetInt("WinTurnaments", 0);
                    WinStreak = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerContestAssets.GetInt("WinStreak", 0);
                    TotalWinnings = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerContestAssets.GetLong("TotalWinnings", 0);
                    BallsPotted = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerContestAssets.GetInt("BallsPotted", 0);
                    League = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerContestAssets.GetInt("League", 0);
                    // callback runs only after every field has been assigned, so handlers can read
                    // the properties directly.
                    callback();
                }
                else
                {
                    if (errorCallBack != null)
                    {
                        // No PlayerIOError exists on this path, so handlers must accept null.
                        errorCallBack(null);
                    }
                }
            });
        }
        else
        {
            // Other players' statistics are loaded by TableBase.Load, which receives the same id
            // and callbacks.
            base.Load(id, callback, errorCallBack);
        }
    }
}
