/*
 * Builds the accumulation activity page for activity types 4 and 5. Init casts the activity and
 * sorts its reward slots into ltaIndex with LTASort. It then sets the background title and
 * countdown, and for type 5 only, the progress bar. Last it starts a coroutine that fills one
 * pooled row per slot. Rows live in ListScript and in UIManager under the same index, so later
 * inits reuse them and OnDestroy frees them by that index. Init must run before the first Update,
 * because Update reads activityBase every frame to refresh the countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ActivityAccumulate : BaseUI
{
    //标题
    public UILabel title;
    
    //Label
    public UILabel VipTitleLabel;
    public UILabel LevelTitleLabel;
    public UILabel CashAndCoinsTitleLabel;

    public UILabel timer;

    public UIScrollView ScrollView;
    public Transform ListTrans;
    public Transform[] myIconAnchor;
    public UIPanel Panel;

    public Transform Node;

    //背景
    public GameObject VipObj;
    public GameObject LevelObj;
    public GameObject CashObj;

    //Timer计时图标
    public Transform TimerIcon;

    /// <summary>
    /// Milestone markers along the progress bar; SetGiftProgress needs at least count entries here.
    /// </summary>
    public AccumulateGift[] accumulateGift;
    public UISprite ProgressBg;
    //进度条
    public UIProgressBar ProgressBar;

    //startY默认从0开始
    int StartY;

    /// <summary>
    /// Pool of row components; entry k matches the UIManager component created with index k.
    /// </summary>
    List<ActivityAccumulateComponentUI> ListScript;

    //引用活动类
    private LTAchieveCondition1 achieveCondition1;
    private LTAchieveCondition2 achieveCondition2;
    private ActivityBase activityBase;

    /// <summary>
    /// First threshold above the current Count; it keeps its old value when every threshold is
    /// reached.
    /// </summary>
    private int NextProgressValue;

    void Awake()
    {
        // Rows are stacked downward from this y by ResetPosition.
        StartY = 0;
        ListScript = new List<ActivityAccumulateComponentUI>();
    }

    /// <summary>
    /// 1.所有item存放到listUI集合中
    /// 2.在集合中排序已经领取的item
    /// 3.遍历集合创建item
    /// </summary>
    /// <param name="activityBase"></param>
    public void Init(ActivityBase activityBase,int id)
    {
        // Stored before the coroutine starts, since every row receives this id.
        ActivitId = id;
        // Resets the timer and icon to their base positions first, so the shift applied below
        // starts from the same x on every Init.
        ResetTimerPos();

        this.activityBase = activityBase;
        // When the activity list is empty nothing is built and the condition fields stay null.
        if (ActivityManager.Instance.ActivitiesList.list.Count > 0)
        {
            // 成就直接进度充值
            if (activityBase.type == 4)
            {
                ProgressBar.gameObject.SetActive(false);
                achieveCondition1 = activityBase as LTAchieveCondition1;
                // LTASort must come before the coroutine, which reads ltaIndex[i] for each row.
                LTASort(achieveCondition1, null);
                SetBGShow(achieveCondition1.ConditionType, achieveCondition1.des);//设置背景

                // One row per reward slot; the coroutine loops this many times.
                count = achieveCondition1.assets.Count;
                timer.text = SetTimeShow(achieveCondition1.closeTime);
                // Moves the icon left by the countdown width minus 9 so it sits just before the
                // text; for example, base 350 at ratio 1 and a 100-wide label give 259.
                TimerIcon.transform.localPosition = new Vector3(TimerIcon.transform.localPosition.x - timer.width + 9, TimerIcon.transform.localPosition.y, 0);
            }
            //成就进度条
            else if (activityBase.type == 5)
            {
                ProgressBar.gameObject.SetActive(true);
                achieveCondition2 = activityBase as LTAchieveCondition2;
                LTASort(null, achieveCondition2);
                count = achieveCondition2.assets.Count;
                // Finds the first threshold the player has not reached; for example, thresholds
                // 10, 30, 50 with Count 20 give 30.
                for (int i = 0; i < achieveCondition2.ConditionValue.Count; i++)
                {
                    if (achieveCondition2.ConditionValue[i] > achieveCondition2.Count)
                    {
                        NextProgressValue = achieveCondition2.ConditionValue[i];
                        break;
                    }
                }
                timer.text = SetTimeShow(achieveCondition2.closeTime);
                TimerIcon.transform.localPosition = new Vector3(TimerIcon.transform.localPosition.x - timer.width + 9, TimerIcon.transform.localPosition.y, 0);
                SetBGShow(achieveCondition2.ConditionType, achieveCondition2.des);
                // Lays out the milestone markers and fills the bar from the current Count against
                // the thresholds.
                SetGiftProgress(count, achieveCondition2.ConditionValue, achieveCondition2.Count);
                
            }
            StartCoroutine("CreateAchieveConditionComponentUI");
        }
    }

    void Update()
    {
        // Type 4 and type 5 keep their close time in different cast fields, so the branch picks
        // which one to read.
        if (activityBase.type == 4)
        {
            timer.text = SetTimeShow(achieveCondition1.closeTime);
        }
        else if (activityBase.type == 5)
        {
            timer.text = SetTimeShow(achieveCondition2.closeTime);
        }
    }
    
    /// <summary>
    /// realCount counts the rows filled so far. A new row is created only when the pool is used up,
    /// waiting on UIManager before fetching it by the same index. Row k shows slot ltaIndex[k], so
    /// the screen order follows LTASort while the slot index passed in still names the original
    /// slot. Layout and the scroll view are reset after each row, so the list looks right while
    /// rows are still arriving.
    /// </summary>
    IEnumerator CreateAchieveConditionComponentUI()
    {
        int realCount = 0;
        for (int i = 0; i < count; i++)
        {
            if (ListScript.Count == realCount)
            {
                yield return UIManager.Instance.CreateComponentUI("ActivityAccumulateComponentUI", ListTrans, realCount);
                ListScript.Add(UIManager.Instance.GetComponentUI("ActivityAccumulateComponentUI", realCount) as ActivityAccumulateComponentUI);
            }
            NGUITools.SetActive(ListScript[realCount].gameObject, true);
            

            // Any type other than 4 reads from achieveCondition2.
            if (activityBase.type == 4)
            {
                ListScript[realCount++].Init(ActivitId, achieveCondition1.assets[ltaIndex[i]],
                    achieveCondition1.ConditionValue[ltaIndex[i]], achieveCondition1.des2, achieveCondition1.id,
                    ltaIndex[i], achieveCondition1.Count, achieveCondition1.Mark, achieveCondition1.ConditionType);
            }
            else
            {
                ListScript[realCount++].Init(ActivitId, achieveCondition2.assets[ltaIndex[i]],
                    achieveCondition2.ConditionValue[ltaIndex[i]], achieveCondition2.des2, achieveCondition2.id,
                    ltaIndex[i], achieveCondition2.Count, achieveCondition2.Mark, achieveCondition2.ConditionType);
            }
            ResetPosition();
            ScrollView.ResetPosition();
        }
        //超过count或者item大于数量时隐藏item
        for (int i = realCount; i < ListScript.Count; i++)
        {
            NGUITools.SetActive(ListScript[i].gameObject, false);
        }
       
    }
    //领取过的放最底部，全部领取完放最下部
    private List<int> ltaIndex = new List<int>();
    int ActivitId;
    int count;

    /// <summary>
    /// Fills ltaIndex with the order rows are shown in: unclaimed slots that are already reached
    /// come first, then unclaimed slots not yet reached, then claimed slots, each group in slot
    /// order. For example, thresholds 10, 30, 50 with Count 35 and slot 0 claimed give [1, 2, 0].
    /// Callers pass exactly one argument; a null lta1 runs the lta2 branch.
    /// </summary>
    private void LTASort(LTAchieveCondition1 lta1=null,LTAchieveCondition2 lta2 =null)
    {
        ltaIndex.Clear();
        List<int> ltaIndex1 = new List<int>();//领取过
        List<int> ltaIndex2 = new List<int>();//没领取
        if (lta1 != null)
        {
            for (int i = 0; i < lta1.assets.Count; i++)
            {
                if (!ActivityManager.Instance.IsGotReward(i, lta1.Mark))
                {
                    if (lta1.Count >= lta1.ConditionValue[i])
                        ltaIndex.Add(i);
                    else
                        ltaIndex2.Add(i);
                }
                else
                    ltaIndex1.Add(i);
            }
        }
        else
        {
            for (int i = 0; i < lta2.assets.Count; i++)
            {
                if (!ActivityManager.Instance.IsGotReward(i, lta2.Mark))
                {
                    if (lta2.Count >= lta2.ConditionValue[i])
                        ltaIndex.Add(i);
                    else
                        ltaIndex2.Add(i);
                }
                else
                    ltaIndex1.Add(i);
            }
        }

        // Claimed slots are appended after the unreached ones, so they end up last.
        for (int i = 0; i < ltaIndex1.Count; i++)
        {
            if(!ltaIndex2.Contains(ltaIndex1[i]))
                ltaIndex2.Add(ltaIndex1[i]);
        }

        for (int i = 0; i < ltaIndex2.Count; i++)
        {
            if(!ltaIndex.Contains(ltaIndex2[i]))
                ltaIndex.Add(ltaIndex2[i]);
        }

    }

    //重置position
    public void ResetPosition()
    {
        // Places every pooled row, hidden ones included, each one lower by its background height
        // minus 10, so rows overlap by 10 units; heights of 120 give y = 0, -110, -220.
        int startPos = StartY;
        int count = ListScript.Count;
        for (int i = 0; i < count; i++)
        {
            ListScript[i].transform.localPosition = new Vector3(ListScript[i].transform.localPosition.x, startPos);
            startPos -= ListScript[i].BackGroundSpr.height - 10;
        }
    }

    /// <summary>
    /// 返回活动剩余时间
    /// </summary>
    /// <param name="endTime"></param>
    /// <returns></returns>
    public string SetTimeShow(DateTime endTime)
    {
        // Remaining time is the end time minus the server clock, formatted by MathHelper.
        return MathHelper.Instance.GetTimeString(endTime - TimeManager.Instance.ServerTime);
    }

    void OnDestroy()
    {
        int count = ListScript.Count;
        for (int i = 0; i < count; i++)
        {
            // Frees rows by the same indices used when the coroutine created them.
            UIManager.Instance.DestroyComponentUI("ActivityAccumulateComponentUI", i);
        }
        UIManager.Instance.DestroyUI("ActivityAccumulate");

    }
    //设置背景
    private void SetBGShow(int conditionType,int name)
    {
        // Condition types 0 and 1 share the cash and coins background, 3 is VIP and 2 is level;
        // any other value leaves visibility as it was. name is a languageConfigure key.
        if (conditionType == 1 || conditionType == 0)
        {
            NGUITools.SetActive(CashObj, true);
            NGUITools.SetActive(VipObj, false);
            NGUITools.SetActive(LevelObj, false);

            NGUITools.SetActive(VipTitleLabel.gameObject, false);
            NGUITools.SetActive(LevelTitleLabel.gameObject, false);
            NGUITools.SetActive(CashAndCoinsTitleLabel.gameObject, true);
            CashAndCoinsTitleLabel.text = JsonManager.Instance.languageConfigure[name];
        }
        else if (conditionType == 3)
        {
            NGUITools.SetActive(CashObj, false);
            NGUITools.SetActive(VipObj, true);
            NGUITools.SetActive(LevelObj, false);

            NGUITools.SetActive(VipTitleLabel.gameObject, true);
            NGUITools.SetActive(LevelTitleLabel.gameObject, false);
            NGUITools.SetActive(CashAndCoinsTitleLabel.gameObject, false);
            VipTitleLabel.text = JsonManager.Instance.languageConfigure[name];
        }
        else if (conditionType == 2)
        {
            NGUITools.SetActive(CashObj, false);
            NGUITools.SetActive(VipObj, false);
            NGUITools.SetActive(LevelObj, true);

            NGUITools.SetActive(VipTitleLabel.gameObject, false);
            NGUITools.SetActive(LevelTitleLabel.gameObject, true);
            NGUITools.SetActive(CashAndCoinsTitleLabel.gameObject, false);
            LevelTitleLabel.text = JsonManager.Instance.languageConfigure[name];
        }
    }

    //根据gift数量设置位置 进度条
    private void SetGiftProgress(int count, List<int> value, long currvalue)
    {
        // Markers are spaced evenly so the last one sits at the bar's end; a 400-wide bar with
        // count 4 puts them at 100, 200, 300 and 400, before the screen ratio is applied.
        int DtWith = ProgressBg.width;              //获取进度条的长度
        float realNum = (float)DtWith / (float)count;  //平均长度

        //设置进度条
        for (int i = 0; i < count; i++)
        {
            accumulateGift[i].Num.text = value[i].ToString();
            accumulateGift[i].transform.localPosition = new Vector3(realNum * (i + 1) * UIManager.screenRationToNormal, 0, 0);
        }
        for (int i = 0; i < accumulateGift.Length; i++)
        {
            accumulateGift[i].gameObject.SetActive(i < count);      //count 之后的gift设置隐藏
        }
        float value1 =1 / (float)count; //进度条分段
        // The bar defaults to full, and stays full when no threshold lies above the current value.
        ProgressBar.value = 1f;
        for (int i = 0; i < value.Count; i++)
        {
            if (value[0] > currvalue)
            {
                // Below the first threshold value1 cancels out, leaving currvalue / value[0] *
                // 0.1; for example, 5 of 10 gives 0.05.
                ProgressBar.value = (currvalue * value1 / (value[0] * value1)) * 0.1f; //进度条比例
                break;
            }
            else if(value[i]>currvalue)
            {
                // Between thresholds i-1 and i: with count 4, thresholds 10/30 and current 20, i=1
                // gives 0.25 + (10/30)*0.1 ≈ 0.283. If every threshold is reached, the bar stays
                // full.
                float num = ((float)currvalue - (float)value[i - 1]) * value1 / (value[i] * value1);
                num = num * 0.1f;
                ProgressBar.value = i * value1 + num;
                break;
            }
        }
    }

    //Timer提示重置position
    private void ResetTimerPos()
    {
        // Restores the base x of 370 for the timer and 350 for the icon, then scales by the screen
        // ratio, so repeated calls do not compound the scale or the earlier width shift.
        if (timer.transform.localPosition.x != 370)
        {
            timer.transform.localPosition = new Vector3(370, timer.transform.localPosition.y, timer.transform.localPosition.z);
        }
        timer.transform.localPosition = new Vector3(timer.transform.localPosition.x * UIManager.screenRationToNormal, timer.transform.localPosition.y, timer.transform.localPosition.z);
        if (TimerIcon.transform.localPosition.x != 350)
        {
            TimerIcon.transform.localPosition = new Vector3(350, TimerIcon.transform.localPosition.y, 0);
        }
        TimerIcon.transform.localPosition = new Vector3(TimerIcon.transform.localPosition.x * UIManager.screenRationToNormal, TimerIcon.transform.localPosition.y, TimerIcon.transform.localPosition.z);
    }
}
