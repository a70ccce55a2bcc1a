/*
 * Passes the turn to the other side. Against the AI, it flips IsMyTurn locally and ends the turn
 * on the local simulator for the current game type. Otherwise, it records the shot time and sends
 * the bare code to the server.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqChangeTurn : ReqProtocolBase
    {
        public ReqChangeTurn()
        {

        }

        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (NewGameManager.Instance.PlayWithAI)
            {
                // IsMyTurn is flipped for every game type, even one that matches no branch below;
                // in that case no simulator is told.
                DataManager.Instance.IsMyTurn = !DataManager.Instance.IsMyTurn;
                if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.Offline8Ball)
                {
                    ClientServer.Instance.PlayTimeOut(false);
                }
                else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker || DataManager.Instance.GameType == GameType.OfflineSnooker)
                {
                    SnookerClientServer.Instance.PlayTimeOut(false);
                }
                else if(DataManager.Instance.GameType==GameType.SingleOnLineSidePocket||DataManager.Instance.GameType==GameType.OffLineSidePocket)
                {
                    SideClientServer.Instance.PlayTimeOut(false);
                }
            }
            else
            {
                NewGameManager.Instance.LastMySleepTime = Time.realtimeSinceStartup;
                NewGameManager.Instance.Shoted = true;
                
                // Prefixing string.Empty converts the message code to its string form, just as
                // ToString does in the other requests.
                connection.Send(string.Empty + MsgType.ReqChangeTurn);
        
                MsgType.lastTime[MsgType.ReqChangeTurn] = Time.time;
            }
        }
    }
}
