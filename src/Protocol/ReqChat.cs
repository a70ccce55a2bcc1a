/*
 * Shows a chat message by id in the local player-info bar and sends it to the opponent, at most
 * once per second.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqChat : ReqProtocolBase
    {
        int id;
        public ReqChat(int id)
        {
            this.id=id;
        }
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (Time.time - MsgType.lastTime[MsgType.ReqChat] < 1f)
            {
                return;
            }
            
            // The one-second window starts here, before either the local display or the send
            // happens.
            MsgType.lastTime[MsgType.ReqChat] = Time.time;
            
            if (UIManager.Instance.ContainsUI("GameSceneTopPlayerInfoUI"))
            {
                (UIManager.Instance.GetUI("GameSceneTopPlayerInfoUI") as GameSceneTopPlayerInfoUI).ShowChatMessage(true,id);
            }
            
            // Against the AI, the message only appears locally and nothing is sent.
            if (!NewGameManager.Instance.PlayWithAI)
            {
                connection.Send(MsgType.ReqChat.ToString(), id);
            }
            
        }
    }
}
