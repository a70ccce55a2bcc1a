/*
 * Shares the cue pivot angles. In AI games nothing is sent; when it is not the local player's
 * turn, the angles are applied directly through RltCuePivotAngle. Otherwise the angles are sent,
 * throttled by SyncTime, unless the login is offline or there is no connection.
 */
using UnityEngine;
using PlayerIOClient;

namespace Protocol
{
    public class SyncCuePivotAngles : ReqProtocolBase
    {
        STv3 CuePivotAngles;

        public SyncCuePivotAngles(Vector3 CuePivotAngles)
        {
            this.CuePivotAngles = new STv3(CuePivotAngles);
        }

        public override void SendMsg(Connection connection)
        {
            // lastTime is updated only on a real send, so calls on the AI path never advance the
            // throttle.
            if (Time.time - MsgType.lastTime[MsgType.SyncCuePivotAngles] < DataManager.Instance.SyncTime)
                return;
            if (NewGameManager.Instance.PlayWithAI)
            {
                if (!DataManager.Instance.IsMyTurn)
                {
                    // Converts the STv3 back to a Vector3 for the local handler.
                    new RltCuePivotAngle(new Vector3(CuePivotAngles.x, CuePivotAngles.y, CuePivotAngles.z)).handler();
                }
                return;
            }
            if (DataManager.Instance.LoginState == LoginType.Offline || connection == null)
                return;
            connection.Send("" + MsgType.SyncCuePivotAngles, CuePivotAngles.x, CuePivotAngles.y, CuePivotAngles.z);
            MsgType.lastTime[MsgType.SyncCuePivotAngles] = Time.time;
        }
    }
}
