/*
 * Shows a cue's five stat bars, name and description, with tweens and a light flash around it.
 * Init runs first: it tints the effects for the cue id, fills the stats, stores CuesId and loads
 * the cue texture from Texture/Tech/Cues, showing the cue and mark with the info panel hidden.
 * From there, OnPressShowInCuesInfoUI tweens the stored cue into the info view, while
 * OnPressCuesInfoUI places any given cue there directly. IsShowCuesLight sets a flag that Update
 * uses to play the CuesLight textures one step at a time.
 */
using UnityEngine;
using System.Text;

public class PopUpTechnologyCueInfoUI : BaseUI {

    public UILabel ForceLabel;
    public UILabel AimLabel;
    public UILabel SpinLabel;
    public UILabel TimeLabel;
    public UILabel TraceLabel;
    public UILabel NameLabel;
    public UILabel DesLabel;
    public UITexture CueSpr;
    public TweenPosition cuePosShowIn;
    public TweenPosition cuePosHideOut;
    public TweenScale cueScale;
    public Transform cueInfoTran;
    public Transform cueinfoMark;
    public Transform cueTran;
    public Transform cueMrak;
    public TweenAlpha[] alphas; 
    public TweenAlpha CuesAlpha;
    public TweenAlpha CuesSprAniAlpha;
    public TweenScale cueScaleNormal;
    public Texture2D[] CuesLight;
    public UITexture cuesLightTex;
    public UISprite CuesParticleSpr;
    public UISprite CuesEdgeSpr;
    public Transform CuesTF;
    public TweenAlpha MarkAlpha;
    public TweenAlpha markShowIn;
    public UISprite CuesSpr;
    public UISpriteAnimation cuesSprAni;

    private float AnimateDeltaTime = 0.1f;
    private float LastPlayTime;
    private int count;
    private bool IsShowLight;
    private int CuesId;

    /// <summary>
    /// Starts the fly-in from the given position together with the scale tween; where the cue ends
    /// up is whatever destination cuePosShowIn already has.
    /// </summary>
    public void GetCues(Vector3 pos)
    {
        cuePosShowIn.from = pos;
        cuePosShowIn.PlayForward();
        cueScale.PlayForward();
    }

    /// <summary>
    /// Builds a ten-character bar for one stat: the value is clamped to 0..10 and that many leading
    /// characters become '1', the rest stay '0'; for example 3 gives "1110000000" and 14 gives
    /// "1111111111".
    /// </summary>
    private string GetAttributeStr(int x)
    {
        if (x > 10)
        {
            x = 10;
        }
        if (x < 0)
        {
            x = 0;
        }
        StringBuilder str = new StringBuilder("0000000000");
        for (int i = 0; i < x; i++)
        {
            str[i] = '1';
        }
        return str.ToString();
    }

    /// <summary>
    /// Must run before OnPressShowInCuesInfoUI, which reuses the CuesId stored here.
    /// </summary>
    public void Init(int cuesID, int index)
    {
        CuesId = cuesID;
        SetCuesEffectColor(cuesID);
        CuesEdgeSpr.spriteName = cuesID.ToString();
        NGUITools.SetActive(CuesSpr.gameObject, false);
        cueInfoTran.gameObject.SetActive(false);
        cueTran.gameObject.SetActive(true);
        cueMrak.gameObject.SetActive(true);
        SetCuesInfo(cuesID, index);
        CueSpr.mainTexture = Resources.Load<Texture2D>("Texture/Tech/Cues/" + cuesID);
        NGUITools.SetActive(cuesLightTex.gameObject, false);      
    }
    
    private void SetCuesInfo(int cuesID, int index)
    {
        CueConfigure conf = JsonManager.Instance.findCueByID(cuesID);
        ForceLabel.text = GetAttributeStr(conf.Force);
        AimLabel.text = GetAttributeStr(conf.Aim);
        SpinLabel.text = GetAttributeStr(conf.Spin);
        TimeLabel.text = GetAttributeStr(conf.Time);
        TraceLabel.text = GetAttributeStr(conf.Trace);
        // The name entry is used as a format string whose single argument is language entry 46.
        NameLabel.text = string.Format(JsonManager.Instance.languageConfigure[conf.Name], JsonManager.Instance.languageConfigure[46]);
        // The description comes from the technology entry at index, not from the cue config.
        DesLabel.text = JsonManager.Instance.languageConfigure[JsonManager.Instance.technologyConfigure[index].CueInfo];
        // Animation frame names are prefixed with the cue id followed by "_0".
        cuesSprAni.namePrefix = cuesID + "_0";
    }

    public void IsShowCuesLight()
    {
        IsShowLight = true;
    }

