/*
 * Drives one talent track row. It loads the track's configuration by index and reads the player's
 * points in that track. From those points it sets the stage label, four progress segments, which
 * reward icons are visible, and the cost of the next Add. RefreshTechnologyData is the entry point
 * and must run once before any button handler, because it sets the index and configuration that
 * the others read. The Add button sends the computed cost to the server room, and the other
 * handlers open tip or info pop-ups for the track's rewards.
 */
using UnityEngine;

public class TechnologyComponentUI : BaseUI {
    private TechnologyConfigure configure;
    /// <summary>
    /// Points the player has put into this track, read again on every refresh; 60 counts as full.
    /// </summary>
    private int points;

    /* Fiels */
    private int index = -1;
    /// <summary>
    /// Copied from the configuration's Cue2 when the track loads; TechnologyUI compares it with a
    /// cue id to pick which row opens the cue pop-up.
    /// </summary>
    public int Cueid;
    /// <summary>
    /// Four segments filled in order by SetProgressBar, covering points 0-12, 12-24, 24-40 and
    /// 40-60; for example 50 points fills the first three and sets the fourth to (50-40)/20 = 0.5.
    /// The cue handlers use a full fourth segment as the test for a complete track.
    /// </summary>
    public UIProgressBar[] progressBar;
    public UIProgressBar[] preProgressBar;

    /* Components */
    public UISprite BackGroundSpr;
    public UILabel TitleLabel;
    public UILabel StageLabel;
    public UILabel AddLabel;
    public UISprite TechSpr;


    public UISprite Box1Spr;
    public UISprite Box1MarkSpr;
    public UISprite Cue2Spr;
    public UISprite Cue2MarkSpr;

    public UISprite SkillSpr;
    public UISprite SkillMarkSpr;

    public UISprite Box2Spr;
    public UISprite Box2MarkSpr;

    public UILabel NeedPointLabel;
    public GameObject NeedObj;
    public GameObject CompleteTrans;
    public UIButton AddBtn;
    public UIButton CueBtn;
    public UILabel AddBtnLabel;

    /// <summary>
    /// Points that one press of Add spends; worked out in RefreshTechnologyData and sent by
    /// OnPressAddButtonHandler.
    /// </summary>
    private int NeedPoint;
    
    
    /// <summary>
    /// Each reward sprite and its mark sprite get the same icon, and SetIconShow later picks which
    /// of the pair is visible. This runs only when the track index changes.
    /// </summary>
    private void RefreshLabelAndIcon()
    {
        TitleLabel.text = JsonManager.Instance.languageConfigure[configure.Name];
        TechSpr.spriteName = configure.Icon;

        Box1Spr.spriteName = configure.Box1Icon;
        Box1MarkSpr.spriteName = configure.Box1Icon;

        Cue2Spr.spriteName = configure.Cue2Icon;
        Cue2MarkSpr.spriteName = configure.Cue2Icon;

        SkillSpr.spriteName = configure.SkillIcon;
        SkillMarkSpr.spriteName = configure.SkillIcon;

        Box2Spr.spriteName = configure.Box2Icon;
        Box2MarkSpr.spriteName = configure.Box2Icon;

        AddBtnLabel.text = JsonManager.Instance.languageConfigure[129] + " 1";
    }


    /// <summary>
    /// 刷新
    /// </summary>
    public void Refreh2()
    {
        int max = 0;
        if (index == 0)
        {
            max = PlayerDataManager.Instance.currRoledata.playerTechAssets.MaxForce;
        }
        else if (index == 1)
        {
            max = PlayerDataManager.Instance.currRoledata.playerTechAssets.MaxAim;
        }
        else if (index == 2)
        {
            max = PlayerDataManager.Instance.currRoledata.playerTechAssets.MaxSpin;
        }
        else if (index == 3)
        {
            max = PlayerDataManager.Instance.currRoledata.playerTechAssets.MaxTrace;
        }
        else if (index == 4)
        {
            max = PlayerDataManager.Instance.currRoledata.playerTechAssets.MaxTime;
        }
        else if (index == 5)
        {
            max = PlayerDataManager.Instance.currRoledata.playerTechAssets.MaxExp;
        }
        else if (index == 6)
        {
            max = PlayerDataManager.Instance.currRoledata.playerTechAssets.MaxCoins;
        }
    }

