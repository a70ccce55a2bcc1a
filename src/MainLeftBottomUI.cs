/*
 * Controls the lobby's bottom button bar: its slide-in animation, back button, notification badge
 * and the handlers that open the activity, rank, shop, settings, cue shop, tutorial and friend
 * screens. Show lays out the buttons and tweens the bar in, delayed 0.4 s on first display by a
 * stored coroutine that Hide stops. OnFinished lets callers that hide the bar have it show itself
 * again when the tween completes. RefreshReadIcon counts claimable activity rewards into RedLabel,
 * and most button handlers log an analytics event plus a "firstin" variant when Eventmanager
 * reports FIRST_IN.
 */
using UnityEngine;
using System.Collections;
using PlayerIOClient;
using System;

public class MainLeftBottomUI : BaseUI
{
    public TweenPosition ShowIn;

    public GameObject Back;

    public GameObject MaskGameObject;
    private bool visted = false;


    public GameObject RedIcon;
    public UILabel RedLabel;
    public UILabel[] MaskLabel;
    public UISprite[] MaskSprite;
    public UIButton[] MaskBtn;

    /// <summary>
    /// Kept so Hide can stop a delayed show that has not yet started the tween.
    /// </summary>
    private Coroutine waitForShowCoroutine;

	/// <summary>
	/// Start point of the reward effect that Main2DComponentUI queues after a Facebook login.
	/// </summary>
	public Transform FaceBookRewardTrans;

    int num;


    public GameObject CourseOfStudyBtn;
	/// <summary>
	/// Game type saved when the tutorial is started from OnPressCourseBtn.
	/// </summary>
	public static GameType CurrGameType;

    public GameObject setting;
    public GameObject rank;
    public GameObject activity;
    public GameObject cues;
    public GameObject shop;
    public GameObject friends;
    
	public IEnumerator WaitForShow()
	{
		yield return new WaitForSeconds(.4f);
		ShowIn.PlayForward();
		visted = true;
	}
    public override void Show()
    {
        // Buttons are placed 100 units apart from x 300 to 700, all at the settings button's
        // current y; the friends button is hidden.
        NGUITools.SetActive(friends, false);
        setting.transform.localPosition = new Vector3(300, setting.transform.localPosition.y,0);
        rank.transform.localPosition = new Vector3(400, setting.transform.localPosition.y, 0);
        activity.transform.localPosition = new Vector3(500, setting.transform.localPosition.y, 0);
        cues.transform.localPosition = new Vector3(600, setting.transform.localPosition.y, 0);
        shop.transform.localPosition = new Vector3(700, setting.transform.localPosition.y, 0);

        // The tutorial button is hidden once the player is above level 2 or plays offline.
        if (PlayerDataManager.Instance.currRoledata.userbase.Level > 2
            || DataManager.Instance.LoginState == LoginType.Offline)
        {
            if (CourseOfStudyBtn != null && NGUITools.GetActive(CourseOfStudyBtn))
            {
                NGUITools.SetActive(CourseOfStudyBtn, false);
            }
        }

        RedIcon.SetActive(false);

        RedIconManager.Instance.RefreshReadIconChange();

        // The back button shows only outside the 2D panel type, where a 3D or offline panel has
        // replaced the center menu.
        if (DataManager.Instance.uiPanelType == UIPanelType.UIType_2D)
            NGUITools.SetActive(Back, false);
        else NGUITools.SetActive(Back, true);

        if (!visted)
        {
            UIManager.Instance.SetActive(MaskGameObject, false);
            waitForShowCoroutine =  StartCoroutine(WaitForShow());
        }
        else
        {
            ShowIn.PlayForward();
        }
    }

    public override void Hide()
    {
       
        ShowIn.PlayReverse();

        StopCoroutine(waitForShowCoroutine);
    }

