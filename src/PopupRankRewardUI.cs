/*
 * Shows the player's world and country rank for last week, the rewards those ranks earned, and a
 * button to claim them. Show clears the static claim state and hides every reward slot. It then
 * fills the rank badges and reward slots from WorldRankManager. While filling the slots it records
 * the icon transforms that the claim handler later uses as start points for coin and cash fly
 * animations toward "MainRightTopUI". The claim handler checks the player's claimed-week markers
 * against the previous week number before sending server requests.
 */
using UnityEngine;

public class PopupRankRewardUI : BaseUI
{

    /// <summary>
    /// Cleared in Show and set to true as the first step of the claim handler, so it is true after
    /// any claim press, even when nothing was claimable.
    /// </summary>
    public static bool IsClaimReward = false;
	public TweenScale ShowIn;
	public TweenScale HideOut;
	public TweenAlpha MaskAlpha;
	public UITexture MyCountryIcon;
	public UISprite MyWorldRankSpr;
	public UILabel MyWorldRankLabel;
	public UISprite MyCountryRankSpr;
	public UILabel MyCountryRankLabel;
	public RankRewardItem[] WorldRankRewardItems;
	public RankRewardItem[] CountryRankRewardItems;
	public UIButton ClaimBtn;
	public GameObject Ect;
	/// <summary>
	/// Total chests across both rewards, reset in Show and set at the end of InitRankRewardInfo;
	/// for example, a world box of 2 and a country box of 1 gives 3.
	/// </summary>
	public static int BoxNum = 0;
	

	/// <summary>
	/// Set only when Set*RewardInfo fills a coins or cash slot, and Show does not clear them, so
	/// they may be null when passed to GoldAndDiamondData.
	/// </summary>
	private Transform WorldReward_CoinsTrans;
	private Transform WorldReward_CashTrans;
	
	private Transform CountryReward_CoinsTrans;
	private Transform CountryReward_CashTrans;

	/// <summary>
	/// HideRewardItem must run before InitRankRewardInfo, because the reward setters only switch on
	/// the slots they fill and never hide the others.
	/// </summary>
	public override void Show(){
        BoxNum = 0;
        IsClaimReward = false;
		Ect.SetActive(false);
		HideRewardItem ();
		RefreshCountry ();
		RefresCliamBtn ();
		InitRankRewardInfo ();
		ShowIn.PlayForward ();
		MaskAlpha.PlayForward ();
        AudioManager.Instance.PlaySound(AudioConst.popui, 0.5f);
	}
	/// <summary>
	/// Uses a separate HideOut tween rather than reversing ShowIn; the mask fades back with
	/// PlayReverse.
	/// </summary>
	public override void Hide(){
		Ect.SetActive(false);
		HideOut.PlayForward ();
		MaskAlpha.PlayReverse ();
	}

	public void ShowEct(){
		Ect.SetActive (true);
	}

	public void OnPressCloseHandler(){
        UIManager.Instance.Hide("PopupRankRewardUI");
	}
	/// <summary>
	/// Destroys the popup through UIManager, unlike OnPressCloseHandler, which only asks it to
	/// hide.
	/// </summary>
	public void PlayHideOutFinished(){
        UIManager.Instance.DestroyUI("PopupRankRewardUI");
	}

