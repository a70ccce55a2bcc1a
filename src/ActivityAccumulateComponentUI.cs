/*
 * Shows one reward row of the accumulation page. Init parses the activity's asset string through
 * ActivityManager.GetSingleIcon and fills item slots in order. It remembers the gold and diamond
 * amounts and their icon transforms, hides unused slots, draws the condition text and icon, and
 * sets the claim button state. ReceiveReward uses the stored amounts, transforms, server id and
 * slot index to queue the fly animations and send the claim.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivityAccumulateComponentUI : BaseUI
{
    int id;//服务器id
    /// <summary>
    /// Original slot index, not the display position; it is used both for the claimed check and for
    /// the claim request.
    /// </summary>
    public int index;//ltaindex id
    //label
    public UILabel VipLabel;
    public UILabel LevelLabel;
    public UILabel CoinsAndCashLabel;
    public UILabel ProgressLabel;
    public UIButton RewardBtn;
    public UILabel RewardLable; //领取按钮上的文字

    /// <summary>
    /// GetSingleIcon must return no more entries than there are slots here.
    /// </summary>
    public AccumulateItemUI[] ItemUI;

    public UISprite BackGroundSpr;
    public UISprite Mark;

    //背景
    public UISprite VipIcon;
    public UISprite GoldIcon;
    public UISprite DiamondIcon;

    long Gold;
    long Diamond;

    Transform GoldTrans;
    Transform DiamondTrans;

    int ActivityId;
    void Start()
    {
        for (int i = 0; i < ItemUI.Length; i++)
        {
            ItemUI[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 赋值
    /// </summary>
    public void Init(int activityID,string asset,int value,int des,int id,int index,long currProgress,int mark,int conditionType)
    {
        this.ActivityId = activityID;
        this.id = id;
        this.index=index;
        // Rows are reused from a pool, so the previous row's rewards are cleared before parsing.
        Gold = 0;
        Diamond = 0;
        GoldTrans = null;
        DiamondTrans = null;
        int type;
        string icon;

        int i = 0;
        foreach (KeyValuePair<string, string> item in ActivityManager.Instance.GetSingleIcon(asset))
        {
            // The key holds the icon name before its first comma and the type after its last
            // comma; "gold,1" gives icon "gold" and type 1. The value is the amount.
            icon = item.Key.Substring(0, item.Key.IndexOf(","));
            type = int.Parse(item.Key.Substring(item.Key.LastIndexOf(",") + 1));

            ItemUI[i].Icon.spriteName = icon;
            ItemUI[i].Type = type;
            if (type == 1)
            {
                // Type 1 amounts feed the gold side of the claim animation and type 2 the diamond
                // side; when several entries share a type, the last one wins.
                Gold = long.Parse(item.Value);
                GoldTrans = ItemUI[i].Icon.transform;
            }
            else if (type == 2)
            {
                Diamond = long.Parse(item.Value);
                DiamondTrans = ItemUI[i].Icon.transform;
            }

            // For types 8 and 9 the shown count is fixed at 1 and the value is parsed as cueid
            // instead.
            if (type == 8 || type == 9)
            {
                ItemUI[i].NumLabel.text = "1";
                ItemUI[i].cueid = int.Parse(item.Value);
            }
            else
            {
                ItemUI[i].NumLabel.text = item.Value;
                ItemUI[i].cueid = 0;
            }
            NGUITools.SetActive(ItemUI[i].gameObject, true);
            i++;



        }
        // i now equals the number of filled slots.
        SetInfoShow(i);//隐藏未用到的物品
        SetIconShow(conditionType, des, value);//设置背景 内容
        //领取过或者没领取完都显示此图片
        if (ActivityManager.Instance.IsGotReward(index, mark))
        {
            // Claimed takes precedence over unreached; the button is enabled only when the slot is
            // reached and unclaimed.
            RewardBtn.isEnabled = false;
            Mark.gameObject.SetActive(true);
            RewardLable.text = JsonManager.Instance.languageConfigure[442];
        }
        else if (currProgress < value)
        {
            RewardBtn.isEnabled = false;
            Mark.gameObject.SetActive(true);
            RewardLable.text = JsonManager.Instance.languageConfigure[443];
        }
        else
        {
            RewardBtn.isEnabled = true;
            Mark.gameObject.SetActive(false);
            RewardLable.text = JsonManager.Instance.languageConfigure[441];
        }
    }

    //隐藏背景提示
    private void InitIconShow()
    {
        NGUITools.SetActive(VipIcon.gameObject, false);
        NGUITools.SetActive(GoldIcon.gameObject, false);
        NGUITools.SetActive(DiamondIcon.gameObject, false);
        NGUITools.SetActive(VipLabel.gameObject, false);
        NGUITools.SetActive(LevelLabel.gameObject, false);
        NGUITools.SetActive(CoinsAndCashLabel.gameObject, false);
    }

    //设置对应的背景提示
    private void SetIconShow(int conditionType,int des,int value)
    {
        // Resets the label's x before it is scaled by the screen ratio, so a reused row does not
        // compound the scale.
        CoinsAndCashLabel.transform.localPosition = new Vector3(-350, CoinsAndCashLabel.transform.localPosition.y, CoinsAndCashLabel.transform.localPosition.z);
        //vip
        if (conditionType == 3)  
        {
            InitIconShow();
            // The language entry is a format string whose {0} receives the threshold; the sprite
            // becomes "vip3" when value is 3.
            VipLabel.text = string.Format(JsonManager.Instance.languageConfigure[des], value.ToString());
            VipIcon.spriteName = "vip" + value;
            NGUITools.SetActive(VipLabel.gameObject, true);
            NGUITools.SetActive(VipIcon.gameObject, true);
        }
        //cash
        else if (conditionType == 1)
        {
            DiamondIcon.transform.localPosition = new Vector3(-310, DiamondIcon.transform.localPosition.y, DiamondIcon.transform.localPosition.z);
            InitIconShow();
            CoinsAndCashLabel.text = string.Format(JsonManager.Instance.languageConfigure[des], value.ToString());
            CoinsAndCashLabel.transform.localPosition = new Vector3(CoinsAndCashLabel.transform.localPosition.x * UIManager.screenRationToNormal, CoinsAndCashLabel.transform.localPosition.y, CoinsAndCashLabel.transform.localPosition.z);
            DiamondIcon.spriteName = "cash";
            if (DiamondIcon.transform.localPosition.x == -310)
            {
                // Places the currency icon after the number, 15 units per digit; value 1000 with
                // the label at -350 gives -290.
                DiamondIcon.transform.localPosition = new Vector3(CoinsAndCashLabel.transform.localPosition.x + 15 * value.ToString().Length, DiamondIcon.transform.localPosition.y, DiamondIcon.transform.localPosition.z);
            }
            NGUITools.SetActive(CoinsAndCashLabel.gameObject, true);
            NGUITools.SetActive(DiamondIcon.gameObject, true);
        }
        //coins
        else if(conditionType == 0)
        {
            GoldIcon.transform.localPosition = new Vector3(-310, GoldIcon.transform.localPosition.y, GoldIcon.transform.localPosition.z);
            InitIconShow();
            CoinsAndCashLabel.text = string.Format(JsonManager.Instance.languageConfigure[des], value.ToString());
            CoinsAndCashLabel.transform.localPosition = new Vector3(CoinsAndCashLabel.transform.localPosition.x * UIManager.screenRationToNormal, CoinsAndCashLabel.transform.localPosition.y, CoinsAndCashLabel.transform.localPosition.z);
            GoldIcon.spriteName = "gold";
            if (GoldIcon.transform.localPosition .x== -310)
            {
                GoldIcon.transform.localPosition = new Vector3(CoinsAndCashLabel.transform.localPosition.x + 15 * value.ToString().Length, GoldIcon.transform.localPosition.y, GoldIcon.transform.localPosition.z);
            }
            NGUITools.SetActive(CoinsAndCashLabel.gameObject, true);
            NGUITools.SetActive(GoldIcon.gameObject, true);
        }
        //level
        else 
        {
            // Any condition type other than 0, 1 or 3 shows the level label.
            InitIconShow();
            LevelLabel.text = string.Format(JsonManager.Instance.languageConfigure[des], value.ToString());
            NGUITools.SetActive(LevelLabel.gameObject, true);
        }
    }

    //根据num显示需要展示的数量，小于item数量
    private void SetInfoShow(int num)
    {
        for (int i = num; i < ItemUI.Length; i++)
        {
            NGUITools.SetActive(ItemUI[i].gameObject, false);
        }
    }

    /// <summary>
    /// Queues the gold and diamond fly animations, then sends the claim with the server id and
    /// original slot index. Gold and Diamond are zero if this row had none.
    /// </summary>
    public void ReceiveReward()
    {
        GoldAndDiamondData a = new GoldAndDiamondData("PopUpActivityUI", Gold, 0, GoldTrans, true,ActivityId);
        GoldAndDiamongManager.Instance.Add(a);
        GoldAndDiamondData b = new GoldAndDiamondData("PopUpActivityUI", 0, Diamond, DiamondTrans, true, ActivityId);
        GoldAndDiamongManager.Instance.Add(b);
        // Sent after both animations are queued, with the server id and original slot index that
        // Init stored.
        PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqGetConditionActivityReward(id, index);
    }
}
