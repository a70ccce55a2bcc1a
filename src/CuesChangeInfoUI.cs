/*
 * Short cue-change notice. InitData sets its text, and Show slides it in and starts a three-second
 * timer that calls Hide. Once the slide-out ends, PlayHideOutFinished destroys it through
 * UIManager.
 */
using UnityEngine;
using System.Collections;

public class CuesChangeInfoUI : BaseUI
{
    public TweenPosition ShowIn;
    public TweenPosition HideOut;
    public UILabel Des;

    public override void Show()
    {
        base.Show();
        ShowIn.PlayForward();
        StartCoroutine("WaitHide");
    }

    public override void Hide()
    {
        base.Hide();
        HideOut.PlayForward();
    }

    IEnumerator WaitHide()
    {
        yield return new WaitForSeconds(3f);
        Hide();
    }

    public void InitData(string data)
    {
        Des.text = data;
    }


    #region UI回调
    public void PlayHideOutFinished()
    {
        UIManager.Instance.DestroyUI("CuesChangeInfoUI");
    }
    #endregion
}
