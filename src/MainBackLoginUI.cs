/*
 * Slides in a back-to-login button; pressing it disconnects the database server session, and Hide
 * keeps the base behaviour.
 */
using UnityEngine;
public class MainBackLoginUI : BaseUI
{
    public TweenPosition ShowIn;

    #region basic
    public override void Show()
    {
        ShowIn.PlayForward();
    }
    public override void Hide()
    {
        base.Hide();
    }
    #endregion

    public void OnPressBackLoginHandler()
    {
        PlayerIODataBaseServerSessionManager.Instance.Disconnect();
    }

}
