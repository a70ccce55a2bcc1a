/*
 * Requests another player's achievements by server id, passed as a string. Every call is sent.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqOthersAchievements : ReqProtocolBase
    {
        string serverId;
        public ReqOthersAchievements(string sid)
        {
            this.serverId = sid;
        }
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            connection.Send(MsgType.ReqOthersAchievements.ToString(), serverId);
        }
    }
}
