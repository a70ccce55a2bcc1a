// Stands in for the Prime31 StoreKit plugin's native helpers: the device id, and closing a finished transaction.
using UnityEngine;

public static class StoreKitManager
{
	public static string GetUDID() { return SystemInfo.deviceUniqueIdentifier; }
	public static void FinIshTrans(string transactionId) { Debug.Log("Transaction finished: " + transactionId); }
}
