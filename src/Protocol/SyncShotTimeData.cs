/*
 * Packs every ball's full x, y, z position, followed by the cue pivot angles, the slope and the
 * force, into one float array. It sends the array unthrottled and records the send time.
 */
using UnityEngine;
using PlayerIOClient;

namespace Protocol
{
    public class SyncShotTimeData : ReqProtocolBase
    {
        float[] data;
        int count;

        public SyncShotTimeData(Vector3[] BallsPosition, Vector3 CuePivotAngles, float cueslope, float focevalue)
        {
            count = BallsPosition.Length;
            // Three floats per ball, so with 16 balls the positions fill indices 0..47.
            data = new float[count * 3 + 6];
            for (int i = 0; i < count; i++)
            {
                data[i * 3] = BallsPosition[i].x;
                data[i * 3 + 1] = BallsPosition[i].y;
                data[i * 3 + 2] = BallsPosition[i].z;
            }
            // After this, count is 3n. Angles go to 3n..3n+2, slope to 3n+3 and
            // force to 3n+4. count ends at 3n+5.
            count *= 3;
            data[count++] = CuePivotAngles.x; //pov
            data[count++] = CuePivotAngles.y; //pov
            data[count++] = CuePivotAngles.z;
            data[count++] = cueslope;
            data[count++] = focevalue;
        }

        public override void SendMsg(Connection connection)
        {
            // Only the first count values are sent. With 16 balls that is 53 values: 48 positions,
            // 3 angles, the slope and the force.
            object[] parameters = new object[count];
            for (int i = 0; i < count; i++)
                parameters[i] = data[i];

            connection.Send("" + MsgType.SyncShotTimeData, parameters);
            MsgType.lastTime[MsgType.SyncShotTimeData] = Time.time;
        }
    }
}
