/*
 * Shows the result of receiving one cue fragment and, when the fragment advances a cue, a second
 * page with that cue's stats. Init must run before the rest: it loads the cue texture, picks the
 * quarter shown as the fragment, chooses the message node and coin payout, and arms showCue.
 * ShowCuesEffect starts the glow and the coin award. The first close press then swaps to the cue
 * page, and the next press hides. OnPressOpenActivtyCuesUI and SetActivity_SignInShow serve the
 * activity sign-in path and show the whole cue directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharpFirstpass;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

/// <summary>
/// 获得碎片UI
/// </summary>
public class PopUpGotFragUI : BaseUI {
    public TweenPosition ShowIn;
    public TweenPosition HideOut;
    public TweenAlpha MaskTweenAlpha;

    public UITexture FragTex;
    public UILabel GotFragLabel;
    public UILabel CoinsNumberLabel;
    public UILabel NotGotCueLabel;
    public UILabel NotGotCueLabel2;
    public GameObject AlreadyGotNode;
    public GameObject GotCueNode;
    public GameObject NotGotCueNode;
    public GameObject OpenBoxObj;
    public GameObject CueObj;
    public GameObject FragObj;

    //获得球杆特效图片节点
    public GameObject SkillIcon1;
    public GameObject SkillIcon2;
    public UISprite FrageNodeBgTex;

    //属性动画组件组
    public TweenAlpha[] Alphas1;
    /// <summary>
    /// Alphas1 replays only on the fragment-to-cue switch in OnPressCloseHandler. Alphas2 replays
    /// there and in OnPressOpenActivtyCuesUI.
    /// </summary>
    public TweenAlpha[] Alphas2;

    //球杆属性
    public UILabel ForceLabel;
    public UILabel AimLabel;
    public UILabel SpinLabel;
    public UILabel TimeLabel;
    public UILabel TraceLabel;
    public UITexture CueTex;
    public UILabel CuesName;
    public Transform Attribute; //球杆属性值(控制球杆名字与属性高度用)

    public UISprite BG;

    public UISpriteAnimation sprAni1;
    public UISpriteAnimation sprAni2;

    public UISprite CueAni1;
    public UISprite CueAni2;

    //球杆发光特效
    public ParticleSystem CuesEffect;
    public UISpriteAnimation CuesAni;
    public UISprite CuesEct;
    public TweenAlpha CuesAlpha;

    /// <summary>
    /// Set by Init. WaitShowCuesEffect and OnPressCloseHandler read it, so both need Init to have
    /// run.
    /// </summary>
    CueConfigure cue;
    /// <summary>
    /// Set by Init whenever the fragment counts toward a cue. It makes the first close press show
    /// the cue page instead of hiding.
    /// </summary>
    bool showCue = false;

    //球杆发光特效颜色
    public Color[] CuesEffectColors;
    /// <summary>
    /// WaitShowCuesEffect tints it through _TintColor, using CuesEffectColors at index cue.Color -
    /// 1.
    /// </summary>
    public Material ParticleMat;

    //金币
    private long Coins;
    /// <summary>
    /// Init places it at y 125 for an already-owned fragment and at y 60 otherwise.
    /// </summary>
    public Transform FragsAndBoxTrans;
    /// <summary>
    /// Start point of the coin fly-in when an already-owned fragment pays out coins.
    /// </summary>
    public Transform GoldorDiamondTrans;

    /// <summary>
    /// 显示
    /// </summary>
    public override void Show()
    {
        // The open-box UI is told to show its box UI both here and after this popup is destroyed.
        if(UIManager.Instance.ContainsUI(typeof(OpenBoxUI).Name))
        {
            (UIManager.Instance.GetUI(typeof(OpenBoxUI).Name) as OpenBoxUI).SetBoxUIShow();
        }

        // Every optional node and effect is switched off, so only what Init and the later handlers
        // enable is visible.
        NGUITools.SetActive(CueAni1.gameObject, false);
        NGUITools.SetActive(CueAni2.gameObject, false);
        NGUITools.SetActive(sprAni1.gameObject, false);
        NGUITools.SetActive(sprAni2.gameObject, false);
        ShowIn.PlayForward();
        MaskTweenAlpha.PlayForward();
        NGUITools.SetActive(AlreadyGotNode, false);
        NGUITools.SetActive(GotCueNode, false);
        NGUITools.SetActive(NotGotCueNode, false);
        NGUITools.SetActive(CueObj, false);

        //球杆发光特效
        NGUITools.SetActive(CuesEffect.gameObject, false);
        CuesAni.gameObject.SetActive(false);
        CuesAni.enabled = false;

        FragTex.gameObject.SetActive(false);
        CuesEffect.Stop();

        showCue = false;

        AudioManager.Instance.PlaySound(6, -1);

        //控制层级
        GetComponent<UIPanel>().depth = PopUpMenuBaseUI.Counts + 12;
    }

    //摇球完播放摇球特效
    public void ShowCuesEffect()
    {
        // Runs only when an open-box or activity sign-in UI is open. Elsewhere no glow plays and
        // the coins from an already-owned fragment are not awarded here.
        if (UIManager.Instance.ContainsUI(typeof(OpenBoxUI).Name) || UIManager.Instance.ContainsUI("ActivitySignUI"))
            StartCoroutine("WaitShowCuesEffect");
    }

    //等待选中球杆摇晃完成  播放球杆发光特效
    private IEnumerator WaitShowCuesEffect()
    {
        // Reveals the fragment, waits 0.2 s for the fade, then tints the glow and particles by
        // color. Color 1 uses CuesEffectColors[0], so Color must be at least 1 and within the
        // array.
        FragTex.gameObject.SetActive(true);
        CuesAlpha.PlayForward();
        yield return new WaitForSeconds(0.2f);
        CuesEct.color = CuesEffectColors[cue.Color - 1];
        ParticleMat.SetColor("_TintColor", CuesEffectColors[cue.Color - 1]);
        NGUITools.SetActive(CuesEffect.gameObject, true);
        CuesEffect.Play();
        CuesAni.enabled = true;

        // Coins is nonzero only after Init with fragId -1.
        if(Coins > 0)
        {
            MainRightTopUI.AddCoinsAndCash(Coins, 0, GoldorDiamondTrans);
        }
    }

    //播放关闭完成
    public void PlayHideOutFinished()
    {
        // The popup is destroyed first, then the open-box UI is re-shown.
        UIManager.Instance.DestroyUI(GetType().Name);

        if(UIManager.Instance.ContainsUI(typeof(OpenBoxUI).Name))
        {
            (UIManager.Instance.GetUI(typeof(OpenBoxUI).Name) as OpenBoxUI).SetBoxUIShow();
        }
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void OnPressCloseHandler()
    {
        // After Init, the first press switches from the fragment to the cue page and clears
        // showCue, so the next press hides.
        if (showCue)
        {
            showCue = false;
            NGUITools.SetActive(CueObj, true);
            NGUITools.SetActive(FragObj, false);
            // ResetToBeginning before PlayForward makes the fades replay from the start even if
            // they ran before.
            for (int i = 0; i < Alphas1.Length; i++)
            {
                Alphas1[i].ResetToBeginning();
                Alphas1[i].PlayForward();
            }
            for (int i = 0; i < Alphas2.Length; i++)
            {
                Alphas2[i].ResetToBeginning();
                Alphas2[i].PlayForward();
            }
            CueTex.mainTexture = FragTex.mainTexture;
            // The mask comes from the fragments owned for this cue. SetCuesEffectShow treats 15 as
            // complete.
            CueTex.material.SetInt("_Mask", CueFragsManager.Instance.GetFragsMask(cue.ID));

            CuesName.text = string.Format(JsonManager.Instance.languageConfigure[cue.Name], JsonManager.Instance.languageConfigure[46]);
            ForceLabel.text = JsonManager.Instance.GetAttributeStr(cue.Force);
            AimLabel.text = JsonManager.Instance.GetAttributeStr(cue.Aim);
            SpinLabel.text = JsonManager.Instance.GetAttributeStr(cue.Spin);
            TimeLabel.text = JsonManager.Instance.GetAttributeStr(cue.Time);
            TraceLabel.text = JsonManager.Instance.GetAttributeStr(cue.Trace);

            // Color 1 shows one skill icon; every other value shows both.
            if (cue.Color == 1)
            {
                NGUITools.SetActive(SkillIcon1, true);
                NGUITools.SetActive(SkillIcon2, false);
            }
            else
            {
                NGUITools.SetActive(SkillIcon1, true);
                NGUITools.SetActive(SkillIcon2, true);
            }
            SetCuesEffectShow(cue.ID);
        }
        else
        {
            UIManager.Instance.Hide(GetType().Name);
        }
    }

    /// <summary>
    /// 初始化（普通碎片打开显示）
    /// </summary>
    /// <param name="cueID"></param>
    /// <param name="coins"></param>
    /// <param name="fragId"></param>
    /// <param name="fromTheOpenBoxUI"></param>
    public void Init(int cueID, int coins, int fragId, bool fromTheOpenBoxUI)
    {
        //碎片贴图
        FragTex.mainTexture = Resources.Load<Texture2D>("Texture/Cues/" + cueID);

        if (!fromTheOpenBoxUI)
        {
            // The open-box art stays visible only when called from the open-box UI.
            NGUITools.SetActive(OpenBoxObj, false);
        }
        cue = JsonManager.Instance.findCueByID(cueID);

        Coins = 0;

        //获得碎片是-1，碎片合成是 0,1,2,3
        if (fragId == -1)
        {
            // fragId -1 means the fragment was already owned. A random quarter from 0 to 3 is
            // shown (the int upper bound of Random.Range is exclusive), and the coins passed in
            // become the payout.
            NGUITools.SetActive(AlreadyGotNode, true);
            fragId = Random.Range(0, 4);
            //获得金币显示
            CoinsNumberLabel.text = coins.ToString();
            Coins = coins;

            FragsAndBoxTrans.localPosition = new Vector3(FragsAndBoxTrans.localPosition.x, 125, 0);

            NotGotCueLabel.text = string.Empty;
            NotGotCueLabel2.text = string.Empty;
        }
        else
        {
            FragsAndBoxTrans.localPosition = new Vector3(FragsAndBoxTrans.localPosition.x, 60, 0);

            // Four or more owned fragments means the cue is complete.
            if (CueFragsManager.Instance.GetFragsNumber(cueID) >= 4)
            {
                NotGotCueLabel2.text = string.Empty;
                NGUITools.SetActive(GotCueNode, true);
                //点击弹出新球杆属性
                showCue = true;
            }
            else
            {
                // With fewer than four owned, a message gives the number still needed. Three owned
                // uses string 440 with 1; otherwise string 439 gets 4 minus the count, so 1 owned
                // gives 3.
                NGUITools.SetActive(NotGotCueNode, true);
                showCue = true;
                //碎片还剩几片
                if (CueFragsManager.Instance.GetFragsNumber(cueID) == 3)
                {
                    NotGotCueLabel.text = string.Format(JsonManager.Instance.languageConfigure[440], 1);
                    NotGotCueLabel2.text = string.Format(JsonManager.Instance.languageConfigure[440], 1);
                }
                else
                {
                    NotGotCueLabel.text = string.Format(JsonManager.Instance.languageConfigure[439], 4 - CueFragsManager.Instance.GetFragsNumber(cueID));
                    NotGotCueLabel2.text = string.Format(JsonManager.Instance.languageConfigure[439], 4 - CueFragsManager.Instance.GetFragsNumber(cueID));
                }
            }
        }
        // The texture holds four fragments side by side. For example, fragId 2 maps to uvRect x
        // 0.5 with width 0.25.
        FragTex.uvRect = new Rect(fragId * 0.25f, 0, 0.25f, 1);

        GotFragLabel.text = string.Format(JsonManager.Instance.languageConfigure[435], string.Format(JsonManager.Instance.languageConfigure[cue.Name], JsonManager.Instance.languageConfigure[46]));
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public override void Hide()
    {
        HideOut.PlayForward();
        MaskTweenAlpha.PlayReverse();
    }

    //免费技能按钮点击事件
    public void OnPressFreeButtonHandler()
    {
        // Opens a tooltip anchored to the first skill icon with a fixed item id. The line-skill
        // handler below does the same with the second icon.
        UIManager.Instance.CreateUI(typeof(ItemTipsUI).Name, SkillIcon1.transform as Transform, true);
        (UIManager.Instance.GetUI(typeof(ItemTipsUI).Name) as ItemTipsUI).Init(631, ItemTipsMode.DOWN);
    }

    //加线技能按钮点击事件
    public void OnPressLineButtonHandler()
    {
        UIManager.Instance.CreateUI(typeof(ItemTipsUI).Name, SkillIcon2.transform as Transform, true);
        (UIManager.Instance.GetUI(typeof(ItemTipsUI).Name) as ItemTipsUI).Init(632, ItemTipsMode.DOWN);
    }

    //展示一套球杆
    void SetCuesEffectShow(int cueid)
    {
        // This local lookup by id shadows the cue field set by Init.
        CueConfigure cue = JsonManager.Instance.findCueByID(cueid);
        // The animated display runs only for Color 3 with mask 15. Sprite names derive from the
        // id: cue 205, for example, uses '205_001' and '205_100' and the animation prefixes
        // '205_0' and '205_1'.
        if (cue.Color == 3 && CueTex.material.GetInt("_Mask") == 15)
        {
            NGUITools.SetActive(CueAni1.gameObject, true);
            NGUITools.SetActive(CueAni2.gameObject, true);
            NGUITools.SetActive(sprAni1.gameObject, true);
            NGUITools.SetActive(sprAni2.gameObject, true);
            CueAni1.spriteName = cueid + "_001";
            CueAni2.spriteName = cueid + "_100";
            sprAni1.namePrefix = cueid + "_0";
            sprAni2.namePrefix = cueid + "_1";
        }
    }

    /// <summary>
    /// 活动签到 球杆UI显示到获取球杆页
    /// </summary>
    /// <param name="cueid"></param>
    public void OnPressOpenActivtyCuesUI(int cueid)
    {
        NotGotCueLabel.gameObject.SetActive(false);

        //关闭开箱子音乐声
        AudioManager.Instance.StopSound(6);

        // Moves the slide tweens' endpoints to y -50. This affects only show and hide plays
        // started after this call.
        ShowIn.to.y = -50;
        HideOut.from.y = -50;
        CueTex.mainTexture = Resources.Load<Texture2D>("Texture/Cues/" + cueid);
        CueConfigure cue = JsonManager.Instance.findCueByID(cueid);
        CuesName.text = string.Format(JsonManager.Instance.languageConfigure[cue.Name], JsonManager.Instance.languageConfigure[46]);
        ForceLabel.text = JsonManager.Instance.GetAttributeStr(cue.Force);
        AimLabel.text = JsonManager.Instance.GetAttributeStr(cue.Aim);
        SpinLabel.text = JsonManager.Instance.GetAttributeStr(cue.Spin);
        TimeLabel.text = JsonManager.Instance.GetAttributeStr(cue.Time);
        TraceLabel.text = JsonManager.Instance.GetAttributeStr(cue.Trace);

        // Color 0 has no skills, so both icons hide and the stats rise to y -50. Any other color
        // keeps the stats at y -142, below the icons.
        if (cue.Color != 0)
        {
            if (cue.Color == 1)
            {
                NGUITools.SetActive(SkillIcon1, true);
                NGUITools.SetActive(SkillIcon2, false);
            }
            else
            {
                NGUITools.SetActive(SkillIcon1, true);
                NGUITools.SetActive(SkillIcon2, true);
            }
            Attribute.localPosition = new Vector3(-194, -142f, 0);
        }
        else
        {
            NGUITools.SetActive(SkillIcon1, false);
            NGUITools.SetActive(SkillIcon2, false);
            Attribute.localPosition = new Vector3(-194, -50f, 0);
        }

        //如果是普通球杆获取球杆 活动活动类型签到弹窗
        if(UIManager.Instance.ContainsUI(typeof(PopUpActivityUI).Name)) {
            // With the activity UI open, the cue node shifts to x 120.
            CueObj.transform.localPosition = new Vector3(120, 0, 0);
        }

        //展示一套球杆
        // Marks all four fragments owned so the full cue is drawn.
        CueTex.material.SetInt("_Mask", 15);
        SetCuesEffectShow(cueid);

        NGUITools.SetActive(CueObj, true);
        NGUITools.SetActive(FragObj, false);
        // Only Alphas2 replays on this path.
        for (int i = 0; i < Alphas2.Length; i++)
        {
            Alphas2[i].ResetToBeginning();
            Alphas2[i].PlayForward();
        }
    }

    /// <summary>
    /// 活动签到 （将球杆特效动画打开）
    /// </summary>
    public void SetActivity_SignInShow() {
        // Turns on the fragment, box art and glow directly, without the 0.2 s delay, the color
        // tint or the coin award of ShowCuesEffect.
        NotGotCueNode.SetActive(true);
        FragTex.gameObject.SetActive(true);
        OpenBoxObj.SetActive(true);

        CuesEct.gameObject.SetActive(true);
        NGUITools.SetActive(CuesEffect.gameObject, true);
        CuesEffect.Play();
    }
}
