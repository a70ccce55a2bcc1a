/*
 * Login screen. Start re-enters through the saved channel, and each button gathers credentials and
 * calls EnterGame. EnterGame runs in two passes. When disconnected, it stores the credentials,
 * shows a loading popup and starts a connect or register call. Update calls it again once the
 * session is connected and logged in. That second pass closes the login popups, saves the channel,
 * builds the main screen and starts loading player data and services.
 */
using UnityEngine;
using System;
using PlayerIOClient;

public class LoginUI : BaseUI
{

	public UISprite sprite;
	public UIButton FaceBookBtn;
	public UIButton GoogleBtn;
	public UIButton GuestBtn;
	public UIButton ValdazoBtn;
	public TweenPosition RightTopTweenPos;
	public TweenPosition BottomTweenPos;
	/// <summary>
	/// NonSerialized keeps these out of Unity's inspector serialization, so they start false on
	/// each new component. SavePsw is set by the login and register popups.
	/// </summary>
	[System.NonSerialized]
	public bool SavePsw = false;
	[System.NonSerialized]
	public bool register = false;
	/// <summary>
	/// True while a connect request is pending. Update polls the session state and re-enters
	/// EnterGame when the wait ends.
	/// </summary>
	private bool waitForConnecting;

	/// <summary>
	/// Credentials and channel from the first EnterGame pass, reused by the second.
	/// </summary>
	private string email;
	private string psw;
	private int channel;

	void Start () 
	{
		MsgType.lastTime[MsgType.ReqGetFreeCoins] = -300;
		PlayerDataManager.Instance.currRoledata.userbase.ClearUserBase();
		SetShowPos ();
		waitForConnecting = false;


		// Shows the sign-in button only when the isOldPlayer pref is 0 or missing.
		if(PlayerPrefs.GetInt("isOldPlayer",0) == 0)
		{
			ValdazoBtn.gameObject.SetActive(true);
		}else
		{
			ValdazoBtn.gameObject.SetActive(false);
		}

		// Channel codes match EnterGame: 0 email, 1 Facebook, 2 Google, 3 guest. With no prefs
		// saved, GetInt returns 0 and the saved email is empty, so no auto-login happens.
		if (PlayerPrefs.GetInt("loginChannel") == 0)
		{
			if (PlayerPrefs.GetString("email")!= string.Empty)
			{
				EnterGame(PlayerPrefs.GetString("email"),PlayerPrefs.GetString("psw"));

			}
		}
		else if(PlayerPrefs.GetInt("loginChannel") == 1)
		{
			OnPressFaceBookHandler();
		}
		else if(PlayerPrefs.GetInt("loginChannel") == 2)
		{
			OnPressGoogleHandler();
		}
        else if (PlayerPrefs.GetInt("loginChannel") == 3)
        {
            OnPressGuestHandler();
        }

		ResourcesManager.Instance.Init();
	}

	void Update () 
	{
		// Waits until the state leaves CONNECTING. If it ends in anything other than connected and
		// logged in, waitForConnecting stays true and polling goes on.
		if (waitForConnecting && PlayerIOServerSessionManager.Instance.State != ConnectState.CONNECTING)
		{
			if (PlayerIOServerSessionManager.Instance.State == ConnectState.CONNECTED && DataManager.Instance.LoginState == LoginType.IN)
			{
				waitForConnecting = false;
				EnterGame (email, psw);
			}
		}
	}


