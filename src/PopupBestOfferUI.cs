/*
 * Half-price cue offer. The static HalfPricCue picks a random cue from NewTimeLimitCue's
 * half-price list and stores its id and asset. Show then fills the popup from that id's
 * configuration with the full and halved price. Update refreshes the countdown text every frame
 * and disables the buy button once the countdown string is empty. Buying compares cash with the
 * half price and queues a WarnningUI dialog that either leads to the shop or confirms the
 * purchase. PlayHideOutFinished destroys the popup.
 */
using System;
using UnityEngine;

public class PopupBestOfferUI : BaseUI {

	public TweenScale ShowIn;
	public TweenScale HideOut;
	public TweenAlpha MaskAlpha;

	public UILabel CueName;
	public UILabel timer;
	public UITexture CueTexture;

	public UILabel Force;
	public UILabel Aim;
	public UILabel Spin;
	public UILabel Time;
	public UILabel Trace;

	public UILabel CurrCuePrice;
	public UILabel CueHalfPrice;

	private int CueId;

	private int price;

	public UIButton BuyBtn;

	/// <summary>
	/// Stays -1 until HalfPricCue picks a cue; Show uses whatever value is here.
	/// </summary>
	public static int HalfPriceCueId = -1;
	public static CueAsset HalfPriceCue;

	public override void Show()
	{
		InitData(HalfPriceCueId);
		ShowIn.PlayForward();
		MaskAlpha.PlayForward();
	}

	public override void Hide()
	{
		HideOut.PlayForward();
		MaskAlpha.PlayReverse();
	}

	private void InitData(int cueID)
	{
		CueConfigure cue = JsonManager.Instance.findCueByID(cueID);
		CueName.text = string.Format(JsonManager.Instance.languageConfigure[cue.Name], JsonManager.Instance.languageConfigure[46]);
		CueTexture.mainTexture = Resources.Load<Texture2D>("Texture/Cues/"+cueID);

		Force.text = JsonManager.Instance.GetAttributeStr(cue.Force);
		Aim.text = JsonManager.Instance.GetAttributeStr(cue.Aim);
		Spin.text = JsonManager.Instance.GetAttributeStr(cue.Spin);
		Time.text = JsonManager.Instance.GetAttributeStr(cue.Time);
		Trace.text = JsonManager.Instance.GetAttributeStr(cue.Trace);

		price = cue.CostCash;
		CurrCuePrice.text =price.ToString();
		// Integer division, so a price of 999 shows 499.
		CueHalfPrice.text = (price/2).ToString();
	}

	void Update()
	{
		timer.text = JsonManager.Instance.languageConfigure[743] + " " + MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.BuyTimeLimitCueCounterDown(HalfPriceCueId));
		// The isEnabled check means the button is disabled once, when the countdown string first
		// comes back empty.
		if(MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.BuyTimeLimitCueCounterDown(HalfPriceCueId)) == string.Empty && BuyBtn.isEnabled)
		{
			BuyBtn.isEnabled  = false;
		}
	}

	public void OnPressCloseHandler()
	{
		UIManager .Instance.Hide("PopupBestOfferUI");
	}

	public void PlayHideOutFinished()
	{
		UIManager.Instance.DestroyUI("PopupBestOfferUI");
	}

	public void OnPressBuyCueHanlder()
	{
		// Uses the same integer halving as the display, so a price of 999 needs more than 498 cash
		// to pass.
		if(price/2> PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash)
		{
			// Not enough cash: confirming opens the shop via its diamond handler and hides both
			// the warning and ShopCuesUI; cancelling only hides the warning.
			WarnningStruct warn = new WarnningStruct(JsonManager.Instance.languageConfigure[421],JsonManager.Instance.languageConfigure[245],()=>{
				
				UIManager.Instance.CreateUI("ShopUI");
				ShopUI shop = UIManager.Instance.GetUI("ShopUI") as ShopUI;
				shop.OnPressDiamondHandler();
				UIManager.Instance.Hide("WarnningUI");
				UIManager.Instance.Hide("ShopCuesUI");
			},()=>{
				UIManager.Instance.Hide("WarnningUI");
			},1,0);
			WarnningUI.AddWarnning(warn);
			return;
		}
		else
		{
			// The confirm text is formatted with the full price, the half price and "50%".
			// Confirming plays a sound, hands the id to NewTimeLimitCue.OnPressBuyBtn and disables
			// the button.
			WarnningStruct warn1 = new WarnningStruct(string.Empty,string.Format(JsonManager.Instance.languageConfigure[546] , price.ToString() , (price/2).ToString(), "50%"),()=>{
				AudioManager.Instance.PlaySound(14,-1);
				NewTimeLimitCue.Instance.OnPressBuyBtn(HalfPriceCueId);
				BuyBtn.isEnabled = false;
				UIManager.Instance.Hide("WarnningUI");
			},()=>{
				UIManager.Instance.Hide("WarnningUI");
			},1,0);
			WarnningUI.AddWarnning(warn1);
		}
	}

	public static void HalfPricCue()
	{
		// A null or empty list leaves the previous pick in place; the int overload of Random.Range
		// excludes its upper bound, so the index is always valid.
		if(NewTimeLimitCue.Instance.HalfPriseCueList != null && NewTimeLimitCue.Instance.HalfPriseCueList.Count >0)
		{
			int CueListID = UnityEngine.Random.Range(0,NewTimeLimitCue.Instance.HalfPriseCueList.Count);
			HalfPriceCueId = NewTimeLimitCue.Instance.HalfPriseCueList[CueListID].Id;
			HalfPriceCue = NewTimeLimitCue.Instance.HalfPriseCueList[CueListID];
		}
	}
}
