/*
 * Drives one cue row's buy button. A coin-priced cue, where Coins is not 0, is charged at the shop
 * discount; a cash-priced cue is charged its full cash price. If the player's balance is too low,
 * a warning offers to open the shop on its gold or diamond page. Otherwise a confirmation dialog
 * sends a buy request for CuesID and hides both the dialog and the unlock popup.
 */
using UnityEngine;

public class UnlockCuesItem : BaseUI {
    public int CuesID;
    public UITexture CuesIcon;
    public UILabel Label;
    public UILabel ForceLabel;
    public UILabel AimLabel;
    public UILabel SpinLabel;
    public UILabel TimeLabel;
    public UILabel TraceLabel;
    public UILabel PriceLabel;
    public UISprite Icon;
    public int Coins;
    public int Cash;


    public void OnPressBuyCuesHandler() {
        if (Coins != 0) {
            // Applies the discount and rounds to the nearest coin, for example 1000 coins at a
            // discount of 0.2 gives 1000 * 0.8 + 0.5 = 800.5, which becomes 800.
            int price = (int)(Coins * (1 - ShopCuesUI.discount)+0.5f);
            if (price > PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins) {
                WarnningStruct ws = new WarnningStruct(JsonManager.Instance.languageConfigure[420], JsonManager.Instance.languageConfigure[522], delegate() {
                    UIManager.Instance.CreateUI("ShopUI");
                    (UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressGoldHandler();
                    UIManager.Instance.Hide("WarnningUI");
                }, delegate() {
                    UIManager.Instance.Hide("WarnningUI");
                });
                WarnningUI.AddWarnning(ws);
            }
            else {
                string message;
                // With no discount the message shows only the list price. Otherwise it shows the
                // list price, the discounted price and the fraction paid, for example "80%".
                if (ShopCuesUI.discount <= 0.0f) {
                    message = string.Format(JsonManager.Instance.languageConfigure[592], Coins.ToString());
                }
                else {
                    message = string.Format(JsonManager.Instance.languageConfigure[546], Coins.ToString(), price, (1 - ShopCuesUI.discount) * 100 + "%");
                }
                WarnningStruct closeWarnning = new WarnningStruct(string.Empty, message, delegate () {
                    PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqBuyCue(CuesID);
                    UIManager.Instance.Hide("WarnningUI");
                    UIManager.Instance.Hide("PopUpUnlockCues");
                }, delegate() {
                    UIManager.Instance.Hide("WarnningUI");
                });
                WarnningUI.AddWarnning(closeWarnning);
            }
        }
        else {
            // The cash path uses Cash as it is, with no discount.
            if (Cash > PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash) {
                WarnningStruct ws = new WarnningStruct(JsonManager.Instance.languageConfigure[421], JsonManager.Instance.languageConfigure[245], delegate() {
                    UIManager.Instance.CreateUI("ShopUI");
                    (UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressDiamondHandler();
                    UIManager.Instance.Hide("WarnningUI");
                }, delegate() {
                    UIManager.Instance.Hide("WarnningUI");
                });
                WarnningUI.AddWarnning(ws);
            }
            else {
                WarnningStruct closeWarnning = new WarnningStruct(string.Empty, string.Format(JsonManager.Instance.languageConfigure[545], Cash), delegate () {
                    PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqBuyCue(CuesID);
                    UIManager.Instance.Hide("WarnningUI");
                    UIManager.Instance.Hide("PopUpUnlockCues");
                }, delegate() {
                    UIManager.Instance.Hide("WarnningUI");
                });
                WarnningUI.AddWarnning(closeWarnning);
            }
        }
    }

}
