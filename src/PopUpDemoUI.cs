/*
 * A minimal popup that slides in and out with position tweens over a fading mask and logs each
 * step. Closing hides it, and PlayHideOutFinished then destroys it through UIManager.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class PopUpDemoUI : BaseUI {
    public TweenPosition ShowIn;
    public TweenPosition HideOut;
    public TweenAlpha MaskTweenAlpha;

    void Start () {
	
	}
	
	void Update () {
	
	}

    public override void Show()
    {
        LogHelper.Instance.Log("show");
        ShowIn.PlayForward();
        MaskTweenAlpha.PlayForward();
    }

    public override void Hide()
    {
        LogHelper.Instance.Log("hide");
        HideOut.PlayForward();
        // Reversing the mask tween fades the backdrop out while HideOut plays.
        MaskTweenAlpha.PlayReverse();
    }

    public void PlayHideOutFinished()
    {
        LogHelper.Instance.Log("hideoutfinish");
        UIManager.Instance.DestroyUI(GetType().Name);
    }

    public void OnPressCloseHandler()
    {
        UIManager.Instance.Hide(this.GetType().Name);
    }
}
