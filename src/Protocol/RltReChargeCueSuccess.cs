/*
 * Applies a successful cue recharge. The cue at cueIndex gets its used count reset to 0, and the
 * database room's ChangeCoinsCashInClient is called with 0 and 0. Whichever cue screen is open
 * refreshes that cue and reloads owned cues, and if a table controller exists, its cue
 * controller's assets are reloaded too.
 */
using PlayerIOClient;
using UnityEngine;

namespace Protocol
{
    public class RltReChargeCueSuccess : RltProtocolBase
    {
        private int cueIndex;

        public int CueIndex
        {
            get
            {
                return cueIndex;
            }

            set
            {
                cueIndex = value;
            }
        }

        public override void handler()
        {
            PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[cueIndex].UsedTimes = 0;
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.ChangeCoinsCashInClient(0,0);
            // The shop screen is checked first; the in-game cue screen is refreshed only when the
            // shop screen is not open.
            if (UIManager.Instance.ContainsUI("ShopCuesUI"))
            {
                (UIManager.Instance.GetUI("ShopCuesUI") as ShopCuesUI).RefreshCuesCharge(cueIndex);
                (UIManager.Instance.GetUI("ShopCuesUI") as ShopCuesUI).OwnedCues.Load(PlayerDataManager.Instance.currRoledata.serverID,
                delegate
                {
                    
                }, null);
            }
            else if (UIManager.Instance.ContainsUI("GameSceneToCuesUI"))
            {
                (UIManager.Instance.GetUI("GameSceneToCuesUI") as GameSceneToCuesUI).RefreshCuesCharge(cueIndex);
                (UIManager.Instance.GetUI("GameSceneToCuesUI") as GameSceneToCuesUI).OwnedCues.Load(PlayerDataManager.Instance.currRoledata.serverID,
                delegate
                {
                    
                }, null);
            }
            if (NewGameManager.Instance.m_kTableController != null)
            {
                NewGameManager.Instance.m_kTableController.CueController.cuesAssets.Load(PlayerDataManager.Instance.currRoledata.serverID,
                delegate
                {

                }, null);
            }
            
        }
    }
}
