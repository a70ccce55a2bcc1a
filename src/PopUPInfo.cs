/*
 * Shows a server message popup. InitData writes the text and resets the scale to one.
 * PlayHideOutFinished removes the popup through UIManager by its name.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 右上角的弹出框（服务器提示消息）
/// </summary>
public class PopUPInfo : BaseUI
{
    public TweenPosition HideOut;
    public TweenAlpha hideAlpha;
    public TweenAlpha labelAlpha;
    public Transform myTF;
    public UILabel myLabel;

    public override void Show()
	{
        StartCoroutine(WaitHide(5f));
    }

  private IEnumerator WaitHide(float timer)
    {
        yield return new WaitForSeconds(timer);
    }

    public void PlayHideOutFinished()
    { 
       UIManager.Instance.DestroyUI("PopUPInfo");
    }

    public void InitData(string info)
    {
        myLabel.text = info;
        myTF.localScale = Vector3.one;
    }
}