	/// <summary>
	/// Ranks are zero-based and -1 means unranked. Ranks 0 to 2 use the sprites "Rank1" to "Rank3";
	/// higher ranks show rank+1 as text, so rank 7 reads "8". An unranked player with last-week
	/// winnings sees "50+". An unranked player without them keeps whatever the widgets already
	/// show.
	/// </summary>
	void InitRankRewardInfo(){
		if (WorldRankManager.Instance.MyWorldRank == -1) {
			if (LastWeekCoins ()) {
				NGUITools.SetActive (MyWorldRankSpr.gameObject, false);
				NGUITools.SetActive (MyWorldRankLabel.gameObject, true);
				MyWorldRankLabel.text = "50+";
			}
		} else {
			if (WorldRankManager.Instance.MyWorldRank <= 2) {
				NGUITools.SetActive (MyWorldRankSpr.gameObject, true);
				NGUITools.SetActive (MyWorldRankLabel.gameObject, false);
				MyWorldRankSpr.spriteName = "Rank" + (WorldRankManager.Instance.MyWorldRank+1).ToString ();
			} else {
				NGUITools.SetActive (MyWorldRankSpr.gameObject, false);
				NGUITools.SetActive (MyWorldRankLabel.gameObject, true);
				MyWorldRankLabel.text = (WorldRankManager.Instance.MyWorldRank + 1) + "";
			}
		}

		// The country badge follows the same rules as the world badge above.
		if (WorldRankManager.Instance.MyCountryRank == -1) {
			if (LastWeekCoins ()) {
				NGUITools.SetActive (MyCountryRankSpr.gameObject, false);
				NGUITools.SetActive (MyCountryRankLabel.gameObject, true);
				MyCountryRankLabel.text = "50+";
			}
		} else {
			if (WorldRankManager.Instance.MyCountryRank <= 2) {
				NGUITools.SetActive (MyCountryRankSpr.gameObject, true);
				NGUITools.SetActive (MyCountryRankLabel.gameObject, false);
				MyCountryRankSpr.spriteName = "Rank" + (WorldRankManager.Instance.MyCountryRank+1).ToString ();
			} else {
				NGUITools.SetActive (MyCountryRankSpr.gameObject, false);
				NGUITools.SetActive (MyCountryRankLabel.gameObject, true);
				MyCountryRankLabel.text = (WorldRankManager.Instance.MyCountryRank + 1) + "";
			}
		}
		// A null reward makes the setter return early, but the BoxNum line below still reads .box
		// from both rewards.
		SetWorldRewardInfo (WorldRankManager.Instance.MyWorldReward);
		SetCountryRewardInfo (WorldRankManager.Instance.MyCountryReward);
		BoxNum =  WorldRankManager.Instance.MyWorldReward.box + WorldRankManager.Instance.MyCountryReward.box ;
	}

