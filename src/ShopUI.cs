/*
 * Shop popup with gift-pack, gold, diamond and box tabs plus coin and cash readouts. Each tab
 * handler first calls SetBtnIconAndBtnLableColor to hide every tab body and reset every tab
 * button, then shows its own body, highlights its button and refreshes its item components. The
 * gift tab waits for PopUpActivityUI.IsLoad and then builds its components from the first
 * gift-pack activity, caching it in gift, which Update also uses for the countdown label. Gift
 * components are created by index, and OnDestroy releases them by the same indices.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class ShopUI : PopUpMenuBaseUI {

	public UILabel CashLabel;
	public UILabel CoinsLabel;
	public UISprite GiftSpr;
	public UILabel GiftLabel;
	public UISprite GoldSpr;
	public UILabel GoldLabel;
	public UISprite DiamondSpr;
	public UILabel DiamondLabel;
	public UISprite BoxSpr;
	public UILabel BoxLabel;
	public GameObject GiftObj;
	public GameObject DiamondAndGoldObj;
	public GameObject GoldObj;
	public GameObject BoxObj;
	public Transform GiftTrans;
	public UIScrollView GiftScrollView;
	public Transform DiamondAndGoldTrans;
	public UIScrollView DiamondAndGoldScrollView;
	public List<DiamondComponentUI> DiamondScript;
	public List<GoldComponentUI> GoldComponentUIScript;
	public List<TreasureComponentUI> TreasureComponentUIScript;
	public GameObject VipObj;
	public UISprite VipIcon;
	public UILabel VipLabel;
	private List<ActivityGiftComponentUI> ActivityGiftScript;
	public UILabel ActivityTimerLabel;
	public UILabel ActivityDes;
	public Transform ChestNumber1;
	public Transform ChestNumber2;
	/// <summary>
	/// Static, so the ids recorded here are shared by every ShopUI instance; RefreshDiamond matches
	/// them against the diamond product ids.
	/// </summary>
	public static List<string> firstBuyAsset = new List<string>();
	public UIGrid GoldGrid;
	public UIPanel GiftPanel;
	public Animator CoinsAddAni;
	public Animator CashAddAni;
	public GameObject GiftList;
	public GameObject Loading;
	private int StartX;
	private LTGift gift;

	void Awake () {
		UIName = "ShopUI";
		StartX = 0;
		ActivityGiftScript = new List<ActivityGiftComponentUI> ();
		Refresh(PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins, PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash);
	}

	/// <summary>
	/// The gift list stays hidden behind the loading indicator until the gift data has been built
	/// or found.
	/// </summary>
	public override void Show()
	{
		NGUITools.SetActive (Loading, true);
		NGUITools.SetActive (GiftList, false);
		base.Show ();
    }

	public void OnPressGoldHandler()
	{
		SetBtnIconAndBtnLableColor ();
		NGUITools.SetActive (VipObj, true);
		NGUITools.SetActive (GoldObj, true);
		VipIcon.spriteName = "vip" + MathHelper.Instance.GetVipLevel (PlayerDataManager.Instance.currRoledata.userbase.Vip);
		// The VIP level is used as a 1-based index, so level 1 reads vipConfigure[0].
		VipLabel.text = "x" + JsonManager.Instance.vipConfigure[ MathHelper.Instance.GetVipLevel (PlayerDataManager.Instance.currRoledata.userbase.Vip)-1].GoldCoinsPurchase.ToString();
		GoldSpr.spriteName = "status2";
		GoldLabel.color = new Color (19f/255f, 0.42056075f, 0.29439253f, 1f);
		RefreshBuyGoldUI ();
	}

	public void OnPressDiamondHandler()
	{
		SetBtnIconAndBtnLableColor ();

		NGUITools.SetActive (VipObj, true);
		NGUITools.SetActive (DiamondAndGoldObj, true);
		VipIcon.spriteName = "vip" + MathHelper.Instance.GetVipLevel (PlayerDataManager.Instance.currRoledata.userbase.Vip);
		VipLabel.text = "x" + JsonManager.Instance.vipConfigure[ MathHelper.Instance.GetVipLevel (PlayerDataManager.Instance.currRoledata.userbase.Vip)-1].JewelsPurchase.ToString();
		DiamondSpr.spriteName = "status2";
		DiamondLabel.color = new Color (19f/255f, 0.42056075f, 0.29439253f, 1f);
		RefreshBuyDiamondUI ();
	}

	public void OnPressBoxHanlder()
	{
		SetBtnIconAndBtnLableColor ();

		NGUITools.SetActive (BoxObj, true);

		BoxSpr.spriteName = "status2";
		BoxLabel.color = new Color (19f/255f, 0.42056075f, 0.29439253f, 1f);
		RefreshBuyBoxUI ();
	}

	/// <summary>
	/// Every tab handler calls this first, so only the chosen tab's button ends up highlighted.
	/// </summary>
	public void SetBtnIconAndBtnLableColor()
	{
		NGUITools.SetActive (VipObj, false);
		NGUITools.SetActive (DiamondAndGoldObj, false);
		NGUITools.SetActive (BoxObj, false);
		NGUITools.SetActive (GoldObj, false);
		NGUITools.SetActive (GiftObj, false);
		GiftSpr.spriteName = "status1";
		GoldSpr.spriteName = "status1";
		DiamondSpr.spriteName = "status1";
		BoxSpr.spriteName = "status1";
		GiftLabel.color = new Color (124f/255f, 1, 1, 1f);
		GoldLabel.color = new Color (124f/255f, 1, 1, 1f);
		DiamondLabel.color = new Color (124f/255f, 1, 1, 1f);
		BoxLabel.color = new Color (124f/255f, 1, 1, 1f);
	}

	public void RefreshBuyDiamondUI()
	{
		if(DiamondScript.Count>0)
		{
			for(int i = 0; i<DiamondScript.Count;i++)
			{
				DiamondScript[i].InitData(i);
			}
		}
	}

	/// <summary>
	/// Each gold component is shown and then initialised with its list index. The grid cell width
	/// follows the component's x scale: 260 when it is 0.8 and 330 otherwise. Because the width is
	/// set inside the loop, the last component's scale decides it.
	/// </summary>
	public void RefreshBuyGoldUI()
	{
		if(GoldComponentUIScript.Count>0)
		{
			for(int i = 0; i<GoldComponentUIScript.Count;i++)
			{
				GoldComponentUIScript[i].SetShow();
				GoldComponentUIScript[i].Init(i);
				if(GoldComponentUIScript[i].transform.localScale.x == 0.8f)
				{
					GoldGrid.cellWidth = 260;
				}
				else
				{
					GoldGrid.cellWidth = 330;
				}
			}
		}
	}

	public void RefreshBuyBoxUI()
	{
		if(TreasureComponentUIScript.Count>0)
		{
			for(int i = 0; i<TreasureComponentUIScript.Count;i++)
			{
				TreasureComponentUIScript[i].Init(i);
			}
		}
	}

	/// <summary>
	/// Picks the first activity in ActivitiesList whose map entry has the giftpack type; the
	/// as-cast gives null when that entry is not an LTGift. With no gift or no assets the method
	/// returns early and the loading indicator stays on.
	/// </summary>
	public void CreateActivityGiftComponentUI()
	{
		for (int i = 0; i < ActivityManager.Instance.ActivitiesList.list.Count; i++)
		{
			if(ActivityManager.Instance.map.ContainsKey(ActivityManager.Instance.ActivitiesList.list[i]) &&   ActivityManager.Instance.map[ActivityManager.Instance.ActivitiesList.list[i]].type == (int)ActivityManager.ActicityType.giftpack)
			{
				gift = ActivityManager.Instance.map[ActivityManager.Instance.ActivitiesList.list[i]] as LTGift;
				break;
			}
		}
		if (gift == null || gift.Assets.Count <= 0)
			return;
		// Assets and Icons are read at the same index as GitftID, so they need at least as many
		// entries. Layout is redone after each creation so each new component follows the ones
		// before it.
		for (int j = 0; j < gift.GitftID.Count; j++)
		{
			UIManager.Instance.CreateComponentUI ("ShopGiftComponentUI", GiftTrans, j);
			ActivityGiftScript.Add (UIManager.Instance.GetComponentUI ("ShopGiftComponentUI", j) as ActivityGiftComponentUI);
			ActivityGiftScript[j].Init (gift.GitftID[j], gift.Assets[j], j, gift.Mark, gift.Icons[j]);
			ActivityGiftScript[j].SetShow();
			ResetPosition ();
			GiftScrollView.ResetPosition ();
		}
		ActivityDes.text = JsonManager.Instance.languageConfigure [gift.des];
		NGUITools.SetActive (Loading, false);
		NGUITools.SetActive (GiftList, true);
	}

	/// <summary>
	/// Lays the gift components out from left to right starting at StartX; each one advances the
	/// offset by its scaled background width plus 15. For example, widths of 300 at scale 1 give x
	/// = 0, 315, 630.
	/// </summary>
	public void ResetPosition()
	{
		int offset = StartX;
		for (int i = 0, imax = ActivityGiftScript.Count; i < imax; ++i)
		{
			ActivityGiftScript[i].transform.localPosition = new Vector3(offset , ActivityGiftScript[i].transform.localPosition.y);
			offset += (int)(ActivityGiftScript[i].BackGroundSpr.width * ActivityGiftScript[i].transform.localScale.x) + 15;
		}
	}

	public void OnPressGiftHanlder()
	{
		// Panel position and clip offset move by equal and opposite amounts scaled by the screen
		// ratio, so the clipped window stays in place while its contents shift.
		GiftPanel.transform.localPosition = new Vector3 (-305*UIManager.screenRationToNormal, GiftPanel.transform.localPosition.y, 0);
		GiftPanel.clipOffset = new Vector2 (305*UIManager.screenRationToNormal, 0);
		SetBtnIconAndBtnLableColor ();

		NGUITools.SetActive (GiftObj, true);

		GiftSpr.spriteName = "status2";
		GiftLabel.color = new Color (19f/255f, 0.42056075f, 0.29439253f, 1f);
		StartCoroutine (WaitDataLoading ());
	}

	/// <summary>
	/// Polls once per frame until the activity data is loaded. The gift list is built only while
	/// gift is still null; later visits just swap the loading indicator for the existing list.
	/// </summary>
	IEnumerator WaitDataLoading()
	{
		NGUITools.SetActive (Loading, true);
		NGUITools.SetActive (GiftList, false);
		while (!PopUpActivityUI.IsLoad) {
			yield return null;
		}
		if (gift == null)
		{
			CreateActivityGiftComponentUI ();
		} else
		{
			NGUITools.SetActive (Loading, false);
			NGUITools.SetActive (GiftList, true);
		}
	}

	public void OnPressChestNumber1ButtonHandler() 
	{
		// Both chest buttons open the same item tip, each anchored under its own chest transform.
		UIManager.Instance.CreateUI ("ItemTipsUI", ChestNumber1, true);
		(UIManager.Instance.GetUI ("ItemTipsUI") as ItemTipsUI).Init (627, ItemTipsMode.UP);
	}

	public void OnPressChestNumber2ButtonHandler()
	{
		UIManager.Instance.CreateUI ("ItemTipsUI", ChestNumber2, true);
		(UIManager.Instance.GetUI ("ItemTipsUI") as ItemTipsUI).Init (627, ItemTipsMode.UP);
	}
   
	void Update () {
		// The countdown is recomputed every frame from the cached gift's close time minus the
		// server time.
		if (gift != null)
		    ActivityTimerLabel.text = MathHelper.Instance.GetTimeString (gift.closeTime - TimeManager.Instance.ServerTime);
	}

	public void Refresh(long coins, int cash)
	{
		CoinsLabel.text = MathHelper.Instance.Get888Comma888FormatString (coins);
		CashLabel.text = MathHelper.Instance.Get888Comma888FormatString (cash);
	}

	/// <summary>
	/// For each first-purchase id already recorded, the matching diamond offer hides its 2X badge,
	/// max amount and line, and its amount label moves to x 18.
	/// </summary>
	public void RefreshDiamond()
	{
		for(int i = 0; i < firstBuyAsset.Count; i++ ) {
			for(int j = 0;j<DiamondScript.Count;j++)
			{
				if(firstBuyAsset[i] == DiamondScript[j].productID)
				{
					DiamondScript[j]._2XIcon.SetActive(false);
					DiamondScript[j].MaxDiamondNum.gameObject.SetActive(false);
					DiamondScript[j].DiamondNum.transform.localPosition = new Vector3(18, DiamondScript[j].DiamondNum.transform.localPosition.y,DiamondScript[j].DiamondNum.transform.localPosition.z);
					DiamondScript[j].Line.gameObject.SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Gift components are checked by their position index against mark; those already claimed get
	/// both buy buttons disabled and their mask shown.
	/// </summary>
	public void RefreshGift(int mark)
	{
		for (int i = 0; i < ActivityGiftScript.Count; i++)
		{
			if(ActivityManager.Instance.IsGotReward(i,mark))
			{
				ActivityGiftScript[i].BuyBtn.enabled = false;
				ActivityGiftScript[i].BuyScaleBtn.enabled = false;
				ActivityGiftScript[i].SetMaskShow();
			}
		}
	}
	void OnDestroy()
	{
		base.OnDestroy ();
		// Component UIs were registered under their creation index, so destroying indices
		// 0..Count-1 releases each one.
		for (int i = 0, imax = ActivityGiftScript.Count; i < imax; ++i)
		{
			UIManager.Instance.DestroyComponentUI("ShopGiftComponentUI", i);
		}
		UIManager.Instance.DestroyUI ("ShopUI");
	}
}
