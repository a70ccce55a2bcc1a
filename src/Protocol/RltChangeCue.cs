/*
 * Applies a cue change for the local player or the opponent. The new cue is stored on that
 * player's role data, and cue attributes are recalculated where the mode needs it. In the three
 * table scenes the trajectory line is then reset from the cue of whoever is on turn.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class RltChangeCue : RltProtocolBase
    {
        private string serverID;
        private int cueID;

        public string ServerID
        {
            get
            {
                return serverID;
            }
            set
            {
                serverID = value;
            }
        }

        public int CueID
        {
            get
            {
                return cueID;
            }
            set
            {
                cueID = value;
            }
        }

        public override void handler()
        {
            // A matching server ID means the change is the local player's; any other ID is treated
            // as the opponent.
            if (PlayerDataManager.Instance.currRoledata.serverID.Equals(serverID))
            {
                // Every open screen that shows the player's cue is refreshed with the new cue ID.
                if (UIManager.Instance.ContainsUI("ShopCuesUI"))
                {
                    (UIManager.Instance.GetUI("ShopCuesUI") as ShopCuesUI).RefreshCuesChange(cueID);
                }
                if (UIManager.Instance.ContainsUI("GameSceneToCuesUI"))
                {
                    (UIManager.Instance.GetUI("GameSceneToCuesUI") as GameSceneToCuesUI).RefreshCuesChange(cueID);
                }
                if (UIManager.Instance.ContainsUI("PopupRoleInfo"))
                {
                    (UIManager.Instance.GetUI("PopupRoleInfo") as PopupRoleInfo).RefreshCuesTexture(cueID);
                }
                if (UIManager.Instance.ContainsUI("PlayerProfileUI"))
                {
                    (UIManager.Instance.GetUI("PlayerProfileUI") as PlayerProfileUI).RefreshCuesTexture(cueID);
                }

                // The stored cue is updated after the UI refreshes, before any attribute
                // recalculation.
                PlayerDataManager.Instance.currRoledata.userbase.UsingCue = cueID; 
                // In games against the AI, the server object for the current mode recalculates the
                // local player's attributes (argument 0).
                if (NewGameManager.Instance.PlayWithAI)//single
                {
                    if (DataManager.Instance.GameType == GameType.SingleOnline8Ball)
                    {
                        ClientServer.Instance.CalculateAtrribute(0);
                    }
                    else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
                    {
                        SnookerClientServer.Instance.CalculateAtrribute(0);
                    }
                    else if (DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
                    {
                        SideClientServer.Instance.CalculateAtrribute(0);
                    }
                }
                else if(DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.OffLineSidePocket)
                {
                    // In offline modes ClientServer recalculates for every offline game type, not
                    // a mode-specific server.
                    ClientServer.Instance.CalculateAtrribute(0);
                }
            }
            else
            {
                // The opponent's cue is always stored, but attributes (argument 1) are
                // recalculated only in games against the AI.
                PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue = cueID;
                
                if (NewGameManager.Instance.PlayWithAI)//single
                {
                    if (DataManager.Instance.GameType == GameType.SingleOnline8Ball)
                    {
                        ClientServer.Instance.CalculateAtrribute(1);
                    }
                    else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
                    {
                        SnookerClientServer.Instance.CalculateAtrribute(1);
                    }
                    else if (DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
                    {
                        SideClientServer.Instance.CalculateAtrribute(1);
                    }
                }
            }

            // Runs after either branch, and only in these three scene names.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("PhysicsTest") || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Snooker") || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("SideScene"))
            {
                // The line depends on whether the on-turn player's cue has a Color value above 1.
                if (DataManager.Instance.IsMyTurn)
                {
                    Trajectory.SetBoundaryUnrealballLine(JsonManager.Instance.findCueByID(PlayerDataManager.Instance.currRoledata.userbase.UsingCue).Color > 1);
                }
                else
                {
                    Trajectory.SetBoundaryUnrealballLine(JsonManager.Instance.findCueByID(PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue).Color > 1);
                }
            }
        }
    }
}
