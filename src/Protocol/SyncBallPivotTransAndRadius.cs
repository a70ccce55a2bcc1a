/*
 * Sends a position and a radius, throttled to at most one send per DataManager.SyncTime.
 */
using UnityEngine;
using PlayerIOClient;

namespace Protocol
{
    public class SyncBallPivotTransAndRadius : ReqProtocolBase
    {
        STv3 position;
        float radius;
        public SyncBallPivotTransAndRadius(Vector3 position, float radius)
        {
            // Stored as STv3 so that SendMsg reads its x, y and z fields.
            this.position = new STv3(position);
            this.radius = radius;
        }

        public override void SendMsg(Connection connection)
        {
            if (connection == null)
                return;
            // With SyncTime 0.1 and a last send at 5.00, a call at 5.05 is dropped and a call at
            // 5.10 is sent. Dropped values are lost, not queued.
            if (Time.time - MsgType.lastTime[MsgType.SyncBallPivotTransAndRadius] < DataManager.Instance.SyncTime)
                return;
            connection.Send("" + MsgType.SyncBallPivotTransAndRadius, position.x, position.y, position.z, radius);
            MsgType.lastTime[MsgType.SyncBallPivotTransAndRadius] = Time.time;
        }
    }
}