	/// <summary>
	/// Only the DisConnected state starts a connection, and CONNECTING just returns. Any other
	/// state runs the post-login setup.
	/// </summary>
	public void EnterGame(string email, string psw, string uid = "", bool register = false, int loginChannel = 0)
	{
		
		if (PlayerIOServerSessionManager.Instance.State == ConnectState.DisConnected)
		{
				waitForConnecting = true;
			this.email = email;
			this.psw = psw;
			this.channel = loginChannel;
			DataManager.Instance.LoginChannel = loginChannel;
			UIManager.Instance.CreateUI("Loading");
            ((DataLoading)UIManager.Instance.GetUI("Loading")).SetLoadingString(JsonManager.Instance.languageConfigure[513]);
			// The channel picks a one-letter prefix for the account ID: f, g or y for a Facebook,
			// Google or guest uid. Email registration uses p plus the chosen user name, while
			// email login passes the email itself.
			if (loginChannel == 1)
			{
				PlayerIOServerSessionManager.Instance.RegisterAndLogin("f" + uid, psw);
			}
			else if(loginChannel == 2)
			{
				PlayerIOServerSessionManager.Instance.RegisterAndLogin("g" + uid, psw);
			}
            else if (loginChannel == 3)
            {
                PlayerIOServerSessionManager.Instance.RegisterAndLogin("y" + uid, psw);
            }
            else if (loginChannel == 0)
			{
				if (register)
				{
					AnalyticsManager.Instance.LogScreen("SignToLogin");
					PlayerIOServerSessionManager.Instance.Register ("p" + uid, psw,email);
				}
				else
				{
					AnalyticsManager.Instance.LogScreen("SignToRegister");
					PlayerIOServerSessionManager.Instance.ConnectWithEmail (email, psw);
				}
			}
			
			// Stop here; Update makes the second call once the session is connected.
			return;
		}
		else if (PlayerIOServerSessionManager.Instance.State == ConnectState.CONNECTING)
		{
			return;
		}
		
		

		if (UIManager.Instance.ContainsUI("PopUpLoginUI")){
			
			UIManager.Instance.DestroyUI("PopUpLoginUI");
		}

		if (UIManager.Instance.ContainsUI("PopUpRegisterUI"))
		{
			UIManager.Instance.DestroyUI("PopUpRegisterUI");
		}

		// Switches on the stored channel field, not the parameter, because Update's call leaves
		// loginChannel at its default of 0.
		switch(channel)
		{
		case 1:
			AnalyticsManager.Instance.CustomDimension03("LoginFB");
			Eventmanager.Instance.AddState(EventState.FROM_FACEBOOK);
			break;
		case 2:
			AnalyticsManager.Instance.CustomDimension03("LoginGG");
			break;
		case 0:
			AnalyticsManager.Instance.CustomDimension03("SignIn");
			break;
        case 3:
            AnalyticsManager.Instance.CustomDimension03("LoginYK");
            Eventmanager.Instance.AddState(EventState.FROM_GUEST);
            break;
		}


		// Email and password go to PlayerPrefs only when the save toggle set SavePsw. PopUpLoginUI
		// refills its fields from these keys.
		if (SavePsw)
		{
			PlayerPrefs.SetString("email", email);
			PlayerPrefs.SetString("psw", psw);
		}
		// Saving the channel lets the next Start log in the same way on its own.
		SaveUserLoginInfo(DataManager.Instance.LoginChannel);

		UIManager.Instance.DestroyUI("Loading");
		NewGameManager.Instance.IsDisconnect = false;
		UIManager.Instance.DestroyUI("LoginUI");

		if (UIManager.Instance.ContainsUI("MainBG"))
		{
			((MainBG)UIManager.Instance.GetUI("MainBG")).ShowDefalutBG();
		}
		UIManager.Instance.CreateUI("MainLeftTopUI",UIManager.Instance.LeftTop,true);
		UIManager.Instance.CreateUI("MainLeftBottomUI", UIManager.Instance.LeftBottom, true);
		UIManager.Instance.CreateUI("MainRightTopUI", UIManager.Instance.RightTop, true);
		UIManager.Instance.CreateUI("MainCenter2DUI",UIManager.Instance.LeftTop, true);



	
        Debug.Log(PlayerDataManager.Instance.currRoledata.userbase.Fb + "  " + DataManager.Instance.LoginChannel);

		
        GoldAndDiamongManager.Instance.DataList.Clear();

		// A non-empty room ID saved under this server's ID plus "RoomId" triggers a room
		// reconnect.
		if (!string.IsNullOrEmpty(UnityEngine.PlayerPrefs.GetString(PlayerDataManager.Instance.currRoledata.serverID + "RoomId")))
		{
			
			PlayerIORoomSessionManager.Instance.ReConnect();
		}


        PlayerDataManager.Instance.currRoledata.PlayerCupsAssets.Load(PlayerDataManager.Instance.currRoledata.serverID, delegate
	    {

        },null);

            WebViewManager.Instance.InitAfterLogin();

        	ActivityManager.Instance.Init();
			// Queries the store for the same seven product IDs twice, once as an array and once as
			// one tab-separated string.
			string[] SkuDemo = new string[7]{"jewel_8","jewel_18","jewel_48","jewel_100","jewel_230","jewel_666","jewel_1600"};
			GoogleAndAppStroeSDKBinding.QueryInventory ( SkuDemo);
		
			string single = "jewel_8\tjewel_18\tjewel_48\tjewel_100\tjewel_230\tjewel_666\tjewel_1600";
			GoogleAndAppStroeSDKBinding.QueryInventory ( single );

        

		
        DataManager.Instance.Client.Achievements.Refresh(delegate
                                                         {
            PopUpAchievementUI.GetVipPoint();
			});

	


        PrepareCoinsAssets();

	
        PopUpAdsUI.PopUpAds();

        PlayerDataManager.Instance.currRoledata.playerTechAssets.Load(PlayerDataManager.Instance.currRoledata.serverID, delegate {
            
            RedIconManager.Instance.RefreshReadIconChange();
        }, null);
		DataManager.Instance.SpecialActivityConf.Load(delegate {
			
		}, null);
	    LuckyBigTurntable.TurntablesList.Load(delegate {

        }, delegate {

        });


        NewTimeLimitCue.Instance.ClearAlllist();

      

        PlayerDataManager.Instance.currRoledata.playerCuesAssets.Load(PlayerDataManager.Instance.currRoledata.serverID, delegate
        {

        }, null);

        PlayerDataManager.Instance.currRoledata.playerFirstBuyAsset.Load(delegate
        {
            ShopUI.firstBuyAsset.Clear();
            for (int i = 0; i < PlayerDataManager.Instance.currRoledata.playerFirstBuyAsset.list.Count; i++)
            {
                ShopUI.firstBuyAsset.Add(PlayerDataManager.Instance.currRoledata.playerFirstBuyAsset.list[i]);
            }
        }, null);
        CueFragsManager.Instance.Init();

        TutorialLogicHelper.Instance.CheckToStartTutorial();

        if (StoreKitListener.UnfinishedOrders.Count > 0)
        {
            StoreKitListener.ProcessUnfinishedOrders();
        }

        	AudioManager.Instance.PlayBGM(BackgourndSound.MAIN);

        DataManager.Instance.LevelGiftConfigure.load();
    


        WorldRankManager.Instance.FristShowRankRewardUI();

        // Weekly entry counter. firstinTime holds the server-time ticks when the window started,
        // and each entry adds one to ENTER. For example, after five entries in a week, an entry on
        // day 8 logs 5, resets the window and leaves ENTER at 1.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("firstinTime")))
        {
            PlayerPrefs.SetString("firstinTime",TimeManager.Instance.ServerTime.Ticks.ToString());
        }
        if ((TimeManager.Instance.ServerTime - new DateTime(long.Parse(PlayerPrefs.GetString("firstinTime")))).Days >= 7) {
            FacebookHandler.Instance.AlikeLog("ENTER",PlayerPrefs.GetInt("ENTER"));
            PlayerPrefs.SetInt("ENTER", 0);
            PlayerPrefs.SetString("firstinTime", TimeManager.Instance.ServerTime.Ticks.ToString());
        }
        PlayerPrefs.SetInt("ENTER", PlayerPrefs.GetInt("ENTER", 0) + 1);
    }

