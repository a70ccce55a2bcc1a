/*
 * VIP panel. Awake reads the tier list from JsonManager, writes each tier's multipliers into its
 * VIPItemInfo row and highlights the player's tier. Show reads the player's VIP points, gets the
 * level from MathHelper, and either shows progress toward the next tier or, when the level equals
 * the tier count, the max-level state. It then marks the current tier's background and fills the
 * current-tier labels. The stat buttons open an ItemTipsUI under their own anchor, and the open
 * and close handlers tween the detail panel while toggling the top description objects.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PopUpVIPUI : PopUpMenuBaseUI
{
	public TweenPosition VipTweenPos;
	public TweenPosition VIpInfoPos;
	public GameObject[] TopObj;
	public GameObject BottomObj;

	public UISprite currLevelIcon;
	public UISprite nextLevelIcon;
	public UILabel currLevelProgress;
	public UIProgressBar progressbar;
	public UISprite ProgressIcon;
	/// <summary>
	/// Needs at least as many entries as configure, since InitData indexes it by tier.
	/// </summary>
	public List<VIPItemInfo> vipItemInfo;	
	public UILabel CurrPoint;
	public Transform CurrPointIcon;
	public UILabel CurrMaxPoint;
	public UILabel MaxLevel;
	public GameObject ProgressObj;

	public UISprite VipIcon;

	public UILabel DiamondPurchaseLabel;
	public UILabel VIPBonusLabel;
	public UILabel CoinsPurchaseLabel;
	public UILabel ExpBonusLabel;
	public UILabel FreeCoinsLabel;

	public Transform DiamondTrans;
	public Transform VipTrans;
	public Transform CoinTrans;
	public Transform ExpTrans;
	public Transform FreeCoinTrans;

	public Transform Diamond1Trans;
	public Transform Vip1Trans;
	public Transform Coin1Trans;
	public Transform Exp1Trans;
	public Transform FreeCoin1Trans;

	public UISprite CurrVipIcon;
	public GameObject UpObj;
	public GameObject DownObj;
	public UISprite[] VipBg;
	private ItemTipsMode mode;

	private uint currtierexp;
	private uint nexttierexp;
	private uint currVipPoint;
	/// <summary>
	/// Zero-based, so VIP level n reads configure[n - 1].
	/// </summary>
	private List<VIPConfigure> configure;

	private void Awake()
	{
		UIName="PopUpVIPUI";
		configure = JsonManager.Instance .vipConfigure;
		InitData();
	}

	public override void Show ()
	{
		DownObj.SetActive(false);
		base.Show ();
		// Points are read again on every Show, so the panel reflects the current value.
		SetVipPoint(PlayerDataManager.Instance.currRoledata.userbase.Vip);
		if(MathHelper.Instance.GetVipLevel(currVipPoint)!=configure.Count)
		{
			ProgressObj.SetActive(true);
			ProgressIcon.spriteName = "jd0";
			MaxLevel.gameObject.SetActive(false);
			CurrVipIcon.spriteName = "vip" + MathHelper.Instance.GetVipLevel(currVipPoint);
			currLevelIcon.spriteName="vip" + MathHelper.Instance.GetVipLevel(currVipPoint);
			nextLevelIcon.spriteName="vip" + (MathHelper.Instance.GetVipLevel(currVipPoint) + 1);
			// Must run before the two labels and the bar below, which read currtierexp and
			// nexttierexp.
			GetCurrVipPoint(currVipPoint);
			CurrPoint.text=JsonManager.Instance.languageConfigure[382] + " " + currtierexp;
			// Scales the label's x by UIManager.screenRationToNormal, then puts the icon 20 units
			// past the label's right edge using its current width.
			CurrPoint.transform.localPosition = new Vector3(CurrPoint.transform.localPosition.x * UIManager.screenRationToNormal,CurrPoint.transform.localPosition.y,0);
			CurrPointIcon.localPosition = new Vector3(CurrPoint.transform.localPosition.x + CurrPoint.width + 20,CurrPointIcon.localPosition.y,0);
			CurrMaxPoint.text =JsonManager.Instance.languageConfigure[383] + " " + nexttierexp.ToString() ;
			// nexttierexp is the next tier's full threshold, not the span of the tier; with
			// thresholds 0, 100, 300 and 150 points this gives 50 / 300, about 0.17.
			progressbar.value = (float)currtierexp / (float)nexttierexp;
		}
		else
		{
			// The top tier uses fixed vip8 sprites for both icons and a full bar.
			currLevelIcon.spriteName="vip8";
			nextLevelIcon.spriteName="vip8";
			progressbar.value = 1f;
			ProgressObj.SetActive(false);
			MaxLevel.gameObject.SetActive(true);
			ProgressIcon.spriteName = "jd1";
		}
		SetCurrVipBG();
		SetCurrentVipInfo();
	}

	private void SetCurrentVipInfo()
	{
		// Level to index: level 3 reads configure[2].
		int lv = MathHelper.Instance.GetVipLevel(currVipPoint)- 1;

		DiamondPurchaseLabel.text = "x"+ configure[lv].JewelsPurchase.ToString();
		VIPBonusLabel.text = "x"+ configure[lv].VIPBonus.ToString();
		CoinsPurchaseLabel.text = "x"+ configure[lv].GoldCoinsPurchase.ToString();
		FreeCoinsLabel.text = "x"+ configure[lv].FreeGoldCoins.ToString();
		ExpBonusLabel.text ="x"+ configure[lv].ExpBonus.ToString();
	}

	public void SetVipPoint(uint vipPoints)
	{
		currVipPoint =vipPoints;
	}

	/// <summary>
	/// These handlers differ only in anchor and tip id; each plain handler and its "1" twin pass
	/// the same id and place the tip under a different transform.
	/// </summary>
	public void OnPressDiamondButtonHandler()
	{
		UIManager.Instance.CreateUI("ItemTipsUI",DiamondTrans,true);
		ItemTipsUI tipsui = UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI;
		// The assignment inside the argument stores VIP in mode and passes that same value.
		tipsui.Init(648,mode = ItemTipsMode.VIP);
	}
	
	public void OnPressVipButtonHandler()
	{
		UIManager.Instance.CreateUI("ItemTipsUI",VipTrans,true);
		ItemTipsUI tipsui = UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI;
		tipsui.Init(649,mode = ItemTipsMode.VIP);
	}
	
	public void OnPressCoinButtonHandler()
	{
		UIManager.Instance.CreateUI("ItemTipsUI",CoinTrans,true);
		ItemTipsUI tipsui = UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI;
		tipsui.Init(650,mode = ItemTipsMode.VIP);
	}
	
	public void OnPressExpButtonHandler()
	{
		UIManager.Instance.CreateUI("ItemTipsUI",ExpTrans,true);
		ItemTipsUI tipsui = UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI;
		tipsui.Init(651,mode = ItemTipsMode.VIP);
	}
	
	public void OnPressFreeCoinsButtonHandler()
	{
		UIManager.Instance.CreateUI("ItemTipsUI",FreeCoinTrans,true);
		ItemTipsUI tipsui = UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI;
		tipsui.Init(652,mode = ItemTipsMode.VIP);
	}

	public void OnPressDiamond1ButtonHandler()
	{
		UIManager.Instance.CreateUI("ItemTipsUI",Diamond1Trans,true);
		ItemTipsUI tipsui = UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI;
		tipsui.Init(648,mode = ItemTipsMode.VIP);
	}
	
	public void OnPressVip1ButtonHandler()
	{
		UIManager.Instance.CreateUI("ItemTipsUI",Vip1Trans,true);
		ItemTipsUI tipsui = UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI;
		tipsui.Init(649,mode = ItemTipsMode.VIP);
	}
	
	public void OnPressCoin1ButtonHandler()
	{
		UIManager.Instance.CreateUI("ItemTipsUI",Coin1Trans,true);
		ItemTipsUI tipsui = UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI;
		tipsui.Init(650,mode = ItemTipsMode.VIP);
	}
	
	public void OnPressExp1ButtonHandler()
	{
		UIManager.Instance.CreateUI("ItemTipsUI",Exp1Trans,true);
		ItemTipsUI tipsui = UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI;
		tipsui.Init(651,mode = ItemTipsMode.VIP);
	}
	
	public void OnPressFreeCoins1ButtonHandler()
	{
		UIManager.Instance.CreateUI("ItemTipsUI",FreeCoin1Trans,true);
		ItemTipsUI tipsui = UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI;
		tipsui.Init(652,mode = ItemTipsMode.VIP);
	}

	private void InitData()
	{
		// With no tiers, rows keep their prefab text and no highlighting runs.
		if(configure.Count>0)
		{
			for(int i=0;i<configure.Count;i++)
			{
				vipItemInfo[i].VipBonus.text = "X " + configure[i].VIPBonus.ToString();
				vipItemInfo[i].ExpBonus.text =  "X " + configure[i].ExpBonus.ToString();
				vipItemInfo[i].FreeGoldCoins.text ="X " + configure[i].FreeGoldCoins.ToString();
				vipItemInfo[i].JewelsPurchase.text = "X " + configure[i].JewelsPurchase.ToString();
				vipItemInfo[i].GoldCoinsPurchase.text  = "X " + configure[i].GoldCoinsPurchase.ToString();
			}
			SetVIPInfoBG();
		}
	}

	public void OnPressRechargeHandler()
	{
		UIManager.Instance.CreateUI("ShopUI");
		ShopUI shopui = UIManager.Instance.GetUI("ShopUI")as ShopUI;
		// Opens the shop and then calls its diamond handler.
		shopui.OnPressDiamondHandler();
	}

	/// <summary>
	/// Walks the tiers in order and stops at the first whose NeedPoint exceeds the points. Example:
	/// thresholds 0, 100, 300 and 150 points stop at i = 2, giving currtierexp 50 and nexttierexp
	/// 300. If no tier exceeds the points, both fields keep their previous values.
	/// </summary>
	public void GetCurrVipPoint(uint vipPoint)
	{
		for(int i=0;i<configure.Count;i++)
		{
			if(configure[i].NeedPoint > vipPoint)
			{
				currtierexp = vipPoint-(uint)configure[i-1].NeedPoint;
				nexttierexp = (uint)configure[i].NeedPoint;
				return;
			}
		}
	}

	/// <summary>
	/// Reverses the open tweens and restores the top descriptions hidden by OnPressOpenVipInfo.
	/// </summary>
	public void OnPressCloseVipInfo()
	{
		ShowVipDes();
		VipTweenPos.PlayReverse();
		VIpInfoPos.PlayReverse();
		UpObj.SetActive(true);
		DownObj.SetActive(false);
	}

	public void OnPressOpenVipInfo()
	{
		VipTweenPos.PlayForward();
		VIpInfoPos.PlayForward();
		UpObj.SetActive(false);
		DownObj.SetActive(true);
		HideVipDes();
	}

	public void HideVipDes()
	{
		for(int i=0;i<TopObj.Length;i++)
		{
			TopObj[i].gameObject.SetActive(false);
		}
	}

	public void ShowVipDes()
	{
		for(int i=0;i<TopObj.Length;i++)
		{
			TopObj[i].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// At level 1 every pass lights row 0 and leaves other rows' sprites alone. Otherwise a row is
	/// reset to the plain sprite in its own pass, and the pass where i equals the level lights row
	/// i - 1 afterwards. Example at level 3: rows 0 to 2 are reset, pass 3 lights row 2, row 3 is
	/// left as it was, and later rows are reset.
	/// </summary>
	public void SetVIPInfoBG()
	{
		for(int i=0;i<vipItemInfo.Count;i++)
		{
			if(MathHelper.Instance.GetVipLevel(PlayerDataManager.Instance.currRoledata.userbase.Vip) ==1)
			{
				vipItemInfo[0].ExpBG.spriteName = "vipLIGHT";
				vipItemInfo[0].VipBG.spriteName = "vipLIGHT";
				vipItemInfo[0].FreeGoldCoinsBG.spriteName = "vipLIGHT";
				vipItemInfo[0].JewelsPurchaseBG.spriteName = "vipLIGHT";
				vipItemInfo[0].GoldCoinsPurchaseBG.spriteName = "vipLIGHT";
			}
			else if( i == (MathHelper.Instance.GetVipLevel(PlayerDataManager.Instance.currRoledata.userbase.Vip)))
			{
				vipItemInfo[i-1].ExpBG.spriteName = "vipLIGHT";
				vipItemInfo[i-1].VipBG.spriteName = "vipLIGHT";
				vipItemInfo[i-1].FreeGoldCoinsBG.spriteName = "vipLIGHT";
				vipItemInfo[i-1].JewelsPurchaseBG.spriteName = "vipLIGHT";
				vipItemInfo[i-1].GoldCoinsPurchaseBG.spriteName = "vipLIGHT";
			}
			else
			{
				vipItemInfo[i].ExpBG.spriteName = "格子4";
				vipItemInfo[i].VipBG.spriteName = "格子4";
				vipItemInfo[i].FreeGoldCoinsBG.spriteName = "格子4";
				vipItemInfo[i].JewelsPurchaseBG.spriteName = "格子4";
				vipItemInfo[i].GoldCoinsPurchaseBG.spriteName = "格子4";
				
			}
		}
	}

	/// <summary>
	/// Only the entry at level - 1 gets vip-bg2; other entries are not touched here.
	/// </summary>
	private void SetCurrVipBG()
	{
		for(int i=0;i<VipBg.Length;i++)
		{
			if(i==MathHelper.Instance.GetVipLevel(PlayerDataManager.Instance.currRoledata.userbase.Vip)-1)
			{
				VipBg[i].spriteName = "vip-bg2";
				break;
			}
		}
	}
}
