/*
 * Shows one cue entry in the cue shop and handles its buttons. CreateCueInShopCuesUI looks up the
 * cue configuration by id, fills in the stats and a coin or cash price checked against the
 * player's balance, and records whether the cue is in NewTimeLimitCue's time-limited or half-price
 * lists. SetPageOnclickShow then shows or hides widgets according to the parent ShopCuesUI's
 * currentPage. Update ticks the limit and half-price countdowns each frame; when one runs out it
 * calls the expiry handlers and asks the parent to rebuild page 3. The button handlers queue
 * WarnningUI confirmation dialogs whose confirm delegates send buy, change or recharge requests.
 */
using UnityEngine;

/// <summary>
/// One instance per listed cue; the parent ShopCuesUI is looked up through UIManager by type name
/// rather than passed in.
/// </summary>
public class ShopCuesComponentUI : BaseUI
{
	/// <summary>
	/// Set by CreateCueInShopCuesUI and used as the id in every buy, use and recharge request and
	/// in the countdown checks.
	/// </summary>
	public int cueid = 0;
	
	/// <summary>
	/// Selects this entry's material from shopCuesUI.Mats; the CuesReair parameter of the same name
	/// hides this field inside that method.
	/// </summary>
	public int index = 0;
	
	public int realIndex = 0;
	
	public UILabel ForcePoint;
	
	public UILabel AimPoint;
	
	public UILabel SpinPoint;
	
	public UILabel TimePoint;
	
	public UILabel TracePoint;
	
	public UILabel CuesPrice;
	
	public UILabel LockLevelLimit;
	
	public UILabel CuesName;
	
	public UISprite BuyCostSpr;
	
	public UISprite BackGroundSpr;
	
	public UITexture CueSpr;
	
	public UISpriteAnimation sprAni1;
	
	public UISpriteAnimation sprAni2;
	
	public UISprite CueAni1;
	
	public UISprite CueAni2;
	
	public GameObject BuyButtonTrans;
	
	public GameObject LockTrans;
	
	public UIButton BuyBtn;
	
	public UIButton UseTrans;
	
	public GameObject GetTreasure;
	
	public UILabel UseLabel;
	
	public GameObject Repair;
	
	public UILabel DurabilityLabel;
	
	public GameObject Durability;
	
	public UISprite DurabilityIcon;
	
	public GameObject Free;
	
	public GameObject Line;
	
	public GameObject CuePrice;
	
	public GameObject FreeAndLine;
	
	public UIButton RepairBtn;
	
	public UISprite Half;
	
	public UILabel RepairCostLabel;
	
	public UISprite RareCuesBG;
	
	public UILabel FragmentLabel;
	
	public UIAtlas Atlas1;
	
	public UIAtlas Atlas2;
	
	public UISprite HalfpriceSpr;
	
	public Transform LimitCue;
	
	public UISprite LimitCueBg;
	
	public UILabel LimitCueLabel;
	
	public GameObject HalfPriceTimerObj;
	
	public Transform HalfPriceTimerIcon;
	
	public UILabel HalfpriceTimerLabel;
	
	public UILabel HalfPriceLabel;
	
	public UILabel HalfPriceDefaultPriceLabel;
	
	public UISprite HalfPriceIcon;
	
	public GameObject HalfPriceBuyBtn;
	
	/// <summary>
	/// Configuration record from JsonManager.findCueByID; it stays null until CreateCueInShopCuesUI
	/// runs, and most handlers read it without a check.
	/// </summary>
	private CueConfigure cue;
	
	private ShopCuesUI shopCuesUI;
	
	private string cueAssetPath = string.Empty;
	
	/// <summary>
	/// Filled by CurrCueIsLimitCue when this id is in TimeLimitCueListCanUse; read by Update and
	/// the page 3 layout for the remaining lifetime.
	/// </summary>
	private CueAsset CurrLimitCue = new CueAsset();
	
	/// <summary>
	/// Only CurrCueIsLimitCue sets this, and it only sets it to true, so Update also compares
	/// CurrLimitCue.Id with cueid before showing a countdown.
	/// </summary>
	private bool IsLimitCue = false;
	
	/// <summary>
	/// Filled by CurrCueIsHalfPriceCue from HalfPriseCueList and passed to MarkCueUsed when the
	/// page layout decides whether to show the half-price offer.
	/// </summary>
	private CueAsset HalfPriceAssets = new CueAsset();
	
	private bool IsHalfPriceCue = false;
	
	public int timers = 5;
	
	/// <summary>
	/// The five attribute transforms anchor the ItemTipsUI tooltips that the matching OnPress
	/// handlers open.
	/// </summary>
	public Transform ForceTrans;
	
	public Transform AimTrans;
	
	public Transform SpinTrans;
	
	public Transform TimeTrans;
	
	public Transform TraceTrans;

	private void Start()
	{
		// The parent may not be registered yet; CreateCueInShopCuesUI repeats this lookup when
		// shopCuesUI is still null.
		if (UIManager.Instance.ContainsUI(typeof(ShopCuesUI).Name))
		{
			shopCuesUI = UIManager.Instance.GetUI(typeof(ShopCuesUI).Name) as ShopCuesUI;
		}
		HalfpriceSpr.transform.localScale = Vector3.one;
		// Narrows the half-price badge on wider screens, e.g. screenRationToNormal 1.2 gives an x
		// scale of 0.8, and 1.0 leaves it at 1.
		HalfpriceSpr.transform.localScale = new Vector3(1f - (UIManager.screenRationToNormal - 1f), 1f, 1f);
		// Gives the two effect atlases their materials; SetCuesEffectShow later assigns Atlas1 or
		// Atlas2 to the animated cue sprites.
		Atlas1.spriteMaterial = Resources.Load<Material>("Material/CuesEffectAtlas2");
		Atlas2.spriteMaterial = Resources.Load<Material>("Material/RareCuesAtlas2");
	}

