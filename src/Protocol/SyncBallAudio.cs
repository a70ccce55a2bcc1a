/*
 * Sends a ball sound event with the ball ID and volume, then records the send time.
 */
using PlayerIOClient;
using UnityEngine;

namespace Protocol
{
    public class SyncBallAudio : ReqProtocolBase
    {
        int id;
        float audioVolume;

        public SyncBallAudio(int id, float audioVolume)
        {
            this.id = id;
            this.audioVolume = audioVolume;
        }

        public override void SendMsg(Connection connection)
        {
            // Sent on every call, with no interval check and no AI branch.
            connection.Send("" + MsgType.SyncBallAudio, id, audioVolume);
            MsgType.lastTime[MsgType.SyncBallAudio] = Time.time;
        }

    }
}
