/*
 * Sends a shot's parameters: i, x, z, phi, the cue offset and the white ball's x and z. In AI
 * games nothing is sent. Single online rooms notify MyRoom, and snooker games also pass the white
 * ball position to SnookerClientServer.
 */
using UnityEngine;
using PlayerIOClient;

namespace Protocol
{
    public class SyncShotBall : ReqProtocolBase
    {
        /// <summary>
        /// These four floats are sent first, in this order, without conversion.
        /// </summary>
        float i;
        float x;
        float z;

        float phi;

        Vector2 cue;

        Vector3 whiteBallPos;

        public SyncShotBall(float i, float x, float z, float phi, Vector2 cue, Vector3 whiteBallPos)
        {
            this.i = i;
            this.x = x;
            this.z = z;
            this.phi = phi;

            this.cue = cue;
            this.whiteBallPos = whiteBallPos;
        }

        public override void SendMsg(Connection connection)
        {
            if (NewGameManager.Instance.PlayWithAI)
            {
                if (DataManager.Instance.GameType != GameType.Offline8Ball &&
                    DataManager.Instance.GameType != GameType.OfflineSnooker && 
                    DataManager.Instance.GameType != GameType.OffLineSidePocket)
                {
                    PlayerIODataBaseServerSessionManager.Instance.MyRoom.SyncShotBall();
                }
                if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker ||
                    DataManager.Instance.GameType == GameType.OfflineSnooker)
                {
                    SnookerClientServer.Instance.SyncShotBallHandler(whiteBallPos);
                }
                return;
            }
            // Only whiteBallPos.x and whiteBallPos.z are sent, so y is dropped, as in SyncBallPos.
            connection.Send("" + MsgType.SyncShotBall, i, x, z, phi, cue.x, cue.y, whiteBallPos.x, whiteBallPos.z);
            MsgType.lastTime[MsgType.SyncShotBall] = Time.time;
        }
    }
}
