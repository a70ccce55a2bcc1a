//*************************************************************************
//  文件名:  ShopCuesUI.cs
//  功能:    球杆商店界面
//  内容摘要:1.子界面显示orderconfigure中的球杆
//          2.按钮位置切换
//          3.购买类型判断（IAP||货币）iap or currency
//          4.更换球杆
//  创建日期: 2014-3-5
//*************************************************************************


using System.Collections.Generic;


using UnityEngine;

public class ShopCuesUI : PopUpMenuBaseUI
{
    public UILabel coinsLabel;
    public UILabel cashLabel;
    public Transform AutoRepairTrans;

    /// <summary>
    /// 各Tab引用
    /// </summary>
    public UISprite Coins, Jewels, Treasure, Owned;
    /// <summary>
    /// 各Tab上的Label
    /// </summary>
    public UILabel CoinsLabel, JewelsLabel, TreasureLabel, OwnedLabel;
    /// <summary>
    /// Shared by every instance: Show opens the coins tab while this is true and the owned tab
    /// otherwise.
    /// </summary>
    public static bool IsFristPage = true;


    /// <summary>
    /// -1 means no index is set. Update compares a value of 0 or more against each slot's
    /// realIndex.
    /// </summary>
    [System.NonSerialized]
    public int ExpendRealIndex = -1;

    /// <summary>
    /// 子组件的Trans
    /// </summary>
    public Transform ListTrans = null;
    public UIScrollView Scrollview;
    /// <summary>
    /// Update moves this panel's clipOffset by the same amount it moves ListTrans, in the opposite
    /// direction. The visible area therefore stays put while the slots are reused.
    /// </summary>
    public UIPanel Panel;

    /// <summary>
    /// 子组件ScriptList
    /// </summary>
    [System.NonSerialized]
    public List<ShopCuesComponentUI> ListScript;

    /// <summary>
    /// 记数当前页面ID
    /// </summary>
    [System.NonSerialized]
    public int currentPage;

    public Material[] Mats;

    /// <summary>
    /// 玩家球杆的资源
    /// </summary>
    public PlayerCuesAssets OwnedCues;


    /// <summary>
    /// 金币，钻石，奖杯，拥有的球杆页面ID
    /// </summary>
    public const int CoinsPage = 0, JewelsPage = 1, TreasurePage = 2, OwnedPage = 3;


    /// <summary>  
    /// 最多显示6个物品相框
    /// </summary>
    private  int maxSize = 6;

    public GameObject BestOffer;

    public UILabel BestOfferLabel;

    public int LastCuesID;

    public int BuyCuesId;//用于第一次购买弹框使用数据

    public UISprite AutoRepair_On, AutoRepair_Off;

    public GameObject AutoRepair;

    /// <summary>
    /// 记录当前所有可显示球杆的ID
    /// </summary>
    List<int> RealContainsCuesID;

    /// <summary>
    /// 记录已拥有的球杆的ID
    /// </summary>
    List<int> ownedCuesId = new List<int>();
    /// <summary>
    /// 记录奖杯页球杆的ID
    /// </summary>
    List<int> TreasureCuesId = new List<int>();
    /// <summary>
    /// Baseline for ListTrans's local y. Update recycles slots when the list's offset from this
    /// baseline leaves the band from 10 to 220.
    /// </summary>
    float startY = 161;
    /// <summary>
    /// Set by ResetPosition to the stacked height of all slots. It starts at -1, and zero slots
    /// give -10, so Update does nothing until at least one slot has been laid out.
    /// </summary>
    float sumY = -1;


    /// <summary>
    /// Static, so other code can read it without a reference to this window. It is 0.3 times the
    /// tech Effect value: an Effect of 1 gives 0.3, which the label shows as about 30 followed by
    /// the percent sign.
    /// </summary>
    public static float discount;

    //头部动画
    public Animator CoinsAddAni;
    public Animator CashAddAni;

