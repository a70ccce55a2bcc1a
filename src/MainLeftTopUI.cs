/*
 * Runs the main menu's top-left panel, which shows the player's avatar, level, nickname,
 * experience bar, VIP and country icons, a Facebook login button, and red badges for free coins
 * and talent points. Show refreshes the role info. On the first showing only, a coroutine waits
 * 0.4 seconds before playing the slide-in tweens; later showings play them at once, and Hide
 * reverses them. Update polls the free-coins timer, can open the free-coins popup by itself, and
 * toggles the coin badge at most once per second. The button handlers log analytics, record event
 * states and load server data behind a Loading screen before opening their popups.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PlayerIOClient;
using Facebook.Unity;
public class MainLeftTopUI : BaseUI
{
    public static Transform DiamondTrans = null;
    public TweenPosition roleinfo;
    public TweenPosition FbBtn;
    public TweenPosition btns;
    public UITexture roleicon;
    public UISprite rolelevelBg;
    public UILabel level;
    public UILabel nickName;
    public UIProgressBar progress;
    public GameObject RedIcon = null;
    public GameObject Gold_ReadIcon = null;
    public GameObject MaskGameObject = null;
    public UISprite VipIcon = null;
    public GameObject Video = null;
    public UITexture CountryTexture = null;
    public UILabel Gold_RedLabel = null;
    public UILabel Talent_RedLabel = null;

    /// <summary>
    /// Set by WaitForShow once the delayed first intro has run; Show reads it to skip the delay on
    /// every later showing.
    /// </summary>
    private bool visted = false;
    /// <summary>
    /// Handle to the delayed intro, kept so that Hide can stop it if the panel is hidden within the
    /// 0.4 second wait.
    /// </summary>
    private Coroutine waitForShowCoroutine;
    /// <summary>
    /// TotalPoint, configure, points and NeedPoint are fields that LevelPoint writes instead of
    /// locals, so any value a call does not reassign carries over from the previous call.
    /// </summary>
    int TotalPoint = 0;
    TechnologyConfigure configure;
    int points;
    int NeedPoint;
    /// <summary>
    /// Throttle for the coin badge. With lastUpdateTime at -1, the sum is 0, so the first frame at
    /// Time.time 0 or later passes the check.
    /// </summary>
    private float updateDeltaTime = 1f;
    private float lastUpdateTime = -1f;

    /// <summary>
    /// The first intro plays, visted is set, the Facebook button is re-evaluated, and only then is
    /// the level gift popup asked to check.
    /// </summary>
    IEnumerator WaitForShow()
    {
        yield return new WaitForSeconds(0.4f);

        btns.PlayForward();
        roleinfo.PlayForward();
        FbBtn.PlayForward();

        visted = true;
        RefreshFacebookBtn();

        PopUpLevelGiftUI.CheckLevelUpToShow();
    }

	public override void Show()
	{
        // Same test as RefreshFacebookBtn: the button is hidden when the account's Fb flag is set
        // or the login channel equals 1.
        if (PlayerDataManager.Instance.currRoledata.userbase.Fb || DataManager.Instance.LoginChannel == 1)
        {
            NGUITools.SetActive(this.FbBtn.gameObject, false);
        }
        else {
            NGUITools.SetActive(this.FbBtn.gameObject, true); ;
        }

        // Both badges start hidden; Update shows the coin badge again once its timer allows.
        Gold_ReadIcon.SetActive(false);
        RedIcon.SetActive(false);
        RedIconManager.Instance.RefreshReadIconChange(); 
        // Hidden here, then RefreshRoleInfo below shows it again for level 2 and above.
        btns.gameObject.SetActive(false);
        RefreshRoleInfo();

		if (!visted)
		{
			// The mask is switched off only on the first showing, before the delayed intro.
			UIManager.Instance.SetActive(MaskGameObject, false);
			waitForShowCoroutine = StartCoroutine(WaitForShow());
		}
		else
		{
			btns.PlayForward();
			roleinfo.PlayForward();
			FbBtn.PlayForward();
		}

        RefreshCountry();	
	}

	public override void Hide()
	{
		btns.PlayReverse();
		roleinfo.PlayReverse();
        FbBtn.PlayReverse();
		StopCoroutine(waitForShowCoroutine);
	}

    private void Update()
    {
        // 8 * 60 = 480 minutes, i.e. 8 hours. This check runs every frame, ahead of the throttle.
        // The popup opens only when the gap is under 999999 minutes and the player has fewer than
        // 20 coins; the handler's PopUpFreeCoinsUI check keeps later frames from creating it
        // again.
        if (TimeManager.Instance.GetFreeCoinsDeltaTime().TotalMinutes >= 8 * 60)
        {
            if (TimeManager.Instance.GetFreeCoinsDeltaTime().TotalMinutes < 999999 && PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins < 20)
            {
                OnPressFreeCoinsHandler();
            }
        }
        // Example: with lastUpdateTime at 10.0, a frame at 10.5 returns because 11.0 > 10.5, and a
        // frame at 11.0 continues.
        if (updateDeltaTime + lastUpdateTime > Time.time)
        {
            return;
        }
        lastUpdateTime = Time.time;
        // Until the free-coins timer is initialised, the badge stays off.
        if (TimeManager.Instance.FreeTimeIsInited)
        {
            if (TimeManager.Instance.GetFreeCoinsDeltaTime().TotalHours >= 8)
            {
                NGUITools.SetActive(Gold_ReadIcon, true);
                Gold_RedLabel.text = "1";
            }
            else
            {
                NGUITools.SetActive(Gold_ReadIcon, false);
            }
        }
        else
        { 
            NGUITools.SetActive(Gold_ReadIcon, false);
        }
    }

	/// <summary>
	/// The button row is shown only from level 2. Every call also logs a "level" analytics event
	/// for the current level.
	/// </summary>
	public void RefreshRoleInfo()
	{
        if (PlayerDataManager.Instance.currRoledata.userbase.Level >= 2)
        {
            this.btns.gameObject.SetActive(true);
        }
        else {
            this.btns.gameObject.SetActive(false);
        }
		this.level.text = PlayerDataManager.Instance.currRoledata.userbase.Level.ToString();
        AnalyticsManager.Instance.CustomEvent("log", "info", "level"+PlayerDataManager.Instance.currRoledata.userbase.Level, 1);
		this.nickName.text = PlayerDataManager.Instance.currRoledata.userbase.NickName;
		// Progress within the current level: with thresholds of 200 for level L-1 and 500 for
		// level L, and 350 exp, the value is (350-200)/(500-200) = 0.5.
		this.progress.value = (float)(PlayerDataManager.Instance.currRoledata.userbase.Exp - MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level - 1))/(float)(MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level) - MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level - 1));
		// The icon arrives through a callback, so roleicon keeps its old texture until the load
		// completes.
		PlayerDataManager.Instance.currRoledata.LoadIcon(PlayerDataManager.Instance.currRoledata.userbase.IconUrl, delegate(Texture2D icon) 
		{
			this.roleicon.mainTexture = icon;
		});
        // For example, a VIP level of 3 from GetVipLevel selects the sprite "vip3".
        this.VipIcon.spriteName = "vip" + MathHelper.Instance.GetVipLevel(PlayerDataManager.Instance.currRoledata.userbase.Vip);

	}

    public void RefreshCountry()
    {
        // With a null icon, the texture from the last assignment is left in place.
        if (PlayerDataManager.Instance.currRoledata.userbase.countryIcon != null) 
        { 
            CountryTexture.mainTexture = PlayerDataManager.Instance.currRoledata.userbase.countryIcon;
        }
    }
	public void OnFinished()
	{
		// temp is assigned before the callback can run, so the closure removes exactly this
		// handler. Show then runs once on the next finish of the roleinfo tween.
		EventDelegate temp = null;
		temp = EventDelegate.Add(roleinfo.onFinished, () =>
		{
			Show();
			roleinfo.RemoveOnFinished(temp);
		});
	}

    //Log FaceBook Start////////////////////////////////////////////////////////////////
    public void OnOPressFaceBookHanlder()
    {
        if (FacebookHandler.Instance != null)
        {
            // After login, a reward flight is queued from MainLeftBottomUI's FaceBookRewardTrans,
            // but only if that UI is open. Login channel 1 is then stored in PlayerPrefs, and the
            // profile is bound under "simplef" plus the Facebook user id.
            FacebookHandler.Instance.Login(aToken =>
                {
                    if (UIManager.Instance.ContainsUI("MainLeftBottomUI"))
                    {
                        GoldAndDiamondData _data = new GoldAndDiamondData("MainRightTopUI", 0, 5, (UIManager.Instance.GetUI("MainLeftBottomUI") as MainLeftBottomUI).FaceBookRewardTrans, false, 0);
                        GoldAndDiamongManager.Instance.Add(_data);
                    }

                    PlayerPrefs.SetInt("loginChannel", 1);
                    PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqBindProfile("simplef" + aToken.UserId);
                });
        }
    }
    //Log FaceBook End////////////////////////////////////////////////////////////////

    public void OnPressFreeCoinsHandler()
    {
        // Update can call this every frame, so this early return is what prevents a second popup
        // from stacking.
        if (UIManager.Instance.ContainsUI("PopUpFreeCoinsUI"))
        {
            return;
        }
        AnalyticsManager.Instance.CustomEvent("mainmenu", "pressFreecoins", "all", 1);
        Eventmanager.Instance.AddState(EventState.PRESS_TOP);
        if (Eventmanager.Instance.OnState(EventState.FIRST_IN))
        {
            AnalyticsManager.Instance.CustomEvent("mainmenu", "pressFreecoins", "firstin", 1);
        }
        Eventmanager.Instance.AddState(8);
        UIManager.Instance.CreateUI("PopUpFreeCoinsUI");
    }

    public void OnPressVIPHandler()
    {
        AnalyticsManager.Instance.CustomEvent("mainmenu", "pressVIP", "all", 1);
        Eventmanager.Instance.AddState(EventState.PRESS_TOP);
        if (Eventmanager.Instance.OnState(EventState.FIRST_IN))
        {
            AnalyticsManager.Instance.CustomEvent("mainmenu", "pressVIP", "firstin", 1);
        }
        UIManager.Instance.CreateUI("Loading");
        // The userbase is reloaded from the server before PopUpVIPUI opens. On a PlayerIOError,
        // Loading is hidden and a warning built from language entries 490 and 608 is shown
        // instead.
        PlayerDataManager.Instance.currRoledata.userbase.Load(PlayerDataManager.Instance.currRoledata.serverID, delegate()
        {
            UIManager.Instance.Hide("Loading");
            UIManager.Instance.CreateUI("PopUpVIPUI");
        }, delegate(PlayerIOError value)
        {
            UIManager.Instance.Hide("Loading");
            WarnningUI.AddWarnning(new WarnningStruct(JsonManager.Instance.languageConfigure[490], JsonManager.Instance.languageConfigure[608], () =>
            {
                UIManager.Instance.Hide("WarnningUI");
            }));
        }, true);
    }

    public void OnPressVideoHandler()
    {
        UIManager.Instance.CreateUI("PopUpVideoUI");
    }

    public void OnPressTalentHandler()
    {
        AnalyticsManager.Instance.CustomEvent("mainmenu", "pressTalent", "all", 1);
        Eventmanager.Instance.AddState(EventState.PRESS_TOP);
        if (Eventmanager.Instance.OnState(EventState.FIRST_IN))
        {
            AnalyticsManager.Instance.CustomEvent("mainmenu", "pressTalent", "firstin", 1);
        }
        UIManager.Instance.CreateUI("Loading");
        // Talent data is reloaded before TechnologyUI opens, with the same Loading and warning
        // handling as the VIP handler.
        PlayerDataManager.Instance.currRoledata.playerTechAssets.Load(PlayerDataManager.Instance.currRoledata.serverID, delegate() 
        {
            UIManager.Instance.Hide("Loading");
            UIManager.Instance.CreateUI("TechnologyUI");
        }, delegate (PlayerIOError value)
        {
            UIManager.Instance.Hide("Loading");
            WarnningUI.AddWarnning(new WarnningStruct(JsonManager.Instance.languageConfigure[490], JsonManager.Instance.languageConfigure[608], () =>
            {
                UIManager.Instance.Hide("WarnningUI");
            }));
        });
    }

	public void OnPressTreasurehandler()
	{
        AnalyticsManager.Instance.CustomEvent("mainmenu", "pressChest", "all", 1);
        Eventmanager.Instance.AddState(EventState.PRESS_TOP);
        if (Eventmanager.Instance.OnState(EventState.FIRST_IN))
        {
            AnalyticsManager.Instance.CustomEvent("mainmenu", "pressChest", "firstin", 1);
        }
        // Analytics and event state are recorded even when this check stops OpenBoxUI from
        // opening.
        if (!CueFragsManager.Instance.InitFinished)
        {
            return;
        }
		UIManager.Instance.CreateUI("OpenBoxUI");
	}

	public void OnPressRoleInfoHandler()
	{
        AnalyticsManager.Instance.CustomEvent("mainmenu", "pressRoleInfo", "all", 1);
        Eventmanager.Instance.AddState(EventState.PRESS_TOP);
        if (Eventmanager.Instance.OnState(EventState.FIRST_IN))
        {
            AnalyticsManager.Instance.CustomEvent("mainmenu", "pressRoleInfo", "firstin", 1);
        }
        UIManager.Instance.CreateUI("Loading");
        // Two loads run in parallel; Loading closes and the profile opens only once both have
        // succeeded.
        int pendingLoads = 2;
        Callback loaded = delegate ()
        {
            if (--pendingLoads == 0)
            {
                UIManager.Instance.Hide("Loading");
                UIManager.Instance.CreateUI("PlayerProfileUI");
            }
        };
        // Each failure callback acts on its own: one failure leaves the counter above zero so the
        // profile never opens, and two failures add two warnings.
        PlayerDataManager.Instance.currRoledata.PlayerCupsAssets.Load(PlayerDataManager.Instance.currRoledata.serverID, loaded, delegate (PlayerIOError value)
        {
            UIManager.Instance.Hide("Loading");
            WarnningUI.AddWarnning(new WarnningStruct(JsonManager.Instance.languageConfigure[490], JsonManager.Instance.languageConfigure[608], () =>
            {
                UIManager.Instance.Hide("WarnningUI");
            }));
        });
        PlayerDataManager.Instance.currRoledata.playerContestAssets.Load(PlayerDataManager.Instance.currRoledata.serverID, loaded, delegate (PlayerIOError value)
        {
            UIManager.Instance.Hide("Loading");
            WarnningUI.AddWarnning(new WarnningStruct(JsonManager.Instance.languageConfigure[490], JsonManager.Instance.languageConfigure[608], () =>
            {
                UIManager.Instance.Hide("WarnningUI");
            }));
        });
	}

    /// <summary>
    /// TotalPoint ends as the largest per-talent cost from LevelPoint; the badge shows when the
    /// available points cover it. TotalPoint is recomputed from zero on each call.
    /// </summary>
    public void RefreshReadIcon()
    {
        TotalPoint = 0;
        for (int i = 0; i < JsonManager.Instance.technologyConfigure.Count; i++)
        {
            if (TotalPoint < LevelPoint(i))
            {
                TotalPoint = LevelPoint(i);
            }
        }
        // Example: per-talent costs of 1, 3 and 2 give TotalPoint 3, so 3 available points show
        // the badge and 2 hide it. With no configured talents, TotalPoint stays 0 and the badge
        // shows.
        if (PlayerDataManager.Instance.currRoledata.playerTechAssets.Last >= TotalPoint)
        {
            RedIcon.gameObject.SetActive(true);
            Talent_RedLabel.text = "1";
        }
        else
        {
            RedIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Indexes 0 to 6 read Force, Aim, Spin, Trace, Time, Exp and Coins in that order. The cost is
    /// 1 below level 1. For levels 1 to 18 it is NeedPoints[level] - NeedPoints[level-1], capped so
    /// that points plus the cost does not pass 60.
    /// </summary>
    int LevelPoint(int index)
    {
        configure = (TechnologyConfigure)(JsonManager.Instance.technologyConfigure[index]);
        if (index == 0)
        {
            points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Force;
        }
        else if (index == 1)
        {
            points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Aim;
        }
        else if (index == 2)
        {
            points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Spin;
        }
        else if (index == 3)
        {
            points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Trace;
        }
        else if (index == 4)
        {
            points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Time;
        }
        else if (index == 5)
        {
            points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Exp;
        }
        else if (index == 6)
        {
            points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Coins;
        }
        int currLevel = MathHelper.Instance.CalculateTechLevel(configure, points);
        if (currLevel < 1)
        {
            NeedPoint = 1;
        }
        else if (currLevel < 19)
        {
            NeedPoint = configure.NeedPoints[currLevel] - configure.NeedPoints[currLevel - 1];
            // Example: with 55 points and a step of 10, 55 + 10 = 65 is over 60, so NeedPoint
            // becomes 60 - 55 = 5.
            if (points + NeedPoint > 60)
            {
                int _NeedPoint = 60 - points;
                NeedPoint = _NeedPoint;
            }
            else
            {
               NeedPoint = configure.NeedPoints[currLevel] - configure.NeedPoints[currLevel - 1];
            }
        }
        return NeedPoint; 
    }
    /// <summary>
    /// WaitForShow calls this again after the first intro, using the same test as Show.
    /// </summary>
    public void RefreshFacebookBtn()
    {
        if (PlayerDataManager.Instance.currRoledata.userbase.Fb || DataManager.Instance.LoginChannel == 1)
        {
            NGUITools.SetActive(this.FbBtn.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(this.FbBtn.gameObject, true); ;
        }
    }
}
