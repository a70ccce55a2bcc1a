/*
 * Claims free coins at most once every 300 seconds.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqGetFreeCoins : ReqProtocolBase
    {
        public ReqGetFreeCoins()
        {
            
        }
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            // realtimeSinceStartup keeps counting while the time scale is slowed or zero, unlike
            // the Time.time used by the other requests.
            if (Time.realtimeSinceStartup - MsgType.lastTime[MsgType.ReqGetFreeCoins] < 300f)
            {
                return;
            }
            
            MsgType.lastTime[MsgType.ReqGetFreeCoins] = Time.realtimeSinceStartup;
            
            connection.Send(MsgType.ReqGetFreeCoins.ToString());
            
        }
    }
}
