/*
 * Shows one reward entry: Init writes the amount as "+count" and picks the icon sprite for the
 * asset type code.
 */
using UnityEngine;

public class RewardVideoPopupComponentUI : BaseUI
{
    public UISprite IconSpr;
    public UILabel RewardLabel;

    public override void Show()
    {
    }

    public void Init(int assetType, long count)
    {
        RewardLabel.text = "+" + count;
        // An asset type not listed here leaves the current sprite unchanged.
        switch (assetType)
        {
            case (int)AssetsType.Box:
                IconSpr.spriteName = "宝箱30";
                break;
            case (int)AssetsType.Gold:
                IconSpr.spriteName = "gold";
                break;
            case (int)AssetsType.Cash:
                IconSpr.spriteName = "cash";
                break;
            case (int)AssetsType.PlayerExp:
                IconSpr.spriteName = "IconExp";
                break;
        }
    }
}
