/*
 * Reports a ball falling into a hole. In an AI game with no live connection, the event is handled
 * locally. Rooms that are not offline 8-ball or offline snooker are told through MyRoom, then the
 * local server object for the game type receives holeID and ballID. Every other case sends holeID
 * and then ballID over the connection.
 */
using PlayerIOClient;

namespace Protocol
{
    public class SyncInHole : ReqProtocolBase
    {
        int holeID;
        int ballID;

        public SyncInHole(int holeID, int ballID)
        {
            this.holeID = holeID;
            this.ballID = ballID;
        }

        public override void SendMsg(Connection connection)
        {
            if (NewGameManager.Instance.PlayWithAI)
            {
                if (connection == null || !connection.Connected)
                {
                    if (DataManager.Instance.GameType != GameType.Offline8Ball &&
                        DataManager.Instance.GameType != GameType.OfflineSnooker)
                    {
                        // MyRoom takes ballID first, while the handlers below take holeID first.
                        PlayerIODataBaseServerSessionManager.Instance.MyRoom.SyncInHole(ballID, holeID);
                    }
                    if (DataManager.Instance.GameType == GameType.SingleOnline8Ball ||
                        DataManager.Instance.GameType == GameType.Offline8Ball)
                    {
                        ClientServer.Instance.SyncInHoleHandler(holeID, ballID);
                    }
                    else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker ||
                        DataManager.Instance.GameType == GameType.OfflineSnooker)
                    {
                        SnookerClientServer.Instance.SyncInHoleHandler(holeID, ballID);
                    }
                    // This is a separate if rather than an else if. The game-type pairs do not
                    // overlap, so at most one handler runs.
                    if (DataManager.Instance.GameType == GameType.SingleOnLineSidePocket ||
                        DataManager.Instance.GameType == GameType.OffLineSidePocket)
                    {
                        SideClientServer.Instance.SyncInHoleHandler(holeID, ballID);
                    }
                    return;
                }
            }
            // An AI game whose connection is still connected falls through to this network send.
            connection.Send("" + MsgType.SyncInHole, holeID, ballID);
        }
    }
}
