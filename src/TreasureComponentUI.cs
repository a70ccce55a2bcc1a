/*
 * Shop box offer: on Awake it sizes itself to the screen width; Init fills its count and
 * discounted price from the box config at an index; a purchase press either confirms and requests
 * the buy or sends the player to the diamond tab.
 */
using UnityEngine;

public class TreasureComponentUI : BaseUI {
	public int Price;
	public int num;
	public UILabel Num;
    public UILabel PriceLabel;
	public int ItemId;
	public UISprite BoxOff;
	private ShopTreasureConfigure configure;
	public UITexture Bg;
	public UISprite Icon;
	void Awake()
	{
		// Keeps full scale when two backgrounds plus a 20 gap fit within the logic width,
		// otherwise scales to 0.8; for example a 500-wide background needs 1020, which fits in
		// 1100.
		if(Bg.width*2+20 < UIManager.Instance.logicWidth)
		{
			transform.localScale = Vector3.one;
		}
		else
		{
			transform.localScale *= 0.8f;
		}
	}
	public void Init(int index)
	{
		ItemId = index;
		configure = JsonManager.Instance.shopTreasureConfigure [index];
		num = configure.Num;
        Num.text = JsonManager.Instance.languageConfigure[544] + " x" + num;
		if(DataManager.Instance.SpecialActivityConf.BoxOff != 1)
		{
			BoxOff.gameObject.SetActive(true);
			// Any factor other than 1 is applied with round-half-up: a price of 95 at 0.5 gives
			// 47.5 + 0.5, which truncates to 48.
			int p = (int)((configure.Price * DataManager.Instance.SpecialActivityConf.BoxOff) + 0.5f);
			Price = p;
			PriceLabel.text = p.ToString();
		}
		else
		{
			BoxOff.gameObject.SetActive(false);
			Price = configure.Price;
			PriceLabel.text = configure.Price.ToString();
		}
		
		// The icon is moved to half the price label's width only while its x is exactly 10, so
		// later Init calls usually leave it where it is.
		if(Icon.transform.localPosition.x == 10)
		{
			Icon.transform.localPosition = new Vector3(PriceLabel.width/2, 0, 0);
		}
		
	}

    public void OnPressPurchaseHandler()
    {
        // ItemId is the config index set by Init, and the confirm callback sends it to the server;
        // when cash is short, the dialog's confirm switches an open ShopUI to its diamond tab.
        if (Price <= PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash)
        {
            WarnningUI.AddWarnning(new WarnningStruct(string.Empty, string.Format(JsonManager.Instance.languageConfigure[547], Price, num), () =>
            { 
				AudioManager.Instance.PlaySound((int)AudioName.confirm_buy, -1);
                PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqBuy(ItemId);
                UIManager.Instance.Hide("WarnningUI"); }, () => { UIManager.Instance.Hide("WarnningUI"); }));
        }
        else
        {
            WarnningUI.AddWarnning(new WarnningStruct(string.Empty, JsonManager.Instance.languageConfigure[245], () =>
            {
                if(UIManager.Instance.ContainsUI("ShopUI"))
                    (UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressDiamondHandler();
                UIManager.Instance.Hide("WarnningUI"); 
            }, () => { UIManager.Instance.Hide("WarnningUI"); }));
        }
    }
}
