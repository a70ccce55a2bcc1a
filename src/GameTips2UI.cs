/*
 * Shows combo and break counters and a you-win banner. The static ShowCombo, ShowBreak and
 * ShowYouWin create the GameTips2UI panel at UIManager.LeftTop on first use, then call instance
 * methods that set label text and activate a node. For combo and break, they also start a
 * coroutine that hides the node after two seconds.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class GameTips2UI : BaseUI
{
    public GameObject ComboNode;
    public GameObject BreakNode;
    public GameObject YouWinNode;

    public UILabel ComboLabel;
    public UILabel BreakLabel;

    WaitForSeconds WaitForSeconds;

    /// <summary>
    /// Static flag, set true whenever a combo is shown and reset by Show; it can be read without an
    /// instance.
    /// </summary>
    public static bool ThisTurnShownCombo = false;

    public UISprite ComboIcon;

    /// <summary>
    /// Handles of the running hide coroutines, kept so a new combo or break can cancel the old
    /// timer.
    /// </summary>
    Coroutine comboHideRoutine;
    Coroutine breakHideRoutine;

    public override void Show()
    {
        YouWinNode.SetActive(false);
        // Centres the win banner horizontally at half the logical width and moves it to z = -100
        // while it is hidden.
        YouWinNode.transform.localPosition = new Vector3(UIManager.Instance.logicWidth / 2.0f, YouWinNode.transform.localPosition.y, -100f);
        NGUITools.SetActive(ComboNode, false);
        NGUITools.SetActive(BreakNode, false);

        ThisTurnShownCombo = false;
    }

    IEnumerator WaitForHideGameObject(GameObject obj, TweenPosition posTweens)
    {
        yield return WaitForSeconds;
        posTweens.SetEndToCurrentValue();
        posTweens.PlayReverse();
        yield return WaitForSeconds;
        NGUITools.SetActive(obj, false);
    }

    /// <summary>
    /// Two-second hide timer used by combo and break.
    /// </summary>
    IEnumerator WaitForHideGameObject(GameObject obj)
    {
        yield return new WaitForSeconds(2);
        NGUITools.SetActive(obj, false);

    }

    private void showCombo(int comboNum)
    {
        // Rating by count: up to 3 is Cool, 4 to 6 is Great, and 7 or more is Awesome; a combo of
        // 5 picks Great.
        if (comboNum <= 3)
            ComboIcon.spriteName = "Cool";
        else if (comboNum > 3 && comboNum <= 6)
            ComboIcon.spriteName = "Great";
        else
            ComboIcon.spriteName = "Awesome";
        AudioManager.Instance.PlaySound(18, -1f);
        ThisTurnShownCombo = true;
        ComboLabel.text = comboNum.ToString();
        NGUITools.SetActive(ComboNode, true);
        // Stopping the previous timer keeps the node visible for two seconds after the latest
        // combo rather than the first.
        if (comboHideRoutine != null)
            StopCoroutine(comboHideRoutine);
        comboHideRoutine = StartCoroutine(WaitForHideGameObject(ComboNode));
    }

    private void showBreak(int breakNum)
    {
        // Plays the spoken number for breakNum, then shows it.
        AudioManager.Instance.PlayNumberVoice(breakNum);
        BreakLabel.text = breakNum.ToString();
        NGUITools.SetActive(BreakNode, true);
        if (breakHideRoutine != null)
            StopCoroutine(breakHideRoutine);
        breakHideRoutine = StartCoroutine(WaitForHideGameObject(BreakNode));
    }

    public static void ShowCombo(int comboNum)
    {
        if (!UIManager.Instance.ContainsUI("GameTips2UI"))
        {
            UIManager.Instance.CreateUI("GameTips2UI", UIManager.Instance.LeftTop, true);
        }

        (UIManager.Instance.GetUI("GameTips2UI") as GameTips2UI).showCombo(comboNum);
    }

    public static void ShowBreak(int breakNum)
    {
        if (!UIManager.Instance.ContainsUI("GameTips2UI"))
        {
            UIManager.Instance.CreateUI("GameTips2UI", UIManager.Instance.LeftTop, true);
        }
        (UIManager.Instance.GetUI("GameTips2UI") as GameTips2UI).showBreak(breakNum);
    }

    public void ComboEffect()
    {
        if (UIManager.Instance.ContainsUI("BattleEndUI"))
            return;
    }

    public static void ShowYouWin()
    {
        if (!UIManager.Instance.ContainsUI("GameTips2UI"))
        {
            UIManager.Instance.CreateUI("GameTips2UI", UIManager.Instance.LeftTop, true);
        }
        (UIManager.Instance.GetUI("GameTips2UI") as GameTips2UI).YouWin();
    }

    /// <summary>
    /// Only activates the banner; no hide timer is started for it.
    /// </summary>
    void YouWin()
    {
        YouWinNode.SetActive(true);
    }
}
