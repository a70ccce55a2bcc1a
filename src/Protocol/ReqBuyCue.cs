/*
 * Buys a cue by id. The send is skipped if less than one second of game time has passed since the
 * time stored for ReqBuyCue.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqBuyCue : ReqProtocolBase
    {
        public int id;
        public ReqBuyCue(int cueID)
        {
            id = cueID;
        }
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (Time.time - MsgType.lastTime[MsgType.ReqBuyCue] < 1f)
            {
                return;
            }

            MsgType.lastTime[MsgType.ReqBuyCue] = Time.time;
            connection.Send(MsgType.ReqBuyCue.ToString(), id);
        }
    }
}
