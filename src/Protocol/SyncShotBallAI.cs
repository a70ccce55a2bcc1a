/*
 * Tells the server whether the shot is taken by the AI, except in offline side-pocket games, where
 * nothing is sent.
 */
using PlayerIOClient;

namespace Protocol
{
    public class SyncShotBallAI : ReqProtocolBase 
    {
        bool isAi;

        public SyncShotBallAI(bool isAi)
        {
            this.isAi = isAi;
        }

        public override void SendMsg(Connection connection)
        {
            if (DataManager.Instance.GameType != GameType.OffLineSidePocket)
            {
                connection.Send(MsgType.SyncShotBallAI.ToString(), isAi);
            }
        }
    }
}
