/*
 * Signals that all balls have stopped. Offline games run RltAllIsSleeping locally and never touch
 * the connection. AI games with no live connection first notify the local room and then run the
 * same handler. All other cases send the message and record the send time.
 */
using PlayerIOClient;
using UnityEngine;

namespace Protocol
{
    public class SyncAllIsSleeping : ReqProtocolBase
    {
        public SyncAllIsSleeping() { }

        public override void SendMsg(Connection connection)
        {
            if (DataManager.Instance.GameType == GameType.Offline8Ball ||
                DataManager.Instance.GameType == GameType.OfflineSnooker ||
                DataManager.Instance.GameType == GameType.OffLineSidePocket)
            {
                new RltAllIsSleeping().handler();
                return;
            }

            if (NewGameManager.Instance.PlayWithAI)
            {
                if (connection == null || !connection.Connected)
                {
                    PlayerIODataBaseServerSessionManager.Instance.MyRoom.SyncAllIsSleepingHandler();
                    new RltAllIsSleeping().handler();
                    return;
                }
            }
            // Reached by online games, and by AI games whose connection is still connected.
            connection.Send("" + MsgType.SyncAllIsSleeping);
            MsgType.lastTime[MsgType.SyncAllIsSleeping] = Time.time;
        }
    }
}
