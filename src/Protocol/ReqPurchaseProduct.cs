/*
 * Starts a store purchase for a product id on a payment channel.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqPurchaseProduct : ReqProtocolBase
    {
        int channel;
        string productID;
        
        public ReqPurchaseProduct(int channel,string productID)
        {
            this.channel=channel;
            this.productID=productID;
        }
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            // Example: with SyncTime 3 and a purchase at 20.0, calls before 23.0 are dropped. Only
            // accepted calls restamp lastTime.
            if (Time.time - MsgType.lastTime[MsgType.ReqPurchaseProduct] < DataManager.Instance.SyncTime)
            {
                return;
            }
            
            MsgType.lastTime[MsgType.ReqPurchaseProduct] = Time.time;
            
            connection.Send(MsgType.ReqPurchaseProduct.ToString(),channel,productID);
        }
    }
}
