/*
 * Offers offline 8-ball, 9-ball and snooker games in a slide-in popup whose buttons hand off to
 * GameScenesManager. Show may also play one interstitial ad when the login is offline, the
 * FIRST_LOGIN_FACEBOOK state is off and BackFromBattleAndNotShowAds is set.
 */
using UnityEngine;

public class PopupOfflineUI : BaseUI {

    public TweenPosition ShowIn;
    public TweenPosition HideOut;

    #region implemented abstract members of BaseUI

    public override void Show()
    {
        ShowIn.PlayForward();

        if (DataManager.Instance.LoginState == LoginType.Offline && !Eventmanager.Instance.OnState(EventState.FIRST_LOGIN_FACEBOOK) && DataManager.Instance.BackFromBattleAndNotShowAds)
        {
            InterstitialAdsManager.Inastance.Show();
            // Clearing the flag keeps later opens from showing another ad until something sets it
            // again.
            DataManager.Instance.BackFromBattleAndNotShowAds = false;
        }
    }

    public override void Hide()
    {

        HideOut.PlayForward();

    }

    public void PlayHideOutFinished()
    {
        UIManager.Instance.DestroyUI("PopupOfflineUI");
    }

    #endregion

    public void Onpress8BallOffline()
    {
        GameScenesManager.Instance.Start8BallOffLineMode();
    }

    public void OnpressSnookerOffline()
    {
        GameScenesManager.Instance.StartSnookerOffLineMode(true);
    }

    public void Onpress9BallOffline()
    {
        GameScenesManager.Instance.Start9BallOffLineMode();
    }
}
