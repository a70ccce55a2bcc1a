/*
 * Thin static wrappers over Prime31's Google Play billing and Play Games plugins, plus Android
 * calls that read the device language and country. Init must run before queries or purchases.
 * Sign-in state and player info come straight from Play Games services.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;

public class GoogleAndAppStroeSDKBinding
{
    public static  Dictionary<string, string> PriceDic = new Dictionary<string, string>();
    public  GoogleAndAppStroeSDKBinding()
    {
        
    }
    public static void Init()
    {
        string key = string.Empty;

        key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
        GoogleIAB.init(key);
    }

    public static void QueryInventory(string[] productID)
    {
        GoogleIAB.queryInventory(productID);
    }
    public static void QueryInventory(string productID)
    {
    }
    public static void PurchaseProduct(string productId,string orderid)
    {
        // The developer payload joins the current role's server ID and the order ID with a comma.
        // For example, server 12 and order A7 give "12,A7".
        GoogleIAB.purchaseProduct(productId, PlayerDataManager.Instance.currRoledata.serverID + "," + orderid);
    }
    public static void ConsumeProduct(string productId)
    {
        // Consuming a purchase lets the same product be bought again.
        GoogleIAB.consumeProduct(productId);
    }

    public static GPGPlayerInfo GetPlayerInfo()
    {
       return  PlayGameServices.getLocalPlayerInfo();
    }
    public static void Login()
    {
        PlayGameServices.authenticate();
    }
    public static bool IsLogin()
    {
        return PlayGameServices.isSignedIn();
    }
    
    public static void LogOut()
    {
        PlayGameServices.signOut();
    }
    /// <summary>
    /// 获取当前语言
    /// </summary>
    /// <returns></returns>
    public static string GetCurrentLanguage()
    {
        // Each call builds a new Java object of the app's main activity class and returns the
        // string its Java method gives back; the country lookup below works the same way.
        AndroidJavaObject mjc = new AndroidJavaObject("com.wonder.pool.eightball.MainActivity");
        return mjc.Call<string>("getCurrLanguage");
    }
    /// <summary>
    /// 获取当前国家
    /// </summary>
    /// <returns></returns>
    public static string GetCurrCountry()
    {
        AndroidJavaObject mjc = new AndroidJavaObject("com.wonder.pool.eightball.MainActivity");
        return mjc.Call<string>("getUserCountry");
    }

    public string GetCurCountry(){
        return GoogleAndAppStroeSDKBinding.GetCurrCountry(); 
    }
}
