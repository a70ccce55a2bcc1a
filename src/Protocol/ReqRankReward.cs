/*
 * Claims a rank reward for a week, a rank and a rank type.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqRankReward : ReqProtocolBase
    {
        int week;
        int rank;
        int rankType;
        
        public ReqRankReward(int week, int rank, int rankType)
        {
            this.week = week;
            this.rank = rank;
            this.rankType = rankType;
        }
        
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            // The stamp is written before the null check, so it moves even when nothing is sent.
            // This method does not read it.
            MsgType.lastTime[MsgType.ReqRankReward] = Time.time;
            
            if (connection == null)
                return;
            
            connection.Send(MsgType.ReqRankReward.ToString(), rank, week, rankType);
            
        }
    }
}
