/*
 * Applies a cue purchase result. A cue ID of -1 means failure; any other ID adds a new owned cue,
 * updates the shop and popup, and deducts the price locally.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class RltBuyCue : RltProtocolBase
    {
        private int cueId;

        public int CueId
        {
            get
            {
                return cueId;
            }
            set
            {
                cueId = value;
            }
        }

        public override void handler()
        {
            if (cueId != -1)
            {
                CueAsset asset = new CueAsset();
                asset.GotTime = System.DateTime.UtcNow;
                asset.Id = cueId;
                asset.UsedTimes = 0;
                // The asset starts with zero uses and the current UTC time as its acquisition
                // time.
                PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList.Add(asset);

                NewTimeLimitCue.Instance.WhenBuyCue(asset);

                if (UIManager.Instance.ContainsUI("ShopCuesUI"))
                {
                    ShopCuesUI cues = UIManager.Instance.GetUI("ShopCuesUI") as ShopCuesUI;
                    // An open ShopCuesUI keeps its own owned list, so the asset is added there too
                    // before redrawing the current page.
                    cues.OwnedCues.CuesList.Add(asset);
                    cues.ChangePage(cues.currentPage, true);
                }

                UIManager.Instance.CreateUI("PopUpGotFragUI");
                (UIManager.Instance.GetUI("PopUpGotFragUI") as PopUpGotFragUI).OnPressOpenActivtyCuesUI(cueId);


                // Cash takes priority: coins are charged only when the cue has no cash cost.
                CueConfigure cue = JsonManager.Instance.findCueByID(cueId);
                if (cue.CostCash > 0)
                {
                    PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash -= cue.CostCash;
                }
                else if (cue.CostCoins > 0)
                {
                    // The coin price is discounted and rounded half up. For 1000 coins at a 0.2
                    // discount: 1000 * 0.8 + 0.5 = 800.5, which truncates to 800.
                    PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins -= (int)(cue.CostCoins * (1 - ShopCuesUI.discount) + 0.5f);
                }
            }
            else
            {
                LogHelper.Instance.Log("BuyCueResult:buyFailed");
            }
            // Logged on both success and failure.
            LogHelper.Instance.Log("BuyCueResult:");
        }
    }
}
