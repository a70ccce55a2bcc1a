/*
 * Weekly leaderboard popup with a world tab and a country tab. Each tab switch goes through
 * RealChangePage, which shows a loading object and starts a coroutine. The coroutine clears the
 * cached lists, fires requests to WorldRankManager and polls its ready flags every frame. Each
 * poll calls CheckDataRefresh, which adopts each data set once it is ready and rebuilds the rows,
 * ranks, reward icons and claim button. Update refreshes the countdown and recycles the eight row
 * components as a scrolling window over the full ranking list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayerIOClient;

public class PopUpRankingListUI : PopUpMenuBaseUI {

	//Country - 0
    public const int CountryPage = 0;
    //World - 1
    public const int WorldPage = 1;
    
    public UIPanel Panel;
    public Transform ListTrans;
    public UILabel WorldLabel;
    public UILabel CountryLabel;
    public UISprite WorldSPr;
    public UISprite CountrySpr;
    public UIButton WorldBtn;
    public UIButton CountryBtn;
	
	public UIScrollView Scrollview;
	
	public UILabel RemainingTimeLabel;
	public UILabel LastWeekMyWinninsLabel;
	
	public GameObject LoadingObj;
	public GameObject ListScriptObj;
	public GameObject ClaimObj;

    public UISprite LastWeekMyRankIcon;
    public UILabel MyRanksLabel;
    public RankComponentUI MyRankComUI;
	public GameObject[] LastWeekMyRewards;
	public UISprite LastWeekMyReward1Spr;
	public UISprite LastWeekMyReward2Spr;
	public UISprite LastWeekMyReward3Spr;
	public UILabel LastWeekMyReward1Label;
	public UILabel LastWeekMyReward2Label;
	public UILabel LastWeekMyReward3Label;

	[System.NonSerialized]
	public Dictionary<string,Texture2D> Icons=new Dictionary<string, Texture2D>();

	//Data
	public int currentPage;
	/// <summary>
	/// Page whose data the running coroutine is waiting for; CheckDataRefresh only adopts this
	/// week's list for this page. It is -1 until the first RealChangePage.
	/// </summary>
	private int requestedPage = -1;
	/// <summary>
	/// Most row components ever created; Update reuses these same rows as the list scrolls.
	/// </summary>
	private int maxSize = 8;
	
	//Rank
	private List<PlayerIOClient.DatabaseObject> WorldDBObj = new List<PlayerIOClient.DatabaseObject>();
	//CountryDBObj
	private List<PlayerIOClient.DatabaseObject> CountryObj = new List<PlayerIOClient.DatabaseObject>();
	
	/// <summary>
	/// The load coroutines set these lists and the reward lists to null, and CheckDataRefresh fills
	/// them once the manager's flags are set. A null list means the data has not been adopted yet,
	/// and InitData treats it as rank -1.
	/// </summary>
	private List<PlayerIOClient.DatabaseObject> LastWorldDBObj = new List<PlayerIOClient.DatabaseObject>();

	private List<PlayerIOClient.DatabaseObject> LastCountryDBObj = new List<PlayerIOClient.DatabaseObject>();
	
	/// <summary>
	/// Rows currently displayed; it refers to the same list as WorldDBObj or CountryObj, whichever
	/// page loaded last.
	/// </summary>
	private List<PlayerIOClient.DatabaseObject> DBObj = new List<PlayerIOClient.DatabaseObject>();
	
	private List<RankComponentUI> ListScript;
	
	/// <summary>
	/// Zero-based ranks; -1 means the player is not ranked or the data is not loaded.
	/// </summary>
	private int LastWorldRank = -1;
	private int LastCountryRank = -1;
	public int ThisCountryRank;
	public int ThisWorldRank;

	public List<AssetStruct> ThisWorldReward;
	public List<AssetStruct> ThisCountryReward;
    private long LastWeekMyWinnins;
	/// <summary>
	/// Per-rank rewards from Top50Reward, indexed by a row's realIndex.
	/// </summary>
	public AssetStruct[] Assets;
	
	/// <summary>
	/// startY is the list's reference height for the scroll thresholds in Update. sumY is the total
	/// row height from ResetPosition and stays -1 until rows are laid out, which keeps Update from
	/// recycling rows.
	/// </summary>
	private float startY = 73;
	private float sumY = -1;
    
	public UILabel GoldLabel;
    public UILabel DiamondLabel;
	
	void Awake () {
        currentPage = -1;

		UIName = "PopUpRankingListUI";
		
		ListScript = new List<RankComponentUI>();
		
		// Players without a country get no country tab.
		if(string.IsNullOrEmpty(PlayerDataManager.Instance.currRoledata.userbase.Country)){
			NGUITools.SetActive(CountryBtn.gameObject,false);
		}
		
		// Fills the gold and diamond labels with the current balances.
		Refresh(PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins, PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash);

	}
	
	public override void Show(){
		Debug.Log(PlayerDataManager.Instance.currRoledata.serverID);

        // Hidden until loaded data turns them back on through InitData, CheckDataRefresh and
        // RefresCliamBtn.
        NGUITools.SetActive(ClaimObj, false);
        NGUITools.SetActive(ListScriptObj, false);
        NGUITools.SetActive(LastWeekMyRankIcon.gameObject,false);
        NGUITools.SetActive(MyRanksLabel.gameObject,false);
		
        base.Show();
		
		// Two week slots on the user record each pair a week number with winnings. Whichever slot
		// matches last week supplies the amount. For example, in week 20 LastWeek is 19; if Week2
		// is 19, Winnings2 is used, and if neither slot matches, the amount is 0.
		int LastWeek = WorldRankManager.Instance.GetThisWeekNumber()-1;


		if(PlayerDataManager.Instance.currRoledata.userbase.Week1 == LastWeek){
			LastWeekMyWinninsLabel.text = MathHelper.Instance.SetCoinsShow(PlayerDataManager.Instance.currRoledata.userbase.Winnings1);
            LastWeekMyWinnins = PlayerDataManager.Instance.currRoledata.userbase.Winnings1;
		}else if(PlayerDataManager.Instance.currRoledata.userbase.Week2 == LastWeek){
			LastWeekMyWinninsLabel.text = MathHelper.Instance.SetCoinsShow(PlayerDataManager.Instance.currRoledata.userbase.Winnings2);
			LastWeekMyWinnins = PlayerDataManager.Instance.currRoledata.userbase.Winnings2;
		}else{
			LastWeekMyWinninsLabel.text = "0";
            LastWeekMyWinnins= 0;
		}
        // Opens the world tab (WorldPage is 1) every time the popup is shown.
        RealChangePage(1);
    }
	
	public override void Hide(){
        base.Hide();
	}
	
	public void InitData(){
		// Ranks come from MyRanking over the four cached lists and appear to be zero-based, since
		// every display adds 1.
		if (PlayerDataManager.Instance.currRoledata == null) { return; }
		
		if (LastWorldDBObj != null)
			LastWorldRank = WorldRankManager.Instance.MyRanking(PlayerDataManager.Instance.currRoledata.serverID, LastWorldDBObj);
		else
			LastWorldRank = -1;

		if (LastCountryDBObj != null)
			LastCountryRank = WorldRankManager.Instance.MyRanking(PlayerDataManager.Instance.currRoledata.serverID, LastCountryDBObj);
		else
			LastCountryRank = -1;

        if (WorldDBObj != null)
		    ThisWorldRank = WorldRankManager.Instance.MyRanking(PlayerDataManager.Instance.currRoledata.serverID, WorldDBObj);
        else
            ThisWorldRank = -1;

		if (CountryObj != null)
			ThisCountryRank = WorldRankManager.Instance.MyRanking(PlayerDataManager.Instance.currRoledata.serverID, CountryObj);
        else
            ThisCountryRank = -1;

        // Any page other than WorldPage, including -1, takes the country branch.
        if (currentPage == WorldPage)
        {
            // -1 shows language entry 727. Ranks 0 to 2 use the sprites named "1" to "3". Higher
            // ranks use text, so rank index 3 shows "4th".
            if (LastWorldRank == -1)
            {
                NGUITools.SetActive(LastWeekMyRankIcon.gameObject, false);
                NGUITools.SetActive(MyRanksLabel.gameObject, true);
                MyRanksLabel.text = JsonManager.Instance.languageConfigure[727];
            }
            else if (LastWorldRank > 2)
            {
                NGUITools.SetActive(LastWeekMyRankIcon.gameObject, false);
                NGUITools.SetActive(MyRanksLabel.gameObject, true);
                MyRanksLabel.text = (LastWorldRank + 1) + OrdinalSuffix(LastWorldRank + 1);
            }
            else
            {
                NGUITools.SetActive(LastWeekMyRankIcon.gameObject, true);
                NGUITools.SetActive(MyRanksLabel.gameObject, false);
                LastWeekMyRankIcon.spriteName = (LastWorldRank + 1).ToString();
            }

            if (ThisWorldRank == -1)
            {
                MyRankComUI.SetNoRankShow();
            }
            else
            {
                MyRankComUI.SetRankShow(ThisWorldRank);
            }
        }
        else
        {
            if (LastCountryRank == -1)
            {
                NGUITools.SetActive(LastWeekMyRankIcon.gameObject, false);
                NGUITools.SetActive(MyRanksLabel.gameObject, true);
                MyRanksLabel.text = JsonManager.Instance.languageConfigure[727];
            }
            else if (LastCountryRank > 2)
            {
                NGUITools.SetActive(LastWeekMyRankIcon.gameObject, false);
                NGUITools.SetActive(MyRanksLabel.gameObject, true);
                MyRanksLabel.text = (LastCountryRank + 1) + OrdinalSuffix(LastCountryRank + 1);
            }
            else
            {
                NGUITools.SetActive(LastWeekMyRankIcon.gameObject, true);
                NGUITools.SetActive(MyRanksLabel.gameObject, false);
                LastWeekMyRankIcon.spriteName = (LastCountryRank + 1).ToString();
            }

            if (ThisCountryRank == -1)
            {
                MyRankComUI.SetNoRankShow();
            }
            else
            {
                MyRankComUI.SetRankShow(ThisCountryRank);
            }
        }
	}
	
	/// <summary>
	/// The teens take "th" before the last digit is checked: 11, 12, 13 and 112 give "th", while 21
	/// gives "st", 22 "nd" and 103 "rd".
	/// </summary>
	public static string OrdinalSuffix(int n){
		if (n % 100 >= 11 && n % 100 <= 13) { return "th"; }
		switch (n % 10) {
			case 1: return "st";
			case 2: return "nd";
			case 3: return "rd";
			default: return "th";
		}
	}

	/// <summary>
	/// Creates row components lazily, one more each time i reaches the current count, and reuses
	/// existing ones. Each shown row starts with realIndex equal to its slot. With 5 entries and 8
	/// rows already created, rows 0 to 4 are filled and rows 5 to 7 are hidden.
	/// </summary>
	private void CreateComponents(){
        int lenth = Mathf.Min(maxSize, DBObj.Count);
		
        for (int i = 0; i < lenth; i++) {
            if (i == ListScript.Count)
            {
                UIManager.Instance.CreateComponentUI("RankComponentUI", ListTrans, i);
                ListScript.Add(UIManager.Instance.GetComponentUI("RankComponentUI", i) as RankComponentUI);
            }

			NGUITools.SetActive(ListScript[i].gameObject,true);
			ListScript[i].Init(DBObj[i], i, i);

			 // Re-stacks all rows and resets the scroll view after each row is filled, so sumY is
			 // set once the loop ends.
			 ResetPosition();
			Scrollview.ResetPosition();
        }
		
		for(int i = DBObj.Count; i < ListScript.Count; i++){
			NGUITools.SetActive(ListScript[i].gameObject,false);
		}
		
    }
	
	
	//timer
	void Update(){		
			//Timer
			SetShowTimer();
		    // Recycling only runs when rows are laid out (sumY > 0), the list has more than 8
		    // entries and exactly 8 row components exist.
		    if (sumY > 0 && DBObj.Count > 8 && ListScript.Count == 8)
		    {
		        // Scrolled more than 160 past startY and more entries remain below: the container
		        // moves down by one row height plus the 3-unit gap, scaled to the screen. The clip
		        // offset moves by the same amount so the view does not jump, and every row's
		        // realIndex advances by one. For example, with 20 entries, rows showing 0 to 7
		        // then show 1 to 8.
		        if (ListTrans.transform.localPosition.y - startY > 160 &&
		            ListScript[maxSize - 1].realIndex < DBObj.Count - 1)
		        {
		            ListTrans.transform.localPosition -= new Vector3(0, (ListScript[0].BackGroundSpr.height + 3) * UIManager.screenRationToNormal, 0);

					Panel.clipOffset+=new Vector2(0, (ListScript[0].BackGroundSpr.height + 3) * UIManager.screenRationToNormal);
		
		            for (int i = 0; i < maxSize; i++)
		            {
		                UpdateItem(i, ListScript[i].realIndex + 1);
		            }
		        }

		        // The reverse shift when scrolled to less than 85 past startY and the first row is
		        // not showing entry 0.
		        if (ListTrans.transform.localPosition.y - startY < 85 &&
		            ListScript[0].realIndex > 0)
		        {
		            ListTrans.transform.localPosition += new Vector3(0, (ListScript[maxSize - 1].BackGroundSpr.height + 3) * UIManager.screenRationToNormal, 0);

					Panel.clipOffset-=new Vector2(0,(ListScript[maxSize-1].BackGroundSpr.height + 3) * UIManager.screenRationToNormal);

		            for (int i = 0; i < maxSize; i++)
		            {
		                UpdateItem(i, ListScript[i].realIndex - 1);
		            }
		        }
		    }
		
	}
    
	public void UpdateItem(int index, int realIndex)
	{
        realIndex = Mathf.Abs(realIndex);

        // Reinitialises the row for its new entry and then applies that rank's reward, but only
        // when Assets holds a non-null entry at that index.
        ListScript[index].Init(DBObj[realIndex], index, realIndex);

		if(Assets != null)
		if(Assets.Length > ListScript[index].realIndex)
		if(Assets[ListScript[index].realIndex] != null){
			
			ListScript[index].SetRewardShow(Assets[ListScript[index].realIndex]);
		}
		
	}

	
	/// <summary>
	/// Stacks every row downward from y 0, each one row height plus a 3-unit gap below the previous
	/// one. x is kept and z becomes 0. Three rows of height 50 sit at 0, -53 and -106 before
	/// scaling, the offset ends at -159, and sumY is 156.
	/// </summary>
	public void ResetPosition(){
        int offset = 0;
        for (int i = 0; i < ListScript.Count; i++)
        {
            ListScript[i].transform.localPosition = new Vector3(ListScript[i].transform.localPosition.x, offset*UIManager.screenRationToNormal);
			offset-=(ListScript[i].BackGroundSpr.height+3);
        }

        sumY = -offset-3;

	}
	
	//Button
	public void OnPressWorldHanlder(){
		// Both tab handlers swap the on and off sprites and label colours, then reload their page.
		WorldSPr.spriteName = "_0005_TabOn";
		WorldBtn.normalSprite = "_0005_TabOn";
		WorldLabel.color = new Color(149/255f,221/255f,250/255f,1);
		
		CountryLabel.color = new Color(63/255f,138/255f,169/255f,1);
		CountrySpr.spriteName = "_0006_TabOff";
		CountryBtn.normalSprite = "_0006_TabOff";
		
        RealChangePage(PopUpRankingListUI.WorldPage);
    }
	
	public void OnPressCountryHandler(){
		WorldSPr.spriteName = "_0006_TabOff";
		WorldBtn.normalSprite = "_0006_TabOff";
		CountrySpr.spriteName = "_0005_TabOn";
		CountryBtn.normalSprite = "_0005_TabOn";
		
		WorldLabel.color = new Color(63/255f,138/255f,169/255f,1);
		CountryLabel.color = new Color(149/255f,221/255f,250/255f,1);
		
		RealChangePage(PopUpRankingListUI.CountryPage);
	}
	
	/// <summary>
	/// Claims last week's reward for the current tab. It stops if the claimed-week mark is already
	/// past last week. Otherwise it starts the coin and cash fly animations and sends the claim
	/// with type 0 for world or 1 for country.
	/// </summary>
	public void OnPressClaimHandler(){
		int thisLastWeek = WorldRankManager.Instance.GetThisWeekNumber()-1;
		
		int myRanking;
		AssetStruct RewardAssetStruct;
				
		if(currentPage == PopUpRankingListUI.WorldPage){
			// GotWeek greater than last week means this reward was already claimed.
			if(PlayerDataManager.Instance.currRoledata.userbase.GotWeek > thisLastWeek){
				return;
			}
			
			myRanking = WorldRankManager.Instance.MyRanking(PlayerDataManager.Instance.currRoledata.serverID, WorldRankManager.Instance.GetLastWeekWorldRankData);
			RewardAssetStruct= WorldRankManager.Instance.MyReward(myRanking, WorldRankManager.Instance.RewardWorldList);
			
			// Coins fly from slot 2, which SetRewardShow labels gold when a reward has cash and
			// coins but no chest.
			if(RewardAssetStruct.coins >0 && RewardAssetStruct.box <= 0 && RewardAssetStruct.cash > 0){

				var Data1 = new GoldAndDiamondData("PopUpRankingListUI", RewardAssetStruct.coins, 0, LastWeekMyReward2Spr.transform, false,0);
				GoldAndDiamongManager.Instance.Add(Data1);

			}

			if(RewardAssetStruct.cash > 0){
				Transform t;
				
				// The cash source matches the slot SetRewardShow uses for cash: slot 1 with tech
				// points, slot 2 with a chest, otherwise slot 3.
				if(RewardAssetStruct.tech > 0){
					t = LastWeekMyReward1Spr.transform;
				}else if(RewardAssetStruct.box > 0){
					t = LastWeekMyReward2Spr.transform;
				}else{
					t = LastWeekMyReward3Spr.transform;
				}

				var Data2 = new GoldAndDiamondData("PopUpRankingListUI", 0, RewardAssetStruct.cash, t , false,0);
				GoldAndDiamongManager.Instance.Add(Data2);
			}

			// The server request is sent only if one week slot matches last week with positive
			// winnings.
			if(PlayerDataManager.Instance.currRoledata.userbase.Week1 == thisLastWeek && PlayerDataManager.Instance.currRoledata.userbase.Winnings1>0){

				PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqRankReward(
					thisLastWeek, 
					myRanking,
					0);

			}else if(PlayerDataManager.Instance.currRoledata.userbase.Week2 == thisLastWeek && PlayerDataManager.Instance.currRoledata.userbase.Winnings2>0){

				PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqRankReward(
					thisLastWeek, 
					myRanking,
					0);
			}
			
		}else{
			if(PlayerDataManager.Instance.currRoledata.userbase.GotCountryWeek > thisLastWeek){
				return;
			}
			
			myRanking = WorldRankManager.Instance.MyRanking(PlayerDataManager.Instance.currRoledata.serverID, WorldRankManager.Instance.GetLastWeekCountryRankData);
			RewardAssetStruct = WorldRankManager.Instance.MyReward(myRanking, WorldRankManager.Instance.RewardCountryList);
			
			if(RewardAssetStruct.coins >0){

				var Data1 = new GoldAndDiamondData("PopUpRankingListUI", RewardAssetStruct.coins, 0, LastWeekMyReward2Spr.transform, false, 0);
				GoldAndDiamongManager.Instance.Add(Data1);

			}else  if(RewardAssetStruct.cash > 0){
				Transform t;
				
				if(RewardAssetStruct.box > 0){
					t = LastWeekMyReward2Spr.transform;
				}else{
					t = LastWeekMyReward3Spr.transform;
				}

				var Data2 = new GoldAndDiamondData("PopUpRankingListUI", 0, RewardAssetStruct.cash, t, false,0);
				GoldAndDiamongManager.Instance.Add(Data2);
			}
			
			if(PlayerDataManager.Instance.currRoledata.userbase.Week1 == thisLastWeek && PlayerDataManager.Instance.currRoledata.userbase.Winnings1>0){

				PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqRankReward(
					thisLastWeek, 
					myRanking,
					1);

			}else if(PlayerDataManager.Instance.currRoledata.userbase.Week2 == thisLastWeek && PlayerDataManager.Instance.currRoledata.userbase.Winnings2>0){

				PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqRankReward(
					thisLastWeek, 
					myRanking,
					1);
			}
		}

	}
	
	/// <summary>
	/// Skipped for the page already shown unless forced, which CheckDataRefresh always does.
	/// RefreshReward runs after CreateComponents so the rows it writes reward icons onto already
	/// exist and carry their realIndex.
	/// </summary>
	private void ChangePage(int pageID, bool force = false){
		if (pageID == currentPage && !force) { return; }

		currentPage = pageID;
		
		InitData();
		
		CreateComponents();

        RefreshReward();
		RefresCliamBtn();
	}

	/// <summary>
	/// Hides the claim button when already claimed and shows it when a week slot holds positive
	/// winnings for last week. In any other case it keeps its state, which Show sets to hidden. For
	/// example, if last week is 19, a GotWeek of 20 hides it.
	/// </summary>
	public void RefresCliamBtn(){
		int thisLastWeek = WorldRankManager.Instance.GetThisWeekNumber()-1;

		if(currentPage == PopUpRankingListUI.WorldPage){
			if(PlayerDataManager.Instance.currRoledata.userbase.GotWeek > thisLastWeek){
				NGUITools.SetActive(ClaimObj, false);
				
			}else if(PlayerDataManager.Instance.currRoledata.userbase.Week2 == thisLastWeek && PlayerDataManager.Instance.currRoledata.userbase.Winnings2>0
					|| PlayerDataManager.Instance.currRoledata.userbase.Week1 == thisLastWeek && PlayerDataManager.Instance.currRoledata.userbase.Winnings1>0){

				NGUITools.SetActive(ClaimObj, true);
			}

		}else if(currentPage ==  PopUpRankingListUI.CountryPage){
			if(PlayerDataManager.Instance.currRoledata.userbase.GotCountryWeek > thisLastWeek){
				NGUITools.SetActive(ClaimObj, false);
				
			}else if(PlayerDataManager.Instance.currRoledata.userbase.Week2 == thisLastWeek && PlayerDataManager.Instance.currRoledata.userbase.Winnings2>0
			         || PlayerDataManager.Instance.currRoledata.userbase.Week1 == thisLastWeek && PlayerDataManager.Instance.currRoledata.userbase.Winnings1>0){
				
				NGUITools.SetActive(ClaimObj, true);
			}
		}
	}

    private void RealChangePage(int pageID)
    {
		// Read by CheckDataRefresh to decide which page's list to adopt.
		requestedPage = pageID;
		
		for(int i = 0 ;i < LastWeekMyRewards.Length; i++){
			NGUITools.SetActive(LastWeekMyRewards[i], false);
		}
		
		NGUITools.SetActive(LoadingObj, true);
		NGUITools.SetActive(ListScriptObj, false);

        if (pageID == WorldPage)
        {
            // The coroutine is started on UIManager.Instance, so Unity ties it to that object
            // rather than to this popup.
            UIManager.Instance.StartCoroutine(WaitLoadWorldDataComponentUI());
        }
        else
        {
            UIManager.Instance.StartCoroutine(WaitLoadCountryDataComponentUI());
        }
    }

    private void RefreshReward()
    {
        // Does nothing until a reward list is flagged ready. It then sets Assets, the player's
        // reward for this week, and, once both halves of last week's data are in, the last-week
        // reward slots.
        if (ListScript == null) { return; }

        if (currentPage == WorldPage)
        {
            if (WorldRankManager.Instance.MarkGetWorldReward)
            {
                Assets = WorldRankManager.Instance.Top50Reward(WorldRankManager.Instance.RewardWorldList);

                MyRankComUI.SetRewardShow(WorldRankManager.Instance.MyReward(WorldRankManager.Instance.MyRanking(PlayerDataManager.Instance.currRoledata.serverID,WorldRankManager.Instance.GetThisWeekWorldRankData), WorldRankManager.Instance.RewardWorldList));
                if (WorldRankManager.Instance.MarkGetLastWeekWorldRankData1 && WorldRankManager.Instance.MarkGetLastWeekWorldRankData2)
                {
                    // Without winnings last week, an empty AssetStruct is passed, so no slot is
                    // switched on.
                    if (LastWeekMyWinnins > 0)
                    {
                        SetRewardShow(WorldRankManager.Instance.MyReward(WorldRankManager.Instance.MyRanking(PlayerDataManager.Instance.currRoledata.serverID, WorldRankManager.Instance.GetLastWeekWorldRankData), WorldRankManager.Instance.RewardWorldList));
                    }
                    else
                    {
                        SetRewardShow(new AssetStruct());
                    }
                }
            }
        }
        else
        {
            if (WorldRankManager.Instance.MarkGetCountryReward)
            {
                Assets = WorldRankManager.Instance.Top50Reward(WorldRankManager.Instance.RewardCountryList);
                MyRankComUI.SetRewardShow(WorldRankManager.Instance.MyReward(WorldRankManager.Instance.MyRanking(PlayerDataManager.Instance.currRoledata.serverID, WorldRankManager.Instance.GetThisWeekCountryRankData), WorldRankManager.Instance.RewardCountryList));
                if (WorldRankManager.Instance.MarkGetLastWeekCountryRankData1 && WorldRankManager.Instance.MarkGetLastWeekCountryRankData2)
                {
                    if (LastWeekMyWinnins > 0)
                    {
                        SetRewardShow(WorldRankManager.Instance.MyReward(WorldRankManager.Instance.MyRanking(PlayerDataManager.Instance.currRoledata.serverID, WorldRankManager.Instance.GetLastWeekCountryRankData), WorldRankManager.Instance.RewardCountryList));
                    }
                    else
                    {
                        SetRewardShow(new AssetStruct());
                    }
                }
            }
        }

        if (Assets != null)
        {
            // Stops at the first row whose realIndex is beyond the reward table.
            for (int i = 0; i < ListScript.Count && ListScript[i].realIndex < Assets.Length; i++)
            {
                if (Assets[ListScript[i].realIndex] != null)
                {
                    ListScript[i].SetRewardShow(Assets[ListScript[i].realIndex]);
                }
            }
        }

    }

    /// <summary>
    /// Each block adopts its data set once per load, because the field is non-null afterwards until
    /// the next coroutine clears it. This week's list is only adopted for the requested page.
    /// </summary>
    private void CheckDataRefresh()
    {
		if (WorldDBObj == null && requestedPage == PopUpRankingListUI.WorldPage && WorldRankManager.Instance.MarkGetThisWeekWorldRankData)
        {
			WorldDBObj = WorldRankManager.Instance.GetThisWeekWorldRankData;
			DBObj = WorldDBObj;
			ChangePage (PopUpRankingListUI.WorldPage, true);
			
			// After the rows are rebuilt, the list and panel clip go back to their top-of-list
			// position.
			ListTrans.transform.localPosition = new Vector3 (0, 139, 0);
			Panel.clipOffset = new Vector2 (0, -191);

			NGUITools.SetActive(LoadingObj, false);
			NGUITools.SetActive(ListScriptObj, true);

		}	

		if (CountryObj == null && requestedPage == PopUpRankingListUI.CountryPage && WorldRankManager.Instance.MarkGetThisWeekCountryRankData)
        {
			CountryObj = WorldRankManager.Instance.GetThisWeekCountryRankData;
			DBObj = CountryObj;
			ChangePage (PopUpRankingListUI.CountryPage, true);
			
			ListTrans.transform.localPosition = new Vector3 (0, 139, 0);
			Panel.clipOffset = new Vector2 (0, -191);
			
			NGUITools.SetActive(LoadingObj, false);
			NGUITools.SetActive(ListScriptObj, true);

		}

		if (LastWorldDBObj == null && WorldRankManager.Instance.MarkGetLastWeekWorldRankData1 && WorldRankManager.Instance.MarkGetLastWeekWorldRankData2)
		{
			LastWorldDBObj = WorldRankManager.Instance.GetLastWeekWorldRankData;
			
			// Last week's data and the reward lists only refresh the screen if their page is the
			// one shown.
			if(currentPage == PopUpRankingListUI.WorldPage){
				RefreshReward();
			
				InitData();
			}
		}

		if (LastCountryDBObj == null && WorldRankManager.Instance.MarkGetLastWeekCountryRankData1 && WorldRankManager.Instance.MarkGetLastWeekCountryRankData2)
		{
			LastCountryDBObj = WorldRankManager.Instance.GetLastWeekCountryRankData;
			if(currentPage == PopUpRankingListUI.CountryPage){
				RefreshReward();
				
				InitData();
			}
		}

		if (ThisCountryReward == null && WorldRankManager.Instance.MarkGetCountryReward)
		{
			ThisCountryReward = WorldRankManager.Instance.RewardCountryList;
			if(currentPage == PopUpRankingListUI.CountryPage){
				RefreshReward();
			}
		}

		if (ThisWorldReward == null && WorldRankManager.Instance.MarkGetWorldReward)
		{
			ThisWorldReward = WorldRankManager.Instance.RewardWorldList;
			if(currentPage == PopUpRankingListUI.WorldPage){
				RefreshReward();
			}
		}
	
	}
	
	IEnumerator WaitLoadCountryDataComponentUI(){
		
		// Nulling these marks them pending for CheckDataRefresh.
		CountryObj = null;
		LastCountryDBObj = null;
		ThisCountryReward = null;
		
		WorldRankManager.Instance.GetThisWeekCountryRank();
		WorldRankManager.Instance.GetLastWeekCountryRank();
		WorldRankManager.Instance.GetCountryReward();
		
		// Polls once per frame until all four manager flags are set, adopting each data set as
		// soon as its flag turns on.
		while(
			!WorldRankManager.Instance.MarkGetThisWeekCountryRankData || 
			!WorldRankManager.Instance.MarkGetLastWeekCountryRankData1 || 
			!WorldRankManager.Instance.MarkGetLastWeekCountryRankData2 || 
			!WorldRankManager.Instance.MarkGetCountryReward
		){
			
			CheckDataRefresh();
			yield return null;
		}
		
		// One more check after the loop picks up data whose flag became true after the last poll.
		WorldRankManager.Instance.GetMyCountryRankData();
		CheckDataRefresh();

	}
	
	IEnumerator WaitLoadWorldDataComponentUI(){
		
		WorldDBObj = null;
		LastWorldDBObj = null;
		ThisWorldReward = null;
		
		WorldRankManager.Instance.GetThisWeekWorldRank();
		WorldRankManager.Instance.GetLastWeekWorldRank();
		WorldRankManager.Instance.GetWorldReward();
		
		while(
			!WorldRankManager.Instance.MarkGetThisWeekWorldRankData || 
			!WorldRankManager.Instance.MarkGetLastWeekWorldRankData1 || 
			!WorldRankManager.Instance.MarkGetLastWeekWorldRankData2 || 
			!WorldRankManager.Instance.MarkGetWorldReward
		){
			CheckDataRefresh();
			yield return null;
		}
		
		WorldRankManager.Instance.GetMyWorldRankData();
		
		CheckDataRefresh();

	}

	
	#region Show Reward
    /// <summary>
    /// Three reward slots; the layout is chosen by the first non-zero value among tech points,
    /// chest, cash and coins. With tech points, slots show cash, chest and tech points. With a
    /// chest, they show gold (only if coins), cash and chest. With cash, slot 2 shows gold only if
    /// coins and slot 3 shows cash. With coins only, slot 3 shows gold. All zeros change nothing,
    /// leaving the slots as RealChangePage hid them.
    /// </summary>
    void SetRewardShow(AssetStruct assets)
    {
        if (assets.tech != 0)
        {
            LastWeekMyRewards[0].SetActive(true);
            LastWeekMyRewards[1].SetActive(true);
            LastWeekMyRewards[2].SetActive(true);

            LastWeekMyReward1Spr.spriteName = "cash";
            LastWeekMyReward2Spr.spriteName = "chest";
            LastWeekMyReward3Spr.spriteName = "天赋-points";
            LastWeekMyReward1Label.text = assets.cash.ToString();
            LastWeekMyReward2Label.text = assets.box.ToString();
            LastWeekMyReward3Label.text = assets.tech.ToString();
        }
        else if (assets.box != 0)
        {
            LastWeekMyRewards[0].SetActive((assets.coins == 0)? false : true);
            LastWeekMyRewards[1].SetActive(true);
            LastWeekMyRewards[2].SetActive(true);

            LastWeekMyReward1Spr.spriteName = "gold";
            LastWeekMyReward2Spr.spriteName = "cash";
            LastWeekMyReward3Spr.spriteName = "chest";

            LastWeekMyReward1Label.text = assets.coins.ToString();
            LastWeekMyReward2Label.text = assets.cash.ToString();
            LastWeekMyReward3Label.text = assets.box.ToString();
        }
        else if (assets.cash != 0)
        {
            LastWeekMyRewards[0].SetActive(false);
            LastWeekMyRewards[1].SetActive((assets.coins == 0) ? false : true);
            LastWeekMyRewards[2].SetActive(true);

            LastWeekMyReward2Spr.spriteName = "gold";
            LastWeekMyReward3Spr.spriteName = "cash";

            LastWeekMyReward2Label.text = assets.coins.ToString();
            LastWeekMyReward3Label.text = assets.cash.ToString();
        }
        else if (assets.coins != 0)
        {
            LastWeekMyRewards[0].SetActive(false);
            LastWeekMyRewards[1].SetActive(false);
            LastWeekMyRewards[2].SetActive(true);

            LastWeekMyReward3Spr.spriteName = "gold";

            LastWeekMyReward3Label.text = assets.coins.ToString();
        }
    }
	#endregion
	
	#region Timer
	/// <summary>
	/// Shows the two largest units, starting at the first non-zero one: 2 days 5 hours gives "2d
	/// 5h", 3 hours 7 minutes gives "3h 7m", and 45 seconds gives "45s".
	/// </summary>
	private void SetShowTimer(){
			
		int day = WorldRankManager.Instance.RemainingTime().Days;
		int hour = WorldRankManager.Instance.RemainingTime().Hours;
		int minute = WorldRankManager.Instance.RemainingTime().Minutes;
		int second =  WorldRankManager.Instance.RemainingTime().Seconds;
		
		if(day != 0){				
			RemainingTimeLabel.text = day+"d "+hour+"h";
		}else if(hour != 0){
			RemainingTimeLabel.text = hour+"h "+minute+"m";
		}else if(minute != 0){
			RemainingTimeLabel.text = minute+"m "+second+"s";
		}else{
			RemainingTimeLabel.text = second+"s";
		}
		
	}
	#endregion
	
    
	/// <summary>
	/// Both shop buttons create the shop UI and switch it to the gold or diamond tab.
	/// </summary>
	public void OnPressCoinsHandler(){
		UIManager.Instance.CreateUI("ShopUI");
		
		(UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressGoldHandler();
	}
	
	public void OnPressCashHandler(){
		UIManager.Instance.CreateUI("ShopUI");
		
		(UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressDiamondHandler();
	}
	

  

    /// <summary>
    /// Formats both balances with MathHelper's grouped number format.
    /// </summary>
    public void Refresh(long coins, int cash)
    {
        GoldLabel.text = MathHelper.Instance.Get888Comma888FormatString(coins);
        DiamondLabel.text = MathHelper.Instance.Get888Comma888FormatString(cash);
    }
}
