/*
 * Builds the achievement popup. Awake reads the player's PlayerIO achievements, counts the
 * completed ones and sums their VIP points into progress labels. It then creates one category
 * button per achievement configure entry and lists the items of the first category. Category
 * buttons call CreateItemComponents and SetMenuBtnSprite back. Item components are pooled by
 * index: existing ones are reused, new ones are created only when needed, and surplus ones are
 * hidden. On destruction every menu and item component is removed through UIManager by the same
 * indices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PlayerIOClient;

public class PopUpAchievementUI : PopUpMenuBaseUI
{
    public UIProgressBar progressBar;
    public UILabel progressValue;
    public UISprite vipIcon;
    public UILabel vipPoints;
    public Transform TotalRewardingTrans;
    public UIScrollView menu_ScrollView;

    public UIGrid item_grid;
    public Transform item_ListTrans;
    public Transform menu_ListTrans;
    /// <summary>
    /// Shared static total of VIP points from completed achievements. Both GetAchievementInfo and
    /// the static GetVipPoint recompute it.
    /// </summary>
    public static int CurrVipPoint;

    public UILabel VipPointLabel;

    /// <summary>
    /// Unscaled y of the first category button. ResetPosition stacks the other buttons downward
    /// from it.
    /// </summary>
    int StartY;
    PlayerIOClient.Achievement[] achievement; //成就数据

    int progress;
    List<AchievementMenuComponentUI> ListScript;
    List<AchievementItemComponentUI> ListScriptItem;
    List<AchievementConfigure> configure;
    int clickIndex;
    int vipPoint;

    void Awake()
    {
        UIName = "PopUpAchievementUI";
        StartY = 0;
        ListScript = new List<AchievementMenuComponentUI>();
        ListScriptItem = new List<AchievementItemComponentUI>();
        // This must follow the list creation above, because GetAchievementInfo fills ListScript
        // and ListScriptItem.
        GetAchievementInfo();

        // Grid spacing is scaled by the screen ratio to match the scaled item components.
        item_grid.cellWidth *= UIManager.screenRationToNormal;
        item_grid.cellHeight *= UIManager.screenRationToNormal;

        VipPointLabel.text = JsonManager.Instance.languageConfigure[(int)eLanguageIndex.VipPoints_606];    
    }

    public void GetAchievementInfo()
    {
        CurrVipPoint = 0;
        achievement = DataManager.Instance.Client.Achievements.MyAchievements;
        // Each completed achievement adds one to progress and adds its VIP points, parsed with
        // int.Parse from AchievementManager's string. A non-numeric value throws here.
        for (int i = 0; i < achievement.Length; i++)
        {
            if (achievement[i].Completed)
            {
                progress++;
                vipPoint += int.Parse(AchievementManager.Instance.GetVIPpoints(achievement[i].Description));
            }
        }
        CurrVipPoint = vipPoint;
        vipPoints.text = vipPoint.ToString();
        progressValue.text = progress + "/" + achievement.Length;
        // For example, 3 completed out of 12 gives "3/12" and a bar value of 0.25.
        progressBar.value = (float)progress / (float)achievement.Length;
        CreateMenuComponents();
        // The first configured category is listed initially, matching the button
        // CreateMenuComponents highlights.
        CreateItemComponents(JsonManager.Instance.achievementConfigure[0].Type);

    }
    //总奖励
    public void OnPressTotalRewardingButtonHandler()
    {
        UIManager.Instance.CreateUI("ItemTipsUI", TotalRewardingTrans, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init((int)eLanguageIndex.AchievementsInformation_634, ItemTipsMode.UP);
    }
    void CreateMenuComponents()
    {
        // The loop index i is both the component key and the button's index. ResetPosition
        // re-stacks all buttons created so far after each addition.
        for (int i = 0, count = JsonManager.Instance.achievementConfigure.Count; i < count; i++)
        {
            UIManager.Instance.CreateComponentUI("AchievementMenuComponentUI", menu_ListTrans, i);
            ListScript.Add(UIManager.Instance.GetComponentUI("AchievementMenuComponentUI", i) as AchievementMenuComponentUI);
            ListScript[i].transform.localScale *= UIManager.screenRationToNormal;
            ListScript[i].Init(JsonManager.Instance.achievementConfigure[i].Type, i);
            ResetPosition();
            menu_ScrollView.ResetPosition();
        }
        // Highlights the first button and records it in clickIndex, so SetMenuBtnSprite can
        // restore it to "Btn1" later.
        if (ListScript.Count > 0)
        {
            clickIndex = 0;
            ListScript[0].BackGroundSpr.spriteName = "Btn2";
        }
    }
    public void CreateItemComponents(int type)
    {
        int temp = 0;
        string[] arrayName = new string[0];
        configure = JsonManager.Instance.achievementConfigure;
        for (int i = 0; i < configure.Count; i++)
        {
            // The entry whose Type matches supplies the achievement ids. If several match, the
            // last one wins. If none match, temp stays 0 and every pooled item is hidden.
            if (configure[i].Type == type)
            {
                temp = configure[i].Array.Length;
                arrayName = new string[temp];
                arrayName = configure[i].Array;
            }
        }
        int count = 0;
        for (int z = 0; z < temp; z++)
        {
            // A new component is created only when the pool is used up, keyed by its position.
            // Otherwise the existing component at that position is reused.
            if (ListScriptItem.Count == count)
            {
                UIManager.Instance.CreateComponentUI("AchievementItemComponentUI", item_ListTrans, count);
                ListScriptItem.Add(UIManager.Instance.GetComponentUI("AchievementItemComponentUI", count) as AchievementItemComponentUI);
            }
            NGUITools.SetActive(ListScriptItem[count].gameObject, true);
            // Each id from the configure array is looked up in the PlayerIO achievements and drawn
            // by the reused item.
            ListScriptItem[count++].Init(DataManager.Instance.Client.Achievements.Get(arrayName[z]));
            item_grid.repositionNow = true;
        }
        // Hides leftovers from a longer earlier list. For example, 8 pooled items and a category
        // of 5 hide items 5 to 7.
        for (int i = count; i < ListScriptItem.Count; i++)
        {
            NGUITools.SetActive(ListScriptItem[i].gameObject, false);
        }
    }
    public void ResetPosition()
    {
        // Stacks the buttons downward: each one sits BackGroundSpr.height plus 10 below the
        // previous one. With heights of 60 the y values are 0, -70 and -140, each multiplied by
        // the screen ratio.
        int startY = StartY;
        for (int i = ListScript.Count, j = 0; j < i; j++)
        {
            ListScript[j].transform.localPosition = new Vector3(ListScript[j].transform.localPosition.x, startY * UIManager.screenRationToNormal);
            startY = startY - (ListScript[j].BackGroundSpr.height + 10); ;
        }
    }
    void OnDestroy()
    {
        base.OnDestroy();
        // Keys 0 to Count-1 match the indices used in CreateMenuComponents.
        for (int i = ListScript.Count, j = 0; j < i; j++)
        {
            UIManager.Instance.DestroyComponentUI("AchievementMenuComponentUI", j);
        }
        DestroyItemComponentUI();
    }
    void DestroyItemComponentUI()
    {
        // Pooled item keys are 0 to Count-1, as assigned in CreateItemComponents. The list is
        // cleared afterwards.
        for (int i = ListScriptItem.Count, j = 0; j < i; j++)
        {
            UIManager.Instance.DestroyComponentUI("AchievementItemComponentUI", j);
        }
        ListScriptItem.Clear();
    }
    public void SetMenuBtnSprite(int index)
    {
        // The previous button goes back to "Btn1" before the new one gets "Btn2", so only one
        // button is highlighted.
        ListScript[clickIndex].BackGroundSpr.spriteName = "Btn1";
        ListScript[index].BackGroundSpr.spriteName = "Btn2";
        clickIndex = index;

    }

    /// <summary>
    /// Recomputes CurrVipPoint from the PlayerIO achievements without an instance, and touches no
    /// labels.
    /// </summary>
    public static void GetVipPoint()
    {
        CurrVipPoint = 0;
        PlayerIOClient.Achievement[] achievement = DataManager.Instance.Client.Achievements.MyAchievements;
        for (int i = 0; i < achievement.Length; i++)
        {
            if (achievement[i].Completed)
            {
                CurrVipPoint += int.Parse(AchievementManager.Instance.GetVIPpoints(achievement[i].Description));
            }
        }
    }
}
