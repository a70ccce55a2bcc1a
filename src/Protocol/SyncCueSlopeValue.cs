/*
 * Sends the cue slope value. The call is dropped when offline, without a connection, within
 * SyncTime of the last send, or in an AI game.
 */
using PlayerIOClient;
using UnityEngine;

namespace Protocol
{
    public class SyncCueSlopeValue : ReqProtocolBase
    {
        float CueSlopeValue;
        public SyncCueSlopeValue(float CueSlopeValue)
        {
            this.CueSlopeValue = CueSlopeValue;
        }

        public override void SendMsg(Connection connection)
        {
            // The offline and null checks come first, so an offline call never reads lastTime.
            if (DataManager.Instance.LoginState == LoginType.Offline || connection == null)
                return;
            if (Time.time - MsgType.lastTime[MsgType.SyncCueSlopeValue] < DataManager.Instance.SyncTime)
                return;
            if (NewGameManager.Instance.PlayWithAI)
            {
                return;
            }
            connection.Send("" + MsgType.SyncCueSlopeValue, CueSlopeValue);
            MsgType.lastTime[MsgType.SyncCueSlopeValue] = Time.time;
        }
    }
}