    /// <summary>
    /// Unconditionally enables the button; nothing in this class disables it.
    /// </summary>
    public void RefresCliamBtn()
    {
        ClaimBtn.isEnabled = true;
    }
	/// <summary>
	/// The world and country rewards are each gated by their own claimed-week marker. A server
	/// request is sent only when a Week1/Winnings1 or Week2/Winnings2 slot matches last week with
	/// positive winnings. The fly animations are queued even when no request was sent.
	/// </summary>
	public void OnPressClaimHandler(){

        IsClaimReward = true;

		// Previous week: if GetThisWeekNumber returns 12, the handler claims week 11, and a
		// GotWeek of 10 or 11 allows the world claim.
		int _week = WorldRankManager.Instance.GetThisWeekNumber ()-1;
        if (PlayerDataManager.Instance.currRoledata.userbase.GotWeek <= _week)
        {
            AssetStruct _tmpWorldReward = WorldRankManager.Instance.MyWorldReward;

            // Week1 is checked before Week2, so only one world request goes out; the last argument
            // 0 marks the world board.
            if (PlayerDataManager.Instance.currRoledata.userbase.Week1 == _week && PlayerDataManager.Instance.currRoledata.userbase.Winnings1 > 0)
            {
                PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqRankReward(_week, WorldRankManager.Instance.MyWorldRank, 0);
            }
            else if (PlayerDataManager.Instance.currRoledata.userbase.Week2 == _week && PlayerDataManager.Instance.currRoledata.userbase.Winnings2 > 0)
            {
                PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqRankReward(_week, WorldRankManager.Instance.MyWorldRank, 0);
            }

            // The amounts are read from the copy taken above; each positive amount queues one
            // animation that starts at the recorded icon transform.
            if (_tmpWorldReward.coins > 0)
            {
                GoldAndDiamondData _data = new GoldAndDiamondData(
                    "MainRightTopUI",
                    _tmpWorldReward.coins, 0,
                    WorldReward_CoinsTrans);
                GoldAndDiamongManager.Instance.Add(_data);
            }
            if (_tmpWorldReward.cash > 0)
            {
                GoldAndDiamondData _data = new GoldAndDiamondData(
                    "MainRightTopUI",
                    0, _tmpWorldReward.cash,
                    WorldReward_CashTrans);
                GoldAndDiamongManager.Instance.Add(_data);
            }
        }

        // Same gate as for the world reward but using GotCountryWeek and type 1, the country board
        // with MyCountryRank.
        if (PlayerDataManager.Instance.currRoledata.userbase.GotCountryWeek <= _week)
        {
            if (PlayerDataManager.Instance.currRoledata.userbase.Week1 == _week && PlayerDataManager.Instance.currRoledata.userbase.Winnings1 > 0)
            {
                PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqRankReward(_week, WorldRankManager.Instance.MyCountryRank, 1);
            }
            else if (PlayerDataManager.Instance.currRoledata.userbase.Week2 == _week && PlayerDataManager.Instance.currRoledata.userbase.Winnings2 > 0)
            {
                PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqRankReward(_week, WorldRankManager.Instance.MyCountryRank, 1);
            }
            AssetStruct _tmpCountryReward = WorldRankManager.Instance.MyCountryReward;
            if (_tmpCountryReward.coins > 0)
            {
                GoldAndDiamondData _data = new GoldAndDiamondData(
                    "MainRightTopUI",
                    _tmpCountryReward.coins, 0,
                    CountryReward_CoinsTrans);
                GoldAndDiamongManager.Instance.Add(_data);
            }
            if (_tmpCountryReward.cash > 0)
            {
                GoldAndDiamondData _data = new GoldAndDiamondData(
                    "MainRightTopUI",
                    0, _tmpCountryReward.cash,
                    CountryReward_CashTrans);
                GoldAndDiamongManager.Instance.Add(_data);
            }
        }else
        {
            // The popup closes itself only when the country reward was already claimed; after a
            // country claim it stays open until closed.
            OnPressCloseHandler();
        }
    }

	/// <summary>
	/// A null icon leaves the texture already on MyCountryIcon.
	/// </summary>
	public void RefreshCountry(){
		if (PlayerDataManager.Instance.currRoledata.userbase.countryIcon != null) {
			MyCountryIcon.mainTexture = PlayerDataManager.Instance.currRoledata.userbase.countryIcon;
		}
	}

	/// <summary>
	/// Assumes every array entry is assigned; a null entry throws here.
	/// </summary>
	void HideRewardItem(){
		for (int i = 0;i<WorldRankRewardItems.Length;++i){
			NGUITools.SetActive(WorldRankRewardItems[i].gameObject,false);
		}
		for (int i=0; i<CountryRankRewardItems.Length; ++i) {
			NGUITools.SetActive(CountryRankRewardItems[i].gameObject,false);
		}
	}

