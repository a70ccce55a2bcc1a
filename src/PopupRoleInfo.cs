/*
 * Shows a player's profile popup: head icon, VIP badge, level, name, experience progress, contest
 * statistics, the cue in use with its five attributes and any tech bonuses. Show puts the popup
 * into its loading state. InitRoleData (local player or opponent) or InitRankUIRoleInfo (ranking
 * entry) then loads asset data asynchronously, and the load callback fills the labels and swaps
 * the loading object for the data object. Both fill paths share InitCues, InitTealent and
 * PlaceCoinsIcon. The ranking path remembers its DatabaseObject so later icon callbacks are
 * applied only to the entry currently shown.
 */
using UnityEngine;
using System;
using PlayerIOClient;

public class PopupRoleInfo : PopUpMenuBaseUI
{
	public UITexture HeadIcon;
	public UISprite VipIcon;
	public UILabel Level;
	public UISprite LevelBG;
	
	public UILabel Rolename;
	public UIProgressBar progressbar;
	public UILabel progressBarValue;
	public UILabel TotalWinning;
	public UILabel GamesWon;
	public UILabel WinPercentate;
	public UILabel WinStreak;
	public UILabel BallsPotted;
	public Transform CoinsIcon;
	
	public UITexture CountryTexture;
	public UILabel CuesName;
	public UITexture CuesIcon;
	
	public UILabel CuesForcePoint;
	public UILabel CuesAimPoint;
	public UILabel CuesSpinPoint;
	public UILabel CuesTimePoint;
	public UILabel CuesTracePoint;
	
	public UILabel CuesForceValue;
	public UILabel CuesAimValue;
	public UILabel CuesSpinValue;
	public UILabel CuesTimeValue;
	public UILabel CuesTraceValue;
	
	public UILabel CuesForceAdd;
	public UILabel CuesAimAdd;
	public UILabel CuesSpinAdd;
	public UILabel CuesTimeAdd;
	public UILabel CuesTraceAdd;
	
	public UIButton ChangeCuesBtn;
	public Transform FreeAndLine;
	public GameObject Free;
	public GameObject Line;
	
	public UISprite CuesAni1;
	public UISprite CuesAni2;
	public UISpriteAnimation CuesSprAni1;
	public UISpriteAnimation CuesSprAni2;
	public UIAtlas Atlas1;
	public UIAtlas Atlas2;
	
	public GameObject RoleDataObj;
	public GameObject LoadingObj;
	
	/// <summary>
	/// Written by SetCuesEffectShow and read by SetCuesEffect, so SetCuesEffect is only valid after
	/// SetCuesEffectShow has set it for the same cue.
	/// </summary>
	CueConfigure cueConfigure;
	
	#region Tech
	bool IsLoadingFinish = false;
	/// <summary>
	/// Filled by reference through CalculateTechAddition in InitTealent; they keep the values from
	/// the last call.
	/// </summary>
	private float forceAddition;
	private float aimAddition;
	private float traceAddition;
	private float spinAddition;
	private float timesAddition;
	private float expAddition;
	private float chipAddition;
	#endregion
	
	DatabaseObject rankRoleInfoDatabaseObject;
	/// <summary>
	/// NaN marks that the icon's starting x has not been captured yet; the first PlaceCoinsIcon
	/// stores it and every later call measures from that stored value.
	/// </summary>
	float coinsIconX = float.NaN;
	
	private void PlaceCoinsIcon()
	{
		if (float.IsNaN(coinsIconX))
		{
			coinsIconX = CoinsIcon.localPosition.x;
		}
		// Example: stored x 100 and label width 80 put the icon at 170; y is kept and z is reset
		// to 0.
		CoinsIcon.localPosition = new Vector3(coinsIconX + TotalWinning.width - 10, CoinsIcon.localPosition.y, 0);
	}
	
    void Awake()
    {
        UIName = "PopupRoleInfo";
    }
	
	public override void Show()
	{
		// The data object stays hidden until a fill path's load callback reveals it.
		NGUITools.SetActive(RoleDataObj, false);
		NGUITools.SetActive(LoadingObj, true);
		base.Show();
	}
	
