/*
 * Completes in-store purchases once the server reports that an order is settled. It finds each
 * pending purchase whose payload ends with the order number, marks level gifts as bought, consumes
 * the product and looks up the order record. It then reloads the player's first-purchase list and
 * refreshes the shop.
 */
using System;
using PlayerIOClient;
using Protocol;
using UnityEngine;

namespace Protocol
{
    public class RltDealOrder : RltProtocolBase
    {
        private int orderID;
        public RltDealOrder()
        {
        }

        public int OrderID
        {
            set
            {
                orderID = value;
            }
            get
            {
                return orderID;
            }
        }

        public override void handler()
        {
            // Every pending purchase is checked, so several entries with the same order number are
            // each handled.
            for (int i = 0; i < GoogleIABEventListener.Purchases.Count; i++)
            {
                string payload = GoogleIABEventListener.Purchases[i].developerPayload.ToString();
                // The order number is the text after the last comma. "a,b,42" gives "42". A
                // payload with no comma gives -1 + 1 = 0, so the whole payload is used.
                string orderNumber = payload.Substring(payload.LastIndexOf(",") + 1);
                string productID = GoogleIABEventListener.Purchases[i].productId;
                // int.Parse throws a FormatException if the extracted text is not a plain integer,
                // which ends the loop and skips the reload below.
                if (orderID == int.Parse(orderNumber))
                {
                    CheckIfProductIsLevelGift(productID);

                    GoogleAndAppStroeSDKBinding.ConsumeProduct(GoogleIABEventListener.Purchases[i].productId);
                    if (DataManager.Instance.Client != null)
                    {
                        // Asynchronous database read of the order by its number. The product is
                        // logged only if the stored state is 1, and only after the callback runs.
                        DataManager.Instance.Client.BigDB.Load("PurchaseOrder", orderNumber, delegate (DatabaseObject obj)
                        {
                            if (obj.GetInt("state") == 1)
                            {
                                FacebookHandler.Instance.Log(productID);
                            }
                        });
                        GoogleAndAppStroeSDKBinding.ConsumeProduct(GoogleIABEventListener.Purchases[i].productId);
                    }
                }
            }
            // Reloads the first-purchase list, then merges it into ShopUI.firstBuyAsset without
            // adding duplicates before refreshing the diamond display.
            PlayerDataManager.Instance.currRoledata.playerFirstBuyAsset.Load(delegate
            {
                for (int i = 0; i < PlayerDataManager.Instance.currRoledata.playerFirstBuyAsset.list.Count; i++)
                {
                    if (!ShopUI.firstBuyAsset.Contains(PlayerDataManager.Instance.currRoledata.playerFirstBuyAsset.list[i]))
                    {
                        ShopUI.firstBuyAsset.Add(PlayerDataManager.Instance.currRoledata.playerFirstBuyAsset.list[i]);
                    }
                }
                
                if (UIManager.Instance.ContainsUI("ShopUI"))
                {
                    (UIManager.Instance.GetUI("ShopUI") as ShopUI).RefreshDiamond();
                }
            },null);
        }

        //判断购买的商品是否是等级礼包商品
        private void CheckIfProductIsLevelGift(string productID)
        {
            // Each level-gift product owns one bit of LevelGiftMask, and the bit is added only if
            // it is clear, so the addition acts like an OR. For example, mask 0x5 plus
            // level_gift_10 gives 0x7, and buying it again leaves 0x7. For other products b
            // becomes false and the popup is not refreshed.
            bool b = true;
            switch (productID)
            {
                case "level_gift_5":
                    if ((PlayerDataManager.Instance.currRoledata.userbase.LevelGiftMask & 0x1) == 0)
                    {
                        PlayerDataManager.Instance.currRoledata.userbase.LevelGiftMask += 0x1;
                    }
                    break;
                case "level_gift_10":
                    if ((PlayerDataManager.Instance.currRoledata.userbase.LevelGiftMask & 0x2) == 0)
                    {
                        PlayerDataManager.Instance.currRoledata.userbase.LevelGiftMask += 0x2;
                    }
                    break;
                case "level_gift_20":
                    if ((PlayerDataManager.Instance.currRoledata.userbase.LevelGiftMask & 0x4) == 0)
                    {
                        PlayerDataManager.Instance.currRoledata.userbase.LevelGiftMask += 0x4;
                    }
                    break;
                case "level_gift_30":
                    if ((PlayerDataManager.Instance.currRoledata.userbase.LevelGiftMask & 0x8) == 0)
                    {
                        PlayerDataManager.Instance.currRoledata.userbase.LevelGiftMask += 0x8;
                    }
                    break;
                case "level_gift_50":
                    if ((PlayerDataManager.Instance.currRoledata.userbase.LevelGiftMask & 0x10) == 0)
                    {
                        PlayerDataManager.Instance.currRoledata.userbase.LevelGiftMask += 0x10;
                    }
                    break;
                case "level_gift_60":
                    if ((PlayerDataManager.Instance.currRoledata.userbase.LevelGiftMask & 0x20) == 0)
                    {
                        PlayerDataManager.Instance.currRoledata.userbase.LevelGiftMask += 0x20;
                    }
                    break;
                default:
                    b = false;
                    break;
            }
            if (b && UIManager.Instance.ContainsUI("PopUpLevelGiftUI"))
            {
                (UIManager.Instance.GetUI("PopUpLevelGiftUI") as PopUpLevelGiftUI).Refresh();
            }
        }
    }
}