	/// <summary>
	/// Fills up to three slots with reward kinds in the order tech, box, cash, coins. When tech is
	/// present, only one more kind is shown: box goes in slot 1, and otherwise cash or coins go in
	/// slot 2, leaving slot 1 hidden. Without tech the kinds pack from slot 0. For example, box 1
	/// and coins 300 give chest X 1 in slot 0 and gold X 300 in slot 1.
	/// </summary>
	void SetCountryRewardInfo(AssetStruct assets){
		if (assets == null)
			return;
		if (assets.tech > 0) {
			CountryRankRewardItems [0].Icon.spriteName = "天赋-points";
			CountryRankRewardItems [0].Label.text = "X " + assets.tech;
			CountryRankRewardItems [0].gameObject.SetActive (true);
			if (assets.box > 0) {
				CountryRankRewardItems[1].Icon.spriteName = "chest";
				CountryRankRewardItems[1].Label.text = "X " + assets.box;
				CountryRankRewardItems[1].gameObject.SetActive(true);
			} else if(assets.cash > 0){
				CountryRankRewardItems[2].Icon.spriteName = "cash";
				CountryRankRewardItems[2].Label.text = "X " + assets.cash;
				CountryRankRewardItems[2].gameObject.SetActive(true);
				// Records where the cash fly animation starts; it is only set when this slot is
				// actually shown.
				CountryReward_CashTrans = CountryRankRewardItems[2].Icon.transform;
			}else if(assets.coins > 0){
				CountryRankRewardItems [2].Icon.spriteName = "gold";
				CountryRankRewardItems [2].Label.text = "X " + assets.coins;
				CountryRankRewardItems [2].gameObject.SetActive (true);
				CountryReward_CoinsTrans = CountryRankRewardItems[2].Icon.transform;
			}
		} else {
			if(assets.box > 0){
				CountryRankRewardItems[0].Icon.spriteName = "chest";
				CountryRankRewardItems[0].Label.text = "X "+assets.box;
				CountryRankRewardItems[0].gameObject.SetActive(true);
				if(assets.cash > 0){
					CountryRankRewardItems[1].Icon.spriteName = "cash";
					CountryRankRewardItems[1].Label.text = "X "+assets.cash;
					CountryRankRewardItems[1].gameObject.SetActive(true);
					CountryReward_CashTrans = CountryRankRewardItems[1].Icon.transform;
					// Coins appear here only when box and cash are both present; with no cash they
					// move up to slot 1 below.
					if(assets.coins > 0){
						CountryRankRewardItems[2].Icon.spriteName = "gold";
						CountryRankRewardItems[2].Label.text = "X "+assets.coins;
						CountryRankRewardItems[2].gameObject.SetActive(true);
						CountryReward_CoinsTrans = CountryRankRewardItems[2].Icon.transform;
					}
				} else if(assets.coins > 0){
					CountryRankRewardItems[1].Icon.spriteName = "gold";
					CountryRankRewardItems[1].Label.text = "X "+assets.coins;
					CountryRankRewardItems[1].gameObject.SetActive(true);
					CountryReward_CoinsTrans = CountryRankRewardItems[1].Icon.transform;
				}
			} else {
				if(assets.cash > 0){
					CountryRankRewardItems[0].Icon.spriteName = "cash";
					CountryRankRewardItems[0].Label.text = "X "+assets.cash;
					CountryRankRewardItems[0].gameObject.SetActive(true);
					CountryReward_CashTrans = CountryRankRewardItems[0].Icon.transform;
					if(assets.coins > 0){
						CountryRankRewardItems[1].Icon.spriteName = "gold";
						CountryRankRewardItems[1].Label.text = "X "+assets.coins;
						CountryRankRewardItems[1].gameObject.SetActive(true);
						CountryReward_CoinsTrans = CountryRankRewardItems[1].Icon.transform;
					}
				} else if(assets.coins > 0){
					CountryRankRewardItems[0].Icon.spriteName = "gold";
					CountryRankRewardItems[0].Label.text = "X "+assets.coins;
					CountryRankRewardItems[0].gameObject.SetActive(true);
					CountryReward_CoinsTrans = CountryRankRewardItems[0].Icon.transform;
				}
			}
		}
	}

