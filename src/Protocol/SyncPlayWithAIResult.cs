/*
 * Sends the winner's server ID at the end of an AI match. Offline game types return without
 * sending.
 */
using PlayerIOClient;

namespace Protocol
{
    public class SyncPlayWithAIResult : ReqProtocolBase
    {
        string WinnerSID;

        public SyncPlayWithAIResult(string WinnerSID)
        {
            this.WinnerSID = WinnerSID;
        }
        public override void SendMsg(Connection connection)
        {
            if (DataManager.Instance.GameType == GameType.Offline8Ball ||
                DataManager.Instance.GameType == GameType.OfflineSnooker ||
                DataManager.Instance.GameType == GameType.OffLineSidePocket)
            {
                return;
            }
            // No send time is recorded in MsgType.lastTime for this message.
            connection.Send("" + MsgType.SyncPlayWithAIResult, WinnerSID);
        }
    }
}
