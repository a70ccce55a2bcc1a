/*
 * Shows a login-failure dialog with a title and a description, and offers three ways out. Retry
 * restores the login screen's buttons and drops the server session. Practice switches the game to
 * offline mode and builds the offline main screens. Close hides the dialog. Hide only plays
 * tweens; PlayHideOutFinished is what destroys the dialog.
 */
using UnityEngine;

public class LoginFailedUI : BaseUI
{
    public TweenPosition ShowIn;
    public TweenPosition HideOut;
    public TweenAlpha MaskAlpha;

    public UILabel TitleLabel;
    public UILabel DesLabel;

    #region basic
    public override void Show()
    {
        ShowIn.PlayForward();
        MaskAlpha.PlayForward();
    }
    public override void Hide()
    {
        HideOut.PlayForward();
        MaskAlpha.PlayReverse();
    }
    #endregion

    /// <summary>
    /// Fills only the two labels; neither string is stored or read anywhere else in the dialog.
    /// </summary>
    public void Init(string title, string des)
    {
        TitleLabel.text = title;       
        DesLabel.text = des;
    }

    public void OnPressRetryHandler()
    {
        Hide();
        if (UIManager.Instance.ContainsUI("LoginUI"))
        {
            (UIManager.Instance.GetUI("LoginUI") as LoginUI).ShowBtn();
        }
        PlayerIOServerSessionManager.Instance.Disconnect();
    }
    public void OnPressPracticeHandler()
    {
        // The login state and the disconnect flag are reset first; every later step only hides,
        // destroys or creates screens.
        DataManager.Instance.LoginState = LoginType.Offline;
        if (UIManager.Instance.ContainsUI("Loading"))
        {
            UIManager.Instance.DestroyUI("Loading");
        }        
        NewGameManager.Instance.IsDisconnect = false;

        if (UIManager.Instance.ContainsUI("PopUpRegisterUI"))
        {
            UIManager.Instance.Hide("PopUpRegisterUI");
        }
        if (UIManager.Instance.ContainsUI("PopUpLoginUI"))
        {
            UIManager.Instance.Hide("PopUpLoginUI");
        }
        if (UIManager.Instance.ContainsUI("LoginUI"))
        {
            UIManager.Instance.DestroyUI("LoginUI");
        }
        Hide();    
        // MainLeftBottomUI is created first so that the GetUI lookup on the next line can find it,
        // cast it and call SetMask on it.
        UIManager.Instance.CreateUI("MainLeftBottomUI",UIManager.Instance.LeftBottom,true);
        (UIManager.Instance.GetUI("MainLeftBottomUI") as MainLeftBottomUI).SetMask();
        UIManager.Instance.CreateUI("PopupOfflineUI");
        UIManager.Instance.CreateUI("MainBackLoginUI", UIManager.Instance.LeftTop, true);
        FacebookHandler.Instance.AlikeLog("Offline", 0);
        AnalyticsManager.Instance.CustomEvent("number", "Offline", "all", 1);
    }
    public void OnPressCloseHandler()
    {
        UIManager.Instance.Hide("LoginFailedUI");
    }
    /// <summary>
    /// Hide only starts the slide-out and mask fade, so this is the step that removes the dialog
    /// from the UI manager.
    /// </summary>
    public void PlayHideOutFinished()
    {
        UIManager.Instance.DestroyUI("LoginFailedUI");
    }
}
