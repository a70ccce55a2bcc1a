/*
 * Shows the in-game native ad in a popup. Show records an impression for that ad slot, copies the
 * ad's texture, title and description into the widgets, then plays the scale-in and the mask fade.
 * Hide plays the scale-out and fades the mask back, and PlayHideOutFinished destroys the popup
 * through UIManager.
 */
using UnityEngine;
public class GameSceneAdsUI : BaseUI
{
	public UILabel TitleLabel;
	public UILabel DesLabel;
	public UITexture AdsIcon;
	public TweenScale ShowIn;
	public TweenScale HideOut;
	public TweenAlpha MaskAlpha;
	#region UnityEngine

	#endregion
	#region override
	public override void Show()
	{
		// The impression is recorded before RefreshAds checks for an ad, so it is counted even
		// when nothing is shown.
		NativeAdsManager.Instance.RecordImpression(NativeAdsManager.InGameFbAd);
		RefreshAds();
		ShowIn.PlayForward();
		MaskAlpha.PlayForward();
	}

	public override void Hide()
	{
		HideOut.PlayForward();
		MaskAlpha.PlayReverse();
	}
	#endregion

	#region handler

	public void OnPressOPenAdsUIHandler ()
	{
		NativeAdsManager.Instance.ClickCallBack(NativeAdsManager.InGameFbAd);
	}

	public void RefreshAds ()
	{
		// With no ad available, the widgets keep whatever they showed before.
		if (NativeAdsManager.Instance.GetAds(NativeAdsManager.InGameFbAd) == null) return;
		AdsIcon.mainTexture = NativeAdsManager.Instance.GetAds(NativeAdsManager.InGameFbAd).Texture;
		TitleLabel.text = NativeAdsManager.Instance.GetAds(NativeAdsManager.InGameFbAd).Title;
		DesLabel.text = NativeAdsManager.Instance.GetAds(NativeAdsManager.InGameFbAd).Des;
	}

	public void OnCloseHandler()
	{
        UIManager.Instance.Hide("GameSceneAdsUI");
	}

    public void PlayHideOutFinished()
    {
        UIManager.Instance.DestroyUI("GameSceneAdsUI"); 
    }
	#endregion
}
