/*
 * Fills one purchasable gift card from an activity asset string and sends its purchase request.
 * Init parses each reward entry into an ItemUI slot, records gold and diamond amounts for
 * OnPressHandler, and builds a weighted total that SetMultipleShow turns into a percentage. It
 * then positions the info block, looks up the store price and picks masked or normal display by
 * reward state. Refresh and SetMaskShow/SetNormalShow later switch the buy button as rewards are
 * claimed, and SetShow scales the card to the screen width.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityGiftComponentUI : BaseUI
{
    public UIButtonScale BuyScaleBtn;
    public UIButton BuyBtn;
    public UISprite Icon;
    public UILabel Price;
    public UISprite BackGroundSpr;
    public AccumulateItemUI[] ItemUI;
    public UILabel[] MaskLabel;
    public UISprite[] MaskSprite;
    public UILabel MaskInfo;
    public Transform Info;
    private string productId;
    public int index;
    public UILabel MultipleLabel;
    /// <summary>
    /// Running sum filled by GetTotalWaredCash during Init and zeroed again by SetMultipleShow, so
    /// it holds only one card's items between those two calls.
    /// </summary>
    private float Totalreward;
    private int currentCash;
    /// <summary>
    /// Gold and Diamond are sent as animation data on purchase; Init resets both to 0 so a reused
    /// card doesn't keep a previous pack's amounts.
    /// </summary>
    private long Gold;
    private long Diamond;

    public void Init(string prodctId, string assets, int index, int mark,string iconName)
    {
        // Next ItemUI slot to fill; after the loop it is the item count, so a pack must not hold
        // more entries than ItemUI has slots.
        int Index = 0;
        productId = prodctId;
        this.index = index;
        Gold = 0;
        Diamond = 0;
        foreach (KeyValuePair<string, string> k in ActivityManager.Instance.GetSingleIcon(assets)) {
            
            // Each key is split on commas: the text before the first comma is the sprite name, and
            // the number after the last comma is the item type; the pair's value holds the amount.
            string icon= k.Key.Substring(0, k.Key.IndexOf(","));
            int type = int.Parse(k.Key.Substring(k.Key.LastIndexOf(",") + 1));
            ItemUI[Index].Type = type;
            ItemUI[Index].Icon.spriteName = icon;
            // Types 9 and 8 show a fixed "x 1"; other types show the formatted amount, and types 1
            // and 2 are also kept as Gold and Diamond.
            if (type == 9 || type == 8)
            {
                ItemUI[Index].NumLabel.text = "x 1";
                 
            }
            else
            {
                if (type == 1)
                {
                    Gold = long.Parse(k.Value);

                }
                else if (type == 2)
                {
                    Diamond = long.Parse(k.Value);
                }
                ItemUI[Index].NumLabel.text = MathHelper.Instance.SetCoinsShow(long.Parse(k.Value));
            }
            // Called for every entry, but only types 1, 2 and 4 change the running total.
            GetTotalWaredCash(type, int.Parse(k.Value));
            Index++;
        }
        // Must follow the loop, since it reads the totals the loop built and then clears them.
        SetMultipleShow();
        // Two-item cards shift the info block right, by 60 under ShopUI or 50 under
        // PopUpActivityUI; if both are open, the PopUpActivityUI check runs last and wins. Any
        // other count centres the block at 0.
        if (Index == 2)
        {
            if (UIManager.Instance.ContainsUI("ShopUI"))
            {
                Info.transform.localPosition = new Vector3(60, Info.transform.localPosition.y, 0);
            }
            if (UIManager.Instance.ContainsUI("PopUpActivityUI"))
            {
                Info.transform.localPosition = new Vector3(50, Info.transform.localPosition.y, 0);
            }
        }
        else
        {
            Info.transform.localPosition = new Vector3(0, Info.transform.localPosition.y, 0);
        }
        // Shows the first Index slots and hides the rest, so a reused card shows exactly this
        // pack's items.
        SetInfoShow(Index);
        // If productId has no entry in the price table, Price keeps whatever text it already had.
        foreach (KeyValuePair<string, string> k in GoogleAndAppStroeSDKBinding.PriceDic)
        {
            if (k.Key == productId)
            {
                Price.text = k.Value;
            }
        }
        // Claimed state is looked up by this card's position and the activity mark.
        if (ActivityManager.Instance.IsGotReward(index, mark))
        {
            SetMaskShow();
        }
        else
        {
            SetNormalShow();
        }
        Icon.spriteName=iconName;
        
    }
    private void SetInfoShow(int num)
    {
        for (int i = 0; i < ItemUI.Length; i++)
        {
            NGUITools.SetActive(ItemUI[i].gameObject, i < num);
        }
    }

    /// <summary>
    /// Queues two animation entries, gold then diamond, tagged with the panel the amounts go to:
    /// ShopUI when that UI is open, ActivityGiftUI otherwise. It then requests the store purchase,
    /// sending code 0 on Android and 1 on iPhone. On any other platform the entries are still
    /// queued, but no purchase is requested.
    /// </summary>
    public void OnPressHandler()
    {
        if (UIManager.Instance.ContainsUI("ShopUI"))
        {
            GoldAndDiamondData moveGold = new GoldAndDiamondData("ShopUI",Gold, 0, Icon.transform, false, 0);
            GoldAndDiamongManager.Instance.Add(moveGold);

            GoldAndDiamondData moveDiamond = new GoldAndDiamondData("ShopUI", 0, Diamond, Icon.transform, false, 0);
            GoldAndDiamongManager.Instance.Add(moveDiamond);
        }
        else { 
        GoldAndDiamondData moveGold = new GoldAndDiamondData("ActivityGiftUI", Gold, 0, Icon.transform, false, 0);
        GoldAndDiamongManager.Instance.Add(moveGold);

        GoldAndDiamondData moveDiamond = new GoldAndDiamondData("ActivityGiftUI", 0, Diamond, Icon.transform, false, 0);
        GoldAndDiamongManager.Instance.Add(moveDiamond);
        }
        if (Application.platform ==RuntimePlatform.Android)
        {                   
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqPurchaseProduct(0,productId);             
        }       
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {           
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqPurchaseProduct(1,productId);
        }
       
    }
    /// <summary>
    /// Only toggles the buy components' enabled flags; unlike SetMaskShow, it leaves colours,
    /// MaskInfo and isEnabled unchanged.
    /// </summary>
    public void Refresh(int mark)
    {
        if (ActivityManager.Instance.IsGotReward(index, mark))
        {
            BuyBtn.enabled = false;
            BuyScaleBtn.enabled = false;
        }
        else
        {
            BuyBtn.enabled = true;
            BuyScaleBtn.enabled = true;
        }
    }
    /// <summary>
    /// 获取总折价
    /// </summary>
    /// <param name="type"></param>
    /// <param name="data"></param>
    private void GetTotalWaredCash(int type, int data)
    {
        if (type == 1)
        {
            Totalreward = Totalreward + data / 100f;
        }
        if (type == 2)
        {
            Totalreward = Totalreward + data;
            currentCash = data;
        }
        if (type == 4)
        {
            Totalreward = Totalreward + (data * 15);
        }
    }
    /// <summary>
    /// 数字显示切换
    /// </summary>
    private void SetMultipleShow()
    {
        float p = (1 - ((float)currentCash / (float)Totalreward)) * 100;
        MultipleLabel.text = ((int)p).ToString()+"%";
        Totalreward = 0;
        currentCash = 0;
    }
    /// <summary>
    /// Shrinks the card to 0.8 when three cards side by side plus 30 units would be wider than the
    /// logical screen width; for example, a 400-wide background needs 1230.
    /// </summary>
    public void SetShow()
    {
        if ((BackGroundSpr.width*3+30)>UIManager.Instance.logicWidth)
        {
            transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// Greys all mask labels and sprites, shows MaskInfo and disables the buy button; SetNormalShow
    /// reverses each of these.
    /// </summary>
    public void SetMaskShow()
    {
        for (int i = 0; i < MaskLabel.Length; i++)
        {
            MaskLabel[i].color = new Color(0.61960785f,0.61960785f,0.61960785f);
        }
        for (int i = 0; i < MaskSprite.Length; i++)
        {
            MaskSprite[i].color = new Color(0.61960785f, 0.61960785f, 0.61960785f);
        }
        NGUITools.SetActive(MaskInfo.gameObject, true);
        BuyBtn.isEnabled = false;
    }
    public void SetNormalShow()
    {
        for (int i = 0; i < MaskLabel.Length; i++)
        {
            MaskLabel[i].color = Color.white;
        }
        for (int i = 0; i < MaskSprite.Length; i++)
        {
            MaskSprite[i].color =Color.white;
        }
        NGUITools.SetActive(MaskInfo.gameObject, false);
        BuyBtn.isEnabled = true;
    }

}
