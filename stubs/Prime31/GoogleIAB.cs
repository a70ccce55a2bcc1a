// Stands in for the Prime31 Google Play billing plugin: billing is up, nothing is owned, prices are unknown and a purchase ends as not paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId, developerPayload, originalJson, signature;

	public override string ToString() { return originalJson; }
}

public class GoogleSkuInfo
{
	public string productId, price, priceCurrencyCode;
}

// The plugin's answers; each arrives on the engine frame after the call.
public static class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string, int> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;
}

public static class GoogleIAB
{
	// The store's answer code for a purchase the user did not pay (the payment sheet was closed).
	const int UserCanceled = 1;

	public static void init(string publicKey)
	{
		SdkCallbacks.Later(() => { if (GoogleIABManager.billingSupportedEvent != null) GoogleIABManager.billingSupportedEvent(); });
	}

	// Nothing is owned, and the stand-in store knows no product, so no price is listed.
	public static void queryInventory(string[] skus)
	{
		SdkCallbacks.Later(() =>
		{
			if (GoogleIABManager.queryInventorySucceededEvent != null)
				GoogleIABManager.queryInventorySucceededEvent(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
		});
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		Debug.Log("Purchase " + sku + ": not paid");
		SdkCallbacks.Later(() => { if (GoogleIABManager.purchaseFailedEvent != null) GoogleIABManager.purchaseFailedEvent("User canceled", UserCanceled); });
	}

	public static void consumeProduct(string sku)
	{
		SdkCallbacks.Later(() => { if (GoogleIABManager.consumePurchaseFailedEvent != null) GoogleIABManager.consumePurchaseFailedEvent(sku + " is not owned"); });
	}
}
