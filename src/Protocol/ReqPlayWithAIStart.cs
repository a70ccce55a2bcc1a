/*
 * Tells the server that an AI match is starting in a room, with a flag for snooker.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqPlayWithAIStart : ReqProtocolBase
    {
        int roomID;
        bool isSnooker;
        public ReqPlayWithAIStart(int roomID, bool isSnooker)
        {
            this.roomID = roomID;
            this.isSnooker = isSnooker;
        }

        public ReqPlayWithAIStart(int roomID, GameType type)
        {
            this.roomID = roomID;
            // Only SingleOnlineSnooker sets the flag; any other game type, side pocket included,
            // leaves isSnooker false.
            if (type == GameType.SingleOnlineSnooker)
                isSnooker = true;
        }

        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            // The three offline game types return here, before any send.
            if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker||DataManager.Instance.GameType==GameType.OffLineSidePocket)
                return;
            connection.Send(string.Empty + MsgType.ReqPlayWithAIStart, roomID, isSnooker);
        }
    }
}
