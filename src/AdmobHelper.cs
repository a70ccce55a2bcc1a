/*
 * Keeps one lazily created helper that tracks two kinds of ad: a medium-rectangle native express
 * ad and the shared rewarded video ad. Each kind has a loaded flag and a failed flag. A request
 * clears both flags, and the SDK callbacks then set one of them. Load methods request again only
 * when an ad is not loaded or has failed, and Show methods act only when it is loaded and has not
 * failed. A rewarded callback draws a random AssetStruct and starts a coroutine on UIManager that
 * shows one popup for each positive amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using System;


public class AdmobHelper {

	/// <summary>
	/// Built on first access through Instance; the private constructor keeps this the only object.
	/// </summary>
	private static AdmobHelper instance = null;

	private VideoRewardConf videoRewardConf;
	private NativeExpressAdView nativeExpressAdView;
	/// <summary>
	/// IsLoaded requires isLoaded true and faildLoaded false; both start false.
	/// </summary>
	bool isLoaded;
	bool faildLoaded;

	private bool rewardBasedVideoAdIsLoaded;
	private bool rewardBaseVideoAdFaildLoaded;

	private AdmobHelper()
	{
	}

	public static AdmobHelper Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new AdmobHelper ();
			}

			return instance;
		}
	}

	/// <summary>
	/// For paid users nothing is requested, so the flags keep their values and nativeExpressAdView
	/// may stay null.
	/// </summary>
	void RequestNativeExpressAdView()
	{
		if(PlayerDataManager.Instance.currRoledata.userbase.PurchasedUser)
		{
			return;
		}
		string unitId = "YOUR_NATIVE_AD_UNIT_ID";
		if(nativeExpressAdView != null)
		{
			nativeExpressAdView.Destroy();
		}
		nativeExpressAdView = new NativeExpressAdView(unitId,AdSize.MediumRectangle,AdPosition.Center);
			nativeExpressAdView.LoadAd (new AdRequest.Builder().Build());

		nativeExpressAdView.OnAdLoaded += HandleOnAdLoaded;
		nativeExpressAdView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		nativeExpressAdView.OnAdOpening  += HandleOnAdOpening;
		// Clearing the flags stops a previous ad's state from passing IsLoaded before this ad's
		// callback arrives.
		isLoaded = faildLoaded = false;
	}

	private void HandleOnAdOpening(object sender, EventArgs args)
	{
		LogHelper.Instance.Log("ads");
		FacebookHandler.Instance.AlikeLog("Press_Ads", 0);

	}


	/// <summary>
	/// The ad is hidden once it loads, so it only appears when ShowAds calls Show.
	/// </summary>
	private void HandleOnAdLoaded(object sender, EventArgs args)
	{
		isLoaded = true;
		faildLoaded = false;
		(sender as NativeExpressAdView).Hide();
	}

	/// <summary>
	/// Only faildLoaded is set here, which is enough to make IsLoaded false and make LoadAds
	/// request again.
	/// </summary>
	private void HandleOnAdFailedToLoad(object sender, EventArgs args)
	{
		faildLoaded = true;
		(sender as NativeExpressAdView).Hide();
	}

	public void LoadAds()
	{
		// For example, isLoaded true and faildLoaded false skips the request; any failure triggers
		// a new one.
		if(faildLoaded ||!isLoaded)
		{
			RequestNativeExpressAdView();
		}
	}

	public bool IsLoaded()
	{
		return !faildLoaded && isLoaded == true;
	}

	public void ShowAds()
	{
		if(IsLoaded())
		{
			UIManager.Instance.CreateUI("PopUpAdsInGameUI");
			nativeExpressAdView.Show();
		}
	}

	/// <summary>
	/// Destroys the current ad and immediately starts loading the next one.
	/// </summary>
	public void DestroyAds()
	{
		if(nativeExpressAdView != null)
		{
			nativeExpressAdView.Destroy();
			nativeExpressAdView = null;
			isLoaded = faildLoaded = false;
			RequestNativeExpressAdView();
		}
	}

	public bool IsLoadedRewardVide()
	{
		return !rewardBaseVideoAdFaildLoaded && rewardBasedVideoAdIsLoaded == true;
	}

	public  void LoadRewardVideoAds()
	{
		if(!rewardBasedVideoAdIsLoaded ||rewardBaseVideoAdFaildLoaded )
		{
			RequestRewardVideoAd();
		}
	} 

	public void ShowRewardVideoAd()
	{
		if(IsLoadedRewardVide())
		{
			RewardBasedVideoAd.Instance.Show();
		}
	}

	void HandleOnRewardVideoLoaded(object sender, EventArgs args)
	{
		LogHelper.Instance.Log("Reward loaded");
		rewardBasedVideoAdIsLoaded = true;
		rewardBaseVideoAdFaildLoaded = false;
	}

	void HandleOnRewardVideoFailedToLoad(object sender,AdFailedToLoadEventArgs args)
	{
		LogHelper.Instance.Log("Reward failed load:" + args.Message);
		rewardBaseVideoAdFaildLoaded = true;
	}

	/// <summary>
	/// Popups appear in a fixed order (cash, coins, box, exp), 0.1 seconds apart. count is the
	/// index of the popup just created; for example, with cash 0, coins 50 and exp 10, the coins
	/// popup is index 0 and the exp popup is index 1.
	/// </summary>
	IEnumerator GetRewarded(AssetStruct assets)
	{
		int count = 0;
		if(assets.cash > 0)
		{
			UIManager.Instance.CreateComponentUI("RewardVideoPopupComponentUI",UIManager.Instance.Center,count);
			(UIManager.Instance.GetComponentUI("RewardVideoPopupComponentUI",count) as RewardVideoPopupComponentUI).Init(2,assets.cash);
			count++;
			yield return new WaitForSeconds(0.1f);
		}

		if(assets.coins > 0)
		{
			UIManager.Instance.CreateComponentUI("RewardVideoPopupComponentUI",UIManager.Instance.Center,count);
			(UIManager.Instance.GetComponentUI("RewardVideoPopupComponentUI",count) as RewardVideoPopupComponentUI).Init(1,assets.coins);
			count++;
			yield return new WaitForSeconds(0.1f);
		}

		if(assets.box > 0)
		{
			UIManager.Instance.CreateComponentUI("RewardVideoPopupComponentUI",UIManager.Instance.Center,count);
			(UIManager.Instance.GetComponentUI("RewardVideoPopupComponentUI",count) as RewardVideoPopupComponentUI).Init(4,assets.box);
			count++;
			yield return new WaitForSeconds(0.1f);
		}

		if(assets.exp > 0)
		{
			UIManager.Instance.CreateComponentUI("RewardVideoPopupComponentUI",UIManager.Instance.Center,count);
			(UIManager.Instance.GetComponentUI("RewardVideoPopupComponentUI",count) as RewardVideoPopupComponentUI).Init(10,assets.exp);
		}


	}

	public void HandleOnRewardVideoRewarded(object sender,EventArgs args)
	{
		LogHelper.Instance.Log("Reward");
		AssetStruct assets =  videoRewardConf.GetRandomReward();
		LogHelper.Instance.Log(assets.ToString());
		// The coroutine runs on UIManager because this class is not a MonoBehaviour.
		UIManager.Instance.StartCoroutine(GetRewarded(assets));
	}

	#region REWARD VIDEO
	void RequestRewardVideoAd()
	{
		// The reward table is read once, before the first video can pay out.
		if (videoRewardConf == null)
		{
			videoRewardConf = new VideoRewardConf();
			videoRewardConf.Load();
		}
		string adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
		RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), adUnitId);
		// Removing each handler before adding it keeps exactly one subscription on the shared
		// RewardBasedVideoAd, even across repeated requests, so one reward fires the handler once.
		RewardBasedVideoAd.Instance.OnAdLoaded -=HandleOnRewardVideoLoaded;
		RewardBasedVideoAd.Instance.OnAdFailedToLoad -= HandleOnRewardVideoFailedToLoad;
		RewardBasedVideoAd.Instance.OnAdRewarded -=HandleOnRewardVideoRewarded;
		RewardBasedVideoAd.Instance.OnAdLoaded +=HandleOnRewardVideoLoaded;
		RewardBasedVideoAd.Instance.OnAdFailedToLoad += HandleOnRewardVideoFailedToLoad;
		RewardBasedVideoAd.Instance.OnAdRewarded +=HandleOnRewardVideoRewarded;
		rewardBasedVideoAdIsLoaded = rewardBaseVideoAdFaildLoaded = false;
	}

	/// <summary>
	/// Rather than destroying anything, this re-requests the shared rewarded video.
	/// </summary>
	public void DestroyRewardVideoAds()
	{
		RequestRewardVideoAd();
	}
	#endregion

}
