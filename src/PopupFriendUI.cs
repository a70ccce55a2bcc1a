/*
 * Drives a friends popup with three tabs: Facebook friends who can be invited, friends already in
 * the game, and a nickname search over both. Each tab handler calls SetDefaultBtn to clear every
 * tab, then highlights its own. The invite and friend lists are filled by coroutines that poll
 * FacebookHandler load flags and reveal their page only if TitleObj and SearchObj still show that
 * tab. A per-server PlayerPrefs key ending in GotInvitedReward, set once by ClaimFreeCue, picks
 * the invite list layout and whether deselecting all asks for confirmation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp;
using System;
using PlayerIOClient;

public class PopupFriendUI : PopUpMenuBaseUI
{
    //Popup动画
    public TweenScale UnSelectAllShowIn;
    public TweenScale UnSelectAllHideOut;
    public TweenAlpha UnSelectAllMaskAlpha;


    public UIPanel UnSelectAllPanel;


    public UISprite InviteSpr;
    public UIButton InviteBtnSpr;

    public UISprite FriendSpr;
    public UIButton FriendBtnSpr;

    public UISprite SearchSpr;
    public UIButton SearchBtnSpr;

    public GameObject TitleObj;
    //页面
    public GameObject InviteObj;
    public GameObject FriendObj;
    public GameObject SearchObj;
    //可邀请朋友
    public Transform InviteTran;
    public UIGrid InviteNode;

    public GameObject NUllFriends;

    //邀请按钮
    public UIButton InviteBtn;

    private int StartY;

    //全选值
    public bool SelectAll = true;

    //可游戏朋友
    public Transform FriendTran;

    public UIGrid FriendNode;

    //搜索
    public Transform SearchTran;

    public UIGrid SearchNode;

    public UIPanel SearchSV;

    public GameObject Loadinng;

    public UIInput SearchName;

    public GameObject Friend_AddFriendObj;
    public GameObject Serach_NO;
    public GameObject SerachFriend;


    //搜索标志
    private bool SearchFinish;

    //搜索结果组件存储
    private List<FriendComponentUI> SearchScript;
    //可游戏朋友组件存储
    private List<FriendComponentUI> FriendScript;
    //可邀请朋友组件存储
    private List<InviteComponentUI> InviteScript;
    //邀请朋友头像保存
    public Dictionary<string, Texture2D> InviteIcons = new Dictionary<string, Texture2D>();
    //游戏朋友头像保存
    public Dictionary<string, Texture2D> FriendIcons = new Dictionary<string, Texture2D>();
    //搜索结果数据存储
    private List<FriendMessage> Search;

    //邀请朋友列表
    private List<string> InviteFriendId;

    //奖励
    public GameObject RewardObj;
    public Animator RewardTitleAni;

    //球杆的数据显示
    public UITexture CuesTex;
    public UISprite CueLevel;
    public UILabel CuesName;
    public UILabel ForceValue;
    public UILabel AimValue;
    public UILabel SpinValue;
    public UILabel TimeValue;
    public UILabel TraceValue;

    public UIPanel InvitePanel;
    //huode
    public GameObject CueLimitObj;

    public GameObject TipObj;

    /// <summary>
    /// Original X of CueLimitObj, taken once in Awake so InitCuesData offsets from it rather than
    /// from an already moved position.
    /// </summary>
    private float CueLimitStartX;

    /// <summary>
    /// Creates the lists the other methods index into, so it must run before Show or any button
    /// handler.
    /// </summary>
    private void Awake()
    {
        UIName = "PopupFriendUI";
        CueLimitStartX = CueLimitObj.transform.localPosition.x;
        StartY = 0;
        Search = new List<FriendMessage>();
        SearchScript = new List<FriendComponentUI>();
        InviteScript = new List<InviteComponentUI>();
        FriendScript = new List<FriendComponentUI>();
        InviteFriendId = new List<string>();
    }


    #region implemented abstract members of BaseUI
    public override void Show()
    {
        // A grey tint (165,141,141) marks the invite button as off and white marks it as on; each
        // method that enables or disables InviteBtn sets the matching tint.
        InviteBtn.gameObject.GetComponent<UISprite>().color = new Color(165 / 255.0f, 141 / 255.0f, 141 / 255.0f, 1);
        NGUITools.SetActive(NUllFriends, false);
        NGUITools.SetActive(RewardObj, false);
        NGUITools.SetActive(Loadinng, false);

        NGUITools.SetActive(TitleObj, false);

        // On the first open for this server ID the friend and search pages are hidden before the
        // invite tab is chosen; later opens skip this step.
        if (PlayerPrefs.GetInt(PlayerDataManager.Instance.currRoledata.serverID + "FirstClick", 0) == 0)
        {
            PlayerPrefs.SetInt(PlayerDataManager.Instance.currRoledata.serverID + "FirstClick", 1);
            NGUITools.SetActive(FriendObj, false);
            NGUITools.SetActive(SearchObj, false);
        }
        OnPressInviteHandler();
        InitCuesData();
        base.Show();
    }


    public override void Hide()
    {
        base.Hide();
    }
    #endregion

    //选择邀请页面
    public void OnPressInviteHandler()
    {
        // TitleObj doubles as a tab marker: active on the invite and search tabs and inactive on
        // the friend tab, which is how the list coroutines tell which page to reveal when their
        // data arrives.
        NGUITools.SetActive(TitleObj, true);

        SetDefaultBtn();
        InviteSpr.spriteName = "tab-a";
        // Each call starts a new fill; the page stays hidden and Loadinng shows until
        // FacebookHandler reports the invitable list.
        StartCoroutine(WaitForCreateInviteComponentUI());
    }


    /// <summary>
    /// 选择好友页面
    /// </summary>
    public void OnPressFriendHandler()
    {
        // The list is requested before the coroutine starts waiting for MarkLoadNextTotalWinning.
        FacebookHandler.Instance.GetServeridList();
        NGUITools.SetActive(TitleObj, false);
        SetDefaultBtn();
        FriendSpr.spriteName = "tab-b2";
        StartCoroutine(WaitCreateFriendComponentUI());
    }

    /// <summary>
    /// 选择搜索页面
    /// </summary>
    public void OnPressSearchHandler()
    {
        // Unlike the other tabs this page shows at once; the query box is emptied and the
        // no-result label hidden, while result rows from an earlier search stay as they were.
        SetDefaultBtn();
        NGUITools.SetActive(Loadinng, false);
        Serach_NO.gameObject.SetActive(false);
        SearchName.value = string.Empty;
        NGUITools.SetActive(TitleObj, true);
        NGUITools.SetActive(SearchObj, true);
        SearchSpr.spriteName = "tab-c";
    }

    /// <summary>
    /// 恢复默认的选择页面
    /// </summary>
    private void SetDefaultBtn()
    {
        InviteSpr.spriteName = "tab-a2";
        FriendSpr.spriteName = "tab-b";
        SearchSpr.spriteName = "tab-c2";
        NGUITools.SetActive(InviteObj, false);
        NGUITools.SetActive(FriendObj, false);
        NGUITools.SetActive(SearchObj, false);
    }


    /// <summary>
    /// 全选
    /// </summary>
    public void SecelAll()
    {
        SelectAll = !SelectAll;

        for (int i = 0; i < InviteScript.Count; i++)
        {
            if (!SelectAll)
            {
                if (PlayerPrefs.GetInt(PlayerDataManager.Instance.currRoledata.serverID + "GotInvitedReward", 0) == 0)
                {
                    UnSelectAllShowIn.PlayForward();
                    // Raised by 100 here and lowered by 100 in HideSelectAllUI, so each opening
                    // must be matched by one hide for the depth to return to its start.
                    UnSelectAllPanel.depth += 100;
                    break;
                }
                else
                {
                    InviteScript[i].IsSelect = false;
                    InviteBtn.isEnabled = false;
                    InviteBtn.gameObject.GetComponent<UISprite>().color = new Color(165 / 255.0f, 141 / 255.0f, 141 / 255.0f, 1);
                }

            }
            else
            {
                InviteScript[i].IsSelect = true;
                InviteBtn.isEnabled = true;
                InviteBtn.gameObject.GetComponent<UISprite>().color = new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f, 1);

                InviteScript[i].Bg.spriteName = "Bg5";
                InviteScript[i].BG.normalSprite = "Bg5";
            }
        }

        // The tip shows when the list has fewer than 10 rows, whatever is selected.
        if (InviteScript.Count < 10)
        {
            NGUITools.SetActive(TipObj, true);
        }
        else
        {
            NGUITools.SetActive(TipObj, false);
        }

        AnalyticsManager.Instance.CustomEvent("number", "selectall", "all", 1);
    }

    /// <summary>
    /// Recounts selected rows after a row changes, recolours each row (Bg5 selected, Bg3 not) and
    /// derives SelectAll and the button state. With 12 rows: 12 selected sets SelectAll and enables
    /// the button, 5 enables it and shows the tip, 0 disables it and shows the tip. An empty list
    /// counts as all selected.
    /// </summary>
    public void SelectChange()
    {
        int _num = 0;

        for (int i = 0; i < InviteScript.Count; i++)
        {
            if (InviteScript[i].IsSelect)
            {
                InviteScript[i].Bg.spriteName = "Bg5";
                InviteScript[i].BG.normalSprite = "Bg5";
                _num++;
            }
            else
            {
                InviteScript[i].Bg.spriteName = "Bg3";
                InviteScript[i].BG.normalSprite = "Bg3";
            }
        }

        if (_num == InviteScript.Count)
        {
            SelectAll = true;
            InviteBtn.isEnabled = true;
            InviteBtn.gameObject.GetComponent<UISprite>().color = new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f, 1);
        }
        else
        {
            SelectAll = false;
            if (_num == 0)
            {
                InviteBtn.isEnabled = false;
                InviteBtn.gameObject.GetComponent<UISprite>().color = new Color(165 / 255.0f, 141 / 255.0f, 141 / 255.0f, 1);
            }
            else
            {
                InviteBtn.isEnabled = true;
                InviteBtn.gameObject.GetComponent<UISprite>().color = new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f, 1);
            }

            // Shows the tip whenever fewer than 10 are selected, 0 included; when every row is
            // selected the tip is left as it was.
            if (_num < 10 || _num == 0)
            {
                NGUITools.SetActive(TipObj, true);
            }
            else
            {
                NGUITools.SetActive(TipObj, false);
            }
        }
    }


    /// <summary>
    /// 添加好友可邀请列表
    /// </summary>
    /// <returns>The for create invite component UI.</returns>
    private IEnumerator WaitForCreateInviteComponentUI()
    {
        // Before the reward is claimed the list sits lower (y -150) in a 210-high window so
        // RewardObj fits above it; afterwards it moves to y -45 with a 420-high window. Resetting
        // clipOffset returns the scroll view to its start.
        NGUITools.SetActive(Loadinng, true);
        if (PlayerPrefs.GetInt(PlayerDataManager.Instance.currRoledata.serverID + "GotInvitedReward", 0) == 0)
        {
            InvitePanel.transform.localPosition = new Vector3(0, -150, 0);
            InvitePanel.SetRect(0, 0, InvitePanel.GetViewSize().x * UIManager.screenRationToNormal, 210);
            InviteNode.transform.localPosition = new Vector3(InviteNode.transform.localPosition.x, 60, 0);
            InvitePanel.clipOffset = new Vector2(0, 0);
            NGUITools.SetActive(RewardObj, true);
        }
        else
        {
            NGUITools.SetActive(RewardObj, false);
            InvitePanel.transform.localPosition = new Vector3(0, -45, 0);
            InvitePanel.SetRect(0, 0, InvitePanel.GetViewSize().x * UIManager.screenRationToNormal, 420);
            InvitePanel.clipOffset = new Vector2(0, 0);
            InviteNode.transform.localPosition = new Vector3(InviteNode.transform.localPosition.x, 163.8f, 0);
        }

        // Polls once per frame with no timeout, so the tab shows loading for as long as
        // MarkInvitable stays false.
        while (!FacebookHandler.Instance.MarkInvitable)
        {
            yield return null;
        }


        // Rows are fetched back from UIManager by index from 0 upward, so the list is rebuilt in
        // the same order as InvitableFriendsMessage.
        InviteScript.Clear();

        int num = 0;

        // At most 50 friends are listed, e.g. 73 invitable gives 50 rows; none shows NUllFriends
        // and the tip and disables inviting.
        num = Mathf.Min(50, FacebookHandler.Instance.InvitableFriendsMessage.Count);
        if (num <= 0)
        {
            NGUITools.SetActive(NUllFriends, true);
            NGUITools.SetActive(TipObj, true);
            InviteBtn.isEnabled = false;
            InviteBtn.gameObject.GetComponent<UISprite>().color = new Color(165 / 255.0f, 141 / 255.0f, 141 / 255.0f, 1);
        }
        else
        {
            for (int i = 0; i < num; i++)
            {
                UIManager.Instance.CreateComponentUI("InviteComponentUI", InviteTran as Transform, i);
                InviteScript.Add(UIManager.Instance.GetComponentUI("InviteComponentUI", i) as InviteComponentUI);
                InviteScript[i].InitData(FacebookHandler.Instance.InvitableFriendsMessage[i].FBid, FacebookHandler.Instance.InvitableFriendsMessage[i].iconUrl, FacebookHandler.Instance.InvitableFriendsMessage[i].nickName);
                // New rows always start selected and highlighted, whatever SelectAll currently
                // holds.
                InviteScript[i].IsSelect = true;

                InviteScript[i].Bg.spriteName = "Bg5";
                InviteScript[i].BG.normalSprite = "Bg5";
            }

            if (InviteScript.Count < 10)
            {
                NGUITools.SetActive(TipObj, true);
            }
            else
            {
                NGUITools.SetActive(TipObj, false);
            }
        }
        // Cell width scales with UIManager.screenRationToNormal, e.g. a ratio of 1.2 gives 576.
        InviteNode.cellWidth = 480 * UIManager.screenRationToNormal;
        NGUITools.SetActive(Loadinng, false);
        // Reveals the page only if the invite tab is still current, since another tab may have
        // been chosen during the wait.
        if (TitleObj.activeSelf && !SearchObj.activeSelf)
        {
            NGUITools.SetActive(InviteObj, true);
        }
    }

    /// <summary>
    /// 邀请好友
    /// </summary>
    public void OnpressInviteFriendHandler()
    {
        // The id list is rebuilt on each press from the rows that are selected at that moment.
        InviteFriendId.Clear();
        for (int i = 0; i < InviteScript.Count; i++)
        {
            if (InviteScript[i].IsSelect)
            {
                InviteFriendId.Add(InviteScript[i].id);
            }
        }

        FacebookHandler.Instance.SendInviteMessage(InviteFriendId);

        // Analytics differ by which event state is on; both states can log in one press.
        if (Eventmanager.Instance.OnState(EventState.FIRST_LOGIN_FACEBOOK_NEW))
        {
            AnalyticsManager.Instance.CustomEvent("number", "FromFB_Invite", "all", 1);
            FacebookHandler.Instance.AlikeLog("print_Invite", 0);
            AnalyticsManager.Instance.LogScreen("Invite");
        }

        if (Eventmanager.Instance.OnState(EventState.FACEBOOK_ALREADY_LOGIN_NEW))
        {
            AnalyticsManager.Instance.CustomEvent("number", "FromGuest_Invite", "all", 1);
            AnalyticsManager.Instance.LogScreen("Invite");
        }
    }

    /// <summary>
    /// 添加好友按钮相应
    /// </summary>
    public void OnpressAddFriendHandler()
    {
        // The add-friend prompt on the friend tab leads to the invite tab.
        OnPressInviteHandler();
    }

    /// <summary>
    /// 查找我的游戏好友
    /// </summary>
    /// <returns>The create friend component UI.</returns>
    private IEnumerator WaitCreateFriendComponentUI()
    {
        // Builds one row more than GameFriendMList: row 0 is the local player and row i shows
        // GameFriendMList[i - 1], so 3 friends give 4 rows. Like the invite fill it polls a
        // FacebookHandler flag each frame before building.
        NGUITools.SetActive(Loadinng, true);
        while (!FacebookHandler.Instance.MarkLoadNextTotalWinning)
        {
            yield return null;
        }

        int num = 0;
        num = FacebookHandler.Instance.GameFriendMList.Count + 1;
        FriendScript.Clear();
        for (int i = 0; i < num; i++)
        {
            UIManager.Instance.CreateComponentUI("FriendComponentUI", FriendTran as Transform, i);
            FriendScript.Add(UIManager.Instance.GetComponentUI("FriendComponentUI", i) as FriendComponentUI);
            if (i == 0)
            {
                FriendScript[i].InitData(string.Empty, string.Empty, PlayerDataManager.Instance.currRoledata.userbase.IconUrl, PlayerDataManager.Instance.currRoledata.userbase.NickName, PlayerDataManager.Instance.currRoledata.userbase.Level, PlayerDataManager.Instance.currRoledata.playerContestAssets.TotalWinnings);
                // The player's own row has no challenge button and uses Bg4 to stand apart from
                // the Bg3 friend rows.
                FriendScript[i].ChallengeBtn.SetActive(false);
                FriendScript[i].BG.spriteName = "Bg4";

                // The row is copied into a local so the icon callback sets this row's texture
                // rather than reading FriendScript[i] when it fires, after the loop has moved on.
                FriendComponentUI selfItem = FriendScript[i];
                PlayerDataManager.Instance.currRoledata.LoadIcon(PlayerDataManager.Instance.currRoledata.userbase.IconUrl, delegate(Texture2D icon)
                    {
                        selfItem.HeadIcon.mainTexture = icon;
                    }, -1f);
            }
            else
            {
                FriendScript[i].InitData(FacebookHandler.Instance.GameFriendMList[i - 1].FBid, FacebookHandler.Instance.GameFriendMList[i - 1].sid, FacebookHandler.Instance.GameFriendMList[i - 1].iconUrl, FacebookHandler.Instance.GameFriendMList[i - 1].nickName, FacebookHandler.Instance.GameFriendMList[i - 1].level, FacebookHandler.Instance.GameFriendMList[i - 1].Totalwinnings);
                FriendScript[i].BG.spriteName = "Bg3";
            }
        }
        FriendNode.repositionNow = true;
        FriendNode.cellWidth = 980 * UIManager.screenRationToNormal;

        // With no game friends only the player's row shows, plus the add-friend prompt.
        if (FacebookHandler.Instance.GameFriendMList.Count == 0)
        {
            NGUITools.SetActive(Friend_AddFriendObj, true);
        }
        else
        {
            NGUITools.SetActive(Friend_AddFriendObj, false);
        }
        NGUITools.SetActive(Loadinng, false);

        // Reveals the page only if the friend tab is still current.
        if (!TitleObj.activeSelf && !SearchObj.activeSelf)
        {
            NGUITools.SetActive(FriendObj, true);
        }
    }

    /// <summary>
    /// 搜索好友
    /// </summary>
    public void SearchFriend()
    {
        // Matches trimmed, lower-cased nicknames against the trimmed, lower-cased query by
        // substring, searching only lists whose load flag is set; invitable matches come first. An
        // empty query matches every loaded entry.
        Search.Clear();
        string _searchname = SearchName.value.Trim();

        if (FacebookHandler.Instance.MarkInvitable)
        {
            for (int i = 0; i < FacebookHandler.Instance.InvitableFriendsMessage.Count; i++)
            {
                if (FacebookHandler.Instance.InvitableFriendsMessage[i].nickName.ToLower().Trim().Contains(_searchname.ToLower().Trim()))
                {
                    Search.Add(FacebookHandler.Instance.InvitableFriendsMessage[i]);
                }
            }
        }

        if (FacebookHandler.Instance.MarkLoadNextTotalWinning)
        {
            for (int i = 0; i < FacebookHandler.Instance.GameFriendMList.Count; i++)
            {
                if (FacebookHandler.Instance.GameFriendMList[i].nickName.ToLower().Trim().Contains(_searchname.ToLower().Trim()))
                {
                    Search.Add(FacebookHandler.Instance.GameFriendMList[i]);
                }
            }
        }
        SearchFinish = true;
        // WaitSearch's loop ends on its first check because the flag is already true here.
        StartCoroutine(WaitSearch());
    }

    private IEnumerator WaitSearch()
    {
        while (!SearchFinish)
        {
            yield return null;
        }

        // With no results the result container is hidden and the no-result label shown; old rows
        // stay inside the hidden container.
        if (Search.Count <= 0)
        {
            Serach_NO.gameObject.SetActive(true);
            SerachFriend.gameObject.SetActive(false);
        }
        else
        {
            SerachFriend.gameObject.SetActive(true);
            Serach_NO.gameObject.SetActive(false);
            CreateSearchFriendComponentUI();
        }
    }

    /// <summary>
    /// 添加搜索结果
    /// </summary>
    private void CreateSearchFriendComponentUI()
    {
        // Reuses a pool of rows: a row is created only when the pool size equals the current
        // index, so the pool grows to the largest result count seen, and rows past this search's
        // count are deactivated at the end. A search with 5 results followed by one with 3 leaves
        // rows 3 and 4 hidden.
        int _num = 0;
        int _index = 0;
        _num = Search.Count;
   

        for (int i = 0; i < _num; i++)
        {
            if (SearchScript.Count == _index)
            {
                UIManager.Instance.CreateComponentUI("FriendComponentUI", SearchTran as Transform, _index);
                SearchScript.Add(UIManager.Instance.GetComponentUI("FriendComponentUI", _index) as FriendComponentUI);
            }

            NGUITools.SetActive(SearchScript[_index].gameObject, true);
            SearchScript[_index++].InitData(Search[i].FBid, Search[i].sid, Search[i].iconUrl, Search[i].nickName, Search[i].level, Search[i].Totalwinnings);


            // After the increment i equals the row just filled, since _index rises once per
            // result. Rows whose id matches no game friend's sid hide level, winnings and
            // challenge.
            if (!CheckIsGameFriend(SearchScript[i].id))
            {
                SearchScript[i].LevelObj.SetActive(false);
                SearchScript[i].TotalWinning.SetActive(false);
                SearchScript[i].ChallengeBtn.SetActive(false);
            }
            SearchScript[i].BG.spriteName = "底图-别人@2x";
        }
        SearchNode.repositionNow = true;
        SearchNode.cellWidth = 980 * UIManager.screenRationToNormal;
        // Puts the grid and scroll view back at their start so new results appear from the top.
        SearchNode.transform.localPosition = new Vector3(0, 180, 0);
        SearchSV.transform.localPosition = new Vector3(0, -150, 0);
        SearchSV.clipOffset = new Vector2(0, 0);

        for (int i = _index; i < SearchScript.Count; i++)
        {
            NGUITools.SetActive(SearchScript[i].gameObject, false);
        }
    }

    /// <summary>
    /// Linear scan of GameFriendMList by sid; false when the list is empty.
    /// </summary>
    private bool CheckIsGameFriend(string id)
    {
        for (int i = 0; i < FacebookHandler.Instance.GameFriendMList.Count; i++)
        {
            if (FacebookHandler.Instance.GameFriendMList[i].sid == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 销毁搜索结果中的所有对象
    /// </summary>
    private void DestroySearchFriendUI()
    {
        for (int i = 0; i < SearchScript.Count; i++)
        {
            UIManager.Instance.DestroyComponentUI("FriendComponentUI", i);
        }
    }

    //取消按钮
    public void OnPressUnSelectAllClose()
    {
        SelectAll = true;
        HideSelectAllUI();

        AnalyticsManager.Instance.CustomEvent("number", "selectall_close", "all", 1);
    }

    //确定按钮
    public void OnPressUnSelectAllOK()
    {
        HideSelectAllUI();
        OnpressInviteFriendHandler();
        AnalyticsManager.Instance.CustomEvent("number", "selectall_ok", "all", 1);
    }

    //去掉全选按钮
    public void OnPressUnSelectAllCancel()
    {
        SelectAll = false;

        for (int i = 0; i < InviteScript.Count; i++)
        {
            InviteScript[i].IsSelect = false;
            InviteScript[i].Bg.spriteName = "Bg3";
            InviteScript[i].BG.normalSprite = "Bg3";
        }
        InviteBtn.isEnabled = false;
        InviteBtn.gameObject.GetComponent<UISprite>().color = new Color(165 / 255.0f, 141 / 255.0f, 141 / 255.0f, 1);
        NGUITools.SetActive(TipObj, true);
        HideSelectAllUI();

        AnalyticsManager.Instance.CustomEvent("number", "selectall_cancel", "all", 1);
    }

    //隐藏
    private void HideSelectAllUI()
    {
        UnSelectAllHideOut.PlayForward();
        UnSelectAllMaskAlpha.PlayReverse();
        UnSelectAllPanel.depth -= 100;
    }

    /// <summary>
    /// 邀请奖励
    /// </summary>
    public static void ClaimFreeCue()
    {
        if (PlayerPrefs.GetInt(PlayerDataManager.Instance.currRoledata.serverID + "GotInvitedReward", 0) == 0)
        {
            PlayerPrefs.SetInt(PlayerDataManager.Instance.currRoledata.serverID + "GotInvitedReward", 1);

            NewTimeLimitCue.Instance.OnPressUseBtn(PopupFreeCueUI.FreeCueAssets());
            Debug.Log("InviteFriend--------------------------------------------");
        }
    }



    private void InitCuesData()
    {
        // Resources.Load returns null for a missing path, which leaves CuesTex without a texture.
        CuesTex.mainTexture = Resources.Load("Texture/Cues/" + PopupFreeCueUI.CueId) as Texture2D;
        CueLevel.spriteName = MathHelper.Instance.GetCuesLevel(PopupFreeCueUI.CueId);
        CueConfigure _temp = JsonManager.Instance.findCueByID(PopupFreeCueUI.CueId);
        // The cue's localized name is used as a format string and filled with language entry 46.
        CuesName.text = String.Format(JsonManager.Instance.languageConfigure[_temp.Name], JsonManager.Instance.languageConfigure[46]);

        // Offsets CueLimitObj from its original X by the name label's width, e.g. 100 plus a
        // 240-wide name gives 340.
        CueLimitObj.transform.localPosition = new Vector3(CueLimitStartX + CuesName.width, CueLimitObj.transform.localPosition.y, 0);
        ForceValue.text = JsonManager.Instance.GetAttributeStr(_temp.Force);
        AimValue.text = JsonManager.Instance.GetAttributeStr(_temp.Aim);
        SpinValue.text = JsonManager.Instance.GetAttributeStr(_temp.Spin);
        TimeValue.text = JsonManager.Instance.GetAttributeStr(_temp.Time);
        TraceValue.text = JsonManager.Instance.GetAttributeStr(_temp.Trace);
    }

    /// <summary>
    /// Rebuilds the invite tab only once the reward is claimed, so the layout switches to the
    /// reward-free version; otherwise nothing changes.
    /// </summary>
    public void RefreshReward()
    {
        if (PlayerPrefs.GetInt(PlayerDataManager.Instance.currRoledata.serverID + "GotInvitedReward", 0) == 1)
        {
            OnPressInviteHandler();
        }
    }
}
