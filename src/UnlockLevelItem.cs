/*
 * Holds the icon sprite and labels that SetTrophyPos fills for one trophy.
 */
using UnityEngine;

public class UnlockLevelItem : BaseUI {
    public UISprite Icon_8Ball;
    public UILabel TrophyLabel;
    public UILabel CityLabel;
}
