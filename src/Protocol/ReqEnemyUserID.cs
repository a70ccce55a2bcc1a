/*
 * Asks the server for the opponent's user id; the request is skipped entirely against the AI.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqEnemyUserID : ReqProtocolBase
    {
        public ReqEnemyUserID()
        {
            
        }

        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (NewGameManager.Instance.PlayWithAI)
                return;
            connection.Send(string.Empty + MsgType.ReqEnemyUserID, true);
            
            // The stamp is written after the send and is not read by this method.
            MsgType.lastTime[MsgType.ReqEnemyUserID] = Time.time;
        }
    }
}
