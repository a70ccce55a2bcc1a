/*
 * Tells the server the player left the match. Against the AI nothing is sent, and there is no
 * throttle.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqExitGame : ReqProtocolBase
    {
        public ReqExitGame()
        {

        }

        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (NewGameManager.Instance.PlayWithAI)
                return;
            connection.Send(string.Empty + MsgType.ReqExitGame);
        }
    }
}
