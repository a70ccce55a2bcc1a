/*
 * Applies a lifetime-limited cue purchase. As with a normal purchase, -1 means failure. On success
 * it adds the cue, deducts half the cash price or the discounted coin price, refreshes the
 * currency bar and closes the best-offer popup.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class RltBuyLifeTimeLimitCue : RltProtocolBase
    {
        private int id;
        private bool success;

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public bool Success
        {
            get
            {
                return success;
            }
            set
            {
                success = value;
            }
        }

        public override void handler()
        {
            // The success field is not read; only id decides the outcome.
            if (id != -1)
            {
                CueAsset asset = new CueAsset();
                asset.GotTime = System.DateTime.UtcNow;
                asset.Id = id;
                asset.UsedTimes = 0;
                NewTimeLimitCue.Instance.WhenBuyCue(asset);
                PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList.Add(asset);

                NewTimeLimitCue.Instance.WhenBuyCue(asset);

                if (UIManager.Instance.ContainsUI("ShopCuesUI"))
                {
                    ShopCuesUI cues = UIManager.Instance.GetUI("ShopCuesUI") as ShopCuesUI;
                    cues.OwnedCues.CuesList.Add(asset);
                    cues.ChangePage(cues.currentPage, true);
                }

                UIManager.Instance.CreateUI("PopUpGotFragUI");
                (UIManager.Instance.GetUI("PopUpGotFragUI") as PopUpGotFragUI).OnPressOpenActivtyCuesUI(id);


                CueConfigure cue = JsonManager.Instance.findCueByID(id);
                if (cue.CostCash > 0)
                {
                    // Integer division: a cash cost of 15 deducts 7.
                    PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash -= cue.CostCash / 2;
                }
                else if (cue.CostCoins > 0)
                {
                    // Same half-up rounding as a normal purchase, with no halving for coins.
                    PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins -= (int)(cue.CostCoins * (1 - ShopCuesUI.discount) + 0.5f);
                }

                // The currency display is refreshed after the deduction so it shows the new
                // balance.
                if (UIManager.Instance.ContainsUI("MainRightTopUI"))
                {
                    (UIManager.Instance.GetUI("MainRightTopUI") as MainRightTopUI).RefreshUI();
                }

                // The best-offer popup is closed only after a successful purchase.
                if (UIManager.Instance.ContainsUI("PopupBestOfferUI"))
                {
                    UIManager.Instance.Hide("PopupBestOfferUI");
                }

            }
            else
            {
                LogHelper.Instance.Log("BuyLifeTimeLimitCue:buyFailed");
            }
            // Logged on both success and failure.
            LogHelper.Instance.Log("BuyLifeTimeLimitCue:");
        }
    }
}
