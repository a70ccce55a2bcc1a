/*
 * Shows queued warning dialogs one at a time. AddWarnning pushes a warning onto a static heap and
 * creates the UI, and Show pops the next warning only when none is on screen. Closing plays the
 * hide tween; when it finishes, the next warning is shown or the UI is destroyed. The static
 * showing flag acts as the lock that keeps two warnings from opening together.
 */
using UnityEngine;

/// <summary>
/// 直接创建实例即可
/// UIManager.Instance.CreateUI("WarnningUI");
/// 创建显示之后，有其他逻辑需要或者其他控件上回调，需要调用此静态方法
/// WarnningUI.AddWarnning(new WarnningStruct("提示","即将结束房间对战进入游戏商城，确认离开？",SureHandler,CancelHandler));
/// 
/// 删除请使用UIManager 接口
/// UIManager.Instance.DestroyUI("WarnningUI");
/// </summary>

public class WarnningUI : BaseUI {

    private WarnningStruct data;
    /// <summary>
    /// Shared by all instances and ordered by comparing Level with greater-than.
    /// </summary>
    public static SimpleHeap<WarnningStruct> warnningHeap = new SimpleHeap<WarnningStruct>((WarnningStruct w1, WarnningStruct w2) =>
    {
        return w1.Level > w2.Level;
    });

    private static bool showing = false;

    public TweenScale ShowIn;
    public TweenScale HideOut;
    public TweenAlpha MaskTweenAlpha;

    public UISprite BgSpr;
    public UILabel Title;
    public UILabel Content;
    public Transform ButtonTrans;
    public GameObject TitleBG;
    /// <summary>
    /// Zero means the content's layout position has not been captured yet; Show records it on first
    /// use.
    /// </summary>
    private Vector3 ContentDefaultPos = Vector3.zero;

    void Start () {
	
	}
	
	void Update () {
	
	}

    private void Init (WarnningStruct data)
    {
        this.data = data;
        Title.text = data.Title;
        Content.text = data.Content;

        // Without a title, the title bar is hidden and the content moves up 40 into its space.
        if (string.IsNullOrEmpty(data.Title))
        {
            NGUITools.SetActive(TitleBG, false);
            Content.transform.localPosition = ContentDefaultPos + new Vector3(0,40,0);
        }
        else
        {
            NGUITools.SetActive(TitleBG, true);
            Content.transform.localPosition = ContentDefaultPos;
        }

        // The background extends 130 below the content's bottom, and the buttons sit 80 above the
        // background's bottom. For example, background y 200, content y 120 and content height 60
        // give a height of 270 and buttons at y 10.
        BgSpr.height = (int)(BgSpr.transform.localPosition.y - Content.transform.localPosition.y + Content.height + 130);
        ButtonTrans.localPosition = new Vector3(0, BgSpr.transform.localPosition.y - BgSpr.height + 80, 0);
    }

    public override void Show()
    {
        // Does nothing while another warning is on screen or the queue is empty.
        if (showing || warnningHeap.Empty())
        {
            return;
        }
        if (Vector3.zero == ContentDefaultPos)
        {
            ContentDefaultPos = Content.transform.localPosition;
        }
        showing = true;
        Init(warnningHeap.Pop());
        ShowIn.ResetToBeginning();
        ShowIn.PlayForward();
        MaskTweenAlpha.PlayForward();

    }

    public override void Hide()
    {
        HideOut.ResetToBeginning();
        HideOut.PlayForward();
        MaskTweenAlpha.PlayReverse();
    }

    /// <summary>
    /// 隐藏动画完成的时候调用
    /// </summary>
    public void PlayHideOutFinished()
    {
        if (!warnningHeap.Empty())
        {
            // Clearing the flag before Show lets the next queued warning through.
            showing = false;
            UIManager.Instance.Show("WarnningUI");
            return;
        }
        else
        {
            UIManager.Instance.DestroyUI("WarnningUI");
        }
       
    }

    #region 按钮点击事件
    public void OnPressCloseHandler()
    {
        // Runs the cancel action, then starts hiding; PlayHideOutFinished continues from there.
        if (data.CancelCallBack != null)
        {
            data.CancelCallBack();
        }
        UIManager.Instance.Hide("WarnningUI");
    }

    public void OnPressSureHandler()
    {
        // Unlike close, confirm only runs the action and does not call Hide here.
        if (data.SureCallBack != null)
        {
            data.SureCallBack();
        }
    }
    #endregion

    public static void AddWarnning(WarnningStruct warnning)
    {
        warnningHeap.Push(warnning);
        // When no WarnningUI exists, the flag is cleared so a value left from an earlier dialog
        // cannot block this one.
        if (!UIManager.Instance.ContainsUI("WarnningUI"))
            showing = false;
        UIManager.Instance.CreateUI("WarnningUI");
    }
}
