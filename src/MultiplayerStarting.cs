/*
 * Slides in a start banner, then after two seconds creates the match bracket UI and hides itself;
 * Hide fades the banner out.
 */
using UnityEngine;
using System.Collections;

public class MultiplayerStarting : BaseUI
{
    public TweenPosition startTweenPos;
    public TweenAlpha startTweenAlpha; 

    public override void Show()
    {
        startTweenPos.PlayForward();
        StartCoroutine(WaitShowMatchUI(2.0f));
    }

    public override void Hide()
    {
        startTweenAlpha.PlayForward();
    }
    IEnumerator WaitShowMatchUI(float waittimer)
    {
        yield return new WaitForSeconds(waittimer);
        UIManager.Instance.CreateUI("MultiplayerMatchUI");
        UIManager.Instance.Hide("MultiplayerStarting");
    }
}
