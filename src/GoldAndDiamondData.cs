/*
 * Collects reward entries registered by purchase screens and settles gold and diamond amounts
 * against them once a particle effect finishes. GoldAndDiamondData holds one entry: its amounts,
 * UI name, Transform and optional activity id, plus checks on whether the matching screen is still
 * showing. GoldAndDiamongManager is a lazily created singleton whose DataList is shared by every
 * caller. SetGoldOrDiamondEffect consumes entries, either passing an amount to
 * MainRightTopUI.AddCoinsAndCash with the entry's Transform or adding it straight to Coins or
 * Cash.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldAndDiamondData
{
    public string UiName;
    public int Type;
    public long Gold;
    public long Diamond;
    public Transform Tran;
    public bool IsShopUI;
    public bool IsActivity;
    public int ActivtyId;
    public GoldAndDiamondData(string uiName, long gold, long diamond, Transform tran, bool isActivity = false, int activtyId = 0)
    {
        Gold = gold; Diamond = diamond; UiName = uiName; Tran = tran; IsActivity = isActivity; ActivtyId = activtyId;
    }
    /// <summary>
    /// Returns true unless the entry belongs to an open ShopUI whose matching panel is hidden:
    /// GiftObj when both amounts are positive, GoldObj for gold only, DiamondAndGoldObj for diamond
    /// only; any other UiName, or a closed ShopUI, yields true.
    /// </summary>
    public bool IsOpen()
    {
        bool isOpen = true;
        if (UiName == "ShopUI" && UIManager.Instance.ContainsUI("ShopUI"))
        {
            ShopUI shopUI = UIManager.Instance.GetUI("ShopUI") as ShopUI;
            if (Gold > 0 && Diamond > 0)
            {
                if (!shopUI.GiftObj.activeSelf)
                {
                    isOpen = false;
                }
            }
            else if (Gold > 0)
            {
                if (!shopUI.GoldObj.activeSelf)
                {
                    isOpen = false;
                }
            }
            else if (Diamond > 0)
            {
                if (!shopUI.DiamondAndGoldObj.activeSelf)
                {
                    isOpen = false;
                }
            }
        }
        return isOpen;
    }
    /// <summary>
    /// True only for an activity entry named PopUpActivityUI while that UI is registered and its
    /// ListScript holds an item with id equal to ActivtyId and Mark false.
    /// </summary>
    public bool ActivtyUIIsOpen()
    {
        bool isOpen = false;
        if (IsActivity && UiName == "PopUpActivityUI")
        {
            if (UIManager.Instance.ContainsUI("PopUpActivityUI"))
            {
                PopUpActivityUI popUpActivityUi = UIManager.Instance.GetUI("PopUpActivityUI") as PopUpActivityUI;
                for (int i = 0; i < popUpActivityUi.ListScript.Count; i++)
                {
                    if (!popUpActivityUi.ListScript[i].Mark && popUpActivityUi.ListScript[i].id == ActivtyId)
                    {
                        isOpen = true;
                        break;
                    }
                    else
                    {
                        isOpen = false;
                    }
                }
            }
            else
            {
                isOpen = false;
            }
        }
        return isOpen;
    }
}

public class GoldAndDiamongManager
{
    private static GoldAndDiamongManager _instance;
    public List<GoldAndDiamondData> DataList = new List<GoldAndDiamondData>();
    public static GoldAndDiamongManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GoldAndDiamongManager();
            }
            return _instance;
        }
    }
    //由充值界面调用
    public void Add(GoldAndDiamondData data)
    {
        // The class does not override Equals, so entries are compared by reference and adding the
        // same object twice keeps one copy.
        if (!DataList.Contains(data))
        {
            DataList.Add(data);
        }
    }

    public void Remove(GoldAndDiamondData data)
    {
        DataList.Remove(data);
    }
    /// <summary>
    ///由GoldParticleSystem 播放完后调用 
    /// </summary>
    public void SetGoldOrDiamondEffect(long gold, int diamond)
    {
        // Settles the gold against the first entry with positive Gold and the diamonds against the
        // first entry with positive Diamond, removing each settled entry.
        if (DataList.Count > 0)
        {
            for (int i = 0; i < DataList.Count; i++)
            {
                GoldAndDiamondData data = DataList[i];
                //给钱
                if (data.Gold > 0 && gold > 0)
                {
                    // On an exact match the amount is animated from data.Tran when the screen is
                    // registered, IsOpen holds and any activity item is still shown; otherwise it
                    // is credited directly. For example, an entry with Gold 100, a call with gold
                    // 100 and a visible GoldObj go to AddCoinsAndCash(100, 0, Tran).
                    if (gold == data.Gold)
                    {
                        if (UIManager.Instance.ContainsUI(data.UiName) && data.IsOpen() && (!data.IsActivity || data.ActivtyUIIsOpen()))
                        {
                            MainRightTopUI.AddCoinsAndCash(gold, 0, data.Tran);
                            gold = 0;
                            Remove(data);
                            // Stepping i back after Remove keeps the index on the element that
                            // slid into this slot, and continue skips the diamond check for the
                            // removed entry.
                            i--;
                            continue;
                        }
                        else
                        {
                            PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins += gold;
                            gold = 0;
                            Remove(data);
                            i--;
                            continue;
                        }
                    }
                    else if (data.Gold > 0)
                    {
                        PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins  += gold ;
                        gold = 0;
                        Remove(data);
                        i--;
                        continue;
                    }
                }
                //给钻石
                if (data.Diamond > 0 && diamond > 0)
                {
                    if (data.Diamond == diamond)
                    {
                        if (UIManager.Instance.ContainsUI(data.UiName) && data.IsOpen() && (!data.IsActivity || data.ActivtyUIIsOpen()))
                        {
                            MainRightTopUI.AddCoinsAndCash(0, diamond, data.Tran);
                            diamond = 0;
                            Remove(data);
                            i--;
                            continue;
                        }
                        else
                        {
                            PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash +=diamond; 
                            diamond = 0;
                            Remove(data);
                            i--;
                            continue;
                        }
                    }
                    else if (data.Diamond > 0)
                    {
                        PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash += diamond;
                        diamond = 0;
                        Remove(data);
                        i--;
                    }
                }
            }
        }
        // A positive amount remains here only when no entry took it, including when DataList is
        // empty.
        if (gold > 0)
        {
            PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins += gold;
        }
        if (diamond > 0)
        {
            PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash += diamond;
        }



    }

}
