/*
 * Sends a rematch flag to the server, throttled by SyncTime.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqReMatch : ReqProtocolBase
    {
        bool ReMatch;
        public ReqReMatch(bool rematch)
        {
            ReMatch = rematch;
        }
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (Time.time - MsgType.lastTime[MsgType.ReqReMatch] < DataManager.Instance.SyncTime)
            {
                return;
            }
            // The stamp is written before the connection check, so a call made while disconnected
            // still starts the SyncTime wait.
            MsgType.lastTime[MsgType.ReqReMatch] = Time.time;
            if (connection == null || !connection.Connected)
                return;
            connection.Send(MsgType.ReqReMatch.ToString(), ReMatch);
            
        }
    }
}
