/*
 * Handles App Store callbacks arriving as strings: prices go into the shared PriceDic, and each
 * transaction is stored in UnfinishedOrders and verified. ProcessOrder splits a transaction string
 * into product id, receipt, server id and order id, and CheackIOS posts the receipt to Apple's
 * verifyReceipt endpoint. A passed check makes the server deal the order through ReqDealOrder with
 * type 1, while a failed one finishes the transaction through StoreKitManager and drops it from
 * the list. ProcessUnfinishedOrders reruns this path for every stored string.
 */
using UnityEngine;
using PlayerIOClient;
using System.Collections.Generic;
using System;
using System.IO;
using System.Net;

public class StoreKitListener : MonoBehaviour {
    
    public static List<string> UnfinishedOrders = new List<string>();
    //获取可出售的商店物品信息（苹果端）
    void DataGetSuccess(string s)
    {   //s字符串格式  productId,price
        // Split at the first comma: "p1,0.99" gives id "p1" and price "0.99"; an id already in
        // PriceDic keeps its first price.
        string productId = s.Substring(0,s.IndexOf(","));
        string productPrice = s.Substring(s.IndexOf(",")+1);
        if (!GoogleAndAppStroeSDKBinding.PriceDic.ContainsKey(productId))
        {
            GoogleAndAppStroeSDKBinding.PriceDic.Add(productId, productPrice);
        }
        Debug.Log("DataGetSuccess----------------" + s);
    }
    void DataGetFailed()
    {
        Debug.Log("DataGetFailed----------------");
    }
    //获取成功后调用改方法约束
    void PurchaseSuccess(string str)
    {
        Debug.Log("PurchaseSuccess----------------" + str);
    }
    //购买失败
    void PurchaseFailed(string str)
    {
        DiamondComponentUI.IsBuyFinish = true;
        Debug.Log("PurchaseFailed----------------" + str);
    }

    //提供读取交易信息（每次程序开启）
    void ProvideContent(string str)
    {
        // The string stays in UnfinishedOrders after processing unless verification fails for the
        // current server, so ProcessUnfinishedOrders can retry it.
        DiamondComponentUI.IsBuyFinish = true;
        UnfinishedOrders.Add(str);
        Debug.Log(str+"---------");
        ProcessOrder(str);
    }

    //恢复交易（一般不需要处理）
    void RestoreTransaction(string str)
    {
        Debug.Log("RestoreTransaction----------------" + str);
        
    }

    //处理游戏中包含的未处理的订单
    public static void ProcessOrder(string str)
    {
        // Expects productId,receipt:serverId,orderId. For "p1,R:s1,42", productid is "p1", the
        // text after the first colon "s1,42" gives serverid "s1" and orderid "42", and receipt is
        // the text between the first comma and the last colon, "R".
        string productid = str.Substring(0, str.IndexOf(","));
        string effectiveReceipt = str.Substring(str.IndexOf(":") + 1);
        string orderid = effectiveReceipt.Substring(effectiveReceipt.LastIndexOf(",")+1);
        string serverid = effectiveReceipt.Substring(0,effectiveReceipt.LastIndexOf(","));
        string receipt = str.Substring(str.IndexOf(",")+1);
        receipt = receipt.Substring(0, receipt.LastIndexOf(":"));
        CheackIOS(productid, receipt, (f) =>
        {/*f为true时表示验证成功*/
            if (f)
            {
                // Both outcomes act only when the order's server id matches the current role's;
                // orders for other servers stay listed.
                if (serverid == PlayerDataManager.Instance.currRoledata.serverID) 
                {
                    //服务器消费
                    PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqDealOrder(int.Parse(orderid), 1, productid, receipt);
                }
            }
            else 
            { //如果验证不成功，就关闭交易
                if (serverid == PlayerDataManager.Instance.currRoledata.serverID)
                {
                    //关闭
                    StoreKitManager.FinIshTrans(orderid);
                    UnfinishedOrders.Remove(str);
                }
            }
            return;

        });
        
    }
    /// <summary>
    /// 苹果验证充值支付的回执
    /// </summary>
    /// <param name="receipt">苹果反馈回来的支付信息</param>
    public static void CheackIOS(string productID, string receipt, PlayerIOClient.Callback<bool> callback)
    {
        // The receipt is sent as JSON in an ASCII-encoded body. The request stream is written
        // synchronously and only the response is awaited asynchronously, so the callback may run
        // on another thread.
        HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create("https://buy.itunes.apple.com/verifyReceipt");
        string postData = "{\"receipt-data\":\"" + receipt + "\"}";

        byte[] data = System.Text.Encoding.ASCII.GetBytes(postData); //转换打开方式为字节码
        httpRequest.Method = "POST";  //设置 HTTP请求头 POST方式
        httpRequest.ContentType = "application/x-www-form-urlencoded";  //HTTP请求头
        httpRequest.ContentLength = data.Length; //获取指定字节数据 请求头
        using (Stream newStream = httpRequest.GetRequestStream()) //关闭请求数据流 Writes a sequence of bytes to the current stream
        {
            newStream.Write(data, 0, data.Length);
        }
        // 异步 开始 请求数据	
        httpRequest.BeginGetResponse(delegate(IAsyncResult asynchronousResult)
        {/***对充值支付的回执进行校验，成功就继续执行充值返回逻辑*/
            HttpWebRequest requestNum = (HttpWebRequest)asynchronousResult.AsyncState;
            // A failing request throws here inside the async delegate, and callback is then not
            // invoked.
            HttpWebResponse httpRespone = (HttpWebResponse)httpRequest.EndGetResponse(asynchronousResult);/*执行失败可能会报404错误，之后才会失败回调*/
            TextReader reader = new StreamReader(httpRespone.GetResponseStream());
            string result = reader.ReadToEnd();//具体内容

            int index = result.IndexOf("product_id");
            if (index == -1)
            {
                callback(false);
                return;
            }
            // Skips the 13 characters of product_id":" to land on the value, which runs to the
            // next quote; a space after the colon would break the match.
            result = result.Substring(index + 13);
            index = result.IndexOf("\"");
            if (index == -1)
            {
                callback(false);
                return;
            }
            string product_idString = result.Substring(0, index);
            if (!product_idString.Equals(productID))
            {
                callback(false);
                return;
            }
            index = result.IndexOf("status");
            if (index == -1)
            {
                callback(false);
                return;
            }
            // Skips status": and takes the text up to the next closing brace, which must be
            // exactly "0" for success.
            result = result.Substring(index + 8);
            index = result.IndexOf('}');
            if (index == -1)
            {
                callback(false);
                return;
            }
            result = result.Substring(0, index);
            if (!result.Equals("0"))
            {
                callback(false);
                return;
            }
            callback(true);

            return;
        }, httpRequest);

    }
    /// <summary>
    /// 处理未处理的订单
    /// </summary>
    public static void ProcessUnfinishedOrders()
    {
        // Each stored string is verified again; entries leave the list only through the
        // failed-check branch of ProcessOrder.
        for (int i = 0; i < UnfinishedOrders.Count; i++)
        {
            ProcessOrder(UnfinishedOrders[i]);
        }
    }
}
