/*
 * Shows short centre-screen prompts: the round number, a your-turn banner and the you-are group
 * prompt. The static ShowRound, ShowYourTurn and ShowYouAre create the GameTips1UI panel through
 * UIManager on first use, then call the matching private method. Each of those activates a node,
 * fades it in with TweenAlpha and starts WaitForHideGameObject, which fades the node back out and
 * deactivates it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;

public class GameTips1UI : BaseUI
{
    public GameObject RoundNode;
    public UILabel RoundLabel;

    public GameObject YourTurnNode;

    public GameObject YouAre1Node;
    public GameObject YouAre2Node;

    public TweenAlpha RoundTextureTweenAlpha;
    public TweenAlpha RoundLabelTweenAlpha;
    public TweenAlpha YourTurnTweenAlpha;
    public TweenAlpha YouAre1TweenAlpha;
    public TweenAlpha YouAre2TweenAlpha;

    /// <summary>
    /// Starts with every prompt node hidden and does not call base.Show.
    /// </summary>
    public override void Show()
    {
        NGUITools.SetActive(RoundNode, false);
        NGUITools.SetActive(YourTurnNode, false);
        NGUITools.SetActive(YouAre1Node, false);
        NGUITools.SetActive(YouAre2Node, false);
    }

    /// <summary>
    /// Paces on the first tween only: it waits until that alpha reaches 1, reverses all given
    /// tweens, waits until it returns to 0, then deactivates obj. At least one tween must be
    /// passed.
    /// </summary>
    IEnumerator WaitForHideGameObject(GameObject obj, params TweenAlpha[] alphaTweens)
    {
        while (alphaTweens[0].value < 1)
            yield return null;

        for (int i = 0; i < alphaTweens.Length; i++)
        {
            alphaTweens[i].PlayReverse();
        }
        while (alphaTweens[0].value > 0)
            yield return null;

        NGUITools.SetActive(obj, false);
    }

    private void showRound(int round)
    {
        NGUITools.SetActive(RoundNode, true);
        RoundLabel.text = round.ToString();

        // Resetting before playing makes a repeated call fade in again from the start value.
        RoundTextureTweenAlpha.ResetToBeginning();
        RoundTextureTweenAlpha.PlayForward();

        RoundLabelTweenAlpha.ResetToBeginning();
        RoundLabelTweenAlpha.PlayForward();

        StartCoroutine(WaitForHideGameObject(RoundNode, RoundTextureTweenAlpha, RoundLabelTweenAlpha));
    }

    private void showYourTurn()
    {
        AudioManager.Instance.PlaySound(15, -1f);
        NGUITools.SetActive(YourTurnNode, true);

        YourTurnTweenAlpha.ResetToBeginning();
        YourTurnTweenAlpha.PlayForward();

        StartCoroutine(WaitForHideGameObject(YourTurnNode, YourTurnTweenAlpha));

        // Vibrates only when the enableVibrate preference is 1; PlayerPrefs.GetInt returns 0 for a
        // missing key, so vibration is off until that value is set.
        if (PlayerPrefs.GetInt("enableVibrate") == 1)
        {
            Handheld.Vibrate();
        }
    }

    private void showYouAre(bool isStripe)
    {
        // isStripe true uses YouAre1Node, and false uses YouAre2Node.
        if (isStripe)
        {
            NGUITools.SetActive(YouAre1Node, true);

            // Puts the tween back at its start value by hand before playing forward.
            YouAre1TweenAlpha.value = YouAre1TweenAlpha.from;

            YouAre1TweenAlpha.PlayForward();

            StartCoroutine(WaitForHideGameObject(YouAre1Node, YouAre1TweenAlpha));
        }
        else
        {
            NGUITools.SetActive(YouAre2Node, true);

            YouAre2TweenAlpha.value = YouAre2TweenAlpha.from;

            YouAre2TweenAlpha.PlayForward();

            StartCoroutine(WaitForHideGameObject(YouAre2Node, YouAre2TweenAlpha));
        }
    }

    public static void ShowRound(int round)
    {
        // Creates the panel on demand, so these calls work whether or not it is already open.
        if (!UIManager.Instance.ContainsUI("GameTips1UI"))
        {
            UIManager.Instance.CreateUI("GameTips1UI");
        }

        (UIManager.Instance.GetUI("GameTips1UI") as GameTips1UI).showRound(round);
    }

    public static void ShowYourTurn()
    {
        if (!UIManager.Instance.ContainsUI("GameTips1UI"))
        {
            UIManager.Instance.CreateUI("GameTips1UI");
        }

        (UIManager.Instance.GetUI("GameTips1UI") as GameTips1UI).showYourTurn();
    }

    public static void ShowYouAre(bool isStripe)
    {
        if (!UIManager.Instance.ContainsUI("GameTips1UI"))
        {
            UIManager.Instance.CreateUI("GameTips1UI");
        }

        (UIManager.Instance.GetUI("GameTips1UI") as GameTips1UI).showYouAre(isStripe);
    }
}
