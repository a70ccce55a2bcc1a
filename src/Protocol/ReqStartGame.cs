/*
 * Starts a match. Online, it sends the bare ReqStartGame code; against the AI, it starts the local
 * simulator for the current game type with PlayTimeOut(true). With no client, only the offline
 * game types start, and they start at once. With a client, the player's tech assets are first
 * loaded for their server id. The simulator then starts once the load either succeeds or fails, so
 * a failed load still begins the game.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqStartGame : ReqProtocolBase
    {
        public ReqStartGame()
        {

        }

        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            Debug.Log("StartGame");
            if (NewGameManager.Instance.PlayWithAI)
            {
                // A null Client, which Reconnect also leaves behind, skips the asset load. The
                // offline types start at once, and a Single type with no client starts nothing.
                if (DataManager.Instance.Client == null)
                {
                    if (DataManager.Instance.GameType == GameType.Offline8Ball)
                        ClientServer.Instance.PlayTimeOut(true);
                    else if (DataManager.Instance.GameType == GameType.OfflineSnooker)
                        SnookerClientServer.Instance.PlayTimeOut(true);
                    else if (DataManager.Instance.GameType == GameType.OffLineSidePocket)
                        SideClientServer.Instance.PlayTimeOut(true);
                    return;
                }
                // PlayTimeOut waits for the load callbacks. Both callbacks pick the simulator the
                // same way, pairing the Single and Offline variants of each game: 8-ball with
                // ClientServer, snooker with SnookerClientServer and side pocket with
                // SideClientServer.
                PlayerDataManager.Instance.currRoledata.playerTechAssets.Load(PlayerDataManager.Instance.currRoledata.serverID, () =>
                {
                    if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.Offline8Ball)
                    {
                        ClientServer.Instance.PlayTimeOut(true);
                    }
                    else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker || DataManager.Instance.GameType == GameType.OfflineSnooker)
                    {
                        SnookerClientServer.Instance.PlayTimeOut(true);
                    }
                    else if(DataManager.Instance.GameType==GameType.SingleOnLineSidePocket||DataManager.Instance.GameType==GameType.OffLineSidePocket)
                    {
                        SideClientServer.Instance.PlayTimeOut(true);
                    }
                    return;
                }, (PlayerIOClient.PlayerIOError a) =>
                {
                    // A load error is treated like success here, so the match starts either way
                    // and only the tech asset data may be missing.
                    if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.Offline8Ball)
                    {
                        ClientServer.Instance.PlayTimeOut(true);
                    }
                    else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker || DataManager.Instance.GameType == GameType.OfflineSnooker)
                    {
                        SnookerClientServer.Instance.PlayTimeOut(true);
                    }
                    else if(DataManager.Instance.GameType==GameType.SingleOnLineSidePocket||DataManager.Instance.GameType==GameType.OffLineSidePocket)
                    {
                        SideClientServer.Instance.PlayTimeOut(true);
                    }
                    return;
                });
            }
            else
                connection.Send(string.Empty + MsgType.ReqStartGame);
        }
    }
}
