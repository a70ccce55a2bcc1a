/*
 * Sends the local world rank and country rank, throttled by SyncTime.
 */
using PlayerIOClient;
using UnityEngine;

namespace Protocol
{
    public class SyncRankToAnother : ReqProtocolBase
    {
        int worldRank;
        int countryRank;

        public SyncRankToAnother(
        int worldRank,
        int countryRank)
        {
            this.worldRank = worldRank;
            this.countryRank = countryRank;
        }

        public override void SendMsg(Connection connection)
        {
            if (Time.time - MsgType.lastTime[MsgType.SyncRankToAnother] < DataManager.Instance.SyncTime)
                return;
            // lastTime is stamped before Send, so the interval starts even if the send throws.
            MsgType.lastTime[MsgType.SyncRankToAnother] = Time.time;
            connection.Send(MsgType.SyncRankToAnother.ToString(), worldRank, countryRank);
        }
    }
}