    /// <summary>
    /// Loads coin assets, and the error callback calls this method again, so every failure triggers
    /// another attempt.
    /// </summary>
    void PrepareCoinsAssets()
    {
       PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Load(PlayerDataManager.Instance.currRoledata.serverID, delegate {

       }, delegate (PlayerIOError error) {
            PrepareCoinsAssets();
        });
    }
	
	public void OnPressFaceBookHandler()
	{
		
		AnalyticsManager.Instance.LogScreen("ClickFaceBook");
		
        LogHelper.Instance.Log("facebook");

        // The Facebook login callback passes the token's user ID to EnterGame as the uid on
        // channel 1.
        if (FacebookHandler.Instance != null)
			FacebookHandler.Instance.Login(delegate(Facebook.Unity.AccessToken aToken)
		                               {
			                           		EnterGame(string.Empty, "password", aToken.UserId,false,1);
					  					});
	}

	void SaveUserLoginInfo(int loginChannel)
	{
		
		PlayerPrefs.SetInt("loginChannel", loginChannel);
	}

	public void OnPressGoogleHandler()
	{
		AnalyticsManager.Instance.LogScreen("ClickGoogle");
		
        LogHelper.Instance.Log("google");

        GoogleAndAppStroeSDKBinding.Login ();
	}
	
	public void OnPressGuestHandler()
	{
        // If Facebook is installed, the guest button opens a popup that offers Facebook login.
        // Otherwise it logs in as a guest with the device UDID on channel 3.
        if (FacebookHandler.Instance.InstalledFacebook)
        {
            UIManager.Instance.CreateUI("PopupFaceBookLoginUI");
        }
        else
        {
            AnalyticsManager.Instance.LogScreen("ClickGuest");
            while (string.IsNullOrEmpty(StoreKitManager.GetUDID()))
            {
                break;
            }
            EnterGame(string.Empty, "GUEST_PASSWORD_PLACEHOLDER", StoreKitManager.GetUDID(),false,3);
        }
	}

	public void OnPressValdazoHandler()
	{
		AnalyticsManager.Instance.LogScreen("ClickSignIn");
        UIManager.Instance.CreateUI("PopUpLoginUI");

        LogHelper.Instance.Log("valdazo");
	}

	public void OnPressOffLineHandler()
	{
	}

	public void SetShowPos()
	{
		// Aligns each button's right edge to RightTop's x with a 10-unit margin: a 200-wide button
		// is centred at RightTop.x minus 110.
		ValdazoBtn.transform.localPosition = new Vector3(UIManager.Instance.RightTop.transform.localPosition.x - (ValdazoBtn.GetComponent<UIWidget>().width/2+10),ValdazoBtn.transform.localPosition.y,ValdazoBtn.transform.localPosition.z);

		GoogleBtn.transform.localPosition = new Vector3(UIManager.Instance.RightTop.transform.localPosition.x - (GoogleBtn.GetComponent<UIWidget>().width/2+10),GoogleBtn.transform.localPosition.y,GoogleBtn.transform.localPosition.z);
		GoogleBtn.gameObject.SetActive(true);
	}

	public void HideBtn()
	{
		// HideBtn plays both tweens forward, and ShowBtn plays them in reverse.
		RightTopTweenPos.PlayForward();
		BottomTweenPos.PlayForward();
	}

	public void ShowBtn()
	{
		RightTopTweenPos.PlayReverse();
		BottomTweenPos.PlayReverse();
	}
}
