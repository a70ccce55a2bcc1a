/*
 * Snooker-only panel with a button that gives the current shot away. Start keeps the object active
 * only for SingleOnlineSnooker and OfflineSnooker. SetShow shows the button only on the player's
 * own turn, and only while NewGameManager.IsObeyRules is false. Letrod sends ReqGiveShot and hides
 * the drag hand of DragWhiteBallShowUI if that UI is open. GiveShot slides an info label in for
 * two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Protocol;

public class GameSceneLetrodUI : BaseUI
{
    public GameObject LetrodObj;
    public TweenPosition LetrodInfoTweenPos;
    public UILabel Info;

    #region UnityEngine
    void Start()
    {
        if (DataManager.Instance.GameType != GameType.SingleOnlineSnooker && DataManager.Instance.GameType != GameType.OfflineSnooker)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    public override void Show()
    {
        // The button starts hidden; SetShow decides later whether it appears.
        LetrodObj.SetActive(false);
    }

    public void HidePointMask()
    {
    }

    public void Letrod()
    {
        PlayerIORoomSessionManager.Instance.SendMsg(new ReqGiveShot());

        if (UIManager.Instance.ContainsUI("DragWhiteBallShowUI"))
        {
            (UIManager.Instance.GetUI("DragWhiteBallShowUI") as DragWhiteBallShowUI).HideHand();
        }
    }

    public IEnumerator ShowLetrodInfo()
    {
        Info.text = JsonManager.Instance.languageConfigure[675];
        LetrodInfoTweenPos.PlayForward();
        yield return new WaitForSeconds(2f);
        // Slides the label back out after the two-second wait.
        LetrodInfoTweenPos.PlayReverse();
    }

    #endregion

    #region handler
    public void SetShow()
    {
        if (!NewGameManager.Instance.IsObeyRules)
        {
            if (DataManager.Instance.IsMyTurn)
            {
                LetrodObj.SetActive(true);
            }
            else
            {
                LetrodObj.SetActive(false);
            }
        }
        else
        {
            LetrodObj.SetActive(false);
        }
    }

    public void GiveShot()
    {
        // Started by its name as a string, so the string must match the coroutine method's name
        // exactly.
        StartCoroutine("ShowLetrodInfo");
    }
    #endregion
}
