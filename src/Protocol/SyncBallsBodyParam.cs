/*
 * Sends one ball's physics state as eight values: ID, speed, body position and angular velocity.
 * AI games skip the send and leave lastTime unchanged. There is no throttle, so every call in an
 * online match sends.
 */
using PlayerIOClient;
using UnityEngine;

namespace Protocol
{
    public class SyncBallsBodyParam : ReqProtocolBase
    {
        int id;
        float BallVelocity;
        Vector3 BodyPosition;
        Vector3 AngularVelocity;
        public SyncBallsBodyParam(int id, float BallVelocity, Vector3 BodyPosition, Vector3 AngularVelocity)
        {
            this.id = id;
            this.BallVelocity = BallVelocity;
            this.BodyPosition = BodyPosition;
            this.AngularVelocity = AngularVelocity;
        }

        public override void SendMsg(Connection connection)
        {
            if (NewGameManager.Instance.PlayWithAI)
            {
                return;
            }
            // The order is fixed: id, velocity, position x, y, z, then angular velocity x, y, z.
            connection.Send("" + MsgType.SyncBallsBodyParam, id, BallVelocity,
                    BodyPosition.x, BodyPosition.y, BodyPosition.z,
                    AngularVelocity.x, AngularVelocity.y, AngularVelocity.z);
            MsgType.lastTime[MsgType.SyncBallsBodyParam] = Time.time;
        }
    }
}
