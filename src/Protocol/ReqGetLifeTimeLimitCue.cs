/*
 * Claims cue id for a given number of minutes, with one accepted call per SyncTime seconds.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqGetLifeTimeLimitCue : ReqProtocolBase
    {
        private int id;
        private int minutes;
        public ReqGetLifeTimeLimitCue(int id,int minutes)
        {
            this.id = id;
            this.minutes = minutes;
        }

        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (Time.time - MsgType.lastTime[MsgType.ReqGetLifeTimeLimitCue] < DataManager.Instance.SyncTime)
            {
                return;
            }

            // Example: with SyncTime 2 and a claim at 5.0, a second claim at 6.5 is dropped and
            // one at 7.0 is sent.
            MsgType.lastTime[MsgType.ReqGetLifeTimeLimitCue] = Time.time;

            connection.Send(MsgType.ReqGetLifeTimeLimitCue.ToString(), id,minutes);
        }
    }
}
