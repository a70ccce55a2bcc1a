/*
 * Asks the server for the initial player info by sending the bare message code, with no throttle.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqInitialPlayerInfos : ReqProtocolBase
    {
        public ReqInitialPlayerInfos()
        {
            
        }
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            connection.Send(string.Empty + MsgType.ReqInitialPlayerInfos);
        }
    }
}
