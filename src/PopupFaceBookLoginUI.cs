/*
 * Popup that offers Facebook login in place of guest login. Show plays the tweens and hides
 * LoginUI's buttons. Closing falls back to guest login with the device UDID on channel 3. The
 * Facebook button goes through LoginUI or, if that is not open, MainLeftTopUI.
 */
using UnityEngine;

public class PopupFaceBookLoginUI : BaseUI
{
    public TweenScale ShowIn;
    public TweenScale HideOut;
    public TweenAlpha MaskAlpha;

    public override void Show()
    {
        ShowIn.PlayForward();
        MaskAlpha.PlayForward();
        if (UIManager.Instance.ContainsUI("LoginUI"))
        {
            LoginUI login = UIManager.Instance.GetUI("LoginUI") as LoginUI;
            login.HideBtn();
        }
    }

    public override void Hide()
    {
        HideOut.PlayForward();
        MaskAlpha.PlayReverse();
    }

    public void PlayHideOutFinished()
    {
        UIManager.Instance.DestroyUI("PopupFaceBookLoginUI");
    }

    /// <summary>
    /// Closing means declining Facebook: the popup hides and login continues as a guest, the same
    /// path the guest button takes when Facebook isn't installed.
    /// </summary>
    public void OnPressCloseHandler()
    {
        UIManager.Instance.Hide("PopupFaceBookLoginUI");
        AnalyticsManager.Instance.LogScreen("ClickGuest");
        while (string.IsNullOrEmpty(StoreKitManager.GetUDID()))
        {
            break;
        }
        if (UIManager.Instance.ContainsUI("LoginUI"))
        {
            LoginUI login = UIManager.Instance.GetUI("LoginUI") as LoginUI;
            login.EnterGame(string.Empty, "GUEST_PASSWORD_PLACEHOLDER", StoreKitManager.GetUDID(), false, 3);
        }
    }

    /// <summary>
    /// Sent to whichever screen is open: LoginUI on the login screen, or MainLeftTopUI, which
    /// EnterGame creates after login.
    /// </summary>
    public void OnPressLoginFaceBookHandler()
    {
        if (UIManager.Instance.ContainsUI("LoginUI"))
        {
            LoginUI login = UIManager.Instance.GetUI("LoginUI") as LoginUI;
            login.OnPressFaceBookHandler();
        }
        else
        {
            if (UIManager.Instance.ContainsUI("MainLeftTopUI"))
            {
                ((MainLeftTopUI)UIManager.Instance.GetUI("MainLeftTopUI")).OnOPressFaceBookHanlder();
            }
        }

        UIManager.Instance.Hide("PopupFaceBookLoginUI");
    }

}
