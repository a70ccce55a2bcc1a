/*
 * Drives one tab button in the activity list. InitData stores the activity, picks an icon from its
 * type and condition type, then has RefreshReadIcon count claimable rewards into the red badge.
 * SetMaskUI and SetDefalutUI grey out or restore the button. A press asks an open PopUpActivityUI
 * to show this activity by server id.
 */
using UnityEngine;

public class ActivityComponentUI : BaseUI
{
    public UISprite BackGroundSpr;
    public UILabel label;

    public bool Mark;//标记

    public UISprite Icon;

    public int id;//服务器ID

    /*每个按钮上面的提示红点。。。*/
    public UISprite RedIcon;//背景
    public UILabel RedLabel;//数字


    //类型
    public int type;
    //备注
    int des;

    ActivityBase activityBases;

    int num;

    public void InitData(ActivityBase activityBase)
    {
        // num counts the badge items; it is zeroed here before RefreshReadIcon adds to it.
        num = 0;
        activityBases = activityBase;
        // The badge is hidden first and is shown again only if something is counted.
        RedIcon.gameObject.SetActive(false);
        //初始化该界面制定服务器ID  和显示活动名称
        id = activityBase.id;
        label.text = JsonManager.Instance.languageConfigure[ activityBase.name];
        type = activityBase.type;
        if (type == 0)//签到类型
        {
            Icon.spriteName = "SignIn";
        }
        else if (type == 1)//促销大卖场
        {
            Icon.spriteName = "GreatSale";
        }
        else if (type == 2 || type == 3)//按钮类型
        {
            Icon.spriteName = "Chest";
        }
        else if (type == 4)//积累
        {
            LTAchieveCondition1 achievCondition1 = activityBase as LTAchieveCondition1;
            if (achievCondition1.ConditionType == 0)
            {

            }
            else if (achievCondition1.ConditionType == 1)
            {
                Icon.spriteName = "Diamonds";
            }
            else if (achievCondition1.ConditionType == 2)
            {
                Icon.spriteName = "Level";
            }
            else if (achievCondition1.ConditionType == 3)
            {
                Icon.spriteName = "Vip";
            }
        }
        else if (type == 5)
        {
            LTAchieveCondition2 achievCondition2 = activityBase as LTAchieveCondition2;
            if (achievCondition2.ConditionType == 0)
            {

            }
            else if (achievCondition2.ConditionType == 1)
            {
                Icon.spriteName = "Diamonds";
            }
            else if (achievCondition2.ConditionType == 2)
            {
                Icon.spriteName = "Level";
            }
            else if (achievCondition2.ConditionType == 3)
            {
                Icon.spriteName = "Vip";
            }
        }
        RefreshReadIcon(activityBases);
    } 

    public void RefreshReadIcon(ActivityBase activityBase)
    {
        
        if (type == 0)
        {
            ActivitySign ac = activityBase as ActivitySign;
            if (ac.Count < ac.AssetsList.Count)
            {
                // Comparing midnight of the server date against the last sign time means a sign
                // made yesterday at 10:00 lights the badge today, while one made today at any hour
                // does not.
                if (TimeManager.Instance.ServerTime.Date > ac.LastSignTime)
                {
                    RedIcon.gameObject.SetActive(true);
                    num++;
                }
            }
        }
        else if (type == 4)
        {
            LTAchieveCondition1 ac = activityBase as LTAchieveCondition1;
            for (int i = 0; i < ac.assets.Count; i++)
            {
                // Shift binds tighter than &, so this tests bit i of Mark; a clear bit means slot
                // i is unclaimed. With Mark 5 (binary 101), only slot 1 can count.
                if ((1<<i & ac.Mark) <= 0)
                {
                    if (ac.Count >= ac.ConditionValue[i])
                    {
                        RedIcon.gameObject.SetActive(true);
                        num++;
                    }
                }
            }
        }
        else if (type == 5)
        {
            LTAchieveCondition2 ac = activityBase as LTAchieveCondition2;
            for (int i = 0; i < ac.assets.Count; i++)
            {
                if ((1 << i & ac.Mark) <= 0)
                {
                    if (ac.Count >= ac.ConditionValue[i])
                    {
                        RedIcon.gameObject.SetActive(true);
                        num++;
                    }
                }
            }
        }
        RedLabel.text = num.ToString();
    }
    //设置隐藏UI
    public void SetMaskUI()
    {
        Mark = true;
        // Grey at 120/255 marks the button as not selected.
        Icon.color = new Color(120 / 255f, 120 / 255f, 120 / 255f);
        label.color = new Color(120 / 255f, 120 / 255f, 120 / 255f);
    }
    //设置显示UI
    public void SetDefalutUI()
    {
        Mark = false;
        Icon.color = Color.white;
        label.color = Color.white;
    }

    //点击按钮创建内容表
    public void onPressHandler()
    {
        // Does nothing unless the popup is already open.
        if (UIManager.Instance.ContainsUI("PopUpActivityUI"))
        {
            PopUpActivityUI ui = UIManager.Instance.GetUI("PopUpActivityUI") as PopUpActivityUI;
            ui.CreateActivityItem(id);
        }
    }
}
