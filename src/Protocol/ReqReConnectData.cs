/*
 * Sends the ReqReConnectData code with no arguments, no throttle and no connection check.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqReConnectData : ReqProtocolBase
    {
        public ReqReConnectData()
        {

        }

        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            connection.Send(MsgType.ReqReConnectData.ToString());
        }
    }
}
