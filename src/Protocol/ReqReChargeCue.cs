/*
 * Recharges the cue at cueIndex, dropping calls within SyncTime seconds of the last accepted one.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqReChargeCue : ReqProtocolBase
    {
        public int cueIndex;
        public ReqReChargeCue(int cueIndex)
        {
            this.cueIndex = cueIndex;
        }
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (Time.time - MsgType.lastTime[MsgType.ReqReChargeCue] < DataManager.Instance.SyncTime)
            {
                return;
            }

            // The stamp is written only for accepted calls, and before the send.
            MsgType.lastTime[MsgType.ReqReChargeCue] = Time.time;

            connection.Send(MsgType.ReqReChargeCue.ToString(), cueIndex);
        }
    }
}
