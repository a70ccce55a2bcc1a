/*
 * Starts with the tip label visible and the role info hidden; Show plays the scale-in tween and,
 * after 0.5 seconds, swaps the tip for the role info. Hide plays the hide scale and alpha tweens,
 * and the back handler only requests a hide.
 */
using UnityEngine;
using System.Collections;

public class MatchRoleInfoUI : BaseUI
{
    public TweenScale showroleInfo;
    public TweenScale hideroleInfo;

    public TweenAlpha roleinfoAlpha;

    public UILabel tips;
    public GameObject roleInfo;

    /// <summary>
    /// 初始时显示提示,隐藏角色信息.
    /// </summary>
	void Start()
    {
        roleInfo.SetActive(false);
        tips.gameObject.SetActive(true);

    }
    public override void Show()
    {
        showroleInfo.PlayForward();
        StartCoroutine(WaitShowRoleInfo(0.5f));
    }
    public override void Hide()
    {
        hideroleInfo.PlayForward();
        roleinfoAlpha.PlayForward();
    }

    public void PlayHideOutFinished()
    {
        // Destroys this UI outright rather than hiding it, so a later CreateUI builds a fresh one.
        UIManager.Instance.DestroyUI("MatchRoleInfoUI");
    }

    public void OnPressBackHandler()
    {
        UIManager.Instance.Hide("MatchRoleInfoUI");
    }

    /// <summary>
    /// 等待一定时间后显示角色信息
    /// </summary>
    /// <param name="timer">time.</param>
    private IEnumerator WaitShowRoleInfo(float timer)
    {

        yield return new WaitForSeconds(timer);

        tips.gameObject.SetActive(false);
        roleInfo.SetActive(true);
    }





}
