/*
 * Slide-in options menu. Show activates the object, tweens it in and sets bShowIn. Hide tweens it
 * back and clears the flag. _hide deactivates the object only while bShowIn is false, so a Show
 * that comes after a Hide keeps it visible. The options, cues and close buttons all simply hide
 * this menu by name.
 */
using UnityEngine;
using Protocol;

public class GameSceneRightTopOptionUI : BaseUI
{
    public TweenPosition ShowIn;

    private bool bShowIn = false;
    #region UnityEngine
    void Start()
    {

    }

    public override void Show()
    {
        base.Show();
        NGUITools.SetActive(gameObject, true);
        ShowIn.PlayForward();
        bShowIn = true;
    }

    public override void Hide()
    {
        base.Hide();
        ShowIn.PlayReverse();
        bShowIn = false;
    }

    public void _hide()
    {
        if (!bShowIn)
        {
            NGUITools.SetActive(gameObject, false);
        }
    }
    #endregion

    #region handler
    public void OnPressOptionsHandler()
    {
        UIManager.Instance.Hide("GameSceneRightTopOptionUI");
    }

    public void OnPressCuesHandler()
    {
        UIManager.Instance.Hide("GameSceneRightTopOptionUI");
    }

    public void OnPressCloseHandler()
    {
        UIManager.Instance.Hide("GameSceneRightTopOptionUI");
    }

    public void OnPressLeaveHandler()
    {
        if(NewGameManager.Instance.PlayWithAI)
        {
            // Reports an empty winner id when leaving an AI match.
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayWithAIResult(string.Empty);
        }
        else
        {
            PlayerIORoomSessionManager.Instance.SendMsg(new ReqExitGame());
        }
        // PlayWithAI is cleared before GameStart loads, so later code no longer treats the session
        // as an AI match.
        NewGameManager.Instance.PlayWithAI = false;
        GameScenesManager.Instance.LoadScene("GameStart", () =>
        {
        });
    }

    public void OnPress3DHandler()
    {
        SetCamera();
    }
    private void SetCamera()
    {
    }
    #endregion
}
