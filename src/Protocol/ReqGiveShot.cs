/*
 * Hands the shot over. Against the AI, the snooker simulator handles it directly and nothing is
 * sent; otherwise the bare code goes to the server.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqGiveShot : ReqProtocolBase
    {
        public ReqGiveShot()
        {

        }

        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (NewGameManager.Instance.PlayWithAI)
            {
                SnookerClientServer.Instance.ReqGiveShotHandler();
                return;
            }
            connection.Send(MsgType.ReqGiveShot.ToString());
        }
    }
}
