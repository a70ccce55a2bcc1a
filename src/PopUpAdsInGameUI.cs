/*
 * In-game ad popup. Its close button, or the Android back key, destroys the ad and the popup, then
 * re-shows the game scene's top-left UI if it is open.
 */
using UnityEngine;

public class PopUpAdsInGameUI : BaseUI
{
    public UISprite bgSpr;
    public Transform closeButtonTrans;

    /// <summary>
    /// Empty overrides, so Show and Hide calls do nothing for this panel.
    /// </summary>
    public override void Show()
    {
        
    }
    public override void Hide()
    {
        
    }
    public void OnPressCloseButtonHandler()
    {
        AdmobHelper.Instance.DestroyAds();         
        UIManager.Instance.DestroyUI("PopUpAdsInGameUI");
        if (UIManager.Instance.ContainsUI("GameSceneLeftTopUI")) {
            (UIManager.Instance.GetUI("GameSceneLeftTopUI") as GameSceneLeftTopUI).SetShow();
        }
    }
    void Update() {
        if (Application.platform == RuntimePlatform.Android&&Input.GetKeyDown(KeyCode.Escape)) {
            OnPressCloseButtonHandler();
        }
    }
}
