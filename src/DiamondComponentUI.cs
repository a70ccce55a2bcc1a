/*
 * Fills one diamond shop entry from the cash-shop configuration at the given index. When pressed,
 * it queues a reward animation and sends a purchase request for the entry's product ID. InitData
 * must run before OnPressBuyHandler, because it sets configure, productID and the Diamond amount
 * that the handler reads. The static IsBuyFinish flag is shared by every entry, so once any entry
 * sends a request, all entries ignore presses until the flag is set back to true.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayerIO.QuickStart;

public class DiamondComponentUI : BaseUI {

    public UISprite BackGroundSpr;
    public UILabel DiamondNum;
    public UILabel MaxDiamondNum;
    public UISprite Icon;
    public UILabel VipLabel;
    public Transform VipIcon;
    public GameObject _2XIcon;
    public UILabel ExtraLabel;
    public GameObject ExtraObj;
    public GameObject DiamondBtn;
    public string productID;
    public UILabel Price;
    public UISprite Line;
    CashShopConfigure configure;
    /// <summary>
    /// This class only ever sets the flag to false, right after a request is sent.
    /// </summary>
    static public bool IsBuyFinish=true;
    /// <summary>
    /// The amount passed to the reward animation is twice DefaultCash by default, or DefaultCash
    /// times the VIP JewelsPurchase multiplier when the product is listed in ShopUI.firstBuyAsset.
    /// </summary>
    long Diamond;
    public void InitData(int index)
    {
        configure = JsonManager.Instance.cashShopConfigure[index];
        DiamondNum.text = MathHelper.Instance.SetCoinsShow(configure.DefaultCash);
        MaxDiamondNum.text = MathHelper.Instance.SetCoinsShow(configure.DefaultCash*2);
        productID = configure.ProductID;
        if (configure.Extra == 0)
        {
            NGUITools.SetActive(ExtraObj, false);
        }

        else
        {
            NGUITools.SetActive(ExtraObj, true);
            ExtraLabel.text = JsonManager.Instance.languageConfigure[671]+" " + configure.Extra.ToString() + "%";
        }
        VipLabel.text ="+"+ MathHelper.Instance.Get888Comma888FormatString (configure.VIP_Exp);
        // The icon is shifted only while it still sits at x = -63, so later InitData calls leave
        // it alone. For example, a 60-wide label moves it to -63 + 60 - 20 = -23.
        if (VipIcon.localPosition.x == -63)
        {
            VipIcon.localPosition = new Vector3(VipIcon.transform.localPosition.x + VipLabel.width-20, VipIcon.localPosition.y, 0);
        }
        // If no key matches the product ID, Price keeps its previous text.
        foreach (KeyValuePair<string, string> k in GoogleAndAppStroeSDKBinding.PriceDic)
        {
            if (k.Key == configure.ProductID)
            {
                Price.text = k.Value;
            }
        }


        DiamondNum.transform.localPosition = new Vector3(-15, DiamondNum.transform.localPosition.y, DiamondNum.transform.localPosition.z);

        // The doubled display is the default, and the loop below switches it off only for a
        // product found in firstBuyAsset.
        MaxDiamondNum.gameObject.SetActive(true);
        Line.gameObject.SetActive(true);
        NGUITools.SetActive(_2XIcon, true);
        Diamond = configure.DefaultCash * 2;
        if (ShopUI.firstBuyAsset.Count > 0)
        {
            for (int i = 0; i < ShopUI.firstBuyAsset.Count; i++)
            {
                if (ShopUI.firstBuyAsset[i]==productID)
                {
                    // The VIP level minus one indexes vipConfigure, so GetVipLevel must return at
                    // least 1. For example, DefaultCash 100 with a JewelsPurchase of 1.5 gives
                    // 150.
                    Diamond = (long)(configure.DefaultCash * JsonManager.Instance.vipConfigure[MathHelper.Instance.GetVipLevel(PlayerDataManager.Instance.currRoledata.userbase.Vip) - 1].JewelsPurchase);
                    NGUITools.SetActive(_2XIcon, false);
                    Line.gameObject.SetActive(false);
                    MaxDiamondNum.gameObject.SetActive (false);
                    DiamondNum.transform.localPosition = new Vector3(18, DiamondNum.transform.localPosition.y, DiamondNum.transform.localPosition.z);
                    break;
                }
            }
        }
        else
        {
            Diamond = configure.DefaultCash * 2;
            NGUITools.SetActive(_2XIcon, true);
            Line.gameObject.SetActive(true);
            MaxDiamondNum.gameObject.SetActive(true);
        }
  
    }
    /// <summary>
    /// 购买钻石
    /// </summary>

    public void OnPressBuyHandler()
    {
        if (IsBuyFinish)
        {
            // Queued before the request, with 0 gold and the Diamond amount that InitData
            // computed.
            GoldAndDiamondData mGoldAndDiamondData = new GoldAndDiamondData("ShopUI", 0, Diamond, Icon.transform, false);
            GoldAndDiamongManager.Instance.Add(mGoldAndDiamondData);
            // Android sends store code 0 and iPhone sends 1. On any other platform no request is
            // sent, but the animation data is still queued and IsBuyFinish still becomes false.
            if (Application.platform == RuntimePlatform.Android)
            {
                PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqPurchaseProduct(0, productID);

            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqPurchaseProduct(1, productID);
            }

            IsBuyFinish = false;
        }

    }

}