    /// <summary>
    /// 更新天赋页面的显示的数据
    /// </summary>
    /// <param name="index">天赋的序号</param>
    public void RefreshTechnologyData(int index)
    {
        // Configuration and icons are reloaded only when the index differs from the stored one;
        // the index starts at -1, so the first call always loads.
        if(index != this.index)
        {
            this.index = index;
            configure = JsonManager.Instance.technologyConfigure[index];
            Cueid = configure.Cue2;
            //更新图标和文字
            RefreshLabelAndIcon();
        }

        //更新天赋点数据
        if (index == 0)
            points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Force;
        else if(index == 1)
            points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Aim;
        else if(index == 2)
            points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Spin;
        else if(index == 3)
            points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Trace;
        else if(index == 4)
            points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Time;
        else if (index == 5)
            points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Exp;
        else if (index == 6)
            points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Coins;

        AddLabel.text = JsonManager.Instance.languageConfigure[510] + " +1";
        // The stage shown is one more than the computed level, so level 0 reads as stage 1.
        StageLabel.text = JsonManager.Instance.languageConfigure[510] + " " + (MathHelper.Instance.CalculateTechLevel(configure, points) + 1);
        int tempLevel = MathHelper.Instance.CalculateTechLevel(configure, points);
        //更新加点相关
        if (points >= 60)
        {
            // At 60 points the track is complete, so the Add button is hidden and the completion
            // marker is shown in its place.
            NGUITools.SetActive(AddBtn.gameObject, false);
            NGUITools.SetActive(CompleteTrans, true);
        }
        else
        {
            NGUITools.SetActive(AddBtn.gameObject, true);
            NGUITools.SetActive(CompleteTrans, false);
        }

        //检查阶级显示
        SetIconShow();
        //更新进度条
        SetProgressBar(progressBar, points);
        Refreh2();
        NGUITools.SetActive(NeedObj, true);
        //1阶段直接缺少1
        if (tempLevel < 1) 
        {
            // Below level 1 the next step always costs a single point.
            NeedPoint = 1;
            NeedPointLabel.text = JsonManager.Instance.languageConfigure[609] + " : " + NeedPoint;
        }
        else if(tempLevel < 19) //20阶以下的处理
        {
            // Cost is the gap between the cumulative thresholds of the current and previous level,
            // capped so the total never passes 60. For example, at tempLevel 3 with NeedPoints[2]
            // = 7 and NeedPoints[3] = 10, NeedPoint is 3; with 58 points, 58 + 3 exceeds 60, so
            // NeedPoint becomes 2.
            NeedPoint = configure.NeedPoints[tempLevel] - configure.NeedPoints[tempLevel-1];
            if (points + NeedPoint > 60)
            {
                NeedPointLabel.text = JsonManager.Instance.languageConfigure[609] + " : " + (60 - points);
                NeedPoint = 60 - points;
            }else
            {
                //按当前等级,直到下一等级需要的点数
                NeedPoint = configure.NeedPoints[tempLevel] - configure.NeedPoints[tempLevel - 1];
                NeedPointLabel.text = JsonManager.Instance.languageConfigure[609] + " : " + NeedPoint;
            }
        }else //20阶的处理
        {
            // From level 19 upward the cost row is hidden.
            NGUITools.SetActive(NeedObj, false);
            NeedPoint = 60 - points;
        }
        // Add is disabled whenever the unspent pool (Last) cannot cover NeedPoint, so the button
        // only works when the pool covers the cost.
        if (PlayerDataManager.Instance.currRoledata.playerTechAssets.Last < NeedPoint)
        {
            AddBtn.isEnabled = false;
        }
        else
        {
            AddBtn.isEnabled = true;
        }
    }

    /// <summary>
    /// 通用加载进度条的设置
    /// </summary>
    public void SetProgressBar(UIProgressBar[] progress, int p)
    {
        //1
        if (p >= 12)
            progress[0].value = 1;
        else
            progress[0].value = p / 12f;

        //2
        if (p >= 24)
            progress[1].value = 1;
        else
            progress[1].value = (p - 12) / 12f;

        //3
        if (p >= 40)
            progress[2].value = 1;
        else
            progress[2].value = (p - 24) / 16f;

        //4
        if (p >= 60)
            progress[3].value = 1;
        else
            progress[3].value = (p - 40) / 20f;
    }

