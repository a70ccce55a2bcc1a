/*
 * Reacts to the server's coins-or-gems message by reloading the local player's coin assets from
 * the database.
 */
using PlayerIOClient;
using UnityEngine;

namespace Protocol
{
    public class RltGetCoinsOrGems : RltProtocolBase
    {
        private long coins;
        private int cash;
        public RltGetCoinsOrGems()
        {

        }

        public long Coins
        {
            set 
            {
                coins = value;
            }
            get
            {
                return coins;
            }
        }

        public int Cash
        {
            set
            {
                cash = value;
            }
            get
            {
                return cash;
            }
        }


        public override void handler()
        {
            // The received Coins and Cash values are not used. Balances come only from the reload,
            // and the completion callback is empty.
            PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Load(PlayerDataManager.Instance.currRoledata.serverID, delegate
            {//将玩家数据库中的一部分读到流量中（通过服务器端返回的结果）
            }, null);
        }

    }
}
