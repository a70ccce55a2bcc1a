/*
 * Builds the talent menu. On Show it creates one TechnologyComponentUI per talent configuration
 * entry and stacks them in a scroll list. It then refreshes each row, using the row's list
 * position as the talent index. It also labels the stage markers, opens stage and talent-point
 * tips, and sends cue refreshes to the row that owns a cue.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TechnologyUI : PopUpMenuBaseUI {

    public UILabel lastPoint;
    public Transform TalentIconTrans;
    public UILabel[] Stages;

    public Transform ListTrans;
    public UIScrollView Scrollview;

    /// <summary>
    /// Y of the first row before scaling; later rows are placed below it.
    /// </summary>
    private int StartY;
    /// <summary>
    /// Rows in creation order; position i is both the component key given to UIManager and the
    /// talent index.
    /// </summary>
    private List<TechnologyComponentUI> ListScript;

    private void Awake()
    {
        UIName = "TechnologyUI";
        ListScript = new List<TechnologyComponentUI>();
        StartY = 0;
        //初始化阶级数值
        for (int i = 0; i < Stages.Length; i++)
        {
            // Labels read 6, 10, 15 and 20 for i = 0 to 3: the first is fixed at 6, and the others
            // are 5*(i+1), matching the stage bands in TechnologyComponentUI.SetIconShow.
            if (i == 0)
            {
                Stages[i].text = JsonManager.Instance.languageConfigure[510] + " 6";
            }
            else
            {
                Stages[i].text = JsonManager.Instance.languageConfigure[510] + " " + 5 * (i+1);
            }
        }
    }

    public override void Show()
    {
        base.Show();
        CreateComponents();
    }

    /// <summary>
    /// 刷新显示界面
    /// </summary>
    public void Refresh()
    {
        // Shows the unspent pool, then refreshes every row with its own index.
        lastPoint.text = PlayerDataManager.Instance.currRoledata.playerTechAssets.Last.ToString();
        for (int i = 0; i < ListScript.Count; i++)
        {
            ListScript[i].RefreshTechnologyData(i);
        }
    }

    public void Refresh2()
    {
        for (int i = 0; i < ListScript.Count; i++)
        {
            ListScript[i].Refreh2();
        }
    }


    private void CreateComponents()
    {
        for (int i = 0; i < JsonManager.Instance.technologyConfigure.Count; i++)
        {
            UIManager.Instance.CreateComponentUI("TechnologyComponentUI", ListTrans, i);
            ListScript.Add(UIManager.Instance.GetComponentUI("TechnologyComponentUI", i) as TechnologyComponentUI);
            // Each row is scaled to the screen ratio, and ResetPosition applies the same factor to
            // y.
            ListScript[i].transform.localScale *= UIManager.screenRationToNormal;
            
            // Restacking and resetting the scroll view inside the loop keeps the list laid out
            // after each added row.
            ResetPosition();
            Scrollview.ResetPosition();
        }
        Refresh();
    }

    /// <summary>
    /// 矫正位置
    /// </summary>
    public void ResetPosition()
    {
        // Rows stack downward: each step subtracts the row's background height plus a 10-unit gap,
        // and the result is scaled. For example, with heights of 100 and a ratio of 1, the y
        // values are 0, -110 and -220.
        int baseY = StartY;
        for(int i=0,max = ListScript.Count; i < max; i++)
        {
            ListScript[i].transform.localPosition = new Vector3(ListScript[i].transform.localPosition.x, baseY * UIManager.screenRationToNormal);
            
            baseY -= ListScript[i].BackGroundSpr.height + 10;
        }
    }



    #region UI按钮
    public void OnPressStage6ButtonHandler()
    {
        //显示说明
        UIManager.Instance.CreateUI("ItemTipsUI", Stages[0].transform, true);
        ((ItemTipsUI)UIManager.Instance.GetUI("ItemTipsUI")).Init(621, ItemTipsMode.UP);
    }

    public void OnPressStage10ButtonHandler()
    {
        //显示说明+
        UIManager.Instance.CreateUI("ItemTipsUI", Stages[1].transform, true);
        ((ItemTipsUI)UIManager.Instance.GetUI("ItemTipsUI")).Init(622, ItemTipsMode.UP);
    }

    public void OnPressStage15ButtonHandler()
    {
        //显示说明+
        UIManager.Instance.CreateUI("ItemTipsUI", Stages[2].transform, true);
        ((ItemTipsUI)UIManager.Instance.GetUI("ItemTipsUI")).Init(623, ItemTipsMode.UP);
    }

    public void OnPressStage20ButtonHandler()
    {
        //显示说明+
        UIManager.Instance.CreateUI("ItemTipsUI", Stages[3].transform, true);
        ((ItemTipsUI)UIManager.Instance.GetUI("ItemTipsUI")).Init(624, ItemTipsMode.UP);
    }

    public void OnPressTechPointsButtonHandler()
    {
        //打开提示框
        UIManager.Instance.CreateUI("ItemTipsUI", TalentIconTrans, true);
        //初始化
        ((ItemTipsUI)UIManager.Instance.GetUI("ItemTipsUI")).Init(626,ItemTipsMode.DOWN);
    }

    #endregion

    private void OnDestroy()
    {
        base.OnDestroy();
        //列表内容销毁
        for (int i = ListScript.Count, j = 0; j < i; j++)
        {
            // Destroys components using the same 0..Count-1 keys they were created with.
            UIManager.Instance.DestroyComponentUI("TechnologyComponentUI", j);
        }
    }

    /// <summary>
    /// Opens the cue pop-up on every row whose Cueid matches, but only if the player owns that cue.
    /// </summary>
    public void RefreshCues(int cueid)
    {
        for (int i = 0; i < ListScript.Count; i++)
        {
            if (ListScript[i].Cueid == cueid)
            {
                if(CheckIsExist(cueid))
                {
                    ListScript[i].OnPressCue2ButtonHandler(cueid);
                }
                
            }
        }
    }


    private bool CheckIsExist(int cueid)
    {
        // Linear scan of the player's owned cues by Id.
        for (int i = 0; i < PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList.Count; i++)
        {
            if (PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList[i].Id == cueid)
            {
                return true;
            }
        }
        return false;
    }
}
