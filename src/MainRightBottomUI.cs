/*
 * Slides the bottom-right panel in with the ShowIn tween, waiting 0.4 seconds on the first showing
 * only, and reverses the tween on Hide. Its buttons open the VIP, activity and ranking popups, and
 * OnFinished re-runs Show once when the tween next finishes.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PlayerIOClient;
using Facebook.Unity;
public class MainRightBottomUI : BaseUI
{
    public TweenPosition ShowIn;

    private bool visted = false;

    IEnumerator WaitForShow()
    {
        yield return new WaitForSeconds(0.4f);

        ShowIn.PlayForward();

        visted = true;
    }

    public override void Show()
	{
		if (!visted)
		{
			StartCoroutine(WaitForShow());
		}
		else
		{
			ShowIn.PlayForward();
		}
    }

    public override void Hide()
    {
        ShowIn.PlayReverse();
    }

    public void OnFinished()
    {
        EventDelegate temp = null;
        temp = EventDelegate.Add(ShowIn.onFinished, () =>
        {
            Show();
            ShowIn.RemoveOnFinished(temp);
        });
    }

	public void OnPressVipPanel()
	{
		UIManager.Instance.CreateUI("PopUpVIPUI");
	}

	public void OnPressEmailPanel()
	{
		UIManager.Instance.CreateUI("PopUpActivityUI");
	}
    

	public void OnPressRankListHandler()
	{
		UIManager.Instance.CreateUI("PopUpRankingListUI");
        LogHelper.Instance.Log("RankListHandler");

	}
}
