/*
 * A category button in the achievement popup that shows items of its Type and highlights itself.
 */
using UnityEngine;

public class AchievementMenuComponentUI : BaseUI
{
    public UILabel label;
    public UISprite BackGroundSpr;
    int index;
    public int Type;
    void Start()
    {

    }
    public void Init(int type, int index)
    {
        Type = type;
        label.text = JsonManager.Instance.languageConfigure[type];
        this.index = index;
    }

    public void OnPressHandler()
    {
        // Does nothing unless the achievement popup exists. Otherwise it rebuilds that popup's
        // items for this Type and moves the highlight to this index.
        if (UIManager.Instance.ContainsUI("PopUpAchievementUI"))
        {
            PopUpAchievementUI temp = UIManager.Instance.GetUI("PopUpAchievementUI") as PopUpAchievementUI;
            temp.CreateItemComponents(Type);
            temp.SetMenuBtnSprite(index);
        }
    }
}
