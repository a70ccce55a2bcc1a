/*
 * Handles a seven-day sign-in notice. It opens the sign-in popup with this message, parses the
 * reward assets and adjusts the local balance by the reward.
 */
using UnityEngine;

namespace Protocol
{
    public class Rlt7DaysSign : RltProtocolBase
    {
        private int day;
        private string assets;

        public Rlt7DaysSign()
        {
            
        }

        public int Day { get { return day; } set { day = value; } }
        public string Assets { get { return assets; } set { assets = value; } }

        public override void handler()
        {
            SevenDaysSignUI.PopUpSevenDaysSignUI(this);
            AssetStruct assetStruct = new AssetStruct(assets);
            Debug.Log("coins:"+assetStruct.coins+";cash:"+assetStruct.cash);
            // When coins and cash are both zero, the reward is kept in SevenDaysSignUI's temp
            // fields instead. Coins are cast to int, so amounts above int.MaxValue wrap.
            if (PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins == 0 && PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash == 0)
            {
                SevenDaysSignUI.TempCash = assetStruct.cash;
                SevenDaysSignUI.TempCoins = (int)assetStruct.coins;
            }
            else
            {
                // Example: assets "1|500#2|10#" with a balance of 2000 coins and 50 cash leaves
                // 1500 coins and 40 cash.
                PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins -= assetStruct.coins;
                PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash -= assetStruct.cash;
            }
        }
    }
}
