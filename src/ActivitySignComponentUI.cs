/*
 * One sign-in reward slot, whose type, amounts, cue id and last sign time are filled by
 * ActivitySignUI. Pressing it queues a gold or diamond animation and, if the player hasn't signed
 * today, sends a normal sign request. Type 8 slots can also open the cue info popup.
 */
using UnityEngine;
using System;

public class ActivitySignComponentUI : BaseUI
{
    public int activityId;
    public UISprite Bg;
    public UISprite getIcon;
    public UISprite ItemIcon;
    public DateTime LastSignTime;
    public UILabel Num;
    public BoxCollider BtnItem;
    public int Type;
    public int CueId;
    public UILabel TitleLabel;
    public UISprite BottomBG;
    public UISprite RedIcon;
    public long Gold;
    public int Diamond;
    public void OnPressHandler()
    {
        GoldAndDiamondData moveGold = null;
        // Only types 1 and 2 queue an animation; other types go straight to the sign check.
        if (Type == 1)
        {
            moveGold = new GoldAndDiamondData("ActivitySignUI", Gold, 0, ItemIcon.transform,false,0);                        
        }
        else if (Type == 2)
        {
            moveGold = new GoldAndDiamondData("ActivitySignUI", 0, Diamond, ItemIcon.transform,false,0);                         
        }
        if (moveGold != null)
        {
            GoldAndDiamongManager.Instance.Add(moveGold);
        }
        // Compares today's server date with the last sign time. The false flag marks a normal
        // sign, as opposed to the paid re-sign that ActivitySignUI sends with true.
        if (TimeManager.Instance.ServerTime.Date > LastSignTime)
        {
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqSignHandler(activityId, false);
        }
    }
    public void OnPressOpenUIInfoHandler()
    {
        if (Type == 8)
        {
            UIManager.Instance.CreateUI("ActivitySignComponentInfoUI");
            (UIManager.Instance.GetUI("ActivitySignComponentInfoUI") as ActivitySignComponentInfoUI).InitData(CueId);
        }
    }
}
