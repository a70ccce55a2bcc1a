/*
 * Shows a daily sign-in activity as a grid of reward slots. Init reads the ActivitySign, fills
 * titles and each slot's reward through InitData, sets the resign button and scrolls the clipped
 * panel according to the sign count. RefreshData updates the per-slot state after a sign without
 * reparsing rewards. OnPressReSignHandler asks for confirmation before a paid re-sign, or points
 * to the shop when cash is short. The slot at index sign.Count is the next one to sign; slots
 * below it are marked as taken.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ActivitySignUI : BaseUI
{
    public Transform ListTran;
    public UIGrid Grid;
    public UILabel title;
    public UILabel desLabel;
    public UIButton ReSignBtn;
    public Transform ListTrans;
    public UIGrid Scrollview;
    public ActivitySign sign;
    public UIButtonScale ReSignScaleBtn;
    public UIPanel Panel;
    public List<ActivitySignComponentUI> ListScript;
    public void Init(ActivityBase activityBase)
    {
        // With an empty activity map, sign stays unset and the scroll positioning below is skipped.
        if (ActivityManager.Instance.map.Count>0)
        {
            sign = activityBase as ActivitySign;
            this.title.text = JsonManager.Instance.languageConfigure[sign.name];
            string str = string.Format(JsonManager.Instance.languageConfigure[sign.des],sign.Count.ToString());
            this.desLabel.text = str;
            SetShowReSignBtn();
            InitData();
        }
        if (sign == null)
        {
            return;
        }
        // Picks the scroll offset by how many days are signed: 13 to 18, up to 12 or exactly 28,
        // and other counts above 18 each get their own pair. Position y plus clip offset is -55 in
        // every case (220 - 275, -55 + 0, 416 - 471), so the clip region stays in place while the
        // content moves.
        if (sign.Count > 12 && sign.Count <= 18)
        {
            Panel.transform.localPosition = new Vector3(0, 220, 0);           
            Panel.clipOffset = new Vector2(0, -275);
        }
        else if (sign.Count <= 12 || sign.Count == 28)
        {
            Panel.transform.localPosition = new Vector3(0, -55, 0);           
            Panel.clipOffset = new Vector2(0, 0);
        }
        else if (sign.Count > 18)
        {
            Panel.transform.localPosition = new Vector3(0, 416, 0);
            Panel.clipOffset = new Vector2(0, -471);
        }
    }
    /// <summary>
    /// 页面数据初始化
    /// </summary>
    private void InitData()
    {
        int type;
        string icon;
        // sign.AssetsList needs at least as many entries as there are slots.
        for (int i = 0; i < ListScript.Count; i++)
        {
            // Here the pair's value holds "sprite,...,type", and the key holds the amount or cue
            // id.
            foreach(KeyValuePair<string, string> k in ActivityManager.Instance.GetIcon(sign.AssetsList[i]))
            {               
                icon = k.Value.Substring(0, k.Value.IndexOf(","));              
                type = int.Parse(k.Value.Substring(k.Value.LastIndexOf(",") + 1));
                ListScript[i].Type = type;
                // Slot titles are consecutive language entries starting at 444.
                ListScript[i].TitleLabel.text = JsonManager.Instance.languageConfigure[444 + i];
               
                if (type == 1)
                {
                    ListScript[i].Gold =long.Parse(k.Key);
                }
                else if (type == 2)
                {
                    ListScript[i].Diamond =int.Parse(k.Key);
                }
                // Types 9 and 8 show 1 and keep the key as CueId for the info popup; other types
                // show the raw key and clear CueId.
                if (type == 9 || type == 8)
                {
                    ListScript[i].Num.text = "1";
                    ListScript[i].CueId = int.Parse(k.Key);
                }
                else
                {
                    ListScript[i].CueId = 0;
                    ListScript[i].Num.text = k.Key.ToString();
                }           
                ListScript[i].ItemIcon.spriteName = icon;
            }
            ListScript[i].LastSignTime = sign.LastSignTime;
            ListScript[i].activityId = sign.id;

            // Highlights the next slot only if the server date is later than LastSignTime. If the
            // last sign was today at 10:00, today's date at midnight isn't later, so nothing is
            // highlighted. The highlighted slot also gets the red marker, and its BtnItem collider
            // is disabled.
            if (i == sign.Count && TimeManager.Instance.ServerTime.Date > sign.LastSignTime)
            {
                ListScript[i].Bg.spriteName = "签到-当天bg1";
                ListScript[i].BottomBG.spriteName = "签到-当天bg2";
                ListScript[i].BtnItem.enabled = false;
                ListScript[i].RedIcon.gameObject.SetActive(true);
            }
            else
            {
                ListScript[i].Bg.spriteName = "签到-bg1";
                ListScript[i].BottomBG.spriteName = "签到-bg2";
                ListScript[i].BtnItem.enabled = true;
                ListScript[i].RedIcon.gameObject.SetActive(false);
            }
              
                // Slots before sign.Count show the taken icon; the title colour is white either
                // way.
                if (sign.Count > i)
                {
                    ListScript[i].getIcon.gameObject.SetActive(true);                
                    ListScript[i].TitleLabel.color= Color.white;
                }
                else
                {
                    ListScript[i].getIcon.gameObject.SetActive(false);                  
                    ListScript[i].TitleLabel.color = Color.white;
                }
            
        }   
    }
    /// <summary>
    /// 按钮回调函数
    /// </summary>
    public void OnPressReSignHandler()
    {
        // Requires more than 8 cash; with exactly 8, the shop prompt is shown instead.
        if (PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash>8)
        {
            WarnningStruct warn = new WarnningStruct(string.Empty, JsonManager.Instance.languageConfigure[538], delegate ()
            {
                // The server request is sent and 8 cash is taken off the local balance at once,
                // then the Loading UI is opened.
                PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqSignHandler(sign.id, true);
                PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash -= 8;
                UIManager.Instance.CreateUI("Loading");
                UIManager.Instance.Hide("WarnningUI");                      
            }, delegate ()
            {
                UIManager.Instance.Hide("WarnningUI");
            }, 1);
            WarnningUI.AddWarnning(warn);
        }
        else
        {
            WarnningStruct warn = new WarnningStruct(string.Empty, JsonManager.Instance.languageConfigure[245], delegate ()
            {
                // Opens the shop on its diamond tab and closes the activity popup.
                UIManager.Instance.CreateUI("ShopUI");
                (UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressDiamondHandler();
                UIManager.Instance.Hide("WarnningUI");
                UIManager.Instance.Hide("PopUpActivityUI");              
            }, delegate ()
            {
                UIManager.Instance.Hide("WarnningUI");
            }, 1);
            WarnningUI.AddWarnning(warn);
        }
    }
    /// <summary>
    /// Uses the passed sign for the slots and description, but SetShowReSignBtn reads the sign
    /// field set in Init.
    /// </summary>
    public void RefreshData(ActivitySign sign)
    {
        for (int i = 0; i < ListScript.Count; i++)
        {
            if (sign.Count > i)
            {
                ListScript[i].getIcon.gameObject.SetActive(true);
            }
            else
            {
                ListScript[i].getIcon.gameObject.SetActive(false);
            }
            if (i == sign.Count)
            {
                if (TimeManager.Instance.ServerTime.Date > sign.LastSignTime)
                {
                    ListScript[i].Bg.spriteName = "签到-当天bg1";
                    ListScript[i].BottomBG.spriteName = "签到-当天bg2";
                    ListScript[i].RedIcon.gameObject.SetActive(true);
                    ListScript[i].BtnItem.enabled = false;
                }
                else
                {
                    ListScript[i].Bg.spriteName = "签到-bg1";
                    ListScript[i].BottomBG.spriteName = "签到-bg2";
                    ListScript[i].RedIcon.gameObject.SetActive(false);
                    ListScript[i].BtnItem.enabled = true;
                }
            }
            else
            {
                ListScript[i].Bg.spriteName = "签到-bg1";
                ListScript[i].BottomBG.spriteName = "签到-bg2";
                ListScript[i].RedIcon.gameObject.SetActive(false);
                ListScript[i].BtnItem.enabled = true;
            }
        }
        this.desLabel.text = string.Format(JsonManager.Instance.languageConfigure[sign.des], sign.Count.ToString());
        SetShowReSignBtn();
    }
    /// <summary>
    /// The resign button is active only while unsigned days remain and today is already signed.
    /// Example with 7 rewards: Count 5 and signed today enables it, Count 5 and not yet signed
    /// today disables it, and Count 7 disables it.
    /// </summary>
    private void SetShowReSignBtn()
    {
        if (sign.Count < sign.AssetsList.Count)
        {
            if (TimeManager.Instance.ServerTime.Date > sign.LastSignTime.Date)
            {
                ReSignBtn.enabled = false;
                ReSignScaleBtn.enabled = false;
            }
            else
            {
                ReSignBtn.enabled = true;
                ReSignScaleBtn.enabled = true;
            }
        }
        else
        {
            ReSignBtn.enabled = false;
            ReSignScaleBtn.enabled = false;
        }
    }
}
