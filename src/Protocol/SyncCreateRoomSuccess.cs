/*
 * Sends the created room's ID under the SyncCreateRoomSuccess name, with no checks and no
 * send-time record.
 */
using PlayerIOClient;

namespace Protocol
{
    public class SyncCreateRoomSuccess : ReqProtocolBase
    {
        string RoomID;

        public SyncCreateRoomSuccess(string RoomID)
        {
            this.RoomID = RoomID;
        }

        public override void SendMsg(Connection connection)
        {
            connection.Send(MsgType.SyncCreateRoomSuccess.ToString(), RoomID);
        }
    }
}
