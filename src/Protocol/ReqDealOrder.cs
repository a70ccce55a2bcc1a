/*
 * Sends a completed store order to the server as order id, channel, product id and receipt. There
 * is no throttle, so every call is sent.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqDealOrder : ReqProtocolBase
    {
        int orderID;
        int channel;
        string productID;
        string receipt;
        
        public ReqDealOrder(int orderID,int channel,string productID,string receipt)
        {
            this.orderID=orderID;
            this.channel=channel;
            this.productID=productID;
            this.receipt=receipt;
        }
        
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            connection.Send(MsgType.ReqDealOrder.ToString(),orderID,channel,productID,receipt);
            
        }
    }
}
