/*
 * Renders one row of a ranking list from a PlayerIO DatabaseObject: rank badge or ordinal text,
 * highlight for the player's own rank, name, level, winnings and reward icons. Head and country
 * textures go through the Icons dictionary on PopUpRankingListUI, which all rows share. A row's
 * loader coroutine writes a placeholder, then the downloaded texture, and Update copies whatever
 * is cached into the row each frame. SetRankShow and SetNoRankShow fill the player's own row from
 * PlayerDataManager instead of a database object.
 */
using UnityEngine;
using System.Collections;
using PlayerIOClient;

public class RankComponentUI : BaseUI {
	public int index;

	public int realIndex;


	public override void Show() 
	{
		// The default country texture is static, so it is loaded once and then shared by all rows.
		if(null == DefaultCountryIcon){
			DefaultCountryIcon = Resources.Load<Texture2D>("C");
		}
	
		for(int i = 0;i<Rewards.Length ;i++)
		{
			Rewards[i].SetActive(false);
		}

		// The owning list is found only if it is open. Update and Init read RankingUI, and Update
		// does nothing while it is null.
		if(UIManager.Instance.ContainsUI("PopUpRankingListUI"))
		{
			RankingUI =UIManager.Instance.GetUI("PopUpRankingListUI") as PopUpRankingListUI;
		}

		NGUITools.SetActive(LightBG.gameObject, false);

		NGUITools.SetActive(RankingLabel.gameObject, false);
		NGUITools.SetActive(RankingSpr.gameObject, false);

		base.Show();

	}
	public override void Hide() 
	{
		
		base.Hide();
	}
	
	public void Update()
	{
		// Update polls the cache each frame, so a download started by any row shows up here once
		// it finishes.
		if(null == RankingUI || null == dataBaseObj){
			return;
		}
		// When the role info popup is open, it also gets the texture. It is passed dataBaseObj, so
		// it can tell whether the texture belongs to the role it shows.
		if(dataBaseObj.Contains("IconUrl") && RankingUI.Icons.ContainsKey(dataBaseObj["IconUrl"] as string))
		{
			RoleIcon.mainTexture = RankingUI.Icons[dataBaseObj["IconUrl"] as string];
			if(UIManager.Instance.ContainsUI("PopupRoleInfo")){
				(UIManager.Instance.GetUI("PopupRoleInfo") as PopupRoleInfo).RefreshHeadIcon(dataBaseObj,RankingUI.Icons[dataBaseObj["IconUrl"] as string]);
			}
		}

		if(dataBaseObj.Contains("Country") && RankingUI.Icons.ContainsKey(dataBaseObj["Country"] as string))
		{
			CountryTex.mainTexture = RankingUI.Icons[dataBaseObj["Country"] as string];
			if(UIManager.Instance.ContainsUI("PopupRoleInfo")){
				(UIManager.Instance.GetUI("PopupRoleInfo") as PopupRoleInfo).RefreshCountryIcon(dataBaseObj,RankingUI.Icons[dataBaseObj["Country"] as string]);
			}
		}
	}

	public static Texture2D DefaultHeadIcon = null;

	public UISprite BackGroundSpr;

	public GameObject LightBG;

	//正数名次
	public UILabel RankingLabel;

	public UISprite RankingSpr;

	//用户头像
	public UITexture RoleIcon;


	//用户名字
	public UILabel RoleName;

	//等级
	public UILabel RoleLevel;
	
	//排位赛金额
	public UILabel WinningsLabel;

	public UISprite WinningsSpr;	//图标

	//奖励
	public GameObject RewardObj;

	//奖励gameobject 第一个是 金币  第二个是 钱 
	//第三个是宝箱 还有 技能点
	public GameObject[] Rewards;

	//奖励类型的图标
	public UISprite Reward1Spr;
	public UISprite Reward2Spr;
	public UISprite Reward3Spr;

	//奖励数量的字段
	public UILabel Reward1Label;
	public UILabel Reward2Label;
	public UILabel Reward3Label;

	//没有排名 显示上一周奖励
	public UILabel NoRanks;

	//奖励结构
	AssetStruct RewardAsset;

	//指向当前窗口持有者
	public PopUpRankingListUI RankingUI;

	public UISprite NameBG;
	public UITexture CountryTex;
	
	Texture2D roleIcon;
	
	Texture2D roleCountry;

	public static Texture2D DefaultCountryIcon;

	DatabaseObject dataBaseObj;
	
	Coroutine HeadLoadCoro = null ;

	Coroutine CountryIconLoadCoro = null ;

	string CurrentRoleServerId;

