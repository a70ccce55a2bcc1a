/*
 * Activity popup that lists the running activities as side entries and shows the chosen one's
 * content panel. Awake fills the coin and cash labels and builds an ActivityComponentUI for each
 * listed activity. CreateActivityItem highlights the chosen entry and swaps in the panel that
 * matches the activity's type, keeping only one of the four under itemParent. RefreshData rebuilds
 * that panel and updates the entry's red badge from IsShowRedIcon. OnDestroy releases entries by
 * the list indices they were created with.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopUpActivityUI : PopUpMenuBaseUI
{
    public UIScrollView ScrollView;
    public Transform ListTrans;
    public Transform itemParent;
    public UILabel CoinsLabel;
    public UILabel CashLabel;
    private int StartY = 0;
    public List<ActivityComponentUI> ListScript;
    public Animator CoinsAddAni;
    public Animator CashAddAni;
    /// <summary>
    /// Stays -1 until CreateActivityItem runs; RefreshData reuses it to rebuild the current panel.
    /// </summary>
    private int activityId=-1;
    private ActivityBase activityBase;
    public static bool IsLoad = false;
    /// <summary>
    /// Pending-reward count left by the last IsShowRedIcon call and read by RefreshData.
    /// </summary>
    private int num;
    /// <summary>
    /// Activity list indices used as component keys. They are kept because entries skipped by the
    /// time check leave gaps that ListScript indices can't reproduce.
    /// </summary>
    private List<int> componentKeys = new List<int>();
    void Awake()
    {
        UIName = "PopUpActivityUI";
        StartY = 0;
        ListScript = new List<ActivityComponentUI>();
        Refresh(PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins,
            PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash);
        CreateComponentUI();
    }

    void CreateComponentUI()
    {
        if (ActivityManager.Instance.map.Count > 0)
        {
            // Walks the ordered id list, skipping ids missing from map. Type 0 entries are always
            // added; other types are added only while the server time is inside their start and
            // close times.
            for (int i = 0; i < ActivityManager.Instance.ActivitiesList.list.Count; i++)
            {
                if (ActivityManager.Instance.map.ContainsKey(ActivityManager.Instance.ActivitiesList.list[i]) && ActivityManager.Instance.map[ActivityManager.Instance.ActivitiesList.list[i]].type != 0)
                {
                   LTActivityBase  lt = ActivityManager.Instance.map[ActivityManager.Instance.ActivitiesList.list[i]] as LTActivityBase;
                    if (CheckIsReceive(lt.startTime, lt.closeTime))
                    {
                        // The key is the list position i, not the ListScript index, so keys can
                        // have gaps.
                        UIManager.Instance.CreateComponentUI("ActivityComponentUI", ListTrans, i);
                        componentKeys.Add(i);
                        ListScript.Add(UIManager.Instance.GetComponentUI("ActivityComponentUI", i) as ActivityComponentUI);
                        // Scaled once at creation by the screen ratio; ResetPosition applies the
                        // same ratio to y.
                        ListScript[ListScript.Count - 1].transform.localScale *= UIManager.screenRationToNormal;
                        ListScript[ListScript.Count - 1].InitData(ActivityManager.Instance.map[ActivityManager.Instance.ActivitiesList.list[i]]);
                    }
                }
                else if (ActivityManager.Instance.map.ContainsKey(ActivityManager.Instance.ActivitiesList.list[i]))
                {
                    UIManager.Instance.CreateComponentUI("ActivityComponentUI", ListTrans, i);
                    componentKeys.Add(i);
                    ListScript.Add(UIManager.Instance.GetComponentUI("ActivityComponentUI", i) as ActivityComponentUI);
                    ListScript[ListScript.Count - 1].transform.localScale *= UIManager.screenRationToNormal;
                    ListScript[ListScript.Count - 1].InitData(ActivityManager.Instance.map[ActivityManager.Instance.ActivitiesList.list[i]]);
                }               
                // Re-runs the layout and scroll reset after each id, including skipped ones.
                ResetPosition();
                ScrollView.ResetPosition();
            }
        }
    }
    public void SetButtonShow(int index)
    {        
        for (int i = 0; i < ListScript.Count; i++)
        {           
            if (ListScript[i].id == index)
            {
                ListScript[i].SetDefalutUI();
            }
            else
            {
                ListScript[i].SetMaskUI();
            }
        }
    }
    /// <summary>
    /// Dispatches by type: 0 to sign, 1 to gift, 2 and 3 to box-and-cues, and 4 and 5 to
    /// accumulate, which also receives the id. Each branch destroys the other three panels before
    /// creating its own. Other types update the entry buttons but create no panel.
    /// </summary>
    public void CreateActivityItem(int id)
    {
        activityId = id;
        SetButtonShow(id);       
        activityBase = ActivityManager.Instance.map[id];
        if (activityBase.type==0)
        {
            UIManager.Instance.DestroyUI("ActivityGiftUI");
            UIManager.Instance.DestroyUI("ActivityBoxAndCues");
            UIManager.Instance.DestroyUI("ActivityAccumulate");
            UIManager.Instance.CreateUI("ActivitySignUI",itemParent,true);
            ActivitySignUI signUI = UIManager.Instance.GetUI("ActivitySignUI") as ActivitySignUI;
            signUI.Init(activityBase);
        }
        else if (activityBase.type == 1)
        {
            UIManager.Instance.DestroyUI("ActivitySignUI");
            UIManager.Instance.DestroyUI("ActivityBoxAndCues");
            UIManager.Instance.DestroyUI("ActivityAccumulate");
            UIManager.Instance.CreateUI("ActivityGiftUI", itemParent, true);
            ActivityGiftUI signUI = UIManager.Instance.GetUI("ActivityGiftUI") as ActivityGiftUI;
            signUI.Init(activityBase);
        }
        else if (activityBase.type == 2|| activityBase.type == 3)
        {
            UIManager.Instance.DestroyUI("ActivitySignUI");           
            UIManager.Instance.DestroyUI("ActivityGiftUI");
			UIManager.Instance.DestroyUI("ActivityAccumulate");
            UIManager.Instance.CreateUI("ActivityBoxAndCues", itemParent, true);
           ActivityBoxAndCues signUI = UIManager.Instance.GetUI("ActivityBoxAndCues") as ActivityBoxAndCues;
            signUI.Init(activityBase);
        }
        else if (activityBase.type == 4|| activityBase.type == 5)
        {
            UIManager.Instance.DestroyUI("ActivitySignUI");          
            UIManager.Instance.DestroyUI("ActivityGiftUI");
            UIManager.Instance.DestroyUI("ActivityBoxAndCues");
            UIManager.Instance.CreateUI("ActivityAccumulate", itemParent, true);
            ActivityAccumulate signUI = UIManager.Instance.GetUI("ActivityAccumulate") as ActivityAccumulate;
            signUI.Init(activityBase,id);
        }
    }
    /// <summary>
    /// Stacks entries downward, each its background height plus 10 below the last, with y scaled at
    /// assignment. Example with 100-high backgrounds and a ratio of 1.5: unscaled y values of 0,
    /// -110 and -220 place entries at 0, -165 and -330.
    /// </summary>
    public void ResetPosition()
    {
        int y = StartY;
        int length = ListScript.Count;
        for (int i = 0; i < length; i++)
        {           
            ListScript[i].transform.localPosition = new Vector3(ListScript[i].transform.localPosition.x, y*UIManager.screenRationToNormal);
            y -= (ListScript[i].BackGroundSpr.height + 10);
        }
    }
    /// <summary>
    /// Both bounds are exclusive, so an activity is not shown at exactly its start or close time.
    /// </summary>
    public bool CheckIsReceive(DateTime startTime,DateTime endTime)
    {
        return (TimeManager.Instance.ServerTime > startTime) && (TimeManager.Instance.ServerTime < endTime);
    }
    void OnDestroy()
    {
        // Destroys entries by the activity list index each one was created with.
        base.OnDestroy();
        int length;
        length = componentKeys.Count;
        for (int i = 0; i < length; i++)
        {
            UIManager.Instance.DestroyComponentUI("ActivityComponentUI", componentKeys[i]);
        }
        // Of the content panels, only the sign panel is destroyed here.
        if (UIManager.Instance.ContainsUI("ActivitySignUI"))
        {
            UIManager.Instance.DestroyUI("ActivitySignUI");
        }
    }
    public void Refresh(long coins,int cash)
    {
        CoinsLabel.text = MathHelper.Instance.Get888Comma888FormatString(coins);
        CashLabel.text = MathHelper.Instance.Get888Comma888FormatString(cash);
    }
    public void OnPressCoinsHandler()
    {
        UIManager.Instance.CreateUI("ShopUI");
        (UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressGoldHandler();
    }
    public void OnPressCashHandler()
    {
        UIManager.Instance.CreateUI("ShopUI");
        (UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressDiamondHandler();
    }
    /// <summary>
    /// Needs activityId from an earlier CreateActivityItem call. Rebuilds the panel first, then
    /// hides the matching entry's red badge when nothing is pending, or writes the pending count
    /// into RedLabel.
    /// </summary>
    public void RefreshData()
    {
        CreateActivityItem(activityId);
        for (int i = 0; i < ListScript.Count; i++)
        {
            if (ListScript[i].id == activityId)
            {
                if (!IsShowRedIcon(activityId))
                {
                    ListScript[i].RedIcon.gameObject.SetActive(false);
                }else
                {
                    ListScript[i].RedLabel.text = num.ToString();                  
                }
            }
        }
    }
    /// <summary>
    /// Counts claimable rewards for one activity and also reassigns the activityBase field. For
    /// sign activities, only the slot at sign.Count can count, so num is 0 or 1: it is 1 when days
    /// remain and the server date is later than LastSignTime. For types 4 and 5, each unclaimed
    /// reward whose condition value the count has reached adds one; for example, Count 30 with
    /// ConditionValue 10, 20, 50 and nothing claimed gives 2. Other types return false.
    /// </summary>
    private bool IsShowRedIcon(int id)
    {
        num = 0;
        bool isIcon = false;
        activityBase = ActivityManager.Instance.map[id];
        if (activityBase.type == 0)
        {
            ActivitySign sign = activityBase as ActivitySign;
            for (int i = 0; i < sign.AssetsList.Count; i++)
            {
                if (i == sign.Count)
                {
                    if (TimeManager.Instance.ServerTime.Date > sign.LastSignTime)
                    {
                        isIcon = true;
                        num++;
                    }
                }
            }
        }
        else if (activityBase.type == 4)
        {
            LTAchieveCondition1 accumulate = activityBase as LTAchieveCondition1;
            for (int i = 0; i < accumulate.assets.Count; i++)
            {
                if (!ActivityManager.Instance.IsGotReward(i, accumulate.Mark)&&accumulate.Count>=accumulate.ConditionValue[i])
                {
                    isIcon = true;
                    num++;
                }
            }
        }
        else if(activityBase.type==5)
        {
            LTAchieveCondition2 accumulate = activityBase as LTAchieveCondition2;
            for (int i = 0; i < accumulate.assets.Count; i++)
            {
                if (!ActivityManager.Instance.IsGotReward(i, accumulate.Mark) && accumulate.Count >= accumulate.ConditionValue[i])
                {
                    isIcon = true;
                    num++;
                }
            }
        }
        return isIcon;
    }
}
