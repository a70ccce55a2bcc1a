/*
 * Shows a promotional popup for one randomly chosen ad and can jump to the UI that the ad points
 * at. PopUpAds loads the ad and parses its openUI text into the static uiName and num. For
 * activity ads it first waits until the activity UI and activities are ready, and for every ad it
 * waits until the seven-day sign-in UI has closed. OpenPopUpAdsUI then creates the popup and gives
 * it the texture and the raw target. A later Goto press reads the same static fields, so a newer
 * PopUpAds call replaces what an older popup would open.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using PlayerIOClient;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using AssemblyCSharpFirstpass;

/// <summary>
/// Pops up ads UI.
/// 弹出广告弹窗
/// </summary>
public class PopUpAdsUI : BaseUI {
    public TweenScale ShowIn;
    public TweenScale HideOut;
    public TweenAlpha MaskTweenAlpha;
    public GameObject GotoButton;
    public UITexture Texture;

    //是否显示到最大
    private bool ShowFinished = false;
    //打开的UI名字
    public string OpenUIName = string.Empty;
    //广告配置器
    private static AdsConfigure adsConfigure;
    //信息
    private static string uiName;
    /// <summary>
    /// The count after the last '#' in the ad's openUI text, or 0 when there is none. Like uiName,
    /// it is static and so shared by every instance.
    /// </summary>
    private static int num;

    void Start() {
        // An ad with no openUI hides the Goto button, so OnPressGotoHandler is reached from that
        // button only when a target exists.
        if(string.IsNullOrEmpty(OpenUIName)) {
            NGUITools.SetActive(GotoButton, false);
        }
    }

    public override void Show()
    {
        ShowIn.PlayForward();
        MaskTweenAlpha.PlayForward();

        AudioManager.Instance.PlaySound(5, 0.5f);
    }

    public override void Hide()
    {
        HideOut.PlayForward();
        MaskTweenAlpha.PlayReverse();
    }

    public void PlayHideOutFinished()
    {
        UIManager.Instance.DestroyUI(GetType().Name);
    }

    public void PlayShowInFinished()
    {
        ShowFinished = true;
    }

    public void OnPressCloseHandler()
    {
        // Presses are ignored until PlayShowInFinished flags the show tween as done, so a hide
        // never starts over a half-played show.
        if(!ShowFinished) return;
        UIManager.Instance.Hide(GetType().Name);
    }

    public void OnPressGotoHandler() {
        // For activity ads num is 1-based. For example, 'PopUpActivityUI#3' opens the activity UI
        // and creates item index 2.
        if(uiName == "PopUpActivityUI") {
            UIManager.Instance.CreateUI(uiName);
            (UIManager.Instance.GetUI(uiName) as PopUpActivityUI).CreateActivityItem(num - 1);
        } else if(uiName == typeof(ShopUI).Name) {
            // For the shop, num picks the tab in CreateShopUI. Every other target opens with no
            // argument.
            CreateShopUI(uiName, num);
        } else {
            UIManager.Instance.CreateUI(uiName);
        }
        
        UIManager.Instance.Hide(GetType().Name);
    }

    //等待活动ui显示完成并且活动结束
    static IEnumerator WaitLoadActivity(System.Action callback) {
        // Polls once per frame until the activity UI has loaded and the activities are prepared.
        // There is no timeout.
        while(!PopUpActivityUI.IsLoad || !ActivityManager.Instance.ActivitiesPrepared) {
            yield return null;
        }

        callback();
    }

    //等待七天签到ui关闭
    static IEnumerator WaitForCloseSevenDaysUI(System.Action callback) {
        // Polls each frame while UIManager still holds the seven-day sign-in UI.
        while(UIManager.Instance.ContainsUI(typeof(SevenDaysSignUI).Name)) {
            yield return null;
        }

        callback();
    }

    #region 静态
    /// <summary>
    /// 弹出广告弹窗(在持有广告组中，随机一定概率的广告)
    /// </summary>
    static public void PopUpAds() {
        adsConfigure = new AdsConfigure();
        adsConfigure.LoadOneRandomAd((Advertisement ad) => {
            // Throws if the text after the last "#" is not an integer.
            Analysis(ad.openUI, ref uiName, ref num);

            // The coroutines run on UIManager.Instance because these static methods have no
            // MonoBehaviour of their own to host them.
            if(uiName.Equals(typeof(PopUpActivityUI).Name)) {
                //等待活动UI载入 并 活动结束
                UIManager.Instance.StartCoroutine(WaitLoadActivity(() => {

                    //等待七天签到关闭
                    UIManager.Instance.StartCoroutine(WaitForCloseSevenDaysUI(() => {
                        OpenPopUpAdsUI(ad);
                    }));
                }));
            } else {
                //等待七天签到关闭
                UIManager.Instance.StartCoroutine(WaitForCloseSevenDaysUI(() => {
                    OpenPopUpAdsUI(ad);
                }));
            }
        });
    }

    static void OpenPopUpAdsUI(Advertisement ad) {
        // When the waits end, the ad is dropped rather than queued if the active scene is not
        // GameStart or the player is below level 10.
        if(!SceneManager.GetActiveScene().name.Equals("GameStart")) return;

        if(PlayerDataManager.Instance.currRoledata.userbase.Level < 10) return;

        UIManager.Instance.CreateUI(typeof(PopUpAdsUI).Name);
        PopUpAdsUI ui = UIManager.Instance.GetUI(typeof(PopUpAdsUI).Name) as PopUpAdsUI;

        // The instance gets the texture and the unparsed openUI text. The parsed target stays in
        // the static fields.
        ui.Texture.mainTexture = ad.Tex;
        ui.OpenUIName = ad.openUI;
    }

    /// <summary>
    /// 弹出广告弹窗（从文本中获得打开的UIName与个数）
    /// </summary>
    /// <param name="data"></param>
    /// <param name="UIName"></param>
    /// <param name="num"></param>
    static void Analysis(string data, ref string UIName, ref int num) {
        // 'ShopUI#2' splits at the last '#' into UIName 'ShopUI' and num 2. Null text, empty text
        // or text without a '#' yields the whole text (or empty) and num 0.
        int sep = string.IsNullOrEmpty(data) ? -1 : data.LastIndexOf("#");
        if(sep < 0) {
            UIName = data ?? string.Empty;
            num = 0;
            return;
        }
        // Using LastIndexOf lets the name itself contain '#'. For example, 'A#B#1' gives 'A#B' and
        // 1.
        UIName = data.Substring(0, sep);
        num = int.Parse(data.Substring(sep + 1));
    }
    #endregion

    #region 游戏商店
    void CreateShopUI(string uiName, int index) {
        UIManager.Instance.CreateUI(uiName);
        ShopUI ui = UIManager.Instance.GetUI(uiName) as ShopUI;
        // Index 0 opens the gold tab, 1 box, 2 diamond and 3 gift. Any other value, including the
        // 0 left by a target without '#', falls back to gold.
        switch(index) {
            case 0:
                ui.OnPressGoldHandler();
                break;

            case 1:
                ui.OnPressBoxHanlder();
                break;

            case 2:
                ui.OnPressDiamondHandler();
                break;

            case 3:
                ui.OnPressGiftHanlder();
                break;

            default:
                ui.OnPressGoldHandler();
                break;
        }
    }
    #endregion
}