	/// <summary>
	/// Entry point for filling the entry. The parent list calls it with the cue id and the material
	/// slot index.
	/// </summary>
	public void CreateCueInShopCuesUI(int id, int index, int realIndex)
	{
		BuyCostSpr.transform.localPosition = new Vector3(7f, BuyCostSpr.transform.localPosition.y, BuyCostSpr.transform.localPosition.z);
		cueid = id;
		this.index = index;
		this.realIndex = realIndex;
		if (UIManager.Instance.ContainsUI(typeof(ShopCuesUI).Name))
		{
			if (shopCuesUI == null)
			{
				shopCuesUI = UIManager.Instance.GetUI(typeof(ShopCuesUI).Name) as ShopCuesUI;
			}
			// Each entry gets its own material from the parent's array; SetCueMask later writes
			// the "_Mask" property on it.
			CueSpr.material = shopCuesUI.Mats[index];
		}
		cue = JsonManager.Instance.findCueByID(id);
		ForcePoint.text = JsonManager.Instance.GetAttributeStr(cue.Force);
		AimPoint.text = JsonManager.Instance.GetAttributeStr(cue.Aim);
		SpinPoint.text = JsonManager.Instance.GetAttributeStr(cue.Spin);
		TimePoint.text = JsonManager.Instance.GetAttributeStr(cue.Time);
		TracePoint.text = JsonManager.Instance.GetAttributeStr(cue.Trace);
		// The cue's language string is a format that receives languageConfigure[46] as its
		// argument.
		CuesName.text = string.Format(JsonManager.Instance.languageConfigure[cue.Name], JsonManager.Instance.languageConfigure[46]);
		LockLevelLimit.text = JsonManager.Instance.languageConfigure[128] + " " + cue.OpenLevel;
		BuyCostSpr.transform.localPosition = new Vector3(10f, BuyCostSpr.transform.localPosition.y, 0f);
		// A nonzero coin cost makes this a coin cue. Otherwise the cue is priced in cash, and only
		// in that case are the half-price labels filled.
		if (cue.CostCoins != 0L)
		{
			BuyCostSpr.spriteName = "gold";
			// The buy button is disabled only when the cost is strictly greater than the balance,
			// so a cost equal to the balance can still be bought.
			if (cue.CostCoins > PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins)
			{
				CuesPrice.color = Color.red;
				BuyBtn.isEnabled = false;
			}
			else
			{
				CuesPrice.color = Color.white;
				BuyBtn.isEnabled = true;
			}
			CuesPrice.text = cue.CostCoins.ToString();
		}
		else
		{
			BuyCostSpr.spriteName = "cash";
			HalfPriceIcon.spriteName = "cash";
			CuesPrice.text = cue.CostCash.ToString();
			// Integer division rounds down, e.g. a cash cost of 75 shows 37 as the half price;
			// OnPressHalfPriceBuyHandler checks against the same value.
			HalfPriceLabel.text = (cue.CostCash / 2).ToString();
			HalfPriceDefaultPriceLabel.text = cue.CostCash.ToString();
			if (cue.CostCash > PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash)
			{
				CuesPrice.color = Color.red;
				BuyBtn.isEnabled = false;
			}
			else
			{
				CuesPrice.color = Color.white;
				BuyBtn.isEnabled = true;
			}
		}
		// Places the currency icon at half the price label's width, after the text has been set,
		// e.g. a width of 61 gives x = 30 by integer division.
		BuyCostSpr.transform.localPosition = new Vector3(CuesPrice.width / 2, BuyCostSpr.transform.localPosition.y, BuyCostSpr.transform.localPosition.z);
		cueAssetPath = "Texture/Cues/" + id;
		CueSpr.mainTexture = Resources.Load<Texture2D>(cueAssetPath);
		FreeAndLine.transform.localPosition = new Vector3(-395f, 18f, 0f);
		// The rarity tags are placed just after the name: -395 scaled by the screen ratio plus the
		// name label's width, e.g. ratio 1 and width 120 gives x = -275.
		FreeAndLine.transform.localPosition = new Vector3(FreeAndLine.transform.localPosition.x * UIManager.screenRationToNormal + (float)CuesName.width, FreeAndLine.transform.localPosition.y, 0f);
		LimitCue.localPosition = new Vector3(-335f, 18f, 0f);
		// The limited-time badge uses the same rule from -335, e.g. ratio 1 and width 120 gives x
		// = -215.
		LimitCue.localPosition = new Vector3(LimitCue.localPosition.x * UIManager.screenRationToNormal + (float)CuesName.width, LimitCue.localPosition.y, 0f);
		// These widgets start hidden because a reused entry may still show them from an earlier
		// cue; the page layout re-enables whichever apply.
		LimitCue.gameObject.SetActive(false);
		HalfPriceTimerObj.SetActive(false);
		HalfpriceSpr.gameObject.SetActive(false);
		HalfPriceBuyBtn.SetActive(false);
		// The limit and half-price lookups must run before SetPageOnclickShow, which reads
		// CurrLimitCue and HalfPriceAssets.
		CurrCueIsLimitCue(id);
		CurrCueIsHalfPriceCue(id);
		SetPageOnclickShow();
	}

