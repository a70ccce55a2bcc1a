/*
 * Bridges Google Play billing events to the game while this component is enabled; handlers are
 * attached in OnEnable and detached in OnDisable. Inventory results fill the shared PriceDic and
 * replace the static Purchases list. Each purchase, whether found on query or just bought, is
 * forwarded to the server through ReqDealOrder with type 0 and an order id taken from its
 * developer payload. A consumed purchase is reported to AnalyticsManager and dropped from
 * Purchases.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//游戏购买商品的时候，如果买成功了就会调用purchaseSucceededEvent，失败就会调用purchaseFailedEvent
public class GoogleIABEventListener : MonoBehaviour
{	
	public static List<GooglePurchase> Purchases = new List<GooglePurchase>();
	List<GoogleSkuInfo> Skus;
	void Awake()
	{
		GoogleAndAppStroeSDKBinding.Init();
	}
	#region MonoBehaviour

	void OnEnable()
	{	
		GoogleIABManager.billingSupportedEvent += InitSucceeded;
		GoogleIABManager.billingNotSupportedEvent += InitFailed;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= InitSucceeded;
		GoogleIABManager.billingNotSupportedEvent -= InitFailed;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	#endregion

	void InitSucceeded()
	{
	}

	void InitFailed(string error)
	{
	}

	#region query inventory

	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
        foreach (GoogleSkuInfo tamp in skus)
        {
            // Only the first price seen for a product id is kept; later queries do not overwrite
            // it.
            if (!GoogleAndAppStroeSDKBinding.PriceDic.ContainsKey(tamp.productId))
            {
                GoogleAndAppStroeSDKBinding.PriceDic.Add(tamp.productId, tamp.price);
            }
        }
		Purchases = purchases;
		this.Skus = skus;
		if(purchases.Count > 0)
		{
			for(int i = 0;i < purchases.Count;i ++)
			{
				// The payload is split at its last comma: for "s1,42" ServerID is "s1" and OrderID
				// "42". A payload with no comma makes the first Substring throw, and a non-numeric
				// order id makes int.Parse throw.
				string payload = purchases[i].developerPayload.ToString();
				string ServerID  = payload.Substring(0,payload.LastIndexOf(","));
				string OrderID = payload.Substring(payload.LastIndexOf(",") + 1);
				string productid = purchases[i].productId;
				// Purchases tagged with another server id are not forwarded.
				if(PlayerDataManager.Instance.currRoledata.serverID.Equals(ServerID))
				{
					PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqDealOrder(int.Parse(OrderID),0,productid,purchases[i].ToString());
				}
			}
		}
	}

	void queryInventoryFailedEvent( string error )
	{
	}

	#endregion
	#region purchaseComplete

	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
	}
	
	#endregion
	#region purchase
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		// Set on success and on failure alike, marking the purchase flow as finished whatever the
		// outcome.
		DiamondComponentUI.IsBuyFinish = true;
		Purchases.Add(purchase);
		string payload = purchase.developerPayload.ToString();
		
		// Only the order id after the last comma is used here; without a comma the whole payload
		// reaches int.Parse.
		string OrderID = payload.Substring(payload.LastIndexOf(",") + 1);
		
		PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqDealOrder(int.Parse(OrderID),0,purchase.productId,purchase.ToString());
	}
	void purchaseFailedEvent( string error, int response )
	{
		DiamondComponentUI.IsBuyFinish = true;
	}
	
	#endregion
	#region consume
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
        // Skus stays null until an inventory query has succeeded, and the currency is then
        // reported as "unkown".
        if (Skus != null)
        {
            for (int i = 0; i < Skus.Count; i++)
            {
                if (Skus[i].productId.Equals(purchase.productId))
                {
                    AnalyticsManager.Instance.BusinessEvent(Skus[i].priceCurrencyCode, 1, string.Empty, Skus[i].productId, purchase.originalJson, purchase.signature);
                }
            }
            
        }
        else
        {
            AnalyticsManager.Instance.BusinessEvent("unkown", 1, string.Empty, purchase.productId, purchase.originalJson, purchase.signature);
        }
        // Drops from Purchases the entries that share the consumed product id.
        for (int i = 0; i < Purchases.Count; i++)
        {
            if (Purchases[i].productId.Equals(purchase.productId))
            {
                Purchases.Remove(Purchases[i]);
            }
        }
	}

	void consumePurchaseFailedEvent( string error )
	{
	}
	
	#endregion
}
