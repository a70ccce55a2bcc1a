/*
 * Detail popup for one achievement. It shows the achievement's icon, level, VIP points, localized
 * description and progress, and closes itself by name on cancel.
 */
using PlayerIOClient;
using System;
using UnityEngine;
public class PopUpAchievementItemInfoUI : BaseUI
{
    public UISprite icon;
    public UILabel des;
    public UISprite vipIcon;
    public UIProgressBar progressBar;
    public UILabel prigressValue;
    public UILabel vipPointValue;
    public UILabel Level;

    public void OnPressCancelButtonHandler()
    {
        UIManager.Instance.DestroyUI("PopUpAchievementItemInfoUI");
    }
    public void Init(Achievement achievement, string spriteName, string level)
    {
        icon.spriteName = spriteName;
        Level.text = level;
        // The VIP point count and the description text are both derived from
        // achievement.Description by AchievementManager.
        vipPointValue.text = " X " + AchievementManager.Instance.GetVIPpoints(achievement.Description);
        des.text = AchievementManager.Instance.FormatLanguage(achievement.Description);
        progressBar.value = (float)achievement.ProgressRatio;
        prigressValue.text = achievement.Progress + "/" + achievement.ProgressGoal;

        // The depth is placed 100 above PopUpMenuBaseUI.Counts, so this panel draws over pop-up
        // menus whose depth is below that.
        GetComponent<UIPanel>().depth = PopUpMenuBaseUI.Counts + 100;
    }
}