	#region 初始化个人角色信息
	/// <summary>
	/// Chooses among three cases. A serverId matching the local player loads that player's contest
	/// assets and enables cue changing. An AI match fills from the opponent data at once, with no
	/// load. Any other opponent loads their contest assets first. Labels change only after the load
	/// callback runs.
	/// </summary>
	public void InitRoleData(string serverId)
	{
		if(serverId == PlayerDataManager.Instance.currRoledata.serverID)
		{
			PlayerDataManager.Instance.currRoledata.playerContestAssets.Load(PlayerDataManager.Instance.currRoledata.serverID, delegate(){
						
				NewGameManager.Instance.IsDisconnect = false;
				// Only this branch turns the change-cue button on; both opponent branches turn it
				// off.
				ChangeCuesBtn.enabled = true;
				ChangeCuesBtn.isEnabled = true;
				InitCurrRoleData(PlayerDataManager.Instance.currRoledata);
				
				NGUITools.SetActive(RoleDataObj, true);
				NGUITools.SetActive(LoadingObj, false);
			});
		}
		else
		{
			if(NewGameManager.Instance.PlayWithAI)
			{
				ChangeCuesBtn.enabled = false;
				InitCurrRoleData(PlayerDataManager.Instance.netWorkRoledata);
				
				NGUITools.SetActive(RoleDataObj, true);
				NGUITools.SetActive(LoadingObj, false);
			}
			else
			{
				PlayerDataManager.Instance.netWorkRoledata.playerContestAssets.Load(PlayerDataManager.Instance.netWorkRoledata.serverID, delegate() {

					NewGameManager.Instance.IsDisconnect = false;
					ChangeCuesBtn.enabled = false;
					InitCurrRoleData(PlayerDataManager.Instance.netWorkRoledata);

					NGUITools.SetActive(RoleDataObj, true);
					NGUITools.SetActive(LoadingObj, false);
				});
			}
		}
	}
	
