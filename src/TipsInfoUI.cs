/*
 * Small banner anchored to the bottom-right. Init sizes its background to the text, Show slides it
 * in, and the static WaitHide coroutine slides it out after a delay if the banner still exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class TipsInfoUI : BaseUI {
    public TweenPosition showPos;
    public TweenPosition hidePos;
    public UILabel info;
    public UISprite sprite;

    public override void Show()
    {
        showPos.ResetToBeginning();
        showPos.PlayForward();
    }

    /// <summary>
    /// Static, so it has to be run through some MonoBehaviour's StartCoroutine. It looks the banner
    /// up again after the wait because the banner may have been destroyed in the meantime.
    /// </summary>
    public static IEnumerator WaitHide(float timer)
    {
        yield return new WaitForSeconds(timer);
        if (UIManager.Instance.ContainsUI("TipsInfoUI"))
        {
            TipsInfoUI ti = UIManager.Instance.GetUI("TipsInfoUI") as TipsInfoUI;
            if (ti != null)
            {
                ti.hidePos.PlayForward();

            }
        }

    }

    public void Init(string val)
    {
        info.text = val;
        // Background width is the text width plus 20, with the label at x 10, leaving 10 on each
        // side. Beyond 400 the width is capped and the background is made 4 taller.
        sprite.width = info.width + 20;
        if (sprite.width >= 400)
        {
            sprite.width = 400;
            sprite.height += 4;
        }
        info.gameObject.transform.localPosition = new Vector3(10, info.gameObject.transform.localPosition.y, info.gameObject.transform.localPosition.z);
    }

    public void OnDestroy()
    {
        UIManager.Instance.DestroyUI("TipsInfoUI");
    }

    public static void LoadTipsInfoUI()
    {
        // No banner is created in the GameStart scene.
        if (SceneManager.GetActiveScene().name != "GameStart")
        {
            UIManager.Instance.CreateUI("TipsInfoUI", UIManager.Instance.RightBottom, true);
        }
    }
}
