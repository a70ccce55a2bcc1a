/*
 * Holds the match roster and records results by roster index rather than server ID: update scans
 * every slot and appends the index of each slot whose serverID equals the winner or loser ID. init
 * replaces the default eight-slot array with the caller's array.
 */
using System.Collections.Generic;

public class MultiplayerMatchAssets
{
    public RoleData[] playerList = new RoleData[8];
    public List<int> winnerList = new List<int>();
    public List<int> loserList = new List<int>();

    public void init(RoleData[] playerList)
    {
        this.playerList = playerList;
    }
    /// <summary>
    /// 更新比赛结果
    /// </summary>
    /// <param name="winnerID">赢家id.</param>
    /// <param name="loserID">输家id.</param>
    public void update(int winnerID,int loserID)
    {
        for (int i = 0; i < playerList.Length; i++)
        {
            if (playerList[i].serverID.Equals(winnerID))
            {
                winnerList.Add(i);
            }
            if (playerList[i].serverID.Equals(loserID))
            {
                loserList.Add(i);
            }
        }
    }
}
