/*
 * Builds and lays out the horizontal strip of Main2DComponentUI tiles in the 2D lobby. Show
 * rebuilds the tiles from JsonManager's menu list, first reordering it so unlocked entries come
 * first, then slides the panel in, with a 0.4 s delay the first time. Tiles are registered with
 * UIManager under their configuration index and destroyed by that index on rebuild, removal and
 * OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayerIOClient;
using System;

public class MainCenter2DUI: BaseUI
{
    List<Main2DMenuConfigure> configure1 = new List<Main2DMenuConfigure>();
    List<Main2DMenuConfigure> configure2 = new List<Main2DMenuConfigure>();
    public Transform ListTrans;
    public UIScrollView Scrollview;
    public List<Main2DComponentUI> ListScript;
    int StartX;

    bool visted = false;

    public TweenPosition centerUI;

    IEnumerator WaitForShow()
    {
        yield return new WaitForSeconds(.4f);
        centerUI.PlayForward();
        visted = true;
    }

    void Awake()
    {
        // Clip region centred horizontally, as wide as the logical screen and 600 units high.
        ListTrans.GetComponent<UIPanel>().baseClipRegion = new Vector4(UIManager.Instance.logicWidth / 2, 2, UIManager.Instance.logicWidth, 600);
        StartX = 0;
        ListScript = new List<Main2DComponentUI>();
    }

    public override void Show()
    {
        

        CreateComponents();

        if (!visted)
        {
            StartCoroutine(WaitForShow());
        }
        else
        {
            centerUI.PlayForward();
        }

    }
    public override void Hide()
    {
      
        centerUI.PlayReverse();
    }

    void CreateComponents()
    {
        for (int j = 0; j < ListScript.Count; j++)
        {
            UIManager.Instance.DestroyComponentUI("Main2DComponentUI", ListScript[j].index);
        }
        ListScript.Clear();
        int ix = 0;
        int Length = JsonManager.Instance.main2DMenuConfigure.Count;

        SetShowSort();
        for (int i = 0; i < Length; i++)
        {
            if ((DataManager.Instance.LoginChannel == 1 || PlayerDataManager.Instance.currRoledata.userbase.Fb)
                && JsonManager.Instance.main2DMenuConfigure[i].Channel == 1)
            {
                //Fb登陆情况下不添加FB按钮
                continue;
            }

            // The ad tile is left out while native ad 0 has not loaded.
            if (!NativeAdsManager.Instance.IsLoaded(0) && JsonManager.Instance.main2DMenuConfigure[i].UIName.Equals("FBAD"))
            {
                continue;
            }

            // Tiles are created with index i into the reordered list, while ListScript uses its
            // own counter ix, because skipped entries leave gaps in i.
            UIManager.Instance.CreateComponentUI("Main2DComponentUI", ListTrans, i);
            ListScript.Add(UIManager.Instance.GetComponentUI("Main2DComponentUI", i) as Main2DComponentUI);
            ListScript[ix].CreateUI(i);
            ix++;
            RestPosition();
            Scrollview.ResetPosition();
        }
        RefreshAds();
    }

    /// <summary>
    /// Shows an interstitial once per return from battle, clearing the flag afterwards.
    /// </summary>
    public void ShowInFinished()
    {
        if (DataManager.Instance.BackFromBattleAndNotShowAds)
        {

            InterstitialAdsManager.Inastance.Show();
            DataManager.Instance.BackFromBattleAndNotShowAds = false;
        }
    }

    public void RefreshAds()
    {
        for (int i = 0; i < ListScript.Count; i++)
        {
            ListScript[i].RefreshAds();
        }
    }

   

    /// <summary>
    /// Places tiles left to right from StartX with a 20 unit gap: two tiles 333 wide land at x 0
    /// and 353.
    /// </summary>
    public void RestPosition()
    {

        int Length = ListScript.Count;

        int posX = StartX;


        for (int i = 0; i < Length; i++)
        {
            ListScript[i].transform.localPosition = new Vector3(posX, ListScript[i].transform.localPosition.y);

            posX = posX + ListScript[i].BackGroundSpr.width + 20;
        }


    }

 
		/// <summary>
		/// Finds the first tile whose title equals language entry 429, destroys and removes it,
		/// then closes the gap.
		/// </summary>
		public void RemoveFaceBookUI()
		{
			for (int i = 0; i < this.ListScript.Count; i++)
			{
				if (this.ListScript[i].MenuName.text.Equals(JsonManager.Instance.languageConfigure[429]))
				{
					UIManager.Instance.DestroyComponentUI("Main2DComponentUI", this.ListScript[i].index);
					this.ListScript.Remove(this.ListScript[i]);
					break;
				}
			}
            RestPosition();
		}

    void OnDestroy()
    {
        for (int i = 0; i < ListScript.Count; i++)
        {
           UIManager.Instance.DestroyComponentUI("Main2DComponentUI", ListScript[i].index);
        }
    }

    /// <summary>
    /// Stable partition: unlocked entries keep their relative order ahead of locked ones, and the
    /// result replaces the shared list, so later readers see the new order.
    /// </summary>
    void SetShowSort()
    {
        configure1 = new List<Main2DMenuConfigure>();
        configure2 = new List<Main2DMenuConfigure>();

        for (int i=0;i< JsonManager.Instance.main2DMenuConfigure.Count;i++)
        {

            if (JsonManager.Instance.main2DMenuConfigure[i].Unlock)
            {
                configure1.Add(JsonManager.Instance.main2DMenuConfigure[i]);
            }
            else
            {
                configure2.Add(JsonManager.Instance.main2DMenuConfigure[i]); 
            }
        }
        for (int i=0;i< configure2.Count;i++)
        {
            configure1.Add(configure2[i]);
        
        }
        JsonManager.Instance.main2DMenuConfigure = configure1;

    }



}