	private void Update()
	{
		// A cue that is both time-limited and half-price takes the half-price branch below.
		if (IsLimitCue && !IsHalfPriceCue)
		{
			if (CurrLimitCue.Id != cueid)
			{
				return;
			}
			// An empty countdown string means the lifetime has run out. A nonempty one is shown,
			// and the badge background grows by half the label width, e.g. label 60 gives width
			// 48.
			if (MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.CueLifeTimeCountDown(CurrLimitCue)) != string.Empty)
			{
				LimitCueBg.width = 18;
				LimitCueLabel.text = MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.CueLifeTimeCountDown(CurrLimitCue));
				LimitCueBg.width = 18 + LimitCueLabel.width / 2;
			}
			else if (LimitCue.gameObject.activeSelf)
			{
				LimitCueBg.width = 18;
				LimitCueLabel.text = "0m 0s";
				LimitCueBg.width = 18 + LimitCueLabel.width / 2;
				if (UIManager.Instance.ContainsUI(typeof(ShopCuesUI).Name))
				{
					NewTimeLimitCue.Instance.WhenCueLiftTimeIsOver(CurrLimitCue);
					PopupBestOfferUI.HalfPricCue();
					shopCuesUI.ChangePage(3, true);
				}
				if (UIManager.Instance.ContainsUI(typeof(MainRightTopUI).Name))
				{
					(UIManager.Instance.GetUI(typeof(MainRightTopUI).Name) as MainRightTopUI).RefreshUI();
				}
				CurrCueIsLimitCue(cueid);
				CurrCueIsHalfPriceCue(cueid);
			}
		}
		else
		{
			// Only the entry whose id matches PopupBestOfferUI.HalfPriceCueId runs the half-price
			// timer; all others return here.
			if (!IsHalfPriceCue || cueid != PopupBestOfferUI.HalfPriceCueId)
			{
				return;
			}
			if (MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.BuyTimeLimitCueCounterDown(PopupBestOfferUI.HalfPriceCueId)) != string.Empty)
			{
				HalfPriceTimerIcon.transform.localPosition = new Vector3(-10f, HalfPriceTimerIcon.transform.localPosition.y, 0f);
				HalfpriceTimerLabel.text = MathHelper.Instance.CountdownTwo(NewTimeLimitCue.Instance.BuyTimeLimitCueCounterDown(PopupBestOfferUI.HalfPriceCueId));
				// Shifts the timer icon left by half the label width from x = -10, e.g. width 80
				// puts it at -50.
				HalfPriceTimerIcon.transform.localPosition = new Vector3(HalfPriceTimerIcon.transform.localPosition.x - HalfpriceTimerLabel.width / 2, HalfPriceTimerIcon.transform.localPosition.y, 0f);
			}
			else if (HalfPriceTimerObj.activeSelf)
			{
				// Hiding the timer first makes the else-if guard fail on later frames, so the
				// expiry handling runs once per timer activation.
				HalfPriceTimerObj.SetActive(false);
				NewTimeLimitCue.Instance.WhenBuyLimitCueTimeIsOver();
				if (UIManager.Instance.ContainsUI(typeof(ShopCuesUI).Name))
				{
					shopCuesUI.ChangePage(3, true);
				}
				if (UIManager.Instance.ContainsUI(typeof(MainRightTopUI).Name))
				{
					(UIManager.Instance.GetUI(typeof(MainRightTopUI).Name) as MainRightTopUI).RefreshUI();
				}
			}
		}
	}

	/// <summary>
	/// Opens ShopUI on its box section and hides the cue shop behind it.
	/// </summary>
	public void OnPressGetTreasureHandler()
	{
		UIManager.Instance.CreateUI(typeof(ShopUI).Name);
		(UIManager.Instance.GetUI(typeof(ShopUI).Name) as ShopUI).OnPressBoxHanlder();
		UIManager.Instance.Hide(typeof(ShopCuesUI).Name);
	}

	/// <summary>
	/// Page 0 sells for coins with the shop-wide discount and page 1 for cash; other pages do
	/// nothing here. This method reads shopCuesUI without a null check.
	/// </summary>
	public void OnPressBuyCuesHandler()
	{
		if (shopCuesUI.currentPage == 0)
		{
			// Rounds the discounted price half up by adding 0.5 before truncating, e.g. 1001 coins
			// at discount 0.25 gives 750.75 + 0.5, which truncates to 751.
			int num = (int)((float)cue.CostCoins * (1f - ShopCuesUI.discount) + 0.5f);
			if (num > PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins)
			{
				// Not enough coins: the confirm choice opens the gold section of ShopUI and closes
				// this shop; the other choice only closes the dialog.
				WarnningStruct warnningStruct = new WarnningStruct(JsonManager.Instance.languageConfigure[420], JsonManager.Instance.languageConfigure[522], delegate
				{
					UIManager.Instance.CreateUI(typeof(ShopUI).Name);
					(UIManager.Instance.GetUI(typeof(ShopUI).Name) as ShopUI).OnPressGoldHandler();
					UIManager.Instance.Hide(typeof(WarnningUI).Name);
					UIManager.Instance.Hide(typeof(ShopCuesUI).Name);
				}, delegate
				{
					UIManager.Instance.Hide(typeof(WarnningUI).Name);
				});
				WarnningUI.AddWarnning(warnningStruct);
			}
			else
			{
				string warnning;
				// With no discount the message shows the full price. Otherwise it shows the full
				// price, the discounted price and the paid share, e.g. discount 0.25 gives "75%".
				if (ShopCuesUI.discount <= 0f)
				{
					warnning = string.Format(JsonManager.Instance.languageConfigure[592], cue.CostCoins);
				}
				else
				{
					warnning = string.Format(JsonManager.Instance.languageConfigure[546], cue.CostCoins.ToString(), num, (1f - ShopCuesUI.discount) * 100f + "%");
				}
				WarnningStruct warnningStruct2 = new WarnningStruct(string.Empty, warnning, delegate
				{
					AudioManager.Instance.PlaySound(11);
					// The request carries only the cue id, and the purchase is sent only after the
					// player confirms.
					PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqBuyCue(cueid);
					UIManager.Instance.Hide(typeof(WarnningUI).Name);
				}, delegate
				{
					UIManager.Instance.Hide(typeof(WarnningUI).Name);
				});
				WarnningUI.AddWarnning(warnningStruct2);
			}
		}
		else if (shopCuesUI.currentPage == 1)
		{
			// The cash page applies no discount and compares the full cash cost with the cash
			// balance.
			if (cue.CostCash > PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash)
			{
				WarnningStruct warnningStruct3 = new WarnningStruct(JsonManager.Instance.languageConfigure[421], JsonManager.Instance.languageConfigure[245], delegate
				{
					UIManager.Instance.CreateUI(typeof(ShopUI).Name);
					(UIManager.Instance.GetUI(typeof(ShopUI).Name) as ShopUI).OnPressDiamondHandler();
					UIManager.Instance.Hide(typeof(WarnningUI).Name);
					UIManager.Instance.Hide(typeof(ShopCuesUI).Name);
				}, delegate
				{
					UIManager.Instance.Hide(typeof(WarnningUI).Name);
				});
				WarnningUI.AddWarnning(warnningStruct3);
			}
			else
			{
				WarnningStruct warnningStruct4 = new WarnningStruct(string.Empty, string.Format(JsonManager.Instance.languageConfigure[545], cue.CostCash), delegate
				{
					AudioManager.Instance.PlaySound(14);
					PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqBuyCue(cueid);
					UIManager.Instance.Hide(typeof(WarnningUI).Name);
				}, delegate
				{
					UIManager.Instance.Hide(typeof(WarnningUI).Name);
				});
				WarnningUI.AddWarnning(warnningStruct4);
			}
		}
	}

	/// <summary>
	/// Half-price purchase: the cost is CostCash / 2 rounded down, matching the label set in
	/// CreateCueInShopCuesUI.
	/// </summary>
	public void OnPressHalfPriceBuyHandler()
	{
		if (cue.CostCash / 2 > PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash)
		{
			WarnningStruct warnningStruct = new WarnningStruct(JsonManager.Instance.languageConfigure[421], JsonManager.Instance.languageConfigure[245], delegate
			{
				UIManager.Instance.CreateUI(typeof(ShopUI).Name);
				(UIManager.Instance.GetUI(typeof(ShopUI).Name) as ShopUI).OnPressDiamondHandler();
				UIManager.Instance.Hide(typeof(WarnningUI).Name);
				UIManager.Instance.Hide(typeof(ShopCuesUI).Name);
			}, delegate
			{
				UIManager.Instance.Hide(typeof(WarnningUI).Name);
			});
			WarnningUI.AddWarnning(warnningStruct);
		}
		else
		{
			WarnningStruct warnningStruct2 = new WarnningStruct(string.Empty, string.Format(JsonManager.Instance.languageConfigure[546], cue.CostCash.ToString(), (cue.CostCash / 2).ToString(), "50%"), delegate
			{
				AudioManager.Instance.PlaySound(14);
				// This goes through NewTimeLimitCue.OnPressBuyBtn rather than ReqBuyCue, unlike
				// the full-price buy.
				NewTimeLimitCue.Instance.OnPressBuyBtn(cueid);
				UIManager.Instance.Hide(typeof(WarnningUI).Name);
			}, delegate
			{
				UIManager.Instance.Hide(typeof(WarnningUI).Name);
			});
			WarnningUI.AddWarnning(warnningStruct2);
		}
	}

	/// <summary>
	/// Opens ItemTipsUI with the durability icon's transform and tip text 630, shown below it; the
	/// handlers down to the trace one follow the same pattern.
	/// </summary>
	public void OnPressPowerButtonHandler()
	{
		UIManager.Instance.CreateUI(typeof(ItemTipsUI).Name, DurabilityIcon.transform);
		(UIManager.Instance.GetUI(typeof(ItemTipsUI).Name) as ItemTipsUI).Init(630, ItemTipsMode.DOWN);
	}

	public void OnPressFreeButtonHandler()
	{
		UIManager.Instance.CreateUI(typeof(ItemTipsUI).Name, Free.transform);
		(UIManager.Instance.GetUI(typeof(ItemTipsUI).Name) as ItemTipsUI).Init(631, ItemTipsMode.DOWN);
	}

	public void OnPressLineButtonHandler()
	{
		UIManager.Instance.CreateUI(typeof(ItemTipsUI).Name, Line.transform);
		(UIManager.Instance.GetUI(typeof(ItemTipsUI).Name) as ItemTipsUI).Init(632, ItemTipsMode.DOWN);
	}

	/// <summary>
	/// The five attribute tooltips use text ids 654 to 658 in the order force, aim, spin, time,
	/// trace.
	/// </summary>
	public void OnPressForceButtonHandler()
	{
		UIManager.Instance.CreateUI(typeof(ItemTipsUI).Name, ForceTrans);
		(UIManager.Instance.GetUI(typeof(ItemTipsUI).Name) as ItemTipsUI).Init(654, ItemTipsMode.DOWN);
	}

	public void OnPressAimButtonHandler()
	{
		UIManager.Instance.CreateUI(typeof(ItemTipsUI).Name, AimTrans);
		(UIManager.Instance.GetUI(typeof(ItemTipsUI).Name) as ItemTipsUI).Init(655, ItemTipsMode.DOWN);
	}

	public void OnPressSpinButtonHandler()
	{
		UIManager.Instance.CreateUI(typeof(ItemTipsUI).Name, SpinTrans);
		(UIManager.Instance.GetUI(typeof(ItemTipsUI).Name) as ItemTipsUI).Init(656, ItemTipsMode.DOWN);
	}

	public void OnPressTimeButtonHandler()
	{
		UIManager.Instance.CreateUI(typeof(ItemTipsUI).Name, TimeTrans);
		(UIManager.Instance.GetUI(typeof(ItemTipsUI).Name) as ItemTipsUI).Init(657, ItemTipsMode.DOWN);
	}

	public void OnPressTraceButtonHandler()
	{
		UIManager.Instance.CreateUI(typeof(ItemTipsUI).Name, TraceTrans);
		(UIManager.Instance.GetUI(typeof(ItemTipsUI).Name) as ItemTipsUI).Init(658, ItemTipsMode.DOWN);
	}

	/// <summary>
	/// Sends the buy request straight through SendMsg with no confirmation dialog; the button
	/// handlers use MyRoom.ReqBuyCue instead.
	/// </summary>
	private void BuyCues()
	{
		PlayerIODataBaseServerSessionManager.Instance.SendMsg(new Protocol.ReqBuyCue(cueid));
	}

	/// <summary>
	/// Uses the first owned entry with this id. If the player does not own the cue, nothing
	/// happens.
	/// </summary>
	public void OnPressUseCuesHandler()
	{
		for (int i = 0; i < PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList.Count; i++)
		{
			if (PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].Id == cueid)
			{
				UseCues(PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].UsedTimes);
				break;
			}
		}
	}

	/// <summary>
	/// A cue can be equipped only while its used count is below MaxUsetimes, e.g. with a maximum of
	/// 500 a count of 500 offers the repair dialog instead.
	/// </summary>
	private void UseCues(int useTime)
	{
		if (useTime < NewGameManager.Instance.MaxUsetimes)
		{
			// Outside the "GameStart" scene the change request is routed by mode: AI games through
			// MyRoom, offline modes through the database session, and other games through the room
			// session.
			if (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("GameStart"))
			{
				if (NewGameManager.Instance.PlayWithAI)
				{
					PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqChangeCue(cueid);
				}
				else if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.OffLineSidePocket)
				{
					PlayerIODataBaseServerSessionManager.Instance.SendMsg(new Protocol.ReqChangeCue(cueid));
				}
				else
				{
					PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.ReqChangeCue(cueid));
				}
			}
			else
			{
				PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqChangeCue(cueid);
			}
			return;
		}
		WarnningStruct warnningStruct = new WarnningStruct(string.Empty, JsonManager.Instance.languageConfigure[587], delegate
		{
			OnPressRepairHandler();
			UIManager.Instance.Hide(typeof(WarnningUI).Name);
		}, delegate
		{
			UIManager.Instance.Hide(typeof(WarnningUI).Name);
		});
		WarnningUI.AddWarnning(warnningStruct);
	}

	/// <summary>
	/// GetCuesICanUseNow is called before the search. An entry whose time has run out is skipped,
	/// and so is the whole repair when no usable owned entry matches.
	/// </summary>
	public void OnPressRepairHandler()
	{
		NewTimeLimitCue.Instance.GetCuesICanUseNow();
		for (int i = 0; i < PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList.Count; i++)
		{
			if (PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].Id == cueid && !NewTimeLimitCue.Instance.CheckCueTimeIsOver(PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i]))
			{
				// Remaining uses are MaxUsetimes minus UsedTimes, so a repair is offered only when
				// UsedTimes is above zero, e.g. max 500 and used 0 gives 500, which is not below
				// 500.
				int usesLeft = NewGameManager.Instance.MaxUsetimes - PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].UsedTimes;
				if (usesLeft < NewGameManager.Instance.MaxUsetimes)
				{
					// Passes the entry's position in CuesList, not the cue id; CuesReair sends
					// that position with the recharge request.
					CuesReair(i);
				}
				break;
			}
		}
	}

	private void CuesReair(int index)
	{
		// Repair cost is ChargeCost scaled by the activity's FixFee and rounded half up, e.g. 300
		// at 0.5 gives 150.5, which truncates to 150.
		int num = (int)((float)cue.ChargeCost * DataManager.Instance.SpecialActivityConf.FixFee + 0.5f);
		if (num > PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins)
		{
			WarnningStruct warnningStruct = new WarnningStruct(string.Empty, JsonManager.Instance.languageConfigure[522], delegate
			{
				UIManager.Instance.CreateUI(typeof(ShopUI).Name);
				(UIManager.Instance.GetUI(typeof(ShopUI).Name) as ShopUI).OnPressGoldHandler();
				UIManager.Instance.Hide(typeof(WarnningUI).Name);
				UIManager.Instance.Hide(typeof(ShopCuesUI).Name);
			}, delegate
			{
				UIManager.Instance.Hide(typeof(WarnningUI).Name);
			});
			WarnningUI.AddWarnning(warnningStruct);
		}
		else
		{
			WarnningStruct warnningStruct2 = new WarnningStruct(string.Empty, string.Format(JsonManager.Instance.languageConfigure[548], num), delegate
			{
				PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqReChargeCue(index);
				UIManager.Instance.Hide(typeof(WarnningUI).Name);
			}, delegate
			{
				UIManager.Instance.Hide(typeof(WarnningUI).Name);
			});
			WarnningUI.AddWarnning(warnningStruct2);
		}
	}

	/// <summary>
	/// Writes the "_Mask" integer on this entry's cue material. Page 2 passes the fragment mask and
	/// every other page passes 15.
	/// </summary>
	public void SetCueMask(int mask)
	{
		CueSpr.material.SetInt("_Mask", mask);
	}

	/// <summary>
	/// Lays the entry out for the parent's current page. Later steps override earlier ones, so the
	/// order of these blocks decides which widgets end up visible.
	/// </summary>
	private void SetPageOnclickShow()
	{
		// If the parent shop is not registered, this whole block is skipped and the fallback after
		// the return lays out an owned-cue view instead.
		if (UIManager.Instance.ContainsUI(typeof(ShopCuesUI).Name))
		{
			// Rarity 1 shows only the Free tag and rarity 2 or 3 shows both tags; the rarity
			// background sprite is named by the colour number, e.g. "2".
			if (cue.Color == 1)
			{
				Free.SetActive(true);
				Line.SetActive(false);
				RareCuesBG.spriteName = cue.Color.ToString();
				RareCuesBG.gameObject.SetActive(true);
			}
			else if (cue.Color == 2 || cue.Color == 3)
			{
				Free.SetActive(true);
				Line.SetActive(true);
				RareCuesBG.spriteName = cue.Color.ToString();
				RareCuesBG.gameObject.SetActive(true);
			}
			else
			{
				Free.SetActive(false);
				Line.SetActive(false);
				RareCuesBG.gameObject.SetActive(false);
			}
			if (shopCuesUI.currentPage == 0)
			{
				// This replaces the coin price set in CreateCueInShopCuesUI with the discounted
				// price, using the same half-up rounding as the buy handler.
				if (ShopCuesUI.discount == 0f)
				{
					shopCuesUI.BestOffer.SetActive(false);
					CuesPrice.text = cue.CostCoins.ToString();
				}
				else
				{
					shopCuesUI.BestOffer.SetActive(true);
					int num = (int)((float)cue.CostCoins * (1f - ShopCuesUI.discount) + 0.5f);
					CuesPrice.text = num.ToString();
				}
				LimitCue.gameObject.SetActive(false);
				HalfPriceBuyBtn.SetActive(false);
				HalfpriceSpr.gameObject.SetActive(false);
			}
			else
			{
				shopCuesUI.BestOffer.SetActive(false);
			}
			if (shopCuesUI.currentPage == 2)
			{
				if (CueFragsManager.Instance.GetFragsNumber(cueid) == 0)
				{
					NGUITools.SetActive(FragmentLabel.gameObject, false);
				}
				else
				{
					NGUITools.SetActive(FragmentLabel.gameObject, true);
					// Shows owned fragments out of 4, e.g. "3/4"; the label is hidden when the
					// count is zero.
					FragmentLabel.text = CueFragsManager.Instance.GetFragsNumber(cueid) + "/4";
				}
				SetCueMask(CueFragsManager.Instance.GetFragsMask(cueid));
				GetTreasure.SetActive(true);
				LimitCue.gameObject.SetActive(false);
				HalfPriceBuyBtn.SetActive(false);
				HalfpriceSpr.gameObject.SetActive(false);
			}
			else
			{
				FragmentLabel.gameObject.SetActive(false);
				SetCueMask(15);
				GetTreasure.SetActive(false);
			}
			// Pages 0 and 1 are the buy pages: the level check picks the buy button or the lock,
			// and the repair panel stays visible but disabled.
			if (shopCuesUI.currentPage == 0 || shopCuesUI.currentPage == 1)
			{
				if (PlayerDataManager.Instance.currRoledata.userbase.Level >= cue.OpenLevel)
				{
					BuyButtonTrans.SetActive(true);
					LockTrans.SetActive(false);
				}
				else
				{
					BuyButtonTrans.SetActive(false);
					LockTrans.SetActive(true);
				}
				// On the cash page, an active half-price offer replaces the buy button with the
				// half-price button and timer, but only for the offered cue id.
				if (shopCuesUI.currentPage == 1 && NewTimeLimitCue.Instance.MarkCueUsed(HalfPriceAssets) && MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.BuyTimeLimitCueCounterDown(PopupBestOfferUI.HalfPriceCueId)) != string.Empty)
				{
					if (cueid == PopupBestOfferUI.HalfPriceCueId)
					{
						LimitCue.gameObject.SetActive(false);
						HalfpriceSpr.gameObject.SetActive(true);
						UseTrans.gameObject.SetActive(false);
						UseTrans.isEnabled = false;
						HalfPriceBuyBtn.SetActive(true);
						LockTrans.SetActive(false);
						HalfPriceTimerObj.SetActive(true);
						BuyButtonTrans.SetActive(false);
					}
					else
					{
						LimitCue.gameObject.SetActive(false);
						HalfPriceBuyBtn.SetActive(false);
						HalfpriceSpr.gameObject.SetActive(false);
						if (PlayerDataManager.Instance.currRoledata.userbase.Level >= cue.OpenLevel)
						{
							BuyButtonTrans.SetActive(true);
							LockTrans.SetActive(false);
						}
						else
						{
							BuyButtonTrans.SetActive(false);
							LockTrans.SetActive(true);
						}
					}
				}
				CuePrice.SetActive(true);
				GetTreasure.SetActive(false);
				UseTrans.gameObject.SetActive(false);
				// These hide the rarity tags that were shown earlier in this method, so buy pages
				// never show them.
				Free.SetActive(false);
				Line.SetActive(false);
				Repair.SetActive(true);
				RepairBtn.isEnabled = false;
				Durability.SetActive(false);
				// The Half badge and the scaled cost appear only when FixFee differs from 1;
				// otherwise the plain ChargeCost is shown.
				if (DataManager.Instance.SpecialActivityConf.FixFee != 1f)
				{
					Half.gameObject.SetActive(true);
					RepairCostLabel.text = ((int)((float)cue.ChargeCost * DataManager.Instance.SpecialActivityConf.FixFee + 0.5f)).ToString();
				}
				else
				{
					Half.gameObject.SetActive(false);
					RepairCostLabel.text = cue.ChargeCost.ToString();
				}
				sprAni1.gameObject.SetActive(false);
				sprAni2.gameObject.SetActive(false);
				shopCuesUI.AutoRepair.SetActive(false);
			}
			else
			{
				BuyButtonTrans.SetActive(false);
				LockTrans.SetActive(false);
				CuePrice.SetActive(false);
				sprAni1.gameObject.SetActive(false);
				sprAni2.gameObject.SetActive(false);
				if (shopCuesUI.currentPage == 3)
				{
					Durability.SetActive(true);
					UseTrans.gameObject.SetActive(true);
					LimitCue.gameObject.SetActive(false);
					HalfPriceBuyBtn.SetActive(false);
					HalfpriceSpr.gameObject.SetActive(false);
					// A stored AutoRepair value of 0 shows the AutoRepair_On object; any other
					// value shows AutoRepair_Off.
					if (PlayerPrefs.GetInt("AutoRepair") == 0)
					{
						shopCuesUI.AutoRepair_On.gameObject.SetActive(true);
						shopCuesUI.AutoRepair_Off.gameObject.SetActive(false);
					}
					else
					{
						shopCuesUI.AutoRepair_On.gameObject.SetActive(false);
						shopCuesUI.AutoRepair_Off.gameObject.SetActive(true);
					}
					// Cues with no positive attribute have no durability, so the repair and
					// durability widgets are hidden for them.
					if (cue.Force <= 0 && cue.Aim <= 0 && cue.Spin <= 0 && cue.Time <= 0 && cue.Trace <= 0)
					{
						Half.gameObject.SetActive(false);
						Repair.SetActive(false);
						Durability.SetActive(false);
					}
					else if (cue.Color != 0)
					{
						Repair.gameObject.SetActive(false);
						Durability.SetActive(false);
						Half.gameObject.SetActive(false);
						RareCuesBG.gameObject.SetActive(false);
						if (cue.Color == 1)
						{
							Free.SetActive(true);
							Line.SetActive(false);
						}
						else if (cue.Color == 2 || cue.Color == 3)
						{
							Free.SetActive(true);
							Line.SetActive(true);
						}
					}
					else
					{
						// The limited-time badge shows only on the entry whose id matches
						// CurrLimitCue while its lifetime countdown is still running and the id is
						// nonzero.
						if (NewTimeLimitCue.Instance.MarkCueUsed(CurrLimitCue) && MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.CueLifeTimeCountDown(CurrLimitCue)) != string.Empty && CurrLimitCue.Id != 0)
						{
							if (cueid == CurrLimitCue.Id)
							{
								LimitCue.gameObject.SetActive(true);
								HalfPriceBuyBtn.SetActive(false);
								HalfpriceSpr.gameObject.SetActive(false);
							}
							else
							{
								LimitCue.gameObject.SetActive(false);
								HalfPriceBuyBtn.SetActive(false);
								HalfpriceSpr.gameObject.SetActive(false);
							}
						}
						// The half-price offer applies only when the player has no owned entry for
						// this id with LifeTime at or below zero, as checked by IsHaveCurrrentCue.
						if (NewTimeLimitCue.Instance.MarkCueUsed(HalfPriceAssets) && !IsHaveCurrrentCue(cueid))
						{
							if (MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.BuyTimeLimitCueCounterDown(PopupBestOfferUI.HalfPriceCueId)) != string.Empty)
							{
								if (cueid == PopupBestOfferUI.HalfPriceCueId)
								{
									LimitCue.gameObject.SetActive(false);
									HalfpriceSpr.gameObject.SetActive(true);
									UseTrans.gameObject.SetActive(false);
									UseTrans.isEnabled = false;
									HalfPriceBuyBtn.SetActive(true);
									HalfPriceTimerObj.SetActive(true);
									Durability.SetActive(false);
								}
								else
								{
									LimitCue.gameObject.SetActive(false);
									HalfPriceBuyBtn.SetActive(false);
									HalfpriceSpr.gameObject.SetActive(false);
									UseTrans.gameObject.SetActive(true);
									UseTrans.isEnabled = true;
									HalfPriceTimerObj.SetActive(false);
								}
							}
							else
							{
								LimitCue.gameObject.SetActive(false);
								HalfPriceBuyBtn.SetActive(false);
								HalfpriceSpr.gameObject.SetActive(false);
								BuyButtonTrans.SetActive(false);
								BuyBtn.isEnabled = false;
								UseTrans.gameObject.SetActive(true);
								UseTrans.isEnabled = true;
							}
						}
						Repair.SetActive(true);
						Free.SetActive(false);
						Line.SetActive(false);
						if (DataManager.Instance.SpecialActivityConf.FixFee != 1f)
						{
							Half.gameObject.SetActive(true);
							RepairCostLabel.text = ((int)((float)cue.ChargeCost * DataManager.Instance.SpecialActivityConf.FixFee + 0.5f)).ToString();
						}
						else
						{
							Half.gameObject.SetActive(false);
							RepairCostLabel.text = cue.ChargeCost.ToString();
						}
					}
					SetCuesEffectShow();
					shopCuesUI.AutoRepair.SetActive(true);
					if (PlayerPrefs.GetInt("AutoRepair") == 0)
					{
						shopCuesUI.AutoRepair_On.gameObject.SetActive(true);
						shopCuesUI.AutoRepair_Off.gameObject.SetActive(false);
					}
					else
					{
						shopCuesUI.AutoRepair_On.gameObject.SetActive(false);
						shopCuesUI.AutoRepair_Off.gameObject.SetActive(true);
					}
					// Text 244 marks the equipped cue and disables its use button; other owned
					// cues show text 243 with the button enabled.
					if (cueid == PlayerDataManager.Instance.currRoledata.userbase.UsingCue)
					{
						UseLabel.text = JsonManager.Instance.languageConfigure[244];
						UseTrans.isEnabled = false;
					}
					else
					{
						UseLabel.text = JsonManager.Instance.languageConfigure[243];
						UseTrans.isEnabled = true;
					}
					for (int i = 0; i < PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList.Count; i++)
					{
						if (PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].Id != cueid)
						{
							continue;
						}
						// Durability uses remaining uses divided by ten, e.g. max 500 and used 120
						// gives 38, which maps to "00" in yellow.
						DurabilityLabel.text = SetDurabilityValue((NewGameManager.Instance.MaxUsetimes - PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].UsedTimes) / 10);
						int num = NewGameManager.Instance.MaxUsetimes - PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].UsedTimes;
						// The repair button is enabled only when some uses have been spent.
						if (num < NewGameManager.Instance.MaxUsetimes)
						{
							RepairBtn.isEnabled = true;
						}
						else
						{
							RepairBtn.isEnabled = false;
						}
						break;
					}
				}
				else
				{
					shopCuesUI.AutoRepair.SetActive(false);
					Repair.SetActive(false);
					Durability.SetActive(false);
					UseTrans.gameObject.SetActive(false);
					Half.gameObject.SetActive(false);
				}
			}
			return;
		}
		// Fallback used without a registered shop: it shows the limit badge only for the matching
		// id and lays out the entry as an owned cue.
		if (CurrLimitCue.Id != 0)
		{
			if (cueid == CurrLimitCue.Id)
			{
				Debug.Log(cueid + "------" + CurrLimitCue.Id);
				LimitCue.gameObject.SetActive(true);
			}
			else
			{
				LimitCue.gameObject.SetActive(false);
			}
		}
		if (cue.Color == 1)
		{
			Free.SetActive(true);
			Line.SetActive(false);
		}
		else if (cue.Color == 2 || cue.Color == 3)
		{
			Free.SetActive(true);
			Line.SetActive(true);
		}
		else
		{
			Free.SetActive(false);
			Line.SetActive(false);
		}
		if (cue.Color != 0)
		{
			Repair.gameObject.SetActive(false);
			Durability.SetActive(false);
			Half.gameObject.SetActive(false);
			RareCuesBG.gameObject.SetActive(false);
		}
		else
		{
			RareCuesBG.gameObject.SetActive(false);
			if (cue.Force > 0 || cue.Aim > 0 || cue.Spin > 0 || cue.Time > 0 || cue.Trace > 0)
			{
				Repair.SetActive(true);
				Durability.SetActive(true);
				if (DataManager.Instance.SpecialActivityConf.FixFee != 1f)
				{
					Half.gameObject.SetActive(true);
					RepairCostLabel.text = ((int)((float)cue.ChargeCost * DataManager.Instance.SpecialActivityConf.FixFee + 0.5f)).ToString();
				}
				else
				{
					Half.gameObject.SetActive(false);
					RepairCostLabel.text = cue.ChargeCost.ToString();
				}
			}
			else
			{
				Repair.SetActive(false);
				Durability.SetActive(false);
				Half.gameObject.SetActive(false);
			}
		}
		SetCuesEffectShow();
		BuyButtonTrans.SetActive(false);
		LockTrans.SetActive(false);
		CuePrice.SetActive(false);
		GetTreasure.SetActive(false);
		UseTrans.gameObject.SetActive(true);
		if (cueid == PlayerDataManager.Instance.currRoledata.userbase.UsingCue)
		{
			UseLabel.text = JsonManager.Instance.languageConfigure[244];
			UseTrans.isEnabled = false;
		}
		else
		{
			UseLabel.text = JsonManager.Instance.languageConfigure[243];
			UseTrans.isEnabled = true;
			UseTrans.enabled = true;
		}
		for (int i = 0; i < PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList.Count; i++)
		{
			if (PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].Id != cueid)
			{
				continue;
			}
			// This path passes the raw UsedTimes to SetDurabilityValue, not the remaining uses
			// divided by ten as on page 3.
			DurabilityLabel.text = SetDurabilityValue(PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].UsedTimes);
			int num = NewGameManager.Instance.MaxUsetimes - PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].UsedTimes;
			if (num < NewGameManager.Instance.MaxUsetimes)
			{
				RepairBtn.isEnabled = true;
			}
			else
			{
				RepairBtn.isEnabled = false;
			}
			break;
		}
	}

	/// <summary>
	/// Maps a value to a string of '0' characters, fewer as the value rises, and colours the label.
	/// 0–12 gives "0000" in green, 13–25 gives "000" in green, 26–38 gives "00" in yellow and 39–49
	/// gives "0" in red. At 50 and above, or for negative values, it returns an empty string and
	/// leaves the colour unchanged.
	/// </summary>
	public string SetDurabilityValue(int value)
	{
		string empty = string.Empty;
		if (value >= 0 && value < 13)
		{
			empty = "0000";
			DurabilityLabel.color = Color.green;
		}
		else if (value >= 13 && value < 26)
		{
			empty = "000";
			DurabilityLabel.color = Color.green;
		}
		else if (value >= 26 && value < 39)
		{
			empty = "00";
			DurabilityLabel.color = Color.yellow;
		}
		else if (value >= 39 && value < 50)
		{
			empty = "0";
			DurabilityLabel.color = Color.red;
		}
		else if (value >= 50)
		{
			empty = string.Empty;
		}
		return empty;
	}

	private void SetCuesEffectShow()
	{
		// Rarity 3 is checked first, so a rarity 3 cue with an id from 201 to 207 still uses
		// Atlas1 at height 63.
		if (cue.Color == 3)
		{
			CueSpr.height = 63;
			NGUITools.SetActive(CueAni1.gameObject, true);
			NGUITools.SetActive(CueAni2.gameObject, true);
			NGUITools.SetActive(sprAni1.gameObject, true);
			NGUITools.SetActive(sprAni2.gameObject, true);
			CueAni1.atlas = Atlas1;
			CueAni2.atlas = Atlas1;
			// Frame names are built from the cue id, e.g. id 203 gives "203_001" and "203_100",
			// and the animations step through names starting "203_0" and "203_1".
			CueAni1.spriteName = cue.ID + "_001";
			CueAni2.spriteName = cue.ID + "_100";
			sprAni1.namePrefix = cue.ID + "_0";
			sprAni2.namePrefix = cue.ID + "_1";
		}
		else if (cue.ID > 200 && cue.ID < 208)
		{
			CueSpr.height = 88;
			NGUITools.SetActive(CueAni1.gameObject, true);
			NGUITools.SetActive(CueAni2.gameObject, true);
			NGUITools.SetActive(sprAni1.gameObject, true);
			NGUITools.SetActive(sprAni2.gameObject, true);
			CueAni1.atlas = Atlas2;
			CueAni2.atlas = Atlas2;
			CueAni1.spriteName = cue.ID + "_001";
			CueAni2.spriteName = cue.ID + "_100";
			sprAni1.namePrefix = cue.ID + "_0";
			sprAni2.namePrefix = cue.ID + "_1";
		}
		else
		{
			CueSpr.height = 63;
			NGUITools.SetActive(CueAni1.gameObject, false);
			NGUITools.SetActive(CueAni2.gameObject, false);
			NGUITools.SetActive(sprAni1.gameObject, false);
			NGUITools.SetActive(sprAni2.gameObject, false);
		}
	}

	/// <summary>
	/// Returns true if any owned entry for the current cueid field has LifeTime at or below zero;
	/// the loop keeps scanning after a match.
	/// </summary>
	private bool IsHaveCurrrentCue(int Cueid)
	{
		bool result = false;
		for (int i = 0; i < PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList.Count; i++)
		{
			if (PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].Id == cueid && PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].LifeTime <= 0)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// The parameter hides the cueid field. The first match in TimeLimitCueListCanUse sets the
	/// flag, and when nothing matches the previous values are left unchanged.
	/// </summary>
	private void CurrCueIsLimitCue(int cueid)
	{
		for (int i = 0; i < NewTimeLimitCue.Instance.TimeLimitCueListCanUse.Count; i++)
		{
			if (NewTimeLimitCue.Instance.TimeLimitCueListCanUse[i].Id == cueid)
			{
				CurrLimitCue = NewTimeLimitCue.Instance.TimeLimitCueListCanUse[i];
				IsLimitCue = true;
				break;
			}
		}
	}

	/// <summary>
	/// Same lookup against HalfPriseCueList. HalfPriceAssets and IsHalfPriceCue change only when a
	/// matching id is found.
	/// </summary>
	private void CurrCueIsHalfPriceCue(int cueid)
	{
		for (int i = 0; i < NewTimeLimitCue.Instance.HalfPriseCueList.Count; i++)
		{
			if (NewTimeLimitCue.Instance.HalfPriseCueList[i].Id == cueid)
			{
				HalfPriceAssets = NewTimeLimitCue.Instance.HalfPriseCueList[i];
				IsHalfPriceCue = true;
				break;
			}
		}
	}
}
