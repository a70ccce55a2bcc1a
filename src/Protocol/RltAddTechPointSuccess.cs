/*
 * After the server confirms a tech point, reloads the local player's tech assets and, once loading
 * finishes, refreshes an open TechnologyUI.
 */
using UnityEngine;
using Protocol;
using PlayerIOClient;

namespace Protocol
{
    public class RltAddTechPointSuccess : RltProtocolBase
    {
        public override void handler()
        {
            // Refreshing waits for the load callback, so the UI reads the reloaded assets.
            PlayerDataManager.Instance.currRoledata.playerTechAssets.Load(PlayerDataManager.Instance.currRoledata.serverID, delegate
            {
                if (UIManager.Instance.ContainsUI("TechnologyUI"))
                {
                    (UIManager.Instance.GetUI("TechnologyUI") as TechnologyUI).Refresh();
                    // Red-dot indicators refresh only when TechnologyUI is open.
                    RedIconManager.Instance.RefreshReadIconChange();
                }
            });
        }
    }
}
