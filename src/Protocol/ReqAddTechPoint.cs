/*
 * Sends a tech point change for one index and amount.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqAddTechPoint : ReqProtocolBase
    {
        int index;
        int value;
        public ReqAddTechPoint(int index,int value)
        {
            this.index=index;
            this.value=value;
        }
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            // The send is skipped when fewer than 2 seconds of game time have passed since the
            // time stored in MsgType.lastTime for ReqAddTechPoint.
            if (Time.time - MsgType.lastTime[MsgType.ReqAddTechPoint] < 2f)
            {
                return;
            }
            
            connection.Send(MsgType.ReqAddTechPoint.ToString(),index, value);
            MsgType.lastTime[MsgType.ReqAddTechPoint] = Time.time;
            
        }
    }
}