	/// <summary>
	/// The head icon arrives through the LoadIcon callback, so it can appear after the other labels
	/// are already filled.
	/// </summary>
	public void InitCurrRoleData(RoleData data)
	{
		data.LoadIcon(data.userbase.IconUrl,  delegate(Texture2D icon){
			HeadIcon.mainTexture = icon;
		});
		VipIcon.spriteName = "vip" + MathHelper.Instance.GetVipLevel(data.userbase.Vip);
		// The experience bar and its text are shown only when the data belongs to the local
		// player.
		if(data.serverID == PlayerDataManager.Instance.currRoledata.serverID)
		{
			NGUITools.SetActive(progressbar.gameObject, true);
			NGUITools.SetActive(progressBarValue.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(progressbar.gameObject, false);
			NGUITools.SetActive(progressBarValue.gameObject, false);
		}
		
		Level.text = data.userbase.Level.ToString();
		Rolename.text = data.userbase.NickName;
		// Gives progress within the current level. Example: thresholds 1000 for the level below
		// and 1600 for this level with Exp 1300 give 300/600 = 0.5, and the label reads "300/600".
		progressbar.value = (float)(data.userbase.Exp - MathHelper.Instance.GetExpByLevel(data.userbase.Level - 1)) / (MathHelper.Instance.GetExpByLevel(data.userbase.Level) - MathHelper.Instance.GetExpByLevel(data.userbase.Level - 1)); 
		progressBarValue.text = (data.userbase.Exp - MathHelper.Instance.GetExpByLevel(data.userbase.Level - 1)) + "/" + (MathHelper.Instance.GetExpByLevel(data.userbase.Level) - MathHelper.Instance.GetExpByLevel(data.userbase.Level - 1));
		TotalWinning.text = MathHelper.Instance.Get888Comma888FormatString(data.playerContestAssets.TotalWinnings).ToString();
		// Shifts the coin icon right by the formatted label's width, minus 10, so it sits just
		// after the number. This is measured from the icon's original position, so a refresh
		// does not add the width again.
		PlaceCoinsIcon();
		GamesWon.text = data.playerContestAssets.WinGames + " of " + data.playerContestAssets.TotalGames;
		// Guards against dividing by zero when no games were played. The percentage is truncated
		// toward zero, and "00" pads values under ten, so 5 shows as "05%".
		if(data.playerContestAssets.TotalGames == 0 || data.playerContestAssets.WinGames == 0)
		{
			WinPercentate.text = "0%";
		}
		else
		{
			WinPercentate.text = ((int)(((float)data.playerContestAssets.WinGames / (float)data.playerContestAssets.TotalGames) * 100)).ToString("00") + "%";
		}
		WinStreak.text = data.playerContestAssets.WinStreak.ToString();
		BallsPotted.text = data.playerContestAssets.BallsPotted.ToString();

		InitCues(data.userbase.UsingCue);
		InitTealent(data.playerTechAssets);
		// When no country icon is present, the previous texture stays in place.
		if(data.userbase.countryIcon != null)
		{
			CountryTexture.mainTexture = data.userbase.countryIcon;
		}
	}
	#endregion
	
	/// <summary>
	/// 初始化当前角色球杆信息
	/// </summary>
	/// <param name="cueID">Cue I.</param>
	private void InitCues(int cueID)
	{
		// The cue's language entry is used as a format string, with entry 46 passed in as its
		// argument.
		CueConfigure cuesConf = JsonManager.Instance.findCueByID(cueID);
		CuesName.text = string.Format(JsonManager.Instance.languageConfigure[cuesConf.Name], JsonManager.Instance.languageConfigure[46]);
		// Scaling is applied only while x still equals the design value. Once scaled, x no longer
		// matches, so later calls do not scale it again.
		if(CuesName.transform.localPosition.x == -706)
		{
			CuesName.transform.localPosition = new Vector3(CuesName.transform.localPosition.x * UIManager.screenRationToNormal, CuesName.transform.localPosition.y,0);
		}
		
		// Places the Free/Line group at the name's x plus its width plus 50. For example, x -706
		// and width 200 put it at -456.
		FreeAndLine.transform.localPosition = new Vector3(CuesName.transform.localPosition.x + CuesName.width + 50, FreeAndLine.transform.localPosition.y, 0);
		CuesIcon.mainTexture = Resources.Load<Texture2D>("Texture/Cues/" + cueID);
		// The Point labels show GetAttributeStr's text for each attribute, while the Value labels
		// below show the raw numbers.
		CuesForcePoint.text = JsonManager.Instance.GetAttributeStr(cuesConf.Force);
		CuesAimPoint.text = JsonManager.Instance.GetAttributeStr(cuesConf.Aim);
		CuesSpinPoint.text = JsonManager.Instance.GetAttributeStr(cuesConf.Spin);
		CuesTimePoint.text = JsonManager.Instance.GetAttributeStr(cuesConf.Time);
		CuesTracePoint.text = JsonManager.Instance.GetAttributeStr(cuesConf.Trace);
		CuesForceValue.text = cuesConf.Force.ToString();
		CuesAimValue.text = cuesConf.Aim.ToString();
		CuesSpinValue.text = cuesConf.Spin.ToString();
		CuesTimeValue.text = cuesConf.Time.ToString();
		CuesTraceValue.text = cuesConf.Trace.ToString();

		SetCuesEffectShow(cueID);
		
		// Color 1 shows only Free, Colors 2 and 3 show both Free and Line, and any other value
		// hides both.
		if(cuesConf.Color == 1)
		{
			Free.SetActive(true);
			Line.SetActive(false);
		}
		else if(cuesConf.Color == 2 || cuesConf.Color == 3)
		{
			Free.SetActive(true);
			Line.SetActive(true);
		}
		else
		{
			Free.SetActive(false);
			Line.SetActive(false);
		}
	}
	
	/// <summary>
	/// 初始化角色附加信息
	/// </summary>
	/// <param name="techAssets">Tech assets.</param>
	private void InitTealent(PlayerTechAssets techAssets)
	{
		
		MathHelper.Instance.CalculateTechAddition(techAssets, ref forceAddition,ref aimAddition,ref traceAddition,ref spinAddition,ref timesAddition,ref expAddition,ref chipAddition);
		CuesForceAdd.text = forceAddition > 0? "+" + forceAddition: string.Empty;
		CuesAimAdd.text = aimAddition > 0? "+" + aimAddition: string.Empty;
		CuesSpinAdd.text = spinAddition > 0? "+" + spinAddition: string.Empty;
		CuesTimeAdd.text = timesAddition > 0? "+" + timesAddition: string.Empty;
		CuesTraceAdd.text = traceAddition > 0? "+" + traceAddition: string.Empty;
	}
	
	/// <summary>
	/// 按下更换球杆执行函数 (激活球杆界面)
	/// </summary>
	public void OnPressChangeCuesHandler()
	{
		UIManager.Instance.CreateUI("GameSceneToCuesUI");
	}
	
	/// <summary>
	/// 设置球杆选中/当前高亮显示
	/// </summary>
	/// <param name="cueid">Cueid.</param>
	public void SetCuesEffectShow(int cueid)
	{
		// Color 3 is checked first, so a Color 3 cue with an ID from 201 to 207 still gets Atlas1
		// and height 49. IDs 201–207 with other colors get Atlas2 and height 69. Every other cue
		// hides all four effect objects.
		cueConfigure = JsonManager.Instance.findCueByID(cueid);
		if(cueConfigure.Color == 3)
		{
			SetCuesEffect(Atlas1);
			CuesIcon.height = 49;
		}
		else if(cueConfigure.ID > 200 && cueConfigure.ID < 208)
		{
			SetCuesEffect(Atlas2);
			CuesIcon.height = 69;
		}
		else
		{
			CuesIcon.height = 49;
			NGUITools.SetActive(CuesAni1.gameObject, false);
			NGUITools.SetActive(CuesAni2.gameObject, false);
			NGUITools.SetActive(CuesSprAni1.gameObject, false);
			NGUITools.SetActive(CuesSprAni2.gameObject, false);
		}
	}
	
	/// <summary>
	/// 显示球杆闪耀效果
	/// </summary>
	/// <param name="atlas">Atlas.</param>
	private void SetCuesEffect(UIAtlas atlas)
	{
		// Sprite names are built from the cue ID. For cue 203, the static sprites are "203_001"
		// and "203_100", and the animation prefixes are "203_0" and "203_1".
		NGUITools.SetActive(CuesAni1.gameObject, true);
		NGUITools.SetActive(CuesAni2.gameObject, true);
		NGUITools.SetActive(CuesSprAni1.gameObject, true);
		NGUITools.SetActive(CuesSprAni2.gameObject, true);
		
		CuesAni1.atlas = atlas;
		CuesAni2.atlas = atlas;
		
		CuesAni1.spriteName = cueConfigure.ID + "_001";
		CuesAni2.spriteName = cueConfigure.ID + "_100";
		
		CuesSprAni1.namePrefix = cueConfigure.ID + "_0";
		CuesSprAni2.namePrefix = cueConfigure.ID + "_1";
	}
	
	/// <summary>
	/// 刷新角色当前球杆
	/// </summary>
	/// <param name="cueId">Cue identifier.</param>
	public void RefreshCuesTexture(int cueId)
	{
		// Re-runs the full cue setup, including the name, attributes, effects and Free/Line
		// markers, not just the texture.
		InitCues(cueId);
	}
	
	/*------------------- Rank UI Role info --------------------*/
	public void RefreshCountryIcon(DatabaseObject obj, Texture2D tex)
	{
		// Compares by reference against the entry stored by InitRankRoleInfo, so an icon that
		// finishes loading after a different entry was opened is ignored.
		if(rankRoleInfoDatabaseObject != obj)
	    {
	        return;
	    }
	    CountryTexture.mainTexture = tex;
	}
	public void RefreshHeadIcon(DatabaseObject obj, Texture2D tex)
	{
	    if(rankRoleInfoDatabaseObject != obj)
	    {
	        return;
	    }
	    HeadIcon.mainTexture = tex;
	}

	// 初始化排行榜信息
	public void InitRankUIRoleInfo(DatabaseObject DBObj, string serverId)
    {
		// Fresh asset objects are used for each call, so loading a ranking entry leaves the local
		// player's data in PlayerDataManager untouched.
		PlayerContestAssets PlayerContes = new PlayerContestAssets();
		PlayerTechAssets PlayerTech = new PlayerTechAssets();

		// Only the contest load reveals the popup. It starts once the tech load has finished, so
		// the bonus labels use the loaded tech data.
		PlayerTech.Load(serverId, delegate() {
			PlayerContes.Load(serverId, delegate() {
				NewGameManager.Instance.IsDisconnect = false;
				InitRankRoleInfo(DBObj, PlayerContes, PlayerTech);
				NGUITools.SetActive(RoleDataObj, true);
				NGUITools.SetActive(LoadingObj, false);
			});
		});
    }
    private void InitRankRoleInfo(DatabaseObject DBObj, PlayerContestAssets playerContes, PlayerTechAssets playerTech)
    {
        // Stored first so the Refresh icon callbacks can match against it even while the fields
        // below are still being filled.
        rankRoleInfoDatabaseObject = DBObj;
        NGUITools.SetActive(progressbar.gameObject, false);
        NGUITools.SetActive(progressBarValue.gameObject, false);
        // Each field is set only when its key exists. A missing key leaves whatever the label or
        // texture showed before.
        if (DBObj != null)
        {
            #region Head
            if (UIManager.Instance.ContainsUI("PopUpRankingListUI"))
            {
                PopUpRankingListUI UI = UIManager.Instance.GetUI("PopUpRankingListUI") as PopUpRankingListUI;
                // Icons come from the ranking list's cache, keyed by the icon URL or country
                // string. A cache miss leaves the old texture, which RefreshHeadIcon or
                // RefreshCountryIcon can replace later.
                if (DBObj.Contains("IconUrl") && UI.Icons.ContainsKey(DBObj["IconUrl"] as String))
                {
                    HeadIcon.mainTexture = UI.Icons[DBObj["IconUrl"] as String];
                }
                if (DBObj.Contains("Country") && UI.Icons.ContainsKey(DBObj["Country"] as String))
                {
                    CountryTexture.mainTexture = UI.Icons[DBObj["Country"] as String];
                }
            }

            if (DBObj.Contains("Vip"))
            {
                // The VIP value is read as an unsigned integer before being mapped to a sprite
                // level.
                VipIcon.spriteName = "vip" + MathHelper.Instance.GetVipLevel((uint)DBObj.GetUInt("Vip"));
            }
            #endregion

            #region Rolename
            if (DBObj.Contains("Level"))
            {
                Level.text = DBObj.GetInt("Level").ToString();
            }
            if (DBObj.Contains("NickName"))
            {
                Rolename.text = DBObj["NickName"] as string;
            }
            #endregion
            
        }
        // These statistics follow the same formatting and zero-game rule as InitCurrRoleData.
        TotalWinning.text =  MathHelper.Instance.Get888Comma888FormatString(playerContes.TotalWinnings).ToString();
        PlaceCoinsIcon();
        GamesWon.text = playerContes.WinGames + " of " + playerContes.TotalGames;
        if (playerContes.TotalGames == 0 || playerContes.WinGames == 0)
        {
            WinPercentate.text = "0%";
        }
        else
        {
            WinPercentate.text = ((int)(((float)playerContes.WinGames / (float)playerContes.TotalGames) * 100)).ToString("00") + "%";
        }
        WinStreak.text = playerContes.WinStreak.ToString();
        BallsPotted.text = playerContes.BallsPotted.ToString();
       
        #region Cues和Tech
        // A null DBObj takes the else branch. For the local player, the
        // live UsingCue is used instead of the database copy, which may lag behind a recent cue
        // change.
        if (DBObj != null && DBObj.Key != PlayerDataManager.Instance.currRoledata.serverID)
        {
            InitCues(DBObj.GetInt("UsingCue"));
        }
        else
        {
            InitCues(PlayerDataManager.Instance.currRoledata.userbase.UsingCue);
        }
        InitTealent(playerTech);
        #endregion
        //设置使用杆是否可操作
        ChangeCuesBtn.isEnabled = false;
        //把界面设置为最上层
        this.GetComponent<UIPanel>().depth = PopUpMenuBaseUI.Counts + 100;
    }
}