	/// <summary>
	/// Mirrors SetCountryRewardInfo slot for slot, but writes the WorldReward_* transforms.
	/// </summary>
	void SetWorldRewardInfo(AssetStruct assets){
		if (assets == null)
			return;
		if (assets.tech > 0) {
			WorldRankRewardItems[0].Icon.spriteName = "天赋-points";
			WorldRankRewardItems[0].Label.text = "X "+assets.tech;
			WorldRankRewardItems[0].gameObject.SetActive(true);
			if(assets.box > 0){
				WorldRankRewardItems[1].Icon.spriteName = "chest";
				WorldRankRewardItems[1].Label.text = "X "+assets.box;
				WorldRankRewardItems[1].gameObject.SetActive(true);
			} else if(assets.cash > 0){
				WorldRankRewardItems[2].Icon.spriteName = "cash";
				WorldRankRewardItems[2].Label.text = "X "+assets.cash;
				WorldRankRewardItems[2].gameObject.SetActive(true);
				WorldReward_CashTrans = WorldRankRewardItems[2].Icon.transform;
			} else if(assets.coins > 0){
				WorldRankRewardItems[2].Icon.spriteName = "gold";
				WorldRankRewardItems[2].Label.text = "X "+assets.coins;
				WorldRankRewardItems[2].gameObject.SetActive(true);
				WorldReward_CoinsTrans = WorldRankRewardItems[2].Icon.transform;
			}
		} else {
			if(assets.box > 0){
				WorldRankRewardItems[0].Icon.spriteName = "chest";
				WorldRankRewardItems[0].Label.text = "X "+assets.box;
				WorldRankRewardItems[0].gameObject.SetActive(true);
				if(assets.cash > 0){
					WorldRankRewardItems[1].Icon.spriteName = "cash";
					WorldRankRewardItems[1].Label.text = "X "+assets.cash;
					WorldRankRewardItems[1].gameObject.SetActive(true);
					WorldReward_CashTrans = WorldRankRewardItems[1].Icon.transform;
					if(assets.coins > 0){
						WorldRankRewardItems[2].Icon.spriteName = "gold";
						WorldRankRewardItems[2].Label.text = "X "+assets.coins;
						WorldRankRewardItems[2].gameObject.SetActive(true);
						WorldReward_CoinsTrans = WorldRankRewardItems[2].Icon.transform;
					}
				} else if(assets.coins > 0){
					WorldRankRewardItems[1].Icon.spriteName = "gold";
					WorldRankRewardItems[1].Label.text = "X "+assets.coins;
					WorldRankRewardItems[1].gameObject.SetActive(true);
					WorldReward_CoinsTrans = WorldRankRewardItems[1].Icon.transform;
				}
			} else {
				if(assets.cash > 0){
					WorldRankRewardItems[0].Icon.spriteName = "cash";
					WorldRankRewardItems[0].Label.text = "X "+assets.cash;
					WorldRankRewardItems[0].gameObject.SetActive(true);
					WorldReward_CashTrans = WorldRankRewardItems[0].Icon.transform;
					if(assets.coins > 0){
						WorldRankRewardItems[1].Icon.spriteName = "gold";
						WorldRankRewardItems[1].Label.text = "X "+assets.coins;
						WorldRankRewardItems[1].gameObject.SetActive(true);
						WorldReward_CoinsTrans = WorldRankRewardItems[1].Icon.transform;
					}
				} else if(assets.coins > 0){
					WorldRankRewardItems[0].Icon.spriteName = "gold";
					WorldRankRewardItems[0].Label.text = "X "+assets.coins;
					WorldRankRewardItems[0].gameObject.SetActive(true);
					WorldReward_CoinsTrans = WorldRankRewardItems[0].Icon.transform;
				}
			}
		}
	}

	/// <summary>
	/// True when either winnings slot holds a positive amount for the week before the current one.
	/// Because &amp;&amp; binds tighter than ||, this evaluates as (Winnings2 and Week2) or
	/// (Winnings1 and Week1).
	/// </summary>
	bool LastWeekCoins(){
		return (((PlayerDataManager.Instance.currRoledata.userbase.Winnings2 > 0) && (PlayerDataManager.Instance.currRoledata.userbase.Week2 == WorldRankManager.Instance.GetThisWeekNumber ()-1)) || (PlayerDataManager.Instance.currRoledata.userbase.Winnings1 > 0) && (PlayerDataManager.Instance.currRoledata.userbase.Week1 == WorldRankManager.Instance.GetThisWeekNumber ()-1));
	}
}
