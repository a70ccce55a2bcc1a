/*
 * Sends the reconnect request with a flag for whether the match is against the AI, with no
 * throttle or checks.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqReconnectPlayWithAI : ReqProtocolBase
    {
        bool isAi;
        public ReqReconnectPlayWithAI(bool isAi)
        {
            this.isAi = isAi;
        }
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            connection.Send(MsgType.ReqReconnectPlayWithAI.ToString(), isAi);
        }
    }
}