    /// <summary>
    /// Adds a one-shot callback to ShowIn's finish. temp is captured so the lambda can remove
    /// itself after calling Show, which leaves no delegate behind for later tweens.
    /// </summary>
    public void OnFinished()
    {
        EventDelegate temp = null;
        temp = EventDelegate.Add(ShowIn.onFinished, () =>
        {
            Show();
            ShowIn.RemoveOnFinished(temp);
        });
    }

    public void OnPressActivityPanel()
    {
        AnalyticsManager.Instance.CustomEvent("mainmenu", "pressActivity", "all", 1);

        Eventmanager.Instance.AddState(EventState.PRESS_BOTTOM);
        if (Eventmanager.Instance.OnState(EventState.FIRST_IN))
        {
            AnalyticsManager.Instance.CustomEvent("mainmenu", "pressActivity", "firstin", 1);

        }
     
            StartCoroutine("LoadActivityUI");
    }

    /// <summary>
    /// Shows the Loading UI and checks every frame, for up to 5 s, that PopUpActivityUI is loaded
    /// and the activities are prepared. On timeout it hides Loading, shows a warning from language
    /// entries 490 and 608 and stops.
    /// </summary>
    IEnumerator LoadActivityUI()
    {
        UIManager.Instance.CreateUI("Loading");

        float WaitTime = Time.time;
        while(!PopUpActivityUI.IsLoad || !ActivityManager.Instance.ActivitiesPrepared)
        {
            if ((Time.time - WaitTime) >= 5f)
            {
                UIManager.Instance.Hide("Loading");
                
                WarnningUI.AddWarnning(new WarnningStruct(JsonManager.Instance.languageConfigure[490],
                JsonManager.Instance.languageConfigure[608], () =>
                {
                    UIManager.Instance.Hide("WarnningUI");
                },null));

                yield break;
            }
            yield return null;
        }

        UIManager.Instance.CreateUI("PopUpActivityUI", UIManager.Instance.Center, false);

		// Opens the item for the first sign-in activity only; Loading is also hidden after the
		// loop, which covers the case with no sign-in activity.
		for (int i = 0; i < ActivityManager.Instance.ActivitiesList.list.Count; i++)
		{
			if (ActivityManager.Instance.map.ContainsKey (ActivityManager.Instance.ActivitiesList.list [i])
			    && ActivityManager.Instance.map [ActivityManager.Instance.ActivitiesList.list [i]].type == ActivityType.Type_SignActivity) {
				ActivitySign signActivity = ActivityManager.Instance.map [ActivityManager.Instance.ActivitiesList.list [i]] as ActivitySign;


				((PopUpActivityUI)UIManager.Instance.GetUI ("PopUpActivityUI")).CreateActivityItem (signActivity.id);
				UIManager.Instance.Hide("Loading");	
				break;
			}
		}
		UIManager.Instance.Hide("Loading");
    }

    public void OnPressRankPanel()
    {
        UIManager.Instance.CreateUI("PopUpRankingListUI");

        AnalyticsManager.Instance.CustomEvent("mainmenu", "pressRank", "all", 1);
       

    }

    public void OnPressShopPanel()
    {
        AnalyticsManager.Instance.CustomEvent("mainmenu", "pressShop", "all", 1);

        Eventmanager.Instance.AddState(EventState.PRESS_BOTTOM);
        if (Eventmanager.Instance.OnState(EventState.FIRST_IN))
        {
           
            AnalyticsManager.Instance.CustomEvent("mainmenu", "pressShop", "firstin", 1);

        }

		// The cast right after CreateUI relies on that call having registered the shop UI.
		UIManager.Instance.CreateUI("ShopUI", UIManager.Instance.Center, false);

	
        ((ShopUI)UIManager.Instance.GetUI("ShopUI")).OnPressGoldHandler();


    }

    public void OnPressSettingPanel()
    {
        AnalyticsManager.Instance.CustomEvent("mainmenu", "pressSetting", "all", 1);

        Eventmanager.Instance.AddState(EventState.PRESS_BOTTOM);
        if (Eventmanager.Instance.OnState(EventState.FIRST_IN))
        {
           
        AnalyticsManager.Instance.CustomEvent("mainmenu", "pressSetting", "firstin", 1);


     }
        UIManager.Instance.CreateUI("PopUpSettingUI");


    }