    /// <summary>
    /// Build the pools and lists before the first Show. currentPage starts at -1 so the first
    /// ChangePage call never returns early as "same page".
    /// </summary>
    void Awake()
    {
        UIName = "ShopCuesUI";
        ListScript = new List<ShopCuesComponentUI>();
        RealContainsCuesID = new List<int>();
        OwnedCues = new PlayerCuesAssets();
        currentPage = -1;


        if (OwnedCues.CuesList == null)
            OwnedCues.CuesList = new List<CueAsset>();
        // The player's usable cues (owned for good, or rented and still in time) fill a fresh asset
        // list, so ChangePage loads the owned cues only when there are none.
        for (int i = 0; i < NewTimeLimitCue.Instance.MyCueList.Count; i++)
        {
            OwnedCues.CuesList.Add(NewTimeLimitCue.Instance.MyCueList[i]);
        }

        // Fills the two header labels from the player's current coin and cash totals.
        Refresh(PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins,
                PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash);


        // The player's coin tech amount maps to a level, and that level picks an Effect entry. The
        // best-offer badge is shown only when the entry is nonzero.
        TechnologyConfigure tech = JsonManager.Instance.technologyConfigure[6];
        int CoinsTechLevel = MathHelper.Instance.CalculateTechLevel(tech, PlayerDataManager.Instance.currRoledata.playerTechAssets.Coins);
        if (tech.Effect[CoinsTechLevel] == 0)
            BestOffer.SetActive(false);
        else
            BestOffer.SetActive(true);


        // The same Effect value drives both the static discount and the badge text. A zero Effect
        // hides the badge and sets discount to 0.
        discount = tech.Effect[CoinsTechLevel] * 0.3f;
        BestOfferLabel.text = (discount * 100f).ToString() +
                                "%" + JsonManager.Instance.languageConfigure[401].ToString();

    }


    public override void Show()
    {
        // The tab is chosen before base.Show runs, so the list is already built for the chosen
        // page when the window becomes visible.
        if (IsFristPage)
        {
            OnPressCoinsHandler();
        }
        else
        {
            OnPressOwnedButtonHandler();
        }
        base.Show();
    }


