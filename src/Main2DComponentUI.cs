/*
 * Drives one tile of the 2D main menu, described by entry index of JsonManager's
 * main2DMenuConfigure. Show caches that list and CreateUI reads it, so Show must run first.
 * CreateUI sets the lock overlay, title, background texture and the Facebook or ad variant. The
 * tile whose UIName is "FBAD" shows native ad 0 instead of a menu item, which RefreshAds and
 * Refresh paint onto the background. OnPressOpenUIHandler routes a press by UIName to a match, the
 * offline popup or a Facebook login, and the screen-changing routes hide the side menus through
 * ResetMainMenu.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayerIOClient;
using Facebook.Unity;
using System;

public class Main2DComponentUI : BaseUI
{
    List<Main2DMenuConfigure> configure;
    public static Transform DiamondTrans = null;
    public UITexture BackGroundSpr;
    public UILabel MenuName;
    public UILabel FackBookLabel;
    public int index;

    public GameObject MaskGameObject;

    public GameObject Unlock;
    public UIButton Btn;
    public UITexture UnlockBg;
    public GameObject adObj;

    bool ShowAdsBackGround = false;

    public override void Show()
    {
        configure = JsonManager.Instance.main2DMenuConfigure;

        ShowAdsBackGround = false;
    }


    void Update()
    {
     

    }

    /// <summary>
    /// Applies ad 0's texture without the FBAD check, title change or impression that RefreshAds
    /// adds; it returns without changes when no ad is available.
    /// </summary>
    public void Refresh()
    {
        
        
        if (NativeAdsManager.Instance.GetAds(0) == null)
        {
            return;
        }

        BackGroundSpr.mainTexture = NativeAdsManager.Instance.GetAds(0).Texture;
        BackGroundSpr.width = 333;
        BackGroundSpr.height = 210;
        BackGroundSpr.transform.localPosition = new Vector3(0, 15, 0);

        ShowAdsBackGround = true;
    }

    /// <summary>
    /// Only the FBAD tile changes, and only when ad 0 exists; the impression is recorded before the
    /// ad's title and texture are shown.
    /// </summary>
    public void RefreshAds()
    {
        if (!configure[index].UIName.Equals("FBAD"))
        {
            return;
        }

        if (NativeAdsManager.Instance.GetAds(0)==null)
        {
            return;
        }

        NativeAdsManager.Instance.RecordImpression(0);
        MenuName.text = NativeAdsManager.Instance.GetAds(0).Title;
        BackGroundSpr.mainTexture = NativeAdsManager.Instance.GetAds(0).Texture;
        BackGroundSpr.width = 333;
        BackGroundSpr.height = 210;
        BackGroundSpr.transform.localPosition = new Vector3(0, 15, 0);

        ShowAdsBackGround = true;
    }

    public void CreateUI(int index)
    {


        this.index = index;

        // Locked entries show the Unlock overlay with the icon texture and disable the button, so
        // presses do nothing.
        if (configure[index].Unlock)
        {
            Unlock.SetActive(false);
            Btn.enabled = true;
        }
        else
        {
            Unlock.SetActive(true);
            UnlockBg.mainTexture = Resources.Load("Texture/Menu/" + configure[index].IconName) as Texture2D;
            Btn.enabled = false;
        }
        // Normal tiles take their title from the language table by the configured Title key; the
        // ad tile uses the ad's title when one is loaded and otherwise keeps its current text.
        if (!configure[index].UIName.Equals("FBAD"))
        {
            MenuName.text = JsonManager.Instance.languageConfigure[configure[index].Title];
        }
        else
        {
            if (NativeAdsManager.Instance.GetAds(0)!=null)
            MenuName.text = NativeAdsManager.Instance.GetAds(0).Title;
        }
        
        BackGroundSpr.mainTexture = Resources.Load("Texture/Menu/" + configure[index].IconName) as Texture2D;

        if (configure[index].UIName == "FaceBook")
        {
            MenuName.gameObject.SetActive(false);
            FackBookLabel.gameObject.SetActive(true);
        }
        else
        {
            MenuName.gameObject.SetActive(true);
            FackBookLabel.gameObject.SetActive(false);
        }


        // The ad tile gets a mask material and the ad marker; all other tiles hide the marker.
        if (configure[index].UIName.Equals("FBAD"))
        {
            BackGroundSpr.material = (Material)Resources.Load("Material/MainCenterAdsMask");
            NGUITools.SetActive(adObj, true);
        }
        else
        {
            ShowAdsBackGround = true;
            NGUITools.SetActive(adObj, false);
        }
        UIManager.Instance.SetActive(MaskGameObject, false);
    }

    public void OnPressOpenUIHandler()
    {
        // The ad tile forwards the press to the ad manager and skips the menu routing.
        if (configure[index].UIName.Equals("FBAD"))
        {
            NativeAdsManager.Instance.ClickCallBack(0);
            return;
        }

        // Matching uses Contains in this order, so a name holding several keys takes the first
        // branch that matches. Each play mode sets GameType before ShowSingleMatchUI and then
        // calls ChangeToNextState(6, false).
        if (configure[index].UIName.Contains("8BallPlay"))
        {
            DataManager.Instance.GameType = GameType.SingleOnline8Ball;
            this.ShowSingleMatchUI();
            TutorialLogicHelper.Instance.ChangeToNextState(6, false);
        }
        else if (configure[index].UIName.Contains("SnookerPlay"))
        {
            DataManager.Instance.GameType = GameType.SingleOnlineSnooker;
            this.ShowSingleMatchUI();
            TutorialLogicHelper.Instance.ChangeToNextState(6, false);
        }
        else if (configure[index].UIName.Contains("9BallPlay"))
        {
            DataManager.Instance.GameType = GameType.SingleOnLineSidePocket;
            this.ShowSingleMatchUI();
            TutorialLogicHelper.Instance.ChangeToNextState(6, false);
        }
        else if (configure[index].UIName.Contains("Minigames"))
        {
            this.OpenMinigameUI();
        }
        else if (configure[index].UIName.Contains("FaceBook"))
        {
            this.LoginFaceBook();
        }
        else if (configure[index].UIName.Contains("Offline"))
        {
            this.OpenOfflineUI();
        }
    }

    /// <summary>
    /// Destroys the 2D center menu, marks the panel type as 3D and creates the single match UI in
    /// the Center3D anchor.
    /// </summary>
    void ShowSingleMatchUI()
    {
        UIManager.Instance.DestroyUI("MainCenter2DUI");
        DataManager.Instance.uiPanelType = UIPanelType.UIType_3D;
        UIManager.Instance.CreateUI("MainSingleMatch3DUI", UIManager.Instance.Center3D, true);
        this.ResetMainMenu();
    }

    void LoginFaceBook()
    {
        if (FacebookHandler.Instance != null)
        {
		FacebookHandler.Instance.Login
			(
				new PlayerIOClient.Callback<AccessToken>
				(
					delegate (AccessToken aToken) 
					{

                  
						// Runs after a successful login. If the bottom menu exists, a
						// GoldAndDiamondData reward effect starts from its FaceBookRewardTrans;
						// the channel is then stored as 1 and the server binds the profile to
						// "simplef" plus the user id.
						if (UIManager.Instance.ContainsUI("MainLeftBottomUI"))
						{
							GoldAndDiamondData data = new GoldAndDiamondData("MainRightTopUI", 0, 5, ((MainLeftBottomUI)UIManager.Instance.GetUI("MainLeftBottomUI")).FaceBookRewardTrans);
							GoldAndDiamongManager.Instance.Add(data);
						}


                        PlayerPrefs.SetInt("loginChannel", (int)1);
						
						PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqBindProfile("simplef"+aToken.UserId);
					}
				)
			);
        }
    }
    void OpenMinigameUI()
    {
    }
    void OpenOfflineUI()
    {
        UIManager.Instance.CreateUI("PopupOfflineUI");
        UIManager.Instance.DestroyUI("MainCenter2DUI");
        DataManager.Instance.uiPanelType = UIPanelType.Offline;
        this.ResetMainMenu();
    }

    /// <summary>
    /// For each side panel, OnFinished is registered before Hide, so the callback is in place when
    /// the hide tween ends. The casts assume all three panels exist.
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
}
