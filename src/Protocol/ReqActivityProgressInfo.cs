/*
 * Asks the server for activity progress by sending the bare message code, with no arguments and no
 * throttle.
 */
using UnityEngine;

namespace Protocol
{
    public class  ReqActivityProgressInfo : ReqProtocolBase
    {   
       
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            
            connection.Send(MsgType.ReqActivityProgressInfo.ToString());
        }
    }
}
