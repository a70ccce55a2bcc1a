/*
 * Buys a time-limited cue by id. Sends are limited to one per SyncTime seconds through the shared
 * MsgType.lastTime table.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqBuyLifeTimeLimitCue : ReqProtocolBase
    {
        private int id;
        public ReqBuyLifeTimeLimitCue(int id)
        {
            this.id = id;
        }

        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (Time.time - MsgType.lastTime[MsgType.ReqBuyLifeTimeLimitCue] < DataManager.Instance.SyncTime)
            {
                return;
            }

            // The stamp is written before the send, so the window begins even when the send does
            // not complete.
            MsgType.lastTime[MsgType.ReqBuyLifeTimeLimitCue] = Time.time;

            connection.Send(MsgType.ReqBuyLifeTimeLimitCue.ToString(), id);
        }
    }
}
