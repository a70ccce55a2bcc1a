/*
 * Starts a store purchase once the server has created an order. The product ID and the order ID,
 * converted to a string, go to the store SDK binding; the channel is carried but not read by the
 * handler.
 */
using UnityEngine;

namespace Protocol
{
    public class RltPurchaseProduct : RltProtocolBase
    {
        private int orderID;
        private int channel;
        private string productID;

        public int OrderID
        {
            get
            {
                return orderID;
            }
            set
            {
                orderID = value;
            }
        }

        public int Channel
        {
            get
            {
                return channel;
            }
            set
            {
                channel = value;
            }
        }

        public string ProductID
        {
            get
            {
                return productID;
            }
            set
            {
                productID = value;
            }
        }

        public override void handler()
        {
            GoogleAndAppStroeSDKBinding.PurchaseProduct(productID, orderID.ToString());
        }
    }
}
