/*
 * Shows the seven-day sign-in reward popup. PopUpSevenDaysSignUI stores the message statically and
 * starts a coroutine. The coroutine waits for the tutorial to reach the in-game state and for the
 * main screen to exist, then waits three seconds, then waits for any level-up, cue-unlock or ads
 * popup to close, and finally creates the UI with the reward assets and day. Claiming reduces the
 * box count, applies the assets through RltGotAssets and hides the popup, whose reverse tween then
 * destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using Protocol;
using UnityEngine;


public class SevenDaysSignUI : BaseUI
{
    private string Assets;
    private int Day;
    /// <summary>
    /// The close button does nothing until the reward has been claimed.
    /// </summary>
    private bool GotIt = false;

    public TweenScale TweenScale;
    public TweenAlpha TweenAlpha;

    public GameObject[] GetObj;

    public static int TempCoins;
    public static int TempCash;
    public override void Show()
    {
        base.Show();
        TweenScale.PlayForward();
        TweenAlpha.PlayForward();
        GotIt = false;
    }

    public override void Hide()
    {
        base.Hide();
        TweenScale.PlayReverse();
        TweenScale.SetOnFinished(delegate ()
        {
            UIManager.Instance.DestroyUI("SevenDaysSignUI");
        });
        TweenAlpha.PlayReverse();
    }

    public void OnPressSignButtonHandler()
    {

        RltGotAssets rltFbInvite = new RltGotAssets();
        rltFbInvite.AssetsCode = Assets;
        PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Box -= (new AssetStruct(rltFbInvite.AssetsCode)).box;
        rltFbInvite.handler();

        // Both static temporary totals are cleared together after the assets are applied.
        TempCash = TempCoins = 0;

        UIManager.Instance.Hide("SevenDaysSignUI");
        GotIt = true;
    }

    public void OnPressCloseButtonHandler()
    {
        if (GotIt)
        {
            UIManager.Instance.Hide("SevenDaysSignUI");
        }
    }

    public void InitData(string assets, int day)
    {
        this.Assets = assets;
        this.Day = day;
        IsReward(day);
    }

    /// <summary>
    /// Only the latest message is kept, so a second call made before an earlier coroutine finishes
    /// overwrites it, and both coroutines then use the newer data.
    /// </summary>
    private static Rlt7DaysSign TempMsg;

    public static void PopUpSevenDaysSignUI(Rlt7DaysSign msg)
    {
        TempMsg = msg;
        UIManager.Instance.StartCoroutine(WaitForPopSevenDaysSign());
    }

	static IEnumerator WaitForPopSevenDaysSign()
    {
        while (TutorialLogicHelper.Instance.TutorialState < TutorialLogicHelper.Instance.InGameSceneState)
        {
            yield return null;
        }

        while (!UIManager.Instance.ContainsUI("MainLeftBottomUI"))
        {
            yield return null;
        }

        yield return new WaitForSeconds(3f);

        // Each popup is checked once, in this order, so a popup that opens after its loop has
        // passed does not delay the sign-in UI.
        while (UIManager.Instance.ContainsUI("PopUpLevelUpUI"))
        {
            yield return null;
        }

        while (UIManager.Instance.ContainsUI("PopUpUnlockCues"))
        {
            yield return null;
        }

        while (UIManager.Instance.ContainsUI("PopUpAdsUI"))
        {
            yield return null;
        }

        UIManager.Instance.CreateUI("SevenDaysSignUI");
        (UIManager.Instance.GetUI("SevenDaysSignUI") as SevenDaysSignUI).InitData(TempMsg.Assets, TempMsg.Day);
    }

    void IsReward(int day)
    {
        for(int i = 0; i < GetObj.Length; i++)
        {
            // Marks days before the current one as collected. For day 3, entries 0 and 1 are shown
            // and the rest are hidden.
            if(day > i + 1)
            {
                GetObj[i].SetActive(true);
            }
            else
            {
                GetObj[i].SetActive(false);
            }
        }
    }

}