    public void OnPressEmailPanel()
    {
        LogHelper.Instance.Log("Email");
    }

    /// <summary>
    /// From the 3D match screen, it destroys that screen, recreates the 2D center menu and requests
    /// native ad 0 again; from offline, it only hides the offline popup before recreating the menu.
    /// In both cases the side menus are hidden and set to reappear through ResetMainMenu.
    /// </summary>
    public void OnpressBackHandler()
    {
       
            if (DataManager.Instance.uiPanelType == UIPanelType.UIType_3D)
            {

                UIManager.Instance.DestroyUI("MainSingleMatch3DUI");
                UIManager.Instance.CreateUI("MainCenter2DUI", UIManager.Instance.LeftTop, true);
                DataManager.Instance.uiPanelType = UIPanelType.UIType_2D;

                NativeAdsManager.Instance.LoadAds(0);
                this.ResetMainMenu();
            }
            else if (DataManager.Instance.uiPanelType == UIPanelType.Offline)
            {
                UIManager.Instance.Hide("PopupOfflineUI");
                UIManager.Instance.CreateUI("MainCenter2DUI", UIManager.Instance.LeftTop, true);
                DataManager.Instance.uiPanelType = UIPanelType.UIType_2D;
                this.ResetMainMenu();
            }
    }
    /// <summary>
    /// Same sequence as in Main2DComponentUI: each panel's OnFinished callback is registered before
    /// its Hide runs.
    /// </summary>
    public void ResetMainMenu()
    {

        ((MainLeftBottomUI)UIManager.Instance.GetUI("MainLeftBottomUI")).OnFinished();
        UIManager.Instance.Hide("MainLeftBottomUI");

        ((MainLeftTopUI)UIManager.Instance.GetUI("MainLeftTopUI")).OnFinished();
        UIManager.Instance.Hide("MainLeftTopUI");

        ((MainRightTopUI)UIManager.Instance.GetUI("MainRightTopUI")).OnFinished();
        UIManager.Instance.Hide("MainRightTopUI");

    }

    public void OnPressCuesHandler()
    {

		AnalyticsManager.Instance.CustomEvent("mainmenu", "pressCues", "all", 1);

		Eventmanager.Instance.AddState(EventState.PRESS_BOTTOM);
		if (Eventmanager.Instance.OnState(EventState.FIRST_IN))
		{
			AnalyticsManager.Instance.CustomEvent("mainmenu", "pressCues", "firstin", 1);

		}

    
        UIManager.Instance.CreateUI("ShopCuesUI");

     ((ShopCuesUI)UIManager.Instance.GetUI("ShopCuesUI")).OnPressCoinsHandler();

    }

    /// <summary>
    /// num is reset before counting. Offline play returns early and leaves the badge as it was,
    /// which Show has already hidden.
    /// </summary>
    public void RefreshReadIcon()
    {
        num = 0;

        if (DataManager.Instance.LoginState == LoginType.Offline)
        {
            return;
        }

        if (IsShowRedIcon())
        {
            RedIcon.SetActive(true);
        }
        else
        {
            RedIcon.SetActive(false);
        }
        RedLabel.text = num.ToString();
    }



