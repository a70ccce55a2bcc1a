/*
 * Slides a notice in with the showPos tween when Show is called, then after five seconds plays
 * hidePos to slide it back out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlayerIOClient;

public class RepairUI : BaseUI
{
    public UILabel CostLabel;
    public TweenPosition showPos;
    public TweenPosition hidePos;

    public override void Show()
    {
        showPos.PlayForward();
        StartCoroutine(WaitHide(5));
    }

    IEnumerator WaitHide(float timer)
    {
        yield return new WaitForSeconds(timer);
        hidePos.PlayForward();
    }

}
