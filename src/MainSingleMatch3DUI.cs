/*
 * Presents the single-player room picker as a horizontal strip of ContestButtonComponentUI
 * entries, one per room in the configuration list chosen by DataManager.Instance.GameType. The
 * first Show creates the buttons, spaces them 1485 units apart and centres the strip on a
 * preselected room; later Shows only re-run InitRoomInfo on them. WaitForShow holds the slide-in
 * tween until Inited is set and the frame ends, and Update rescales each button from the scroll
 * view's x offset plus the button's own x.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayerIOClient;

public class MainSingleMatch3DUI : BaseUI
{
    public List<ContestButtonComponentUI> contestButtonCoponentUI;
    List<SingleRoomUIInfoConfigure> configure;
    public TweenPosition ShowIn;
    public Transform scrollView;
    public UICenterOnChild CenterOnChild;
    public UIScrollView ScrollView;
    public bool visted = true;

    bool SetEnable = false;
    bool Inited = false;


    void Awake()
    {
        contestButtonCoponentUI = new List<ContestButtonComponentUI>();
        Inited = false;
    }

    public override void Show()
    {
        //根据场次初始化
        if (DataManager.Instance.GameType == GameType.SingleOnline8Ball)
        {
            configure = JsonManager.Instance.singleRoomConfigure8Ball;
        }

        else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
        {
            configure = JsonManager.Instance.singleRoomConfigureSnooker;
        }
        else if (DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
        {
            configure = JsonManager.Instance.singleRoomConfigure9Ball;
        }

        StartCoroutine(WaitForShow());
        PlayerDataManager.Instance.currRoledata.PlayerCupsAssets.Load(PlayerDataManager.Instance.currRoledata.serverID, delegate { }, null);
        //进入建立所有场次

        //进入选择场次。

        int fistSelect = 0;
        for (int i = 0; i < configure.Count; i++)
        {
            // Preselects the last room after the first that the player's coins and level both
            // meet, and falls back to index 0 if none do; with 5000 coins, entry fees 0, 1000 and
            // 10000, and every level met, the choice is 1.
            if (i != 0 && configure[i].Entryfee <= PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins && configure[i].Level <= PlayerDataManager.Instance.currRoledata.userbase.Level)
            {
                fistSelect = i;
            }
            if (!Inited)
            {
                UIManager.Instance.CreateComponentUI("ContestButtonComponentUI", scrollView, i);
                contestButtonCoponentUI.Add(UIManager.Instance.GetComponentUI("ContestButtonComponentUI", i) as ContestButtonComponentUI);
            }
            contestButtonCoponentUI[i].InitRoomInfo(i);
            

        }
        if (!Inited)
        {
            float contentHight = 1485;
            for (int i = 0; i < configure.Count; i++)
            {
                // Positions are relative to the preselected room: with fistSelect 1, three buttons
                // land at x -1485, 0 and 1485.
                contestButtonCoponentUI[i].transform.localPosition = new Vector3(contentHight * (i - fistSelect), 0, 0);
            }
            CenterOnChild.CenterOn(contestButtonCoponentUI[fistSelect].transform);
           
        }
        SetEnable = false;
        Inited = true;
        
    }

    IEnumerator WaitForShow()
    {
        while (!Inited)
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();

        ShowIn.duration = 0.4f;

        ShowIn.PlayForward();
    }

    IEnumerator WaitForHide()
    {
        yield return new WaitForSeconds(0.1f);
        ShowIn.duration = 0.4f;
        ShowIn.PlayReverse();
    }

    public void ShowInFinished()
    {
        //在对战界面初始化的时候播放插屏广告;
        if(DataManager.Instance.BackFromBattleAndNotShowAds)
        {
            // Runs only while DataManager.Instance.BackFromBattleAndNotShowAds is true and clears
            // it afterwards, so one ad is shown per setting of the flag.
            InterstitialAdsManager.Inastance.Show();
            DataManager.Instance.BackFromBattleAndNotShowAds = false;
        }
    }
    public override void Hide()
    {
        
        // With visted true, Hide waits 0.1 s and then reverses over 0.4 s; otherwise it reverses
        // at once over 0.2 s.
        if (visted)
        {
            StartCoroutine(WaitForHide());
        }
        else
        {
            ShowIn.duration = 0.2f;
            ShowIn.PlayReverse();
        }
    }

    void Update()
    {

        for (int i = 0; i < contestButtonCoponentUI.Count; i++)
        {
            contestButtonCoponentUI[i].SetScale(scrollView.localPosition.x + contestButtonCoponentUI[i].transform.localPosition.x);
        }
    }

    void OnDestroy()
    {

        for (int i = 0; i < contestButtonCoponentUI.Count; i++)
        {
            UIManager.Instance.DestroyComponentUI("ContestButtonComponentUI", i);
        }
    }
}