    /// <summary>
    /// Counts pending rewards into num. A sign-in activity adds one when it has signs left (Count
    /// is not -1 and is below AssetsList.Count) and the server date is later than LastSignTime.
    /// Achievement activities add one for each unclaimed reward index whose ConditionValue Count
    /// has reached: with ConditionValue 1, 5, 10, Count 6 and nothing claimed, two are added.
    /// </summary>
    bool IsShowRedIcon()
    {
        bool isShow = false;
        if (ActivityManager.Instance.ActivitiesList == null || ActivityManager.Instance.ActivitiesList.list.Count <= 0)
        {
            return false;
        }

        for (int i = 0; i < ActivityManager.Instance.ActivitiesList.list.Count; i++)
        {
            if (ActivityManager.Instance.map.ContainsKey(ActivityManager.Instance.ActivitiesList.list[i]))
            {
                ActivityBase activity = ActivityManager.Instance.map[ActivityManager.Instance.ActivitiesList.list[i]];
                
                if (activity.type == ActivityType.Type_SignActivity)
                {
                    ActivitySign signActivity = activity as ActivitySign;
                    
                    if (signActivity.Count != -1 && signActivity.Count < signActivity.AssetsList.Count)
                    {
                        if (TimeManager.Instance.ServerTime.Date > signActivity.LastSignTime)
                        {
                            isShow = true;
                            num++;
                        }
                    }
                }
                else if (activity.type == ActivityType.Type_AchieveCondition1)
                {
                    LTAchieveCondition1 achieveActivity = activity as LTAchieveCondition1;
					
                    for (int j = 0; j < achieveActivity.assets.Count; j++)
                    {
                        if (!ActivityManager.Instance.IsGotReward(j , achieveActivity.Mark))
                        {
                            if (achieveActivity.Count >= achieveActivity.ConditionValue[j])
                            {
                                isShow = true;
                                num++;
                            }
                        }
                    }
                }
                else if (activity.type == ActivityType.Type_AchieveCondition2)
                {
                    LTAchieveCondition2 achieveActivity = activity as LTAchieveCondition2;
                    for (int j = 0; j < achieveActivity.assets.Count; j++)
                    {
                        if (!ActivityManager.Instance.IsGotReward(j, achieveActivity.Mark))
                        {
                            if (achieveActivity.Count >= achieveActivity.ConditionValue[j])
                            {
                                isShow = true;
                                num++;
                            }
                        }
                    }
                }
            }
        }
        return isShow;
    }

    /// <summary>
    /// Greys labels and sprites to RGB 137/255 and disables the listed buttons.
    /// </summary>
    public void SetMask()
    {
        for (int i = 0; i < MaskLabel.Length; i++)
        {
            MaskLabel[i].color = new Color(137f / 255f, 137f / 255f, 137f / 255f, 1.0f);
        }
        for (int i = 0; i < MaskSprite.Length; i++)
        {
            MaskSprite[i].color = new Color(137f / 255f, 137f / 255f, 137f / 255f, 1.0f);
        }

        for (int i = 0; i < MaskBtn.Length; i++)
        {
            MaskBtn[i].isEnabled = false;
        }
    }



	/// <summary>
	/// Records the current game type and marks the tutorial as started from this button, then sets
	/// TutorialState to -1 before the helper's start calls run.
	/// </summary>
	public void OnPressCourseBtn()
	{
		CurrGameType = DataManager.Instance.GameType;
        MarkTutorialBtn = true;
		TutorialLogicHelper.Instance.TutorialState = -1;

        TutorialLogicHelper.Instance.ChangeToStart();
        TutorialLogicHelper.Instance.CheckToStartTutorial();

	}

    public static bool MarkTutorialBtn = false;

    public void OnPressFriendHandler()
    {
        // Contest assets are loaded with an empty callback when TotalWinnings is zero; the popup
        // opens without waiting for that load.
        if (PlayerDataManager.Instance.currRoledata.playerContestAssets.TotalWinnings == 0)
        {
            PlayerDataManager.Instance.currRoledata.playerContestAssets.Load(
                                                                                   PlayerDataManager.Instance.currRoledata.serverID,
                                                                                    delegate()
                                                                                    {
                                                                                    },
                                                                                   null);
        }

        UIManager.Instance.CreateUI("PopupFriendUI");
        FacebookHandler.Instance.GetInvitableFriends();
        AnalyticsManager.Instance.CustomEvent("number", "press_friend", "all", 1);

    }
}