    /// <summary>
    /// While IsShowLight is set, advances one texture every AnimateDeltaTime seconds. count is
    /// incremented before it is used, so with four textures the frames shown are 1, 2 and 3; when
    /// count reaches 4 it resets to 0, the flag clears and the light texture is hidden.
    /// </summary>
    void Update()
    {
        if (IsShowLight)
        {
            if (Time.time - LastPlayTime < AnimateDeltaTime)
            {
                return;
            }

            LastPlayTime = Time.time;
            count++;
            if (count == CuesLight.Length)
            {
                count = 0;
                IsShowLight = false;             
                NGUITools.SetActive(cuesLightTex.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(cuesLightTex.gameObject, true);
                cuesLightTex.mainTexture = CuesLight[count];
            }
        }
    }

    public void OnPressCloseHandler()
    {
        UIManager.Instance.DestroyUI("PopUpTechnologyCueInfoUI");
    }

    /// <summary>
    /// Switches from the intro view to the info view for the cue stored by Init. The effect sprites
    /// are hidden, the texture swaps to the one under Texture/Cues, and the cue tweens to CuesTF
    /// while the info fades in.
    /// </summary>
    public void OnPressShowInCuesInfoUI()
    {
        NGUITools.SetActive(cuesSprAni.gameObject, true);
        NGUITools.SetActive(cueInfoTran.gameObject, true);
        NGUITools.SetActive(cueTran.gameObject, true);
        NGUITools.SetActive(cueMrak.gameObject, false);
        NGUITools.SetActive(cuesLightTex.gameObject, false);
        NGUITools.SetActive(CuesEdgeSpr.gameObject, false);
        NGUITools.SetActive(CuesParticleSpr.gameObject, false);
        CueSpr.mainTexture = Resources.Load<Texture2D>("Texture/Cues/" + CuesId);
        // The hide-out target is read at press time, so the tween follows CuesTF's current local
        // position.
        cuePosHideOut.to = CuesTF.localPosition;
        CuesSpr.spriteName = CuesId.ToString();
        cuePosHideOut.PlayForward();
        MarkAlpha.PlayForward();
        cueScaleNormal.PlayForward();
        for (int cur = 0; cur < alphas.Length; cur++)
        {
            alphas[cur].PlayForward();
        }       
    }

    /// <summary>
    /// Shows the info view for any cue right away. The cue is placed at CuesTF with unit scale
    /// instead of being tweened there, and CuesId is left as Init set it.
    /// </summary>
    public void OnPressCuesInfoUI(int cuesID,int index)
    {
        NGUITools.SetActive(cueinfoMark.gameObject, true);
        NGUITools.SetActive(cueMrak.gameObject, false);
        NGUITools.SetActive(cuesLightTex.gameObject, false);
        NGUITools.SetActive(CuesEdgeSpr.gameObject, false);
        NGUITools.SetActive(CuesParticleSpr.gameObject, false);
        NGUITools.SetActive(CuesSpr.gameObject, true);
        CueSpr.mainTexture = Resources.Load<Texture2D>("Texture/Cues/" + cuesID);
        SetCuesInfo(cuesID, index);
        CueSpr.transform.localPosition = CuesTF.localPosition;
        CueSpr.transform.localScale = Vector3.one;
        for (int cur = 0; cur < alphas.Length; cur++)
        {
            alphas[cur].PlayForward();
        }
        markShowIn.PlayForward();
        CuesAlpha.PlayForward();
        CuesSprAniAlpha.PlayForward();       
    }

    /// <summary>
    /// Sets the light and particle tint and the edge sprite height for each known cue id; ids other
    /// than 201 to 207 keep whatever values were set before.
    /// </summary>
    public void SetCuesEffectColor(int cueid)
    {
        if (cueid == 201)
        {
            CuesEdgeSpr.height=(int)(150);
            cuesLightTex.color = Color.cyan;
            CuesParticleSpr.color = Color.cyan;
        }
        else if (cueid == 202)
        {
            CuesEdgeSpr.height = (int)(150);
            cuesLightTex.color = Color.yellow;
            CuesParticleSpr.color = Color.yellow;
        }
        else if (cueid == 203)
        {
            CuesEdgeSpr.height = (int)(170);
            cuesLightTex.color = Color.green;
            CuesParticleSpr.color = Color.green;
        }
        else if (cueid == 204)
        {
            CuesEdgeSpr.height = (int)(150);
            cuesLightTex.color = Color.red;
            CuesParticleSpr.color = Color.red;
        }
        else if (cueid == 205)
        {
            CuesEdgeSpr.height = (int)(150);
            cuesLightTex.color = new Color(1, 0, 1);
            CuesParticleSpr.color = new Color(1, 0, 1);
        }
        else if (cueid == 206)
        {
            CuesEdgeSpr.height = (int)(170);
            cuesLightTex.color = Color.blue;
            CuesParticleSpr.color = Color.blue;
        }
        else if (cueid == 207)
        {
            CuesEdgeSpr.height = 145;
            cuesLightTex.color = new Color(237f / 255, 145f / 255, 33f / 255);
            CuesParticleSpr.color = new Color(237f / 255, 145f / 255, 33f / 255);
        }
    }
}
