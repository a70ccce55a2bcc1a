/*
 * Shows a time-limited gift activity as a horizontal row of gift cards with a live countdown. Init
 * resets the timer layout, then Create reuses or creates one ActivityGiftComponentUI per gift,
 * keyed by its position, lays out the row and hides unused cards. Update redraws the countdown
 * every frame from the gift's close time. RefreshData pushes the current mark to each card, and
 * OnDestroy releases the cards by the same keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityGiftUI : BaseUI
{
    public UIScrollView ScrollView;
    public Transform ListTrans;
    public UILabel Des;
    public UILabel timer;
    public UISprite TimerIcon;
    private int StartX = 0;
    private List<ActivityGiftComponentUI> ListScript;
    /// <summary>
    /// Assigned only in Init when the activity map has entries; Update and the lines after Create
    /// read it.
    /// </summary>
    private LTGift gift;

    void Awake()
    {
        StartX = 0;
        ListScript = new List<ActivityGiftComponentUI>();

    }
    public void Init(ActivityBase activityBase)
    {
        ResetTimerPos();
        if (ActivityManager.Instance.map.Count > 0)
        {
             gift = activityBase as LTGift;
             Create();
        }
        Des.text = JsonManager.Instance.languageConfigure[gift.des];
        timer.text = SetTimeShow(gift.closeTime);
        // Places the icon left of the timer label by the label's width, then adds 9. ResetTimerPos
        // has just put the icon back at its base x, so repeated Init calls don't push it further
        // left each time.
        TimerIcon.transform.localPosition = new Vector3(TimerIcon.transform.localPosition.x - timer.width+9,
            TimerIcon.transform.localPosition.y,0);
    }
    private void Create()
    {
        // Also serves as the key for CreateComponentUI, so each card's key equals its list index,
        // which OnDestroy relies on.
        int count = 0;
        for (int i = 0; i < gift.Assets.Count; i++)
        {          
            if (ListScript.Count == count)
            {                
                UIManager.Instance.CreateComponentUI("ActivityGiftComponentUI", ListTrans, count);
                ListScript.Add(UIManager.Instance.GetComponentUI("ActivityGiftComponentUI", count) as ActivityGiftComponentUI);
            }
            NGUITools.SetActive(ListScript[count].gameObject, true);
            // GitftID, Assets and Icons are read at the same index, so GitftID and Icons must be
            // at least as long as Assets.
            ListScript[count++].Init(gift.GitftID[i], gift.Assets[i],i,gift.Mark,gift.Icons[i]);
            ResetPosition();
            ScrollView.ResetPosition();
        }
        for (int i = count; i < ListScript.Count; i++)
        {
            NGUITools.SetActive(ListScript[i].gameObject,false);
        }
    }

    void Update()
    {
        timer.text = SetTimeShow(gift.closeTime);
    }
    public void ResetPosition()
    {
        // Lays out all cards left to right, each one its predecessor's width plus 20 further
        // along; with 300-wide backgrounds, x goes 0, 320, 640. Hidden cards are placed too.
        int y = StartX;
        int length = ListScript.Count;
        for (int i = 0; i < length; i++)
        {            
            ListScript[i].transform.localPosition = new Vector3(y, ListScript[i].transform.localPosition.y);
            y += (ListScript[i].BackGroundSpr.width + 20);
        }
    }
    /// <summary>
    /// Keys 0 to Count-1 match the keys Create gave the cards.
    /// </summary>
    void OnDestroy()
    {
        int length;
        length = ListScript.Count;

        for (int i = 0; i < length; i++)
        {
            UIManager.Instance.DestroyComponentUI("ActivityGiftComponentUI", i);
        }
        UIManager.Instance.DestroyUI("ActivityGiftUI");
    }
    /// <summary>
    /// 倒计时
    /// </summary>
    /// <param name="endTime"></param>
    /// <returns></returns>
    public string SetTimeShow(DateTime endTime)
    {
        return MathHelper.Instance.GetTimeString(endTime - TimeManager.Instance.ServerTime);
    }
    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="gift"></param>
    public void RefreshData(LTGift gift)
    {
        for (int i = 0; i < ListScript.Count; i++)
        {
            ListScript[i].Refresh(gift.Mark);
        }
    }
    private void ResetTimerPos()
    {
        // Resets the timer to its base x of 370 before scaling by screenRationToNormal, so the
        // scale is applied once per call rather than compounding. With a ratio of 1.2, the timer
        // ends at 444 every time. The icon gets the same treatment from a base of 350.
        if (timer.transform.localPosition.x!=370)
        {
            timer.transform.localPosition = new Vector3(370, timer.transform.localPosition.y, timer.transform.localPosition.z);
        }
        timer.transform.localPosition = new Vector3(timer.transform.localPosition.x *UIManager.screenRationToNormal, timer.transform.localPosition.y,
            timer.transform.localPosition.z);
        if (TimerIcon.transform.localPosition.x != 350)
        {
            TimerIcon.transform.localPosition = new Vector3(350,
            TimerIcon.transform.localPosition.y, 0);
        }
        TimerIcon.transform.localPosition = new Vector3(TimerIcon.transform.localPosition.x * UIManager.screenRationToNormal, 
            TimerIcon.transform.localPosition.y, TimerIcon.transform.localPosition.z);
    }
}
