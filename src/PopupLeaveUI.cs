/*
 * Confirms leaving a match in a scale-in popup that also shows native ad slot 3. Show records an
 * impression, fills the ad fields and collapses the background when no ad is loaded. Leaving stops
 * the running game through NewGameManager flags and GameSceneLeftTopUI, then starts the battle-end
 * flow; both the leave and cancel buttons then hide the popup.
 */
using UnityEngine;

public class PopupLeaveUI : BaseUI {
    public TweenScale ShowIn;
    public TweenScale HideOut;
    public TweenAlpha MaskAlpha;


    //广告
    public UITexture AdsIcon;
    public UILabel AdsTitle;
    public UILabel AdsDes;
    public UILabel Des1;
    public UILabel Des2;
    public UITexture Bg;
    public GameObject AdsObj;


    #region implemented abstract members of BaseUI
    public override void Show()
    {
        NativeAdsManager.Instance.RecordImpression(3);
        RefreshAds();
        InitData();
        ShowIn.PlayForward();
        MaskAlpha.PlayForward();
    }

    public override void Hide()
    {
        HideOut.PlayForward();
        MaskAlpha.PlayReverse();

    }

    public void PlayHideOutFinished()
    {
        UIManager.Instance.DestroyUI("PopupLeaveUI");
    }

    #endregion

    public void OnPressLeaveHandler()
    {
        // Only acts when a game scene's top-left UI exists; otherwise leaving just closes the
        // popup.
        if (UIManager.Instance.ContainsUI("GameSceneLeftTopUI"))
        {
            GameSceneLeftTopUI.IsExit = true;
            NewGameManager.Instance.GameStarted = false;
            NewGameManager.Instance.CanControlCue = false;
            NewGameManager.Instance.StopCalculateShotTime();
            NewGameManager.Instance.WaitPlayer = true;
            NewGameManager.Instance.GameOver = true;
            (UIManager.Instance.GetUI("GameSceneLeftTopUI") as GameSceneLeftTopUI).LeaveHandler();
            // Started on UIManager so the coroutine keeps running after this popup is destroyed.
            UIManager.Instance.StartCoroutine(BattleEndUI.WaitShowBattleEndUI());
        }
        UIManager.Instance.Hide("PopupLeaveUI");
    }

    public void OnPressCancelHandler()
    {
        UIManager.Instance.Hide("PopupLeaveUI");
    }


    public void OnPressOpenAdsHandler()
    {
        NativeAdsManager.Instance.ClickCallBack(3);
    }


    //刷新广告
    public void RefreshAds()
    {
        // With no ad for slot 3 the fields keep their prefab values.
        if (NativeAdsManager.Instance.GetAds(3) == null)
        {
            return;
        }

        AdsIcon.mainTexture = NativeAdsManager.Instance.GetAds(3).Icon;
        AdsTitle.text = NativeAdsManager.Instance.GetAds(3).Title;
        AdsDes.text = NativeAdsManager.Instance.GetAds(3).Des;
    }

    public void InitData()
    {
        // Without a loaded ad the ad block is hidden and the background shrinks to 295 high at y
        // 230; a loaded ad leaves the layout as authored.
        if (!NativeAdsManager.Instance.IsLoaded(3))
        {
            AdsObj.SetActive(false);
            Bg.height = 295;
            Bg.transform.localPosition = new Vector3(0, 230, 0);
        }
    }

}