	public void Init(PlayerIOClient.DatabaseObject DBobj, int index,int realIndex)
	{
		dataBaseObj = DBobj;

		//用户在server的id
		CurrentRoleServerId = DBobj.Key;

		//记录当前显示的索引
		this.index = index;

		this.realIndex = realIndex;

		//如果index小于3，则显示第几名的图片
		if(realIndex <= 2) {
			RankingSpr.spriteName = (realIndex + 1)+"";
			NGUITools.SetActive(RankingSpr.gameObject, true);
			NGUITools.SetActive(RankingLabel.gameObject, false);
		} 
		else{
			//否则 显示具体数字  显示 20th
			RankingLabel.text = (realIndex+1) + PopUpRankingListUI.OrdinalSuffix(realIndex+1);
			NGUITools.SetActive(RankingLabel.gameObject, true);
			NGUITools.SetActive(RankingSpr.gameObject, false);
		}

		//设置背景
		if(RankingUI.currentPage ==1)
		{
			if(RankingUI.ThisWorldRank ==realIndex)
			{
				NGUITools.SetActive(LightBG, true);
			}
			else
			{
				NGUITools.SetActive(LightBG, false);
			}

		}
		else
		{
			if(RankingUI.ThisCountryRank ==realIndex)
			{
				NGUITools.SetActive(LightBG, true);
			}
			else
			{
				NGUITools.SetActive(LightBG, false);
			}

		}

		RoleIcon.mainTexture = DefaultHeadIcon;

		CountryTex.mainTexture = DefaultCountryIcon;

		string IconUrl = DBobj["IconUrl"] as string;
		// Picks the local fallback head texture from the IconUrl value before any download starts.
		LoadDefalutHeadIcon(IconUrl);
		RoleIcon.mainTexture = DefaultHeadIcon;
		// A key already in Icons means some row has started or finished that download, so each URL
		// or country code is fetched only once. The coroutine runs on UIManager.
		if(!string.IsNullOrEmpty(IconUrl) && null != RankingUI && !RankingUI.Icons.ContainsKey(IconUrl)){
			UIManager.Instance.StartCoroutine(LoadIcon(IconUrl));
		}

		string country = DBobj["Country"] as string;
		if(!string.IsNullOrEmpty(country) && null != RankingUI && !RankingUI.Icons.ContainsKey(country)){
			UIManager.Instance.StartCoroutine(DowloadCountryIcon(country));
		}

		// Level is read as an int, and NickName and Winnings1 are read by key.
		RoleLevel.text = ((int)DBobj["Level"]).ToString();

		RoleName.text = DBobj["NickName"] as string;

		// The name background is 50 units wider than the label's width.
		NameBG.width = 50 + RoleName.width;

		WinningsLabel.text = MathHelper.Instance.SetCoinsShow(DBobj.GetLong("Winnings1"));
	}

	private IEnumerator DowloadCountryIcon(string country){
		// Writes the placeholder first so other rows skip this code. On an error the placeholder
		// stays cached, so the flag isn't fetched again.
		RankingUI.Icons[country] = DefaultCountryIcon;
		using (WWW www = new WWW("https://flags.example/country_flag/flag_" + country.ToLower() + ".png?raw=true"))
		{
			while(!www.isDone){
				yield return null;
			}
			if(!string.IsNullOrEmpty(www.error)){
				yield break;
			}
			RankingUI.Icons[country] = www.texture;
		}
	}

	private IEnumerator LoadIcon(string url){
		// Same placeholder rule as the country download. The downloaded texture replaces the
		// placeholder only when the request reports no error.
		RankingUI.Icons[url] = DefaultHeadIcon;
		WWW www = new WWW(url);
		while(!www.isDone){
			yield return null;
		}
		if(string.IsNullOrEmpty(www.error)){
			RankingUI.Icons[url] = www.texture;
		}
	}

	private void InitMyInfo()
	{
		// Used for the player's own row: the reward and no-rank displays are hidden, and the head
		// icon is set by callback when currRoledata.LoadIcon returns it.
		NGUITools.SetActive(RewardObj, false);


		NGUITools.SetActive(NoRanks.gameObject, false);

		//setPlayerIcon


		PlayerDataManager.Instance.currRoledata.LoadIcon(PlayerDataManager.Instance.currRoledata.userbase.IconUrl,
		(Texture2D icon) => {
		                                                 	RoleIcon.mainTexture = icon;
		                                                 }, -1f);

		RoleLevel.text = PlayerDataManager.Instance.currRoledata.userbase.Level.ToString();

		RoleName.text = PlayerDataManager.Instance.currRoledata.userbase.NickName;
		
		NameBG.width = 50 + RoleName.width;

		// Winnings show only when both week fields are set and Week1 equals the current week
		// number. Otherwise the row shows "0".
		if(PlayerDataManager.Instance.currRoledata.userbase.Week1  ==0 || PlayerDataManager.Instance.currRoledata.userbase.Week2 ==0 )
		{
			WinningsLabel.text  = "0";
		}
		else
		{
			//如果这周的数据
			if(PlayerDataManager.Instance.currRoledata.userbase.Week1 == WorldRankManager.Instance.GetThisWeekNumber())
			{
				WinningsLabel.text  = MathHelper.Instance.SetCoinsShow(PlayerDataManager.Instance.currRoledata.userbase.Winnings1);
			}
			else
			{
				WinningsLabel.text  = "0";
			}

		}

		// The country texture is set only if one is already loaded, and otherwise keeps its
		// current value.
		if(null != PlayerDataManager.Instance.currRoledata.userbase.countryIcon)
		{
			CountryTex.mainTexture = PlayerDataManager.Instance.currRoledata.userbase.countryIcon;
		}
	}


