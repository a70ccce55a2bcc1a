/*
 * Sends the current shot time at most once per second, and never in AI games or without a
 * connection.
 */
using PlayerIOClient;
using UnityEngine;

namespace Protocol
{
    public class SyncShotCurrTime : ReqProtocolBase
    {
         float shotCurrentTime;
        public SyncShotCurrTime(float  shotCurrentTime)
        {
            this.shotCurrentTime = shotCurrentTime;
        }

        public override void SendMsg(Connection connection)
        {
            if (connection == null)
                return;
            if (Time.time - MsgType.lastTime[MsgType.SyncShotCurrTime] < 1)
                return;

            if (NewGameManager.Instance.PlayWithAI)
                return;
            // This is stamped with realtimeSinceStartup just before the send, while the throttle
            // above uses Time.time.
            NewGameManager.Instance.LastGotSyncShotCurrTime = Time.realtimeSinceStartup;
            connection.Send("" + MsgType.SyncShotCurrTime, shotCurrentTime);
            MsgType.lastTime[MsgType.SyncShotCurrTime] = Time.time;
        }
    }
}