    #region 按钮回调处理
    /// <summary>
    /// Opens the add pop-up for this track and passes it the track index.
    /// </summary>
    public void OnpressTechBtnHandler()
    {
        UIManager.Instance.CreateUI("PopUpTechnologyAddUI");
        ((PopUpTechnologyAddUI)UIManager.Instance.GetUI("PopUpTechnologyAddUI")).init(index);
    }

    public void OnPressAddButtonHandler() {
        // Sends this track's index and the precomputed cost to the server room; nothing in this
        // row is updated here.
        PlayerIODataBaseServerSessionManager.Instance.MyRoom.AddThechnologyPoint(index, NeedPoint);
        AudioManager.Instance.PlaySound(AudioIdentification.btn_confirm, -1);
    }

    /// <summary>
    /// Opens cue info only once the last progress segment is full, which happens only at 60 or more
    /// points.
    /// </summary>
    public void OnPressCue1ButtonHandler()
    {
        //满值弹出提示框
        if (progressBar[3].value == 1)
        {
            UIManager.Instance.CreateUI("PopUpTechnologyCueInfoUI");
            ((PopUpTechnologyCueInfoUI)UIManager.Instance.GetUI("PopUpTechnologyCueInfoUI")).OnPressCuesInfoUI(JsonManager.Instance.technologyConfigure[index].Cue2, index);
        }
    }
    //空杆处理
    public void OnPressCue2ButtonHandler(int cueid)
    {
            // Opens the cue pop-up for this track's configured Cue2. It is placed over the cue
            // button by adding the button's x to this row's x, at a fixed height of 214.
            UIManager.Instance.CreateUI("PopUpTechnologyCueInfoUI");
            ((PopUpTechnologyCueInfoUI)UIManager.Instance.GetUI("PopUpTechnologyCueInfoUI")).Init(JsonManager.Instance.technologyConfigure[index].Cue2,index);
            ((PopUpTechnologyCueInfoUI)UIManager.Instance.GetUI("PopUpTechnologyCueInfoUI")).GetCues(new Vector3 (CueBtn.transform.localPosition.x + transform.localPosition.x, 214, 0));
    }

    /// <summary>
    /// Opens the skill pop-up for this track's index.
    /// </summary>
    public void OnPressSkillButtonHandler()
    {
        //打开技能弹框
        UIManager.Instance.CreateUI("PopUpTechnologySkillInfoUI");
        ((PopUpTechnologySkillInfoUI)UIManager.Instance.GetUI("PopUpTechnologySkillInfoUI")).init(index);
    }

    /// <summary>
    /// Shows tip text 619 below the first box, parented to the box sprite's parent so the tip sits
    /// with it.
    /// </summary>
    public void OnPressBox1ButtonHandler()
    {
        //打开提示框
        UIManager.Instance.CreateUI("ItemTipsUI",Box1Spr.transform.parent,true);
        //初始化
        ((ItemTipsUI)UIManager.Instance.GetUI("ItemTipsUI")).Init(619, ItemTipsMode.DOWN);
    }

    /// <summary>
    /// Same as the first box, with tip text 620 under the second box.
    /// </summary>
    public void OnPressBox2ButtonHandler()
    {
        //打开提示框
        UIManager.Instance.CreateUI("ItemTipsUI", Box2Spr.transform.parent, true);
        //初始化
        ((ItemTipsUI)UIManager.Instance.GetUI("ItemTipsUI")).Init(620, ItemTipsMode.DOWN);
    }

    public void OnPressCueHandler()
    {
        // The counterpart of OnPressCue1ButtonHandler: while the track is incomplete, the cue
        // button shows tip 653 instead of the info pop-up.
        if (progressBar[3].value != 1)
        {
            //打开提示框
            UIManager.Instance.CreateUI("ItemTipsUI", CueBtn.transform, true);
            //初始化
            ((ItemTipsUI)UIManager.Instance.GetUI("ItemTipsUI")).Init(653, ItemTipsMode.DOWN);
        }
    }

    /// <summary>
    /// Shows tip 625 above the stage label, then moves it right by half the label's width.
    /// </summary>
    public void OnPressCurrentStageButtonHandler()
    {
        //显示说明
        UIManager.Instance.CreateUI("ItemTipsUI", StageLabel.transform, true);
        ((ItemTipsUI)UIManager.Instance.GetUI("ItemTipsUI")).Init(625, ItemTipsMode.UP);
        ((ItemTipsUI)UIManager.Instance.GetUI("ItemTipsUI")).transform.localPosition = new Vector3(StageLabel.width / 2, 0, 0);
    }
    #endregion


