/*
 * Shows a slide-in popup announcing received boxes, titled with a localized string plus " x" and
 * the count, e.g. Init(3) ends in " x3". Opening creates OpenBoxUI before hiding this popup, and
 * PlayHideOutFinished destroys it once hidden.
 */
using UnityEngine;
using PlayerIOClient;
using Utils;

public class PopupGetBoxUI : BaseUI {

    public TweenPosition ShowIn;
    public TweenPosition HideOut;
    public TweenAlpha MaskTweenAlpha;

    public UILabel Title;

    #region implemented abstract members of BaseUI

    public override void Show()
    {
        ShowIn.PlayForward();
        MaskTweenAlpha.PlayForward();
    }

    public override void Hide()
    {

        HideOut.PlayForward();
        MaskTweenAlpha.PlayReverse();
    }

    #endregion
    public void Init(int num)
    {
        Title.text = JsonManager.Instance.languageConfigure[544] + " x" + num;
    }

    public void OnPressOpenBoxUIHandler()
    {
        UIManager.Instance.CreateUI("OpenBoxUI");
        UIManager.Instance.Hide("PopupGetBoxUI");
    }

    public void OnPressCloseHandler()
    {
        UIManager.Instance.Hide("PopupGetBoxUI");
    }
    public void PlayHideOutFinished()
    {
        UIManager.Instance.DestroyUI("PopupGetBoxUI");
    }
}
