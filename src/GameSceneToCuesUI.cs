/*
 * Popup listing the player's cues during a battle. Show copies NewTimeLimitCue.MyCueList into
 * OwnedCues. CreateComponents then gathers the distinct ids, orders them through SetOwnedCuesShow,
 * and creates up to maxSize ShopCuesComponentUI rows, each addressed by its index. When there are
 * more cues than rows, Update reuses the six rows while scrolling: it moves ListTrans and the
 * panel clip by one row and shifts every row's realIndex. RefreshCuesChange and RefreshCuesCharge
 * update row labels after a cue is chosen or charged.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class GameSceneToCuesUI : PopUpMenuBaseUI
{
    public Transform ListTrans;

    public UIScrollView Scrollview;

    /// <summary>
    /// NonSerialized keeps Unity from saving an inspector value. -1 means no row is expanded, and
    /// Update only looks for it when the value is zero or more.
    /// </summary>
    [NonSerialized]
    public int ExpendRealIndex = -1;

    public List<ShopCuesComponentUI> ListScript;

    public UIPanel Panel;

    /// <summary>
    /// Not cleared in Show, so ids from an earlier Show on the same instance remain; Contains stops
    /// them from being added twice.
    /// </summary>
    private List<int> ownedCuesId = new List<int>();

    /// <summary>
    /// Cue ids in display order; a row shows the id at its realIndex.
    /// </summary>
    private List<int> RealContainsCuesID;

    public PlayerCuesAssets OwnedCues;


    /// <summary>
    /// The number of row components created and reused by scrolling.
    /// </summary>
    int maxSize = 6;

    /// <summary>
    /// Baseline for ListTrans y in Update's scroll thresholds.
    /// </summary>
    private float startY = 244f;
    
    /// <summary>
    /// Stays -1 until ResetPosition runs, and Update does nothing while it is not positive.
    /// </summary>
    private float sumY = -1f;
    #region override
    public override void Show()
    {
        UIName = "GameSceneToCuesUI";
        // Lists are rebuilt on each Show, so rows are fetched again by index.
        ListScript = new List<ShopCuesComponentUI>();
        RealContainsCuesID = new List<int>();
        OwnedCues = new PlayerCuesAssets();
        if (OwnedCues.CuesList == null)
        {
            OwnedCues.CuesList = new List<CueAsset>();
        }
        else
        {
            OwnedCues.CuesList.Clear();
        }

        for (int i = 0; i < NewTimeLimitCue.Instance.MyCueList.Count; i++)
        {
            OwnedCues.CuesList.Add(NewTimeLimitCue.Instance.MyCueList[i]);
        }
        CreateComponents();
        base.Show();
    }
    #endregion

    #region local
    private void CreateComponents()
    {
        if (OwnedCues.CuesList.Count > 0)
        {
            for (int i = 0; i < OwnedCues.CuesList.Count; i++)
            {
                if (!ownedCuesId.Contains(OwnedCues.CuesList[i].Id))
                {
                    ownedCuesId.Add(OwnedCues.CuesList[i].Id);
                }
            }
            SetOwnedCuesShow(ownedCuesId);
            // For example, 9 cues give 6 rows and 4 cues give 4 rows.
            int count = Mathf.Min(RealContainsCuesID.Count, maxSize);
            for (int i = 0; i < count; i++)
            {
                // True only for the next missing row. Since ListScript is new in each Show, every
                // row in the loop is fetched here.
                if (i == ListScript.Count)
                {
                    UIManager.Instance.CreateComponentUI("ShopCuesComponentUI", ListTrans, i);
                    ListScript.Add(UIManager.Instance.GetComponentUI("ShopCuesComponentUI", i) as ShopCuesComponentUI);
                    SetData(ListScript[i], ListScript[i].cueid);
                }
                NGUITools.SetActive(ListScript[i].gameObject, true);
                ListScript[i].CreateCueInShopCuesUI(RealContainsCuesID[i], i, i);
                // Restacks the rows after each one is filled, because row heights come from their
                // background sprites.
                ResetPosition();
                Scrollview.ResetPosition();
            }
        }
        // Rows past the number of cue ids are deactivated.
        for (int i = RealContainsCuesID.Count; i < ListScript.Count; i++)
        {
            NGUITools.SetActive(ListScript[i].gameObject, false);
        }

    }

    private void SetData(ShopCuesComponentUI cues, int cueId)
    {
        if (OwnedCues.CuesList.Count > 0)
        {
            for (int i = 0; i < OwnedCues.CuesList.Count; i++)
            {
                if (OwnedCues.CuesList[i].Id == cueId)
                {
                    // Shows the remaining uses divided by ten; for example, MaxUsetimes 1000 and
                    // UsedTimes 250 pass 75. If several entries match, the last one decides.
                    cues.DurabilityLabel.text = cues.SetDurabilityValue((NewGameManager.Instance.MaxUsetimes - OwnedCues.CuesList[i].UsedTimes)/10);
                }
            }
        }
    }

	void Update(){

        // Runs only after layout, with more than six cues and exactly six rows.
        if (sumY > 0 && RealContainsCuesID.Count > 6 && ListScript.Count == 6)
        {
            // Triggered once the content has been dragged more than 220 above startY and the last
            // row is not yet showing the final cue. The content moves down one row plus the 10 gap
            // while the clip moves up by the same amount, so the view stays put. Each row then
            // shows the next cue; a 100-high row gives a 110 shift.
            if (ListTrans.transform.localPosition.y - startY > 220 && ListScript[maxSize - 1].realIndex < RealContainsCuesID.Count - 1)
            {
                ListTrans.transform.localPosition -= new Vector3(0, ListScript[0].BackGroundSpr.height + 10, 0);
                Panel.clipOffset += new Vector2(0, ListScript[0].BackGroundSpr.height + 10);
                for (int i = 0; i < maxSize; ++i)
                {
                    UpdateItem(i, ListScript[i].realIndex + 1);
                }

            }

            // The mirror case: under 10 above startY while the first row is past cue 0, so every
            // row steps back one cue.
            if (ListTrans.transform.localPosition.y - startY < 10 && ListScript[0].realIndex > 0)
            {
                ListTrans.transform.localPosition += new Vector3(0, ListScript[maxSize - 1].BackGroundSpr.height + 10, 0);
                Panel.clipOffset -= new Vector2(0, ListScript[maxSize - 1].BackGroundSpr.height + 10);
                for (int i = 0; i < maxSize; ++i)
                {
                    UpdateItem(i, ListScript[i].realIndex - 1);
                }
            }

            bool ineed = false;
            if (ExpendRealIndex >= 0)
            {
                for (int i = 0; i < maxSize; i++)
                {
                    if (ListScript[i].realIndex == ExpendRealIndex)
                    {
                        ResetHeight();
                        ResetPosition();
                        ineed = true;
                        break;
                    }
                }
            }

            // Both paths end in the same ResetHeight and ResetPosition calls, so the rows are
            // restacked every frame in this state.
            if (!ineed)
            {
                ResetHeight();
                ResetPosition();
            }
        }
	
	}
	public void UpdateItem(int index, int realIndex)
    {
        // Negative indexes are made positive; for example, -1 becomes 1.
        realIndex = Mathf.Abs(realIndex);
        ListScript[index].CreateCueInShopCuesUI(RealContainsCuesID[realIndex], index, realIndex);
    }


    #region public function
    public void ResetPosition()
    {
        // Stacks the rows downward from y 0 with a 10 gap. For example, three rows 100 high sit at
        // 0, -110 and -220; j ends at -330, so sumY is 320.
        int j = 0;
        for (int i = 0, imax = ListScript.Count; i < imax; i++)
        {
            ListScript[i].transform.localPosition = new Vector3(ListScript[i].transform.localPosition.x, j);
            j = j - (ListScript[i].BackGroundSpr.height + 10);
        }
        sumY = -j - 10;
    }

    public void ResetHeight()
    {
        for (int i = 0, imax = ListScript.Count; i < imax; i++)
        {
        }
    }
    #endregion

    void OnDestroy()
    {
        base.OnDestroy();

        // Components are destroyed by the same indexes used to create them.
        for (int i = 0, imax = ListScript.Count; i < imax; i++)
        {
            UIManager.Instance.DestroyComponentUI("ShopCuesComponentUI", i);
        }
    }

    #endregion

    #region interface
    public void RefreshCuesChange(int id)
    {
        if (ListScript.Count > 0)
        {
            for (int i = 0; i < ListScript.Count; i++)
            {
                // The row for the chosen cue gets language entry 244 and a disabled button. Every
                // other row gets entry 243 and an enabled button.
                if (ListScript[i].cueid == id)
                {
                    ListScript[i].UseLabel.text = JsonManager.Instance.languageConfigure[244];
                    ListScript[i].UseTrans.isEnabled = false;
                }
                else
                {
                    ListScript[i].UseLabel.text = JsonManager.Instance.languageConfigure[243];
                    ListScript[i].UseTrans.isEnabled = true;
                }
            }
            // The table cue's texture is loaded from Resources at Texture/Cues/ followed by the
            // id, and only on the player's turn.
            if (DataManager.Instance.IsMyTurn)
            {
                NewGameManager.Instance.m_kTableController.CueController.CueTex.mainTexture = Resources.Load<Texture2D>("Texture/Cues/" + id);
                NewGameManager.Instance.m_kTableController.CueController.SetCuesEffectShow(id);
            }
        }

    }

    public void RefreshCuesCharge(int cueIndex)
    {
        if (ListScript.Count > 0)
        {
            for (int i = 0; i < ListScript.Count; i++)
            {
                // cueIndex indexes the player's role data, not OwnedCues. Only the first matching
                // row changes: it gets fixed text in green and a disabled repair button.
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

    /// <summary>
    /// Builds the display order: usable time-limited cues first, then the cue currently in use if
    /// it is in the list, then the rest by Color 3, 2, 1 and then any other value. Duplicates are
    /// skipped. For example, [5 (Color 1), 7 (Color 3), 9 (Color 0)] with 9 in use and no
    /// time-limited cues gives [9, 7, 5].
    /// </summary>
    private void SetOwnedCuesShow(List<int> list)
    {
        RealContainsCuesID.Clear();

        List<int> cueSort1 = new List<int>();
        List<int> cueSort2 = new List<int>();
        List<int> cueSort3 = new List<int>();
        List<int> cueSort4 = new List<int>();

        //time limit cue can only use list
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

        for (int i = 0; i < list.Count; i++)
        {
            // Stops at the first match; a cue in use that is not in the list is not added here.
            if (PlayerDataManager.Instance.currRoledata.userbase.UsingCue == list[i])
            {
                if (!RealContainsCuesID.Contains(list[i]))
                {
                    RealContainsCuesID.Add(list[i]);
                }
                break;
            }
        }

        for (int i = 0; i < list.Count; i++)
        {
            CueConfigure cue = JsonManager.Instance.findCueByID(list[i]);
            if (cue.Color == 3)
            {
                cueSort1.Add(list[i]);
            }
            else if (cue.Color == 2)
            {
                cueSort2.Add(list[i]);
            }
            else if (cue.Color == 1)
            {
                cueSort3.Add(list[i]);
            }
            else
            {
                cueSort4.Add(list[i]);
            }
        }


        // Merges the remaining groups in order: Color 1 followed by the others, then Color 3
        // followed by Color 2, then the two joined.
        for (int i = 0; i < cueSort4.Count; i++)
        {
            if (!cueSort3.Contains(cueSort4[i]))
            {
                cueSort3.Add(cueSort4[i]);
            }
        }
        for (int i = 0; i < cueSort2.Count; i++)
        {
            if (!cueSort1.Contains(cueSort2[i]))
            {
                cueSort1.Add(cueSort2[i]);
            }

        }
        for (int i = 0; i < cueSort3.Count; i++)
        {
            if (!cueSort1.Contains(cueSort3[i]))
            {
                cueSort1.Add(cueSort3[i]);
            }

        }
        for (int i = 0; i < cueSort1.Count; i++)
        {
            if (!RealContainsCuesID.Contains(cueSort1[i]))
            {
                RealContainsCuesID.Add(cueSort1[i]);
            }
        }
    }
    #endregion

    #region handler
    public void OnpressClose()
    {
        // Clears the flag that GameSceneRightTopUI sets before opening this list.
        NewGameManager.Instance.m_kTableController.CueController.IsShotButton = false;
    }
    #endregion
}
