/*
 * Free time-limited cue popup. Show stores the server time in Mark, fills the stats of the cue in
 * the static CueId along with a lifetime label, and starts with the claim button disabled and
 * greyed. Update runs at most once per second: it reads the last claim time stored in PlayerPrefs
 * under a per-server key and shows the countdown text MathHelper returns. When that text is empty
 * it enables the button. Claiming passes a new CueAsset from FreeCueAssets to
 * NewTimeLimitCue.OnPressUseBtn and disables the button.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PopupFreeCueUI : BaseUI {
	
	public TweenScale ShowIn;
	public TweenScale HideOut;
	public TweenAlpha MaskAlpha;
	
	public UILabel Timer;
	public UILabel CueName;
	public Transform Cue_time_limit;
	public UITexture CueTexture;

	public UILabel Force;
	public UILabel Aim;
	public UILabel Spin;
	public UILabel Time;
	public UILabel Trace;

	public UIButton ClaimBtn;
	public UILabel ClaimLabel;
	public UILabel Centerlabel;

	public static List<CueAsset> CueAssets = new List<CueAsset>();

	public static int CueId = 36;
	public static DateTime Mark;
	/// <summary>
	/// These two throttle Update; starting lastTime at -1 lets the first frame pass, since
	/// Time.time is never negative.
	/// </summary>
	private float deltaTime = 1f;
	private float lastTime = -1f;
	
	public override void Show()
	{
		Mark = TimeManager.Instance.ServerTime;
		InitData(CueId);
		ClaimBtn.isEnabled = false;
		ClaimLabel.color = new Color(0.8f,0.8f,0.8f,1f);
		ShowIn.PlayForward();
		MaskAlpha.PlayForward();
	}
	
	public override void Hide()
	{
		HideOut.PlayForward();
		MaskAlpha.PlayReverse();
	}

	void Update() {
		if (UnityEngine.Time.time - lastTime < deltaTime)
		{
			return;
		}
		lastTime = UnityEngine.Time.time;
		// The per-server key must hold a parseable date; a missing key gives an empty string,
		// which DateTime.Parse rejects with an exception.
		if(!(MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.OneDayCountDown(DateTime.Parse(PlayerPrefs.GetString("ActivityRewardClaimTime" + PlayerDataManager.Instance.currRoledata.serverID)))) == string.Empty))
		{
			Timer.text = MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.OneDayCountDown(DateTime.Parse(PlayerPrefs.GetString("ActivityRewardClaimTime" + PlayerDataManager.Instance.currRoledata.serverID)))) +" "+JsonManager.Instance.languageConfigure[744];
		}
		else
		{
			if(Timer.text != string.Empty)
			{
				Timer.text = string.Empty;
			}
			// The check keeps the colour change and the enabling to a single step.
			if(!ClaimBtn.isEnabled)
			{
				ClaimLabel.color = Color.white;
				ClaimBtn.isEnabled = true;
			}
		}
	}
	private void InitData(int cueID)
	{
		CueConfigure cue = JsonManager.Instance.findCueByID(cueID);
		// Integer division by 1440: the LifeTime of 2880 set in FreeCueAssets gives 2.
		Centerlabel.text = string.Format(JsonManager.Instance.languageConfigure[741], FreeCueAssets().LifeTime/1440);
		CueName.text = string.Format (JsonManager.Instance.languageConfigure[cue.Name], JsonManager.Instance.languageConfigure[46]);
		// Moves the marker right from its current x by the name label's width plus 20.
		Cue_time_limit.transform.localPosition = new Vector3 (CueName.width + Cue_time_limit.transform.localPosition.x + 20,Cue_time_limit.transform.localPosition.y,0);
		CueTexture.mainTexture = Resources.Load<Texture2D>("Texture/Cues/"+cueID);
		
		Force.text = JsonManager.Instance.GetAttributeStr(cue.Force);
		Aim.text = JsonManager.Instance.GetAttributeStr(cue.Aim);
		Spin.text = JsonManager.Instance.GetAttributeStr(cue.Spin);
		Time.text = JsonManager.Instance.GetAttributeStr(cue.Time);
		Trace.text = JsonManager.Instance.GetAttributeStr(cue.Trace);
	}
	
	public void OnPressCloseHandler()
	{
		UIManager .Instance.Hide("PopupFreeCueUI");
	}
	
	public void PlayHideOutFinished()
	{
		UIManager.Instance.DestroyUI("PopupFreeCueUI");
	}

	public void OnPressReceiveCueHanlder()
	{
		NewTimeLimitCue.Instance.OnPressUseBtn(FreeCueAssets());
		ClaimBtn.isEnabled = false;
	}

	public static CueAsset FreeCueAssets()
	{
		// Builds a new asset on each call, stamped with the current server time and zero uses.
		CueAsset cue = new CueAsset{GotTime = TimeManager.Instance.ServerTime,Id = CueId,
			UsedTimes = 0,LifeTime = 2880};
		return cue;
	}

	/// <summary>
	/// Closes this popup and clears ShopCuesUI.IsFristPage before creating ShopCuesUI; it hides
	/// MainRightTopUI's free reward object only if that UI exists.
	/// </summary>
	public void SetClaimRewardUIshow()
	{
		OnPressCloseHandler();
		ShopCuesUI.IsFristPage = false;
		UIManager.Instance.CreateUI("ShopCuesUI");
		if(UIManager.Instance.ContainsUI("MainRightTopUI"))
		{
			(UIManager.Instance.GetUI("MainRightTopUI") as MainRightTopUI).FreeRewardTweenPos.gameObject.SetActive(false);
		}
	}
}
