/*
 * Rating prompt that slides in half a second after Show and plays its hide tween before destroying
 * itself.
 */
using UnityEngine;
using System.Collections;

public class StarRatingUI : BaseUI {

    public TweenPosition ShowIn;
    public TweenPosition HideOut;
	public TweenAlpha MaskAlpha;

	public override void Show() 
	{
		StartCoroutine (WaitLaod ());
    }

    public override void Hide()
    {
        MaskAlpha.PlayReverse();
        HideOut.PlayForward();
        // Destruction waits for the hide-out tween to finish, so the panel stays visible while it
        // animates away.
        HideOut.AddOnFinished(delegate() { DestroyUI(); });
    }

    IEnumerator WaitLaod()
    {
        yield return new WaitForSeconds(0.5f);

        ShowIn.PlayForward();
		MaskAlpha.PlayForward();
    }
     
    public void DestroyUI()
    {
        UIManager.Instance.DestroyUI("StarRatingUI");
    }

    public void OnPressRatinghandler()
    {
        // Stores the GoodPing preference before opening the URL from the version config, then
        // closes the prompt.
        PlayerPrefs.SetInt("GoodPing", 1);
        Application.OpenURL(DataManager.Instance.VersionConf.Url);
        AnalyticsManager.Instance.CustomEvent("log", "click", "goevaluate", 1);
        Hide();
    }

    public void OnPressNotRatingHandler()
    {
        AnalyticsManager.Instance.CustomEvent("log", "click", "cancelevaluate", 1);
        Hide();
    }
}
