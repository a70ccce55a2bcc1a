/*
 * Sends a sign request for id with the reSign flag, with one accepted call per SyncTime seconds.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqSign : ReqProtocolBase
    {
        int id;
        bool reSign;

        public ReqSign(int id, bool reSign)
        {
            this.id = id;
            this.reSign = reSign;
        }

        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (Time.time - MsgType.lastTime[MsgType.ReqSign] < DataManager.Instance.SyncTime)
            {
                return;
            }

            // Stamping before the send means a second tap within SyncTime sends nothing.
            MsgType.lastTime[MsgType.ReqSign] = Time.time;

            connection.Send(MsgType.ReqSign.ToString(), id, reSign);
        }
    }
}
