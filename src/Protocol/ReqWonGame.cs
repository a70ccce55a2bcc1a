/*
 * Reports the match result to the server. IsWIn lets the flag be changed after construction and
 * before SendMsg.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqWonGame : ReqProtocolBase
    {
        bool isWin;

        public ReqWonGame(bool isWin)
        {
            this.isWin = isWin;
        }

        public bool IsWIn { get { return isWin; } set { isWin = value; } }

        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            connection.Send(string.Empty + MsgType.ReqWonGame, isWin);
        }
    }
}
