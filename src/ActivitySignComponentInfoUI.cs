/*
 * Popup that shows one cue's picture, name and attribute values. InitData fills the fields from
 * the cue configuration, and Show chooses the description text and the fragment icon by whether
 * ActivitySignUI is open. Closing plays the HideOut tween, and PlayHideOutFinished destroys the
 * UI.
 */
using UnityEngine;

public class ActivitySignComponentInfoUI : BaseUI
{
    public TweenPosition ShowIn;
    public TweenPosition HideOut;
    public UITexture CuesIcon;
    public UILabel CuesName;
    public UILabel ForcePoint;
    public UILabel AimPoint;
    public UILabel SpinPoint;
    public UILabel TimePoint;
    public UILabel TracePoint;
    public UISprite BackGround;
    public UISprite fragsCuesIcon;
    public UILabel Des;
    public GameObject[] HideObj;
    public Transform Node;
    public UILabel ActivityCueName;
    public GameObject Back;
	
    public override void Show()
    {
        // Outside ActivitySignUI, the fragment icon is hidden and description entry 691 is used;
        // inside it, the icon is shown with entry 508.
        if (!UIManager.Instance.ContainsUI("ActivitySignUI"))
        {
            NGUITools.SetActive(fragsCuesIcon.gameObject, false);
            Des.text = JsonManager.Instance.languageConfigure[691];
        }
        else
        {
            NGUITools.SetActive(fragsCuesIcon.gameObject, true);
            Des.text = JsonManager.Instance.languageConfigure[508];
        }
        NGUITools.SetActive(Back, false);
        ShowIn.PlayForward();
        // Puts the panel 100 above PopUpMenuBaseUI.Counts, so it draws over panels at lower
        // depths.
        GetComponent<UIPanel>().depth = PopUpMenuBaseUI.Counts + 100;
    }
    public void HideData()
    {
        for (int i = 0; i < HideObj.Length; i++)
        {
            HideObj[i].SetActive(false);
        }
        BackGround.spriteName = "bg5";
    }
    public void InitData(int cueid)
    {
        // The texture name is the cue id itself; for example, id 12 loads "Texture/Cues/12".
        CuesIcon.mainTexture = Resources.Load<Texture2D>("Texture/Cues/" + cueid);
        CueConfigure cue = JsonManager.Instance.findCueByID(cueid);      
        // The cue's name text is used as a format string, with language entry 46 inserted.
        CuesName.text = string.Format(JsonManager.Instance.languageConfigure[cue.Name], JsonManager.Instance.languageConfigure[46]);
        ActivityCueName.text = JsonManager.Instance.languageConfigure[cue.Name];
        ForcePoint.text = JsonManager.Instance.GetAttributeStr(cue.Force);
        AimPoint.text = JsonManager.Instance.GetAttributeStr(cue.Aim);
        SpinPoint.text = JsonManager.Instance.GetAttributeStr(cue.Spin);
        TimePoint.text = JsonManager.Instance.GetAttributeStr(cue.Time);
        TracePoint.text = JsonManager.Instance.GetAttributeStr(cue.Trace);
        ActivityCueName.gameObject.SetActive(false);
    }

    public void PlayHideOutFinished()
    {
        UIManager.Instance.DestroyUI("ActivitySignComponentInfoUI");
    }
    /// <summary>
    /// Only starts HideOut; the UI is destroyed in PlayHideOutFinished, not here.
    /// </summary>
    public void OnPressCloseHandler()
    {
        HideOut.PlayForward();
    }
}
