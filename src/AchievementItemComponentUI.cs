/*
 * Shows one achievement as an icon with a level number, and opens its detail popup when pressed.
 */
using UnityEngine;
using PlayerIOClient;
public class AchievementItemComponentUI : BaseUI
{
    public string id;
    public UISprite icon;
    public UILabel Level;
    public Achievement achievement;
    int level;
    public void Init(Achievement achievement)
    {
        this.achievement = achievement;
        id = achievement.Id;
        // The id is split into a sprite name and a level. For example, "abc3" gives sprite "abc"
        // and level 3.
        string _a = id.Substring(0, id.Length - 1);
        string temp = id.Substring(id.Length - 1, 1);
        if (int.TryParse(temp, out level))
        {
            icon.spriteName = _a;
            Level.text = level.ToString();
        }
        else
        {
            icon.spriteName = id;
            Level.text = string.Empty;
        }

        // Incomplete achievements are tinted grey at 0.4. Completed ones are reset to white, which
        // matters when a pooled item is reused for another achievement.
        if (!achievement.Completed)
        {
            icon.color = new Color(0.4f, 0.4f, 0.4f, 1);
            Level.color = new Color(0.4f, 0.4f, 0.4f, 1);
        }
        else
        {
            icon.color = new Color(1, 1, 1, 1);
            Level.color = new Color(1, 1, 1, 1);
        }
    }

    public void OnPressHandler()
    {
        UIManager.Instance.CreateUI("PopUpAchievementItemInfoUI");
        (UIManager.Instance.GetUI("PopUpAchievementItemInfoUI") as PopUpAchievementItemInfoUI).Init(achievement, icon.spriteName, level.ToString());
    }
}
