/*
 * Runs the box-opening screen as a small state machine kept in State: 0 is idle with the prompt
 * label, 1 plays the opening effect, and 2 waits for the reward. Pressing open spends one box
 * locally, asks the server room to open it and enters state 1. A 1.5 s coroutine then moves to
 * state 2, which arms a 5 s fallback. GotFrag cancels that fallback and, once State is 2, shows
 * the reward popup. SetBoxUIShow switches between the idle box display and the get-more-boxes
 * display based on the box count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenBoxUI : PopUpMenuBaseUI
{
    public UILabel Label;
    public UILabel BoxNumberLabel;
    public UILabel CoinsLabel;
    public UILabel DesLabel;

    public TweenAlpha OpenBoxLightTexturesAlphaAnimate;

    public GameObject[] ShowBox;
    public GameObject GetBox;
    public Animator CoinsAddAni;
    /// <summary>
    /// 待机状态下的特效
    /// </summary>
    public GameObject ShowBoxEct;
    public GameObject OpenBoxEct;
    public Animator ShowBoxAni;
    public Animator OpenBoxAni;
    public GameObject ShowBoxObj;
    public GameObject OpenBoxObj;
    private float LastPlayTime = 0f;

    private float AnimateDeltaTime = 0.1f;

    /// <summary>
    /// Holds 0, 1 or 2, as set by ChangeState; WaitForState2 polls it every frame.
    /// </summary>
    private int State = 0;
    private int count = 0;

    /// <summary>
    /// Handle to the 5 s WaitLoadingData fallback, kept so that GotFrag or a new entry into state 2
    /// can stop it first.
    /// </summary>
    private Coroutine waitLoadingData = null;
    public void Awake()
    {
        Refresh(PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins, PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Box);
    }
    #region basic
    /// <summary>
    /// UIName is set before base.Show, and Update compares it with the top of OpenedMenuStack.
    /// </summary>
    public override void Show()
    {
        SetBoxUIShow();

        UIName = "OpenBoxUI";
        base.Show();
    }
    /// <summary>
    /// The idle effect runs only while this menu is on top of OpenedMenuStack. A menu opened over
    /// it turns the effect off, and closing that menu turns it back on; an empty stack leaves the
    /// effect unchanged.
    /// </summary>
    private void Update()
    {
        if (PopUpMenuBaseUI.OpenedMenuStack.Count == 0)
        {
            return;
        }
        if (PopUpMenuBaseUI.OpenedMenuStack.Peek().Equals(UIName))
        {
            if (!NGUITools.GetActive(this.ShowBoxEct))
            {

                NGUITools.SetActive(this.ShowBoxEct, true);
            }

        }
        else
        {
            if (NGUITools.GetActive(this.ShowBoxEct))
            {

                NGUITools.SetActive(this.ShowBoxEct, false);
            }

        }
    }
    #endregion
    /// <summary>
    /// The reward can arrive before the 1.5 s opening effect ends. The fallback is stopped first,
    /// and the coroutine below holds the reward until State reaches 2.
    /// </summary>
    public void GotFrag(int cueID, int coins, int fragid)
    {
        if (waitLoadingData != null)
        {
            StopCoroutine(waitLoadingData);
            waitLoadingData = null;
        }
        StartCoroutine(WaitForState2(cueID, coins, fragid));
    }
    IEnumerator WaitForState2(int cueID, int coins, int fragid)
    {
        // There is no time limit here: if State never becomes 2, the popup is never shown.
        while (State != 2)
        {
            yield return null;
        }
        BoxNumberLabel.text = PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Box.ToString();
        UIManager.Instance.CreateUI("PopUpGotFragUI");
        (UIManager.Instance.GetUI("PopUpGotFragUI") as PopUpGotFragUI).Init(cueID, coins, fragid, true);
        SetDefalutShow();
    }
    public void OpenBoxLightTexturesAlphaAnimateFinished()
    {
        ChangeState(0);
    }
    /// <summary>
    /// Every change resets count and LastPlayTime. State 1 clears all box effects before enabling
    /// the opening effect, so the idle animation stops while the box opens.
    /// </summary>
    private void ChangeState(int state)
    {
        count = 0;
        LastPlayTime = Time.time;
        State = state;
        if (State == 0)
        {
            NGUITools.SetActive(this.Label.gameObject, true);
        }
        else if (State == 1)
        {
            NGUITools.SetActive(this.Label.gameObject, false);
            SetDefalutShow();
            OpenBoxEct.SetActive(true);
            OpenBoxAni.enabled = true;
            OpenBoxObj.SetActive(true);
            AudioManager.Instance.PlaySound(17);
            StartCoroutine(WaitOpenEctPlayFinish());

        }
        else if (State == 2)
        {
            // Any earlier fallback is stopped so that only one 5 s timer runs.
            if (waitLoadingData != null)
            {
                StopCoroutine(waitLoadingData);
            }
            waitLoadingData = StartCoroutine(WaitLoadingData());
        }
        else
        {
        }
    }
    IEnumerator WaitOpenEctPlayFinish()
    {
        yield return new UnityEngine.WaitForSeconds(1.5f);
        ChangeState(2);
    }
    IEnumerator WaitLoadingData()
    {
        yield return new UnityEngine.WaitForSeconds(5.0f);
        // This applies only when no reward popup appeared within 5 s: the prompt label returns if
        // the screen is still in state 2, and the box display is rebuilt either way.
        if (!UIManager.Instance.ContainsUI("PopUpGotFragUI") && State == 2)
        {
            NGUITools.SetActive(this.Label.gameObject, true);
            waitLoadingData = null;

        }
        SetBoxUIShow();
    }
    public void OnPressOpenBoxHandler()
    {
        // With no boxes left, no request is sent; instead, a warning offers a shortcut to the
        // shop's box page.
        if (PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Box <= 0)
        {
            WarnningUI.AddWarnning(new WarnningStruct(JsonManager.Instance.languageConfigure[490]
            , JsonManager.Instance.languageConfigure[491],
            delegate()
            {
                UIManager.Instance.CreateUI("ShopUI");
                (UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressBoxHanlder();
                UIManager.Instance.Hide("WarnningUI");
            }));
            return;
        }
        // The count is lowered locally before the server request, and WaitForState2 and
        // SetBoxUIShow read this lowered count.
        PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Box--;
        PlayerIODataBaseServerSessionManager.Instance.MyRoom.OpenBox();
        ChangeState(1);

    }
    public void OnPressGotoShopHandler()
    {
        UIManager.Instance.CreateUI("ShopUI");
        (UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressBoxHanlder();
    }
    public void OnPressCoinsHandler()
    {
        UIManager.Instance.CreateUI("ShopUI");
        (UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressGoldHandler();
    }
    public override void Hide()
    {

        base.Hide();
    }

    public void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Both values go through the comma formatter, whereas SetBoxUIShow writes Box with a plain
    /// ToString.
    /// </summary>
    public void Refresh(long coins, int box)
    {
        CoinsLabel.text = MathHelper.Instance.Get888Comma888FormatString(coins);
        BoxNumberLabel.text = MathHelper.Instance.Get888Comma888FormatString(box);
    }
    /// <summary>
    /// Shows the box icons when Box &gt; 0 and the get-box prompt otherwise. The idle display is
    /// rebuilt only when no reward popup is open, and its effect and animator are switched on only
    /// if the animator is not already running.
    /// </summary>
    public void SetBoxUIShow()
    {
        if (PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Box > 0)
        {
            BoxNumberLabel.text = PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Box.ToString();
            DesLabel.text = JsonManager.Instance.languageConfigure[542];
            for (int i = 0; i < ShowBox.Length; i++)
            {
                ShowBox[i].SetActive(true);
            }
            GetBox.SetActive(false);
            if (!UIManager.Instance.ContainsUI("PopUpGotFragUI"))
            {
                SetDefalutShow();

                if (!this.ShowBoxAni.enabled)
                {
                    ShowBoxEct.SetActive(true);
                    ShowBoxAni.enabled = true;
                }
                ShowBoxObj.SetActive(true);
            }
        }
        else
        {
            SetDefalutShow();

            BoxNumberLabel.text = "0";
            DesLabel.text = JsonManager.Instance.languageConfigure[660];
            for (int i = 0; i < ShowBox.Length; i++)
            {
                ShowBox[i].SetActive(false);
            }
            GetBox.SetActive(true);
        }
    }
    /// <summary>
    /// Turns off both the idle and the opening effect objects and animators; callers then enable
    /// the one they need.
    /// </summary>
    public void SetDefalutShow()
    {
        this.ShowBoxEct.SetActive(false);
        this.ShowBoxAni.enabled = false;
        this.ShowBoxObj.SetActive(false);
        this.OpenBoxEct.SetActive(false);
        this.OpenBoxAni.enabled = false;
        this.OpenBoxObj.SetActive(false);


    }
}
