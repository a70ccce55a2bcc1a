/*
 * Sends the cue force value at most once every 0.05 seconds, and never in AI games.
 */
using PlayerIOClient;
using UnityEngine;

namespace Protocol
{
    public class SyncCueForceValue : ReqProtocolBase
    {
        float CueForceValue;
        public SyncCueForceValue(float CueForceValue)
        {
            this.CueForceValue = CueForceValue;
        }

        public override void SendMsg(Connection connection)
        {
            // The interval is fixed here rather than read from SyncTime. A call within 0.05 s of
            // the last send is dropped.
            if (Time.time - MsgType.lastTime[MsgType.SyncCueForceValue] < 0.05f)
                return;
            if (NewGameManager.Instance.PlayWithAI)
            {
                return;
            }
            connection.Send("" + MsgType.SyncCueForceValue, CueForceValue);
            MsgType.lastTime[MsgType.SyncCueForceValue] = Time.time;
        }
    }
}