	public	void SetNoRankShow()
	{
		NGUITools.SetActive(RankingSpr.gameObject, false);
		NGUITools.SetActive(RankingLabel.gameObject, true);
		// The rank label shows the localized text with id 727 instead of a number.
		RankingLabel.text = JsonManager.Instance.languageConfigure[727];
		InitMyInfo();
	}

	/// <summary>
	/// Same zero-based mapping as Init: rank 0..2 use sprites, higher ranks show rank+1 with its ordinal suffix.
	/// </summary>
	public void SetRankShow(int rank)
	{
		if(rank <=2)
		{
			RankingSpr.spriteName = (rank+1)+"";
			NGUITools.SetActive(RankingSpr.gameObject, true);
			NGUITools.SetActive(RankingLabel.gameObject, false);
		}
		else
		{
			//否则 显示具体数字  显示 20th
			RankingLabel.text = (rank+1) + PopUpRankingListUI.OrdinalSuffix(rank+1);
			NGUITools.SetActive(RankingLabel.gameObject, true);
			NGUITools.SetActive(RankingSpr.gameObject, false);
		}

		InitMyInfo();
	}


	public void SetRewardShow(AssetStruct assets)
	{
		// The first non-zero field in the order tech, box, cash, coins picks the layout, and the
		// slots fill from the right. For example, cash 500 with coins 0 shows only slot 3 as cash
		// 500. If all four fields are zero, nothing changes.
		if(assets.tech !=0)
		{
			Rewards[0].SetActive(true);
			Rewards[1].SetActive(true);
			Rewards[2].SetActive(true);

			
			Reward1Spr.spriteName = "cash";
			Reward2Spr.spriteName = "chest";
			Reward3Spr.spriteName = "天赋-points";

			Reward1Label.text = ""+assets.cash;
			Reward2Label.text = ""+assets.box;
			Reward3Label.text = ""+assets.tech;
		}
		else if(assets.box !=0)
		{
			// In the box layout, slot 1 shows coins and is hidden when coins is 0.
			if(assets.coins ==0)
			{
				Rewards[0].SetActive(false);	
			}
			else
			{
				Rewards[0].SetActive(true);	
			}

			Rewards[1].SetActive(true);
			Rewards[2].SetActive(true);

			Reward1Spr.spriteName = "gold";
			Reward2Spr.spriteName = "cash";
			Reward3Spr.spriteName = "chest";
		

			Reward1Label.text = ""+assets.coins;
			Reward2Label.text = ""+assets.cash;
			Reward3Label.text = ""+assets.box;
		}
		else if(assets.cash !=0)
		{
			Rewards[0].SetActive(false);
			if(assets.coins ==0)
			{
				Rewards[1].SetActive(false);	
			}
			else
			{
				Rewards[1].SetActive(true);	
			}
			Rewards[2].SetActive(true);
		
	
			Reward2Spr.spriteName = "gold";
			Reward3Spr.spriteName = "cash";

		
			Reward2Label.text = ""+assets.coins;
			Reward3Label.text = ""+assets.cash;

		}	
		else if(assets.coins !=0)
		{
			Rewards[0].SetActive(false);	
			Rewards[1].SetActive(false);
			Rewards[2].SetActive(true);

			Reward3Spr.spriteName = "gold";
			Reward3Label.text = ""+assets.coins;
		}
	}


	public void OnPressOpenRoleInfoUI(){

			// The role info popup gets the row's database object and its key.
			UIManager.Instance.CreateUI("PopupRoleInfo");
		(UIManager.Instance.GetUI("PopupRoleInfo") as PopupRoleInfo).InitRankUIRoleInfo(dataBaseObj,CurrentRoleServerId);
	}

	private void LoadDefalutHeadIcon(string roleIconnPath)
	{
		string iconUrl = "";
		// "X" and any unlisted value load Texture/default, while "M1" and "M2" map to specific
		// head textures.
		switch (roleIconnPath)
		{
		case "X":
			iconUrl = "Texture/default";
			break;
		case "M1":
			iconUrl = "Texture/Head/头像1";
			break;
		case "M2":
			iconUrl = "Texture/Head/头像3";
			break;
		default:
			iconUrl = "Texture/default";
			break;
		}
		// The result goes into the static DefaultHeadIcon, which all rows share, and it is also
		// the placeholder that LoadIcon puts into the cache.
		DefaultHeadIcon = Resources.Load<Texture2D>(iconUrl);
	}
}