    public void OnPressBestOfferButtonHandler()
    {
        // The tip is created under the label and then moved left by half the label width. A second
        // GetUI lookup reaches the tip created on the line before.
        UIManager.Instance.CreateUI("ItemTipsUI", BestOfferLabel.transform);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init(628, ItemTipsMode.UP);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).transform.localPosition =
            new Vector3(-BestOfferLabel.width / 2, 0, 0);
    }


    public void OnPressAutoRepairButtonHandler()
    {
        UIManager.Instance.CreateUI("ItemTipsUI", AutoRepairTrans);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init(629, ItemTipsMode.UP);
    }


    bool CheckOwned(int CueId)
    {
        // Linear scan by Id over the usable-cue list filled in Awake or by OwnedCues.Load. An id
        // found there counts as owned whether it is permanent or time-limited.
        for (int i = 0; i < OwnedCues.CuesList.Count; i++)
        {
            if (OwnedCues.CuesList[i].Id == CueId)
                return true;
        }
        return false;
    }


    /// <summary>
    /// 创建子组件
    /// </summary>
    void CreateComponents()
    {
        //------------------------------刷新列表等可翻显示数据

        var sameOrderCount = 0;

        // The entry count comes from the shop table of the active page, or from the owned list on
        // the owned page. An unknown page leaves the count at 0, so the loop below adds nothing.
        switch (currentPage)
        {
            case CoinsPage:
                sameOrderCount = JsonManager.Instance.cuesShopConfigure.CoinsTabID.Count;
                break;
            case JewelsPage:
                // The loop below indexes JewelsTabID by i and visits every entry.
                sameOrderCount = JsonManager.Instance.cuesShopConfigure.JewelsTabID.Count;
                break;
            case TreasurePage:
                sameOrderCount = JsonManager.Instance.cuesShopConfigure.TreasureTabID.Count;
                break;
            case OwnedPage:
                sameOrderCount = OwnedCues.CuesList.Count;
                break;
        }
        // Both lists are rebuilt from scratch for each page build. The Set... and Sort methods
        // below then reorder RealContainsCuesID into display order.
        RealContainsCuesID.Clear();
        TreasureCuesId.Clear();
        // On the coin and gem pages owned cues are skipped. On the treasure page ids are gathered
        // afresh each time; on the owned page they go into a list that persists across page
        // changes, deduplicated but never cleared.
        for (int i = 0; i < sameOrderCount; i++)
        {
            switch (currentPage)
            {
                case CoinsPage:
                    {
                        if (CheckOwned(JsonManager.Instance.cuesShopConfigure.CoinsTabID[i]))
                            break;
                        RealContainsCuesID.Add
                            (JsonManager.Instance.cuesShopConfigure.CoinsTabID[i]);
                        break;
                    }
                case JewelsPage:
                    {
                        if (CheckOwned(JsonManager.Instance.cuesShopConfigure.JewelsTabID[i]))
                            break;
                        // With no usable time-limited cues, every unowned gem-tab id is added.
                        if (NewTimeLimitCue.Instance.TimeLimitCueListCanUse.Count > 0)
                        {
                            bool isTimeLimited = false;
                            for (int j = 0; j < NewTimeLimitCue.Instance.TimeLimitCueListCanUse.Count; j++)
                            {
                                // The id is skipped when it equals the id of a usable
                                // time-limited cue; otherwise it is added once.
                                if (NewTimeLimitCue.Instance.TimeLimitCueListCanUse[j].Id == JsonManager.Instance.cuesShopConfigure.JewelsTabID[i])
                                {
                                    isTimeLimited = true;
                                    break;
                                }
                                
                            }
                            if (!isTimeLimited)
                                RealContainsCuesID.Add(JsonManager.Instance.cuesShopConfigure.JewelsTabID[i]);
                        }
                        else
                        {
                            RealContainsCuesID.Add(JsonManager.Instance.cuesShopConfigure.JewelsTabID[i]);
                        }
                        

                        break;
                    }
                case TreasurePage:
                    {
                        // Only the first occurrence of a repeated table id is kept. Unlike the
                        // owned page, this list is rebuilt on every call.
                        if (CheckOwned(JsonManager.Instance.cuesShopConfigure.TreasureTabID[i]))
                            break;
                        if (!TreasureCuesId.Contains(JsonManager.Instance.cuesShopConfigure.TreasureTabID[i]))
                        {
                            TreasureCuesId.Add(JsonManager.Instance.cuesShopConfigure.TreasureTabID[i]);
                        }
                        break;
                    }
                case OwnedPage:
                    {
                        // Indexed by i, which runs up to OwnedCues.CuesList.Count on this page, so
                        // every owned entry is visited.
                        if (!ownedCuesId.Contains(OwnedCues.CuesList[i].Id))
                            ownedCuesId.Add(OwnedCues.CuesList[i].Id);
                        break;
                    }
            }
        }

        // 拥有界面排序后添加到显示的CueID集合中
        // 其他界面直接添加到显示的CueID集合中
        if (currentPage == OwnedPage)
        {
            // SetOwnedCuesShow and SetTreasureCuesShow clear RealContainsCuesID before refilling
            // it. Sort_CoinsAndCash reads it in place and then replaces its contents.
            SetOwnedCuesShow(ownedCuesId);
        }
        else if (currentPage == TreasurePage)
        {
            SetTreasureCuesShow();
        }
        else
        {
            Sort_CoinsAndCash(RealContainsCuesID);
        }

        // At most six slot objects exist (maxSize). Ids past the sixth are reached only by the
        // recycling in Update.
        int max = Mathf.Min(maxSize, RealContainsCuesID.Count);

        for (int i = 0; i < max; i++)
        {
            // The pool grows one slot at a time, using index i as the component key. Slots created
            // for an earlier page are reused here rather than recreated.
            if (i == ListScript.Count)
            {
                UIManager.Instance.CreateComponentUI("ShopCuesComponentUI", ListTrans, i);
                ListScript.Add(UIManager.Instance.GetComponentUI("ShopCuesComponentUI", i) as ShopCuesComponentUI);
            }

            NGUITools.SetActive(ListScript[i].gameObject, true);
            ListScript[i].CreateCueInShopCuesUI(RealContainsCuesID[i], i, i);
            // Relayout runs after each slot is filled, so the stacking reflects the height each
            // slot has after CreateCueInShopCuesUI.
            ResetPosition();
            Scrollview.ResetPosition();
        }


        // Hides leftover slots when the new page has fewer ids than the pool. With more ids than
        // slots the loop does not run.
        for (int i = RealContainsCuesID.Count; i < ListScript.Count; i++)
        {
            NGUITools.SetActive(ListScript[i].gameObject, false);
        }
    }
    void SetTreasureCuesShow()
    {
        // Run with currentPage equal to TreasurePage, this skips the owned-page extras. It fills
        // RealContainsCuesID with the using cue first (if present), then the colour groups, and
        // the fragment sort below then reorders it.
        SetOwnedCuesShow(TreasureCuesId);
        List<int> listFragsNumber = new List<int>();
        List<int> listIndex = new List<int>();
        List<int> listRealContainsCuesID = new List<int>();
        for (var i = 0; i < RealContainsCuesID.Count; i++)
        {

            listFragsNumber.Add(CueFragsManager.Instance.GetFragsNumber(RealContainsCuesID[i]));
        }
        //List的排序
        InsertSort(listFragsNumber);
        // Ids are placed by descending fragment count, with ties keeping their earlier order.
        // Counts [3,5,3] sort to [5,3,3]. The first 3 takes both index 0 and index 2, and the
        // second 3 finds both used, giving id1, id0, id2.
        for (var i = 0; i < listFragsNumber.Count; i++)
        {
            for (var j = 0; j < RealContainsCuesID.Count; j++)
            {
                if (!listIndex.Contains(j))
                {
                    if (listFragsNumber[i] == CueFragsManager.Instance.GetFragsNumber(RealContainsCuesID[j]))
                    {
                        listRealContainsCuesID.Add(RealContainsCuesID[j]);
                        listIndex.Add(j);
                    }
                }
            }
        }
        RealContainsCuesID.Clear();
        // The old list is emptied and then replaced by the new one, so RealContainsCuesID now
        // refers to a different list object.
        RealContainsCuesID = listRealContainsCuesID;
    }
    static void InsertSort(List<int> arr)
    {
        //外层循环，从第二个开始比较  
        for (int i = 1; i < arr.Count; i++)
        {
            // Sorts in place in descending order, because an element shifts left while it is
            // greater than its neighbour: [2,5,1] becomes [5,2,1].
            int temp = arr[i]; //取出当前元素  
            int j = i - 1; //记录已排序的最后一个位置
            while (j >= 0 && temp > arr[j])
            {
                arr[j + 1] = arr[j];
                j--;
            }
            arr[j + 1] = temp;
        }
    }
    void SetOwnedCuesShow(List<int> list)
    {
        // Output goes into RealContainsCuesID in priority order, and each id is added at most once
        // across all the steps.
        RealContainsCuesID.Clear();
        List<int> Supper = new List<int>();
        List<int> Exclusive = new List<int>();
        List<int> Customized = new List<int>();
        List<int> Standatd = new List<int>();

        // Only on the owned page: the half-price cue whose id equals
        // PopupBestOfferUI.HalfPriceCueId comes first, then every usable time-limited cue. These
        // are added whether or not they appear in list.
        if (currentPage == OwnedPage)
        {
            if (NewTimeLimitCue.Instance.HalfPriseCueList.Count > 0)
            {
                for (int i = 0; i < NewTimeLimitCue.Instance.HalfPriseCueList.Count; i++)
                {
                    if (!RealContainsCuesID.Contains(NewTimeLimitCue.Instance.HalfPriseCueList[i].Id))
                    {
                        if(NewTimeLimitCue.Instance.HalfPriseCueList[i].Id == PopupBestOfferUI.HalfPriceCueId)
                        RealContainsCuesID.Add(NewTimeLimitCue.Instance.HalfPriseCueList[i].Id);
                    }
                }
            }

            if (NewTimeLimitCue.Instance.TimeLimitCueListCanUse.Count > 0)
            {
                for (int i = 0; i < NewTimeLimitCue.Instance.TimeLimitCueListCanUse.Count; i++)
                {
                    if (!RealContainsCuesID.Contains(NewTimeLimitCue.Instance.TimeLimitCueListCanUse[i].Id))
                    {
                        RealContainsCuesID.Add(NewTimeLimitCue.Instance.TimeLimitCueListCanUse[i].Id);
                    }
                }
            }
        }


        for (int i = 0; i < list.Count; i++)
        {

            // The cue currently in use goes next, but only if list contains it. The loop stops at
            // the first match.
            if (PlayerDataManager.Instance.currRoledata.userbase.UsingCue == list[i])
            {
                if (!RealContainsCuesID.Contains(list[i]))
                    RealContainsCuesID.Add(list[i]);
                break;
            }
        }
        // 先将Json表中读出的杆子ID按顺序分离
        // Customized 从白到灰(默认为白色杆子)
        // Standard   从绿到白
        // Exclusive  从蓝到绿
        // Supper     从紫到蓝
        // 之后按顺序拼装到一个List中
        for (int i = 0; i < list.Count; i++)
        {
            // Each id is looked up in the cue table and bucketed by colour: purple, blue, green,
            // anything else.
            CueConfigure cue;
            cue = JsonManager.Instance.findCueByID(list[i]);
            if (cue.Color == (int)CueQualityManager.CueQuality.QUALITY_PURPLE)
            {
                Supper.Add(list[i]);
            }
            else if (cue.Color == (int)CueQualityManager.CueQuality.QUALITY_BLUE)
            {
                Exclusive.Add(list[i]);
            }
            else if (cue.Color == (int)CueQualityManager.CueQuality.QUALITY_GREEN)
            {
                Standatd.Add(list[i]);
            }
            else
            {
                Customized.Add(list[i]);
            }
        }
        // The merges build the final order purple, blue, green, then every other colour.
        // Duplicates already placed are skipped at each step, and the last loop keeps any ids
        // added earlier in front.
        for (int i = 0; i < Customized.Count; i++)
        {
            if (!Standatd.Contains(Customized[i]))
            {
                Standatd.Add(Customized[i]);
            }
        }
        for (int i = 0; i < Exclusive.Count; i++)
        {
            if (!Supper.Contains(Exclusive[i]))
            {
                Supper.Add(Exclusive[i]);
            }
        }
        for (int i = 0; i < Standatd.Count; i++)
        {
            if (!Supper.Contains(Standatd[i]))
            {
                Supper.Add(Standatd[i]);
            }
        }
        for (int i = 0; i < Supper.Count; i++)
        {
            if (!RealContainsCuesID.Contains(Supper[i]))
            {
                RealContainsCuesID.Add(Supper[i]);
            }
        }
    }

    void Update()
    {
          // Recycling is active only once layout has run, there are more than six ids, and the
          // pool holds exactly six slots.
          if(sumY>0 && RealContainsCuesID.Count>6 && ListScript.Count == 6)
		  {
			  // Scrolled past 220 above the baseline while more ids remain below: the content
			  // shifts down by one slot height plus the 10 gap and each slot shows the next id.
			  // With startY 161 and a slot height of 200, a y of 390 (229 over) drops to 180.
			  if(ListTrans.transform.localPosition.y - startY > 220 && ListScript[maxSize-1].realIndex < RealContainsCuesID.Count-1)
			  {
				  ListTrans.transform.localPosition -= new Vector3(0,ListScript[0].BackGroundSpr.height+10,0);
				  Panel.clipOffset += new Vector2(0,ListScript[0].BackGroundSpr.height+10);
				  for(int i =0;i < maxSize;i++)
				  {
					  UpdateItem(i,ListScript[i].realIndex+1);
				  }
			  }
			  // The mirror case: near the baseline with earlier ids available, the content shifts
			  // up by the last slot's height plus 10 and each slot steps back one id.
			  if(ListTrans.transform.localPosition.y - startY < 10 && ListScript[0].realIndex >0)
			  {
				  ListTrans.transform.localPosition += new Vector3(0,ListScript[maxSize-1].BackGroundSpr.height+10,0);
				  Panel.clipOffset -= new Vector2(0,ListScript[maxSize-1].BackGroundSpr.height+10);
				  for(int i =0;i<maxSize;i++)
				  {
					  UpdateItem(i,ListScript[i].realIndex-1);
				  }
			  }
				// Whether or not a slot holds ExpendRealIndex, ResetHeight and ResetPosition run,
				// so the slots are restacked every frame while recycling is active.
				bool flag = false;
				if(ExpendRealIndex>=0)
				{
					for(int i=0;i<maxSize;i++)
					{
						if(ListScript[i].realIndex == ExpendRealIndex)
						{
							ResetHeight();
							ResetPosition();
							flag = true;
							break;
						}
						
					}
				}
				if(!flag)
				{
					ResetHeight();
					ResetPosition();
				}


             
			  
		  }
    }

    public void UpdateItem(int index,int realIndex)
    {
        // A negative index is turned positive before lookup. The index must still be below
        // RealContainsCuesID.Count.
        realIndex = Mathf.Abs(realIndex);
        ListScript[index].CreateCueInShopCuesUI(RealContainsCuesID[realIndex],index,realIndex);
    }

    public void ResetPosition()
    {
        // Stacks the slots downward from y 0 with a 10 gap between them. Heights 200 and 200 place
        // them at 0 and -210, leave tempY at -420, and give a sumY of 410.
        float tempY = 0;
        for (int i = 0, max = ListScript.Count; i < max; i++)
        {
            ListScript[i].transform.localPosition = new Vector3(ListScript[i].transform.localPosition.x, tempY);
            tempY -= (ListScript[i].BackGroundSpr.height + 10);
        }
        sumY = -tempY - 10;
    }
    public void ResetHeight()
    {
        for (int i = 0, max = ListScript.Count; i < max; i++)
        {
        }
    }
    public void ChangePage(int pageID, bool force = false)
    {
        // Pressing the active tab again does nothing unless force is set.
        if (pageID == currentPage && !force)
            return;

        currentPage = pageID;

        // With no usable cues yet, the owned list loads first and the list is built in the
        // callback, using whatever currentPage holds when the callback runs. Otherwise the list is
        // built at once.
        if (OwnedCues.CuesList == null || OwnedCues.CuesList.Count == 0)
            OwnedCues.Load(PlayerDataManager.Instance.currRoledata.serverID, () =>
            {
                CreateComponents();
            });
        else
            CreateComponents();
    }





    void SetTabToDefualtSprite()
    {
        // Every tab is reset to its unselected sprite and label colour, so each handler only has
        // to highlight its own tab afterwards.
        Coins.spriteName = "tab-a2";
        Jewels.spriteName = "tab-b";
        Treasure.spriteName = "tab-b";
        Owned.spriteName = "tab-c2";

        CoinsLabel.color = new Color(30f / 255, 237f / 255, 220f / 255);
        JewelsLabel.color = new Color(30f / 255, 237f / 255, 220f / 255);
        TreasureLabel.color = new Color(30f / 255, 237f / 255, 220f / 255);
        OwnedLabel.color = new Color(30f / 255, 237f / 255, 220f / 255);



    }




    /// <summary>
    /// 处理TAB按钮按下的效果
    /// </summary>
    public void OnPressCoinsHandler()
    {
        // The expiry checks in RefreshComponentUI run before ChangePage, so the list is built
        // after any expired time-limited cue has been handled.
        SetTabToDefualtSprite();
        Coins.spriteName = "tab-a";
        CoinsLabel.color = Color.white;
        RefreshComponentUI();
        ChangePage(CoinsPage);
    }

    public void OnPressJewlesHandler()
    {
        SetTabToDefualtSprite();
        Jewels.spriteName = "tab-b2";
        JewelsLabel.color = Color.white;
        RefreshComponentUI();
        ChangePage(JewelsPage);
    }

     /// <summary>
    /// 奖杯页
    /// </summary>
    public void OnPressTreasureHandler()
    {
        SetTabToDefualtSprite();
        Treasure.spriteName = "tab-b2";
        TreasureLabel.color = Color.white;
        RefreshComponentUI();
        ChangePage(TreasurePage);
    }

    public void OnPressOwnedButtonHandler()
    {
        SetTabToDefualtSprite();
        Owned.spriteName = "tab-c";
        OwnedLabel.color = Color.white;
        RefreshComponentUI();
        ChangePage(OwnedPage);
    }

    void OnDestroy()
    {
        // The pooled slots are released by the same indices 0..Count-1 that CreateComponents used
        // as keys.
        base.OnDestroy();
        for (int i = 0, max = ListScript.Count; i < max; i++)
        {
            UIManager.Instance.DestroyComponentUI("ShopCuesComponentUI", i);
        }
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void Refresh(long coins, int cash)
    {
        // Both totals go through the same MathHelper formatter.
        coinsLabel.text = MathHelper.Instance.Get888Comma888FormatString(coins);
        cashLabel.text = MathHelper.Instance.Get888Comma888FormatString(cash);
    }

    /// <summary>
    /// 缓存刷新球杆的使用状态(是否使用，是否损坏，是否可以修复)
    /// </summary>
    /// <param name="id"></param>
    public void RefreshCuesChange(int id)
    {

        // Acts only on the owned page. The slot holding id gets text entry 244 and a disabled
        // button, and every other slot gets entry 243 and an enabled button.
        if (ListScript.Count > 0 && currentPage == OwnedPage)
        {
            for (int i = 0; i < ListScript.Count; i++)
            {
                if (ListScript[i].cueid == id)
                {
                    ListScript[i].UseLabel.text = JsonManager.Instance.languageConfigure[244].ToString();
					ListScript[i].UseTrans.isEnabled = false;
                }
                else
                {
                    ListScript[i].UseLabel.text = JsonManager.Instance.languageConfigure[243].ToString();
                    ListScript[i].UseTrans.isEnabled = true;
                }
            }
        }
    }

    /// <summary>
    /// 缓存刷新球杆的耐久和修复状态
    /// </summary>
    /// <param name="cueIndex"></param>
    public void RefreshCuesCharge(int cueIndex)
    {

        if (ListScript.Count > 0)
        {
            for (int i = 0; i < ListScript.Count; i++)
            {
                // cueIndex indexes the player's playerCuesAssets list, not OwnedCues. Only the
                // first slot showing that cue is updated.
                if (ListScript[i].cueid == PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[cueIndex].Id)
                {
                    ListScript[i].DurabilityLabel.text = "0000";
                    ListScript[i].DurabilityLabel.color = Color.green;
                    ListScript[i].RepairBtn.isEnabled = false;
                    break;
                }
            }
        }
    }
    public void OnpressCoinsHandler()
    {
        // Differs from OnPressCoinsHandler only in letter case. This one opens ShopUI on its gold
        // tab instead of switching this window's tab.
        UIManager.Instance.CreateUI("ShopUI");
        (UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressGoldHandler();
    }

    public void OnPressCashHandler()
    {
        UIManager.Instance.CreateUI("ShopUI");
        (UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressDiamondHandler();
    }


    public void OnPressAutoRepairHandler()
    {
        // A missing key reads as 0, so the first press stores 1. Storing 1 hides AutoRepair_On and
        // shows AutoRepair_Off, and the next press reverses both.
        if (PlayerPrefs.GetInt("AutoRepair") == 0)
        {
            PlayerPrefs.SetInt("AutoRepair", 1);
            AutoRepair_On.gameObject.SetActive(false);
            AutoRepair_Off.gameObject.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("AutoRepair", 0);
            AutoRepair_On.gameObject.SetActive(true);
            AutoRepair_Off.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 此方法是对Coins或者Cash界面下的球杆进行排序，Cash界面带有EXCLUSIVE
    /// </summary>
    /// <param name="cueData"></param>
    void Sort_CoinsAndCash(List<int> cueData)
    {
        List<int> listOfPrice = new List<int>();
        List<int> listOfIndex = new List<int>();
        List<int> sortedCue = new List<int>();

        for (int i = 0; i < cueData.Count; i++)
        {
            CueConfigure cue = JsonManager.Instance.findCueByID(cueData[i]);
            // Page 0 collects coin prices and page 1 cash prices. On any other page nothing is
            // collected, and the list ends up empty.
            if (currentPage == 0)
            {
                listOfPrice.Add((int)cue.CostCoins);
            }
            else if (currentPage == 1)
            {
                listOfPrice.Add(cue.CostCash);
            }
        }
        // List.Sort runs last, so the prices end in ascending order whatever InsertSort left.
        InsertSort(listOfPrice);
        listOfPrice.Sort();
        // Each price claims every unused id with that price, so ties keep their table order.
        // Prices A 500, B 200, C 500 give B, A, C.
        for (int i = 0; i < listOfPrice.Count; i++)
        {
            for (int j = 0; j < RealContainsCuesID.Count; j++)
            {
                if (!listOfIndex.Contains(j))
                {
                    if (currentPage == 0)
                    {
                        if (listOfPrice[i] ==
                            JsonManager.Instance.findCueByID(RealContainsCuesID[j]).CostCoins)
                        {
                            sortedCue.Add(RealContainsCuesID[j]);
                            listOfIndex.Add(j);
                        }
                    }
                    else if (currentPage == 1)
                    {
                        if (listOfPrice[i] ==
                            JsonManager.Instance.findCueByID(RealContainsCuesID[j]).CostCash)
                        {
                            sortedCue.Add(RealContainsCuesID[j]);
                            listOfIndex.Add(j);
                        }
                    }
                }
            }
        }
        RealContainsCuesID.Clear();

        // On the gem page the half-price cue matching PopupBestOfferUI.HalfPriceCueId is put
        // first, even if it was filtered out above, and then the price-sorted ids follow without
        // repeats.
        if (currentPage == 1)
        {
            if (NewTimeLimitCue.Instance.HalfPriseCueList.Count > 0)
            {
                for (int i = 0; i < NewTimeLimitCue.Instance.HalfPriseCueList.Count; i++)
                {
                    if (!RealContainsCuesID.Contains(NewTimeLimitCue.Instance.HalfPriseCueList[i].Id))
                    {
                        if (NewTimeLimitCue.Instance.HalfPriseCueList[i].Id == PopupBestOfferUI.HalfPriceCueId)
                            RealContainsCuesID.Add(NewTimeLimitCue.Instance.HalfPriseCueList[i].Id);
                    }
                }
            }

            for (int i = 0; i < sortedCue.Count; i++)
            {
                if (!RealContainsCuesID.Contains(sortedCue[i]))
                {
                    RealContainsCuesID.Add(sortedCue[i]);
                }
            }
        }
        else
            RealContainsCuesID = sortedCue;
    }




    /// <summary>
    /// 刷新Coins/钻石购买界面的Component
    /// </summary>
    void RefreshComponentUI()
    {
        // An empty countdown string marks a time-limited cue as expired. Only the first expired
        // cue is handled per call, and the top-right UI is refreshed if it is open.
        for (int i = 0; i < NewTimeLimitCue.Instance.TimeLimitCueListCanUse.Count; i++)
        {
            if (MathHelper.Instance.Countdown(NewTimeLimitCue.Instance.CueLifeTimeCountDown(NewTimeLimitCue.Instance.TimeLimitCueListCanUse[i])) == string.Empty)
            {
                NewTimeLimitCue.Instance.WhenCueLiftTimeIsOver(NewTimeLimitCue.Instance.TimeLimitCueListCanUse[i]);
                PopupBestOfferUI.HalfPricCue();
                if (UIManager.Instance.ContainsUI("MainRightTopUI"))
                {
                    (UIManager.Instance.GetUI("MainRightTopUI") as MainRightTopUI).RefreshUI();
                }
                break;
            }
        }

        // Runs on every call, whether or not an expired cue was found above.
        NewTimeLimitCue.Instance.WhenBuyLimitCueTimeIsOver();
    }
}