    /// <summary>
    /// 对应等级显示对应图标
    /// </summary>
    public void SetIconShow()
    {
        // Stage is the computed level plus one. Each band first hides all eight sprites, then
        // shows unlocked rewards and leaves the rest as mark sprites. Stages 1-5 show only marks;
        // 6-9 unlock the first box; 10-14 add the skill; 15-19 add the second box; 20 adds the
        // cue.
        if((MathHelper.Instance.CalculateTechLevel(configure, points)+1) < 6)//0-5
        {
            ShowIcon();
            NGUITools.SetActive(Box1MarkSpr.gameObject, true);
            NGUITools.SetActive(SkillMarkSpr.gameObject, true);
            NGUITools.SetActive(Box2MarkSpr.gameObject, true);
            NGUITools.SetActive(Cue2MarkSpr.gameObject, true);
        }
        else if((MathHelper.Instance.CalculateTechLevel(configure, points) + 1) >= 6 &&
            (MathHelper.Instance.CalculateTechLevel(configure, points) + 1) < 10)//6-9
        {
            ShowIcon();
            NGUITools.SetActive(Box1Spr.gameObject, true);
            // An unlocked box uses the fixed sprite name "box2" instead of its configured icon.
            Box1Spr.spriteName = "box2";
            NGUITools.SetActive(SkillMarkSpr.gameObject,true);
            NGUITools.SetActive(Box2MarkSpr.gameObject, true);
            NGUITools.SetActive(Cue2MarkSpr.gameObject, true);
        }
        else if((MathHelper.Instance.CalculateTechLevel(configure, points) + 1) >= 10 &&
            (MathHelper.Instance.CalculateTechLevel(configure, points) + 1) < 15)//10-14
        {
            ShowIcon();
            NGUITools.SetActive(Box1Spr.gameObject, true);
            Box1Spr.spriteName = "box2";
            NGUITools.SetActive(SkillSpr.gameObject, true);
            NGUITools.SetActive(Box2MarkSpr.gameObject, true);
            NGUITools.SetActive(Cue2MarkSpr.gameObject, true);
        }
        else if((MathHelper.Instance.CalculateTechLevel(configure, points) + 1) >= 15 &&
            (MathHelper.Instance.CalculateTechLevel(configure, points) + 1) < 20)//15-19
        {
            ShowIcon();
            NGUITools.SetActive(Box1Spr.gameObject, true);
            NGUITools.SetActive(SkillSpr.gameObject,true);
            Box1Spr.spriteName = "box2";
            NGUITools.SetActive(Box2Spr.gameObject, true);
            Box2Spr.spriteName = "box2";
            NGUITools.SetActive(Cue2MarkSpr.gameObject,true);
        }
        else if((MathHelper.Instance.CalculateTechLevel(configure, points) + 1) >= 20)//20
        {
            ShowIcon();
            NGUITools.SetActive(Box1Spr.gameObject, true);
            Box1Spr.spriteName = "box2";
            NGUITools.SetActive(SkillSpr.gameObject, true);
            NGUITools.SetActive(Box2Spr.gameObject, true);
            Box2Spr.spriteName = "box2";
            NGUITools.SetActive(Cue2Spr.gameObject, true);
        }
    }

    /// <summary>
    /// 隐藏所有图片控件
    /// </summary>
    public void ShowIcon()
    {
        // Despite the name, this turns every reward sprite and mark sprite off; SetIconShow relies
        // on this reset before it enables the ones for the current stage.
        NGUITools.SetActive(Box1Spr.gameObject, false);
        NGUITools.SetActive(SkillSpr.gameObject, false);
        NGUITools.SetActive(Box2Spr.gameObject, false);
        NGUITools.SetActive(Cue2Spr.gameObject, false);

        NGUITools.SetActive(Box1MarkSpr.gameObject, false);
        NGUITools.SetActive(SkillMarkSpr.gameObject, false);
        NGUITools.SetActive(Box2MarkSpr.gameObject, false);
        NGUITools.SetActive(Cue2MarkSpr.gameObject, false);
    }

}
