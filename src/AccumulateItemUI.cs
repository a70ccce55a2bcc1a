/*
 * Pressing a sign-in reward entry opens ActivitySignComponentInfoUI for cueid, but only when Type
 * equals SignType.Cue_8 or SignType.ACue_9; for any other Type the press does nothing.
 */
using System;
using PlayerIOClient;
using UnityEngine;
/// <summary>
/// 每日好礼实现的UI条目
/// </summary>
public class AccumulateItemUI : BaseUI
{
    public UISprite Icon;
    public UILabel NumLabel;
    public int Type;
    public int cueid;

    public void OnPressOpenCuesInfo()
    {
        if (Type == (int)SignType.Cue_8 || Type == (int)SignType.ACue_9)
        {
            UIManager.Instance.CreateUI("ActivitySignComponentInfoUI");
            (UIManager.Instance.GetUI("ActivitySignComponentInfoUI") as ActivitySignComponentInfoUI).InitData(cueid);
        }
        else
        {

        }
    }
}
