/*
 * Shows the detail page for activity types 2 and 3, where type 2 has a button and type 3 does not.
 * Init resets the timer position, casts the activity, and loads its texture from Resources under
 * Texture/Menu/. It also sets the localized title, description and countdown. Update refreshes the
 * countdown every frame, so Init must run first. The button opens the UI named by the activity and
 * treats it as a ShopUI.
 */
using UnityEngine;
using System;

public class ActivityBoxAndCues : BaseUI
{
    //倒计时UI组件
    public UILabel timer;
    public UISprite TimerIcon;

    //内容
    public UILabel title;
    public UILabel des;

    //Btn
    public UIButton buyBtn;
    public UITexture Icon;

    private LTButton ltBtn;
    private LTNoButton ltNoBtn;
    private ActivityBase activityBase;
    void Awake()
    {

    }
    public void Init(ActivityBase activityBase)
    {
        ResetTimerPos();
        this.activityBase = activityBase;
        // Nothing is filled when ActivityManager.map is empty.
        if (ActivityManager.Instance.map.Count > 0)
        {
            //初始化按钮弹出的活动页面
            if (activityBase.type == 2)
            {
                ltBtn = activityBase as LTButton;
                buyBtn.gameObject.SetActive(true);

                Icon.mainTexture = Resources.Load<Texture2D>("Texture/Menu/" + ltBtn.Texture);
                title.text = JsonManager.Instance.languageConfigure[ltBtn.name];
                des.text = JsonManager.Instance.languageConfigure[ltBtn.des];

                timer.text = SetTimeShow(ltBtn.closeTime);
                // Puts the icon just left of the countdown; base 350 at ratio 1 and a 100-wide
                // label give 259.
                TimerIcon.transform.localPosition = new Vector3(TimerIcon.transform.localPosition.x - timer.width+9, TimerIcon.transform.localPosition.y, 0);
            }
            //初始化没有按钮弹出活动页面
            else if(activityBase.type == 3)
            {
                ltNoBtn = activityBase as LTNoButton;
                buyBtn.gameObject.SetActive(false);

                Icon.mainTexture = Resources.Load<Texture2D>("Texture/Menu/" + ltNoBtn.Texture);
                title.text = JsonManager.Instance.languageConfigure[ltNoBtn.name];
                des.text = JsonManager.Instance.languageConfigure[ltNoBtn.des];

                timer.text = SetTimeShow(ltNoBtn.closeTime);
                TimerIcon.transform.localPosition = new Vector3(TimerIcon.transform.localPosition.x - timer.width+9, TimerIcon.transform.localPosition.y, 0);
            }
        }
    }
    void Update()
    {
        if (activityBase.type == 2)
        {
            timer.text = SetTimeShow(ltBtn.closeTime);
        }
        else if (activityBase.type == 3)
        {
            timer.text = SetTimeShow(ltNoBtn.closeTime);
        }
    }



    void OnDestroy()
    {
        UIManager.Instance.DestroyUI("ActivityBoxAndCues");
    }

    /// <summary>
    /// 点击开启对应的窗口 
    /// </summary>
    public void OnpressBuyHandler()
    {
        // Only type 2 sets ltBtn, and the named UI must be a ShopUI for the cast below.
        UIManager.Instance.CreateUI(ltBtn.ButtonOpenUIName);
        (UIManager.Instance.GetUI(ltBtn.ButtonOpenUIName) as ShopUI).OnPressBoxHanlder();
    }


    /// <summary>
    /// 返回活动剩余时间
    /// </summary>
    /// <param name="endTime"></param>
    /// <returns></returns>
    public string SetTimeShow(DateTime endTime)
    {
        return MathHelper.Instance.GetTimeString(endTime - TimeManager.Instance.ServerTime);
    }
    //Timer提示重置position
    private void ResetTimerPos()
    {
        // Restores base x values of 370 and 350 before scaling by the screen ratio, so repeated
        // Init calls start from the same place.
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
