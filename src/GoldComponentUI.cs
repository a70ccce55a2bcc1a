/*
 * Fills one gold shop entry from the coins-shop configuration. When pressed, it either asks the
 * player to confirm spending Cash for Coins or, if the player's Cash is too low, offers to open
 * ShopUI's diamond page. Init must run first: it sets Cash and Coins, and it scales Coins by the
 * VIP GoldCoinsPurchase multiplier after Title already shows the unscaled count. Both prompts go
 * through WarnningUI.AddWarnning, and either choice hides WarnningUI.
 */
using UnityEngine;

public class GoldComponentUI : BaseUI
{
    public UISprite Bg;
    public UISprite Icon;
    public UILabel PriceLabel;
    public UILabel Title;
    public UISprite ItemIcon;
    public int Cash;
    public int Coins;
    /// <summary>
    /// ReqBuy sends this value on confirmation, but Init does not set it.
    /// </summary>
    public int ItemId;
    CoinsShopConfigure configure;
    public void Init(int index)
    {
        configure = JsonManager.Instance.coinsShopConfigure[index];
        Cash = (int)configure.Price;
        Coins = configure.DefaultCoins;
        Title.text = MathHelper.Instance.Get888Comma888FormatString(configure.DefaultCoins);
        PriceLabel.text = MathHelper.Instance.Get888Comma888FormatString((long)configure.Price);
        // The icon moves only while it is still at x = 10, so a second Init leaves it in place.
        // Integer division applies, so a 121-wide price label puts it at x = 60.
        if (Icon.transform.localPosition.x == 10)
        {
            Icon.transform.localPosition = new Vector3(PriceLabel.width / 2, 0, 0);
        }
        // This runs after Title is set, so the title shows the base amount while the prompt and
        // reward use the scaled one. For example, 1000 coins with a 1.2 multiplier gives 1200, and
        // the int cast drops any fraction.
        Coins = (int)(Coins * JsonManager.Instance.vipConfigure[MathHelper.Instance.GetVipLevel(PlayerDataManager.Instance.currRoledata.userbase.Vip)-1].GoldCoinsPurchase);
    }
    /// <summary>
    /// 购买金币
    /// </summary>
    public void OnPressBuyHandler()
    {
        // A player whose Cash exactly equals the price can still buy.
        if (Cash<= PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash)
        {
            WarnningStruct mWarnningStruct = new WarnningStruct("", string.Format(JsonManager.Instance.languageConfigure[562], Cash, Coins), delegate ()
            {
                GoldAndDiamondData mGoldAndDiamondData = new GoldAndDiamondData("ShopUI", Coins, 0, ItemIcon.transform, false);
                GoldAndDiamongManager.Instance.Add(mGoldAndDiamondData);
                PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqBuy(ItemId);
                UIManager.Instance.CreateUI("Loading");
                UIManager.Instance.Hide("WarnningUI");
            },
            delegate ()
            {
                UIManager.Instance.Hide("WarnningUI");
            });
            WarnningUI.AddWarnning(mWarnningStruct);
        }
        else
        {
            WarnningStruct mWarnningStruct1 = new WarnningStruct("", JsonManager.Instance.languageConfigure[245], delegate ()
            {
                // The diamond page opens only if ShopUI exists, and the prompt is hidden either
                // way.
                if (UIManager.Instance.ContainsUI("ShopUI"))
                {    
                    (UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressDiamondHandler();
                }
                UIManager.Instance.Hide("WarnningUI");
            },
            delegate ()
            {
                UIManager.Instance.Hide("WarnningUI");
            });
            WarnningUI.AddWarnning(mWarnningStruct1);
        }
    }

    private void Awake()
    {

    }

    public void SetShow()
    {
        // Full scale is kept only when four backgrounds plus a 40-unit margin fit in the logic
        // width. For example, a 300-wide Bg needs a width above 1240; otherwise the entry shrinks
        // to 0.8.
        if (Bg.width * 4 + 40 < UIManager.Instance.logicWidth)
        {
            transform.localScale = Vector3.one;
        }
        else
        {
            transform.localScale = new Vector3(0.8f,0.8f,0.8f);
        }
    }
}
