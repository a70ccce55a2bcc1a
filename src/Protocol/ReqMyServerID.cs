/*
 * Asks the server for this player's server id by sending the bare code on every call.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqMyServerID : ReqProtocolBase
    {    
        public ReqMyServerID()
        {
            
        }
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            connection.Send(string.Empty + MsgType.ReqMyServerID);
        }
    }
}
