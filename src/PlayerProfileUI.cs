/*
 * Fills the current player's profile popup each time Show runs. The data comes from
 * PlayerDataManager's current role data and JsonManager's configuration, and covers the head icon,
 * VIP and level, experience bar, contest statistics, best trophy, equipped cue, talent bonuses and
 * country flag. Init sets the order of these steps. InitCues and SetCuesEffectShow draw the cue
 * panel. InitTealent fills the bonus fields, and SetCuesAddition reuses them. Most press handlers
 * open the shared ItemTipsUI next to a given transform with a localized text. RefreshCuesTexture
 * redraws only the cue panel for another cue id.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 玩家信息
/// </summary>
public class PlayerProfileUI : PopUpMenuBaseUI
{
    public UITexture HeadIcon;
    public UISprite VipIcon;
    public UILabel Level;
    public UISprite LevelBG;
    public UILabel Rolename;
    public UIProgressBar progressbar;
    public UILabel progressBarValue;
    public UILabel TotalWinning;
    public UILabel GamesWon;
    public UILabel WinPercentate;
    public UILabel WinStreak;
    public UILabel BallsPotted;
    public Transform CoinsIcon;
    public UISprite TrophyIcon;
    public GameObject TrophyMark;
    public UILabel TrophyLabel;
    public UITexture CountryTexture;
    public UILabel CuesName;
    public UITexture CuesIcon;
    public UILabel CuesForcePoint;
    public UILabel CuesAimPoint;
    public UILabel CuesSpinPoint;
    public UILabel CuesTimePoint;
    public UILabel CuesTracePoint;
    public UILabel CuesForceValue;
    public UILabel CuesAimValue;
    public UILabel CuesSpinValue;
    public UILabel CuesTimeValue;
    public UILabel CuesTraceValue;
    public UILabel CuesForceAdd;
    public UILabel CuesAimAdd;
    public UILabel CuesSpinAdd;
    public UILabel CuesTimeAdd;
    public UILabel CuesTraceAdd;

    public UISprite CuesAni1;
    public UISprite CuesAni2;
    public UISpriteAnimation CuesSprAni1;
    public UISpriteAnimation CuesSprAni2;
    public UIAtlas Atlas1;
    public UIAtlas Atlas2;
    public Transform FreeAndLine;
    public GameObject Free;
    public GameObject Line;

    public UILabel ForceAddition;
    public UILabel AimAddition;
    public UILabel TraceAddition;
    public UILabel SpinAddition;
    public UILabel TimesAddition;
    public UILabel ExpAddition;
    public UILabel ChipAddition;

    public Transform ForceTrans;
    public Transform AimTrans;
    public Transform SpinTrans;
    public Transform TraceTrans;
    public Transform TimeTrans;
    public Transform ExpTrans;
    public Transform CoinTrans;
    public Transform TrophyTrans;
    List<RankConfigure> rankConfigure;
    CueConfigure cueConfigure;
    /// <summary>
    /// trophyIndex indexes both the single-room configure lists and ringConfigure. trophyMaxNum
    /// becomes 1 once GetTrophyNum finds an owned cup.
    /// </summary>
    int trophyIndex;
    int trophyMaxNum;
    /// <summary>
    /// These bonus values are written by MathHelper.CalculateTechAddition through ref parameters.
    /// Both the talent labels and the cue "Add" labels read them.
    /// </summary>
    float forceAddition;
    float aimAddition;
    float traceAddition;
    float spinAddition;
    float timesAddition;
    float expAddition;
    float chipAddition;

    /// <summary>
    /// The localized cue name itself, without the Cues_46 argument that CuesName is formatted with.
    /// </summary>
    string cueName = string.Empty;

    void Awake()
    {
        UIName = "PlayerProfileUI";
    }

    /// <summary>
    /// The labels are filled before base.Show, so the popup opens already populated.
    /// </summary>
    public override void Show()
	{
        rankConfigure = JsonManager.Instance.rankConfigure;
		Init ();

		base.Show ();
	}
	void Init()
	{
        // HeadIcon is assigned inside the callback handed to LoadIcon, not by Init directly.
        PlayerDataManager.Instance.currRoledata.LoadIcon(PlayerDataManager.Instance.currRoledata.userbase.IconUrl, (icon) =>
            {
                HeadIcon.mainTexture = icon;
            });

        // The sprite name is "vip" followed by the level MathHelper derives from the VIP value.
        // For example, level 3 gives "vip3".
        VipIcon.spriteName = "vip" + MathHelper.Instance.GetVipLevel(PlayerDataManager.Instance.currRoledata.userbase.Vip);
        Level.text = PlayerDataManager.Instance.currRoledata.userbase.Level.ToString();

        Rolename.text = PlayerDataManager.Instance.currRoledata.userbase.NickName;

        // Shows progress within the current level. For example, if GetExpByLevel returns 1000 for
        // Level-1 and 1500 for Level, and Exp is 1200, the bar is 200/500 = 0.4 and the next line
        // shows "200/500".
        progressbar.value = (float)((float)(PlayerDataManager.Instance.currRoledata.userbase.Exp - MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level - 1)) / (float)(MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level) - MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level - 1)));
        progressBarValue.text = (PlayerDataManager.Instance.currRoledata.userbase.Exp - MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level - 1)) + "/" + (MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level) - MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level - 1));
        TotalWinning.text = MathHelper.Instance.Get888Comma888FormatString(PlayerDataManager.Instance.currRoledata.playerContestAssets.TotalWinnings).ToString();
        // The shift only happens while x is still 100. After it, x has moved (unless
        // TotalWinning.width is 10), so reopening the profile does not push the icon further.
        if (CoinsIcon.localPosition.x == 100)
        {
            // Moves the coin icon right by the label width minus 10, so it follows the
            // comma-formatted total.
            CoinsIcon.localPosition = new Vector3(CoinsIcon.transform.localPosition.x + TotalWinning.width - 10, CoinsIcon.localPosition.y, 0);
        }
        GamesWon.text = PlayerDataManager.Instance.currRoledata.playerContestAssets.WinGames + " of " + PlayerDataManager.Instance.currRoledata.playerContestAssets.TotalGames;
        // With no wins the text is "0%" and no division happens. This also covers a player with
        // zero total games.
        if (PlayerDataManager.Instance.currRoledata.playerContestAssets.WinGames == 0)
        {
            WinPercentate.text = "0%";
        }
        else
        {
            // ToString("00") rounds the percentage before int.Parse. For example, 7 wins of 9
            // games gives 77.78, then "78", then 78%. A value of 5 becomes "05" and then 5%.
            WinPercentate.text = int.Parse(((float)PlayerDataManager.Instance.currRoledata.playerContestAssets.WinGames / (float)PlayerDataManager.Instance.currRoledata.playerContestAssets.TotalGames * 100).ToString("00")) + "%";
        }
        WinStreak.text = PlayerDataManager.Instance.currRoledata.playerContestAssets.WinStreak.ToString();
        BallsPotted.text = PlayerDataManager.Instance.currRoledata.playerContestAssets.BallsPotted.ToString();
        // GetTrophyNum must run first, because the branch below reads the trophyMaxNum and
        // trophyIndex it sets.
        GetTrophyNum();
        if (trophyMaxNum <= 0)
        {
            // If no owned cup matched, a placeholder is shown: the mark, sprite "1" and language
            // entry 433.
            TrophyMark.SetActive(true);
            TrophyIcon.spriteName = "1";
            TrophyLabel.text = JsonManager.Instance.languageConfigure[433];
        }
        else
        {
            TrophyMark.SetActive(false);
            // The trophy sprite is named by the index itself. The caption is the ring name stored
            // at the same index of ringConfigure.
            TrophyIcon.spriteName = trophyIndex.ToString();
            TrophyLabel.text = JsonManager.Instance.languageConfigure[JsonManager.Instance.ringConfigure[trophyIndex].RingName];
        }
        InitCues(PlayerDataManager.Instance.currRoledata.userbase.UsingCue);
        InitTealent(PlayerDataManager.Instance.currRoledata.playerTechAssets);

        RefreshCountry();
    }
    /// <summary>
    /// Fills the cue panel for the given cue id. Profile setup uses the equipped cue, and
    /// RefreshCuesTexture can pass any other id.
    /// </summary>
    void InitCues(int cueid)
    {
        CueConfigure cues = JsonManager.Instance.findCueByID(cueid);

        // The cue's language entry is a format string, and the Cues_46 text is inserted into it.
        CuesName.text = string.Format( JsonManager.Instance.languageConfigure[cues.Name], JsonManager.Instance.languageConfigure[(int)eLanguageIndex.Cues_46]);
        // The x of -576 is scaled by the screen ratio only while it still has that value, so
        // repeated calls do not scale it twice.
        if (CuesName.transform.localPosition.x == -576)
        {
            CuesName.transform.localPosition = new Vector3(CuesName.transform.localPosition.x *UIManager.screenRationToNormal, CuesName.transform.localPosition.y, 0);
        }
        // Free and Line are placed 50 units right of the name's end. For example, x -576 with
        // width 200 gives -326.
        FreeAndLine.transform.localPosition = new Vector3(CuesName.transform.localPosition.x + CuesName.width + 50, FreeAndLine.transform.localPosition.y, 0);

        cueName = JsonManager.Instance.languageConfigure[JsonManager.Instance.findCueByID(cueid).Name];
        // Loads the texture from the Resources path "Texture/Cues/<id>", for example
        // "Texture/Cues/203". Unity's Resources.Load returns null when no such asset exists.
        CuesIcon.mainTexture = Resources.Load<Texture2D>("Texture/Cues/" + cueid);
        SetCuesEffectShow(cueid);

        // The Point labels get the text JsonManager builds from each attribute. The Value labels
        // below show the raw numbers.
        CuesForcePoint.text =JsonManager.Instance.GetAttributeStr(cues.Force);
        CuesAimPoint.text = JsonManager.Instance.GetAttributeStr(cues.Aim);
        CuesSpinPoint.text = JsonManager.Instance.GetAttributeStr(cues.Spin);
        CuesTimePoint.text = JsonManager.Instance.GetAttributeStr(cues.Time);
        CuesTracePoint.text = JsonManager.Instance.GetAttributeStr(cues.Trace);

        CuesForceValue.text = cues.Force.ToString();
        CuesAimValue.text = cues.Aim.ToString();
        CuesSpinValue.text = cues.Spin.ToString();
        CuesTimeValue.text = cues.Time.ToString();
        CuesTraceValue.text = cues.Trace.ToString();

        // A blue cue shows only Free, a red or gold cue shows both Free and Line, and any other
        // color hides both.
        if (cues.Color == (int)eCueColor.CUE_BLUE)
        {
            Free.SetActive(true);
            Line.SetActive(false);
        }
        else if (cues.Color == (int)eCueColor.CUE_RED || cues.Color == (int)eCueColor.CUE_GOLD)
        {
            Free.SetActive(true);
            Line.SetActive(true);
        }
        else
        {
            Free.SetActive(false);
            Line.SetActive(false);
        }
    }
    void InitTealent(PlayerTechAssets techAssets)
    {
        // Fills the seven bonus fields from the player's tech assets. The label lines below only
        // format them.
        MathHelper.Instance.CalculateTechAddition(techAssets, ref forceAddition, ref aimAddition, ref traceAddition, ref spinAddition, ref timesAddition, ref expAddition, ref chipAddition);
        // A label shows "+value" only for a positive bonus. Zero or negative values clear it.
        ForceAddition.text = forceAddition > 0 ? "+" + forceAddition : string.Empty;
        AimAddition.text = aimAddition > 0 ? "+" + aimAddition : string.Empty;
        TraceAddition.text =traceAddition > 0 ? "+" + traceAddition : string.Empty;
        SpinAddition.text = spinAddition > 0 ? "+" + spinAddition : string.Empty;
        TimesAddition.text = timesAddition > 0 ? "+" + timesAddition : string.Empty;
        // Experience is a fraction shown as a percent. For example, 0.5 is shown as "+50%".
        ExpAddition.text = expAddition > 0 ? "+" + expAddition * 100 + "%" : string.Empty;
        // The coin bonus is a percent with no plus sign, followed by the localized Coins_401 text.
        // For example, 0.5 gives "50%" plus that text.
        ChipAddition.text = chipAddition > 0 ? chipAddition * 100 + "%" + JsonManager.Instance.languageConfigure[(int)eLanguageIndex.Coins_401] : string.Empty;

        // Must come after CalculateTechAddition, since it copies the bonus fields just computed.
        SetCuesAddition();
    }
    /// <summary>
    /// Copies five of the bonuses onto the cue panel. InitCues does not call this, so after
    /// RefreshCuesTexture these labels keep the values from the last InitTealent.
    /// </summary>
    void SetCuesAddition()
    {
        CuesForceAdd.text = forceAddition > 0 ? "+" + forceAddition : string.Empty;
        CuesAimAdd.text = aimAddition > 0 ? "+" + aimAddition : string.Empty;
        CuesSpinAdd.text = spinAddition > 0 ? "+" + spinAddition : string.Empty;
        CuesTimeAdd.text = timesAddition > 0 ? "+" + timesAddition : string.Empty;
        CuesTraceAdd.text = traceAddition > 0 ? "+" + traceAddition : string.Empty;
    }
    //赛场免杆次数
    public void OnPressFreeButtonHandler()
    {
        // ItemTipsUI is created at the Free object's transform. It is then fetched by name to set
        // its text from a language index and place it in UP mode.
        UIManager.Instance.CreateUI("ItemTipsUI", Free.transform, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init((int)eLanguageIndex.FreeInformation_631, ItemTipsMode.UP);
    }
    //赛场免持线次数
    public void OnPressLineButtonHandler()
    {
        UIManager.Instance.CreateUI("ItemTipsUI", Line.transform, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init((int)eLanguageIndex.LineInformation_632, ItemTipsMode.UP);
    }

    public void OnPressForceAddHandler()
    {
        // The tip text is the master-information format string with the Levelname_711 text
        // inserted.
        UIManager.Instance.CreateUI("ItemTipsUI", CuesForceAdd.transform, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init(string.Format(JsonManager.Instance.languageConfigure[(int)eLanguageIndex.MasterInformationForceLevel_635],  JsonManager.Instance.languageConfigure[(int)eLanguageIndex.Levelname_711]), ItemTipsMode.UP);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).transform.localPosition = new Vector3(-125, 0, 0);
    }
    public void OnPressAimAddHandler()
    {
        UIManager.Instance.CreateUI("ItemTipsUI", CuesAimAdd.transform, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init(string.Format(JsonManager.Instance.languageConfigure[(int)eLanguageIndex.MasterInformationAimLevel_636], JsonManager.Instance.languageConfigure[(int)eLanguageIndex.Levelname_711]), ItemTipsMode.UP);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).transform.localPosition = new Vector3(-125, 0, 0);
    }
    public void OnPressSpinAddHandler()
    {
        UIManager.Instance.CreateUI("ItemTipsUI", CuesSpinAdd.transform, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init(string.Format(JsonManager.Instance.languageConfigure[(int)eLanguageIndex.MasterInformationSpinLevel_637],  JsonManager.Instance.languageConfigure[(int)eLanguageIndex.Levelname_711]), ItemTipsMode.UP);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).transform.localPosition = new Vector3(-125, 0, 0);
    }
    public void OnPressTraceAddHandler()
    {
        UIManager.Instance.CreateUI("ItemTipsUI", CuesTraceAdd.transform, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init(string.Format(JsonManager.Instance.languageConfigure[(int)eLanguageIndex.MasterInformationTraceLevel_638], JsonManager.Instance.languageConfigure[(int)eLanguageIndex.Levelname_711]), ItemTipsMode.UP);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).transform.localPosition = new Vector3(-125, 0, 0);
    }
    public void OnPressTimeAddHandler()
    {
        UIManager.Instance.CreateUI("ItemTipsUI", CuesTimeAdd.transform, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init(string.Format(JsonManager.Instance.languageConfigure[(int)eLanguageIndex.MasterInformationTimeLevel_639],  JsonManager.Instance.languageConfigure[(int)eLanguageIndex.Levelname_711]), ItemTipsMode.UP);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).transform.localPosition = new Vector3(-125, 0, 0);
    }
    /// <summary>
    /// Unlike the cue "Add" handlers, the handlers from here on do not change the tip's position
    /// after Init.
    /// </summary>
    public void OnPressForceTransHandler()
    {
        UIManager.Instance.CreateUI("ItemTipsUI", ForceTrans, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init(string.Format(JsonManager.Instance.languageConfigure[(int)eLanguageIndex.MasterInformationForceSpeed_640],  JsonManager.Instance.languageConfigure[(int)eLanguageIndex.Levelname_711]), ItemTipsMode.UP);
    }
    public void OnPressAimTransHandler()
    {
        UIManager.Instance.CreateUI("ItemTipsUI", AimTrans, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init(string.Format(JsonManager.Instance.languageConfigure[(int)eLanguageIndex.MasterInformationSpinSpeed_641],  JsonManager.Instance.languageConfigure[(int)eLanguageIndex.Levelname_711]), ItemTipsMode.UP);
    }
    public void OnPressSpinTransHandler()
    {
        UIManager.Instance.CreateUI("ItemTipsUI", SpinTrans, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init(string.Format(JsonManager.Instance.languageConfigure[(int)eLanguageIndex.MasterInformationTraceSpeed_642],  JsonManager.Instance.languageConfigure[(int)eLanguageIndex.Levelname_711]), ItemTipsMode.UP);
    }
    public void OnPressTraceTransHandler()
    {
        UIManager.Instance.CreateUI("ItemTipsUI", TraceTrans, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init(string.Format(JsonManager.Instance.languageConfigure[(int)eLanguageIndex.MasterInformationTimeSpeed_643],  JsonManager.Instance.languageConfigure[(int)eLanguageIndex.Levelname_711]), ItemTipsMode.UP);
    }
    public void OnPressTimeTransHandler()
    {
        UIManager.Instance.CreateUI("ItemTipsUI", TimeTrans, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init(string.Format(JsonManager.Instance.languageConfigure[(int)eLanguageIndex.MasterInformationRepairSpeed_644],  JsonManager.Instance.languageConfigure[(int)eLanguageIndex.Levelname_711]), ItemTipsMode.UP);
    }

    public void OnPressExpTransHandler()
    {
        UIManager.Instance.CreateUI("ItemTipsUI", ExpTrans, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init(string.Format(JsonManager.Instance.languageConfigure[(int)eLanguageIndex.MasterTalentInformationExpB_645],  JsonManager.Instance.languageConfigure[(int)eLanguageIndex.Levelname_711]), ItemTipsMode.UP);
    }
    public void OnPressCoinTransHandler()
    {
        UIManager.Instance.CreateUI("ItemTipsUI", CoinTrans, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init(string.Format(JsonManager.Instance.languageConfigure[(int)eLanguageIndex.MasterTalentInformationCash_646],  JsonManager.Instance.languageConfigure[(int)eLanguageIndex.Levelname_711]), ItemTipsMode.UP);
    }
    //获奖记录
    public void OnPressTrophyHandler()
    {
        // Opens a tip at TrophyTrans with the MasterAccolades_647 text.
        UIManager.Instance.CreateUI("ItemTipsUI", TrophyTrans, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init((int)eLanguageIndex.MasterAccolades_647, ItemTipsMode.UP);
    }
    //成就
    public void OnPressAchievementHandler()
    {
        // PopUpAchievementUI builds its own content in Awake, so creating it is enough.
        UIManager.Instance.CreateUI("PopUpAchievementUI");
    }

    public void RefreshCountry()
    {
        // When no country texture is loaded yet, the flag keeps whatever it showed before.
        if (PlayerDataManager.Instance.currRoledata.userbase.countryIcon != null)
        {
            CountryTexture.mainTexture = PlayerDataManager.Instance.currRoledata.userbase.countryIcon;
        }
    }

    /// <summary>
    /// Looks for owned cups among the configured rooms. For each 8-ball room index i, it checks
    /// every cup the player has with a Count of at least 1.
    /// </summary>
    void GetTrophyNum()
    {
        for (int i = 0; i < JsonManager.Instance.singleRoomConfigure8Ball.Count; i++)
        {
            for (int j = 0; j < PlayerDataManager.Instance.currRoledata.PlayerCupsAssets.CupsList.Count; j++)
            {
                // The snooker entry at the same index is checked only when the 8-ball CupId does
                // not match this cup.
                if (JsonManager.Instance.singleRoomConfigure8Ball[i].CupId == PlayerDataManager.Instance.currRoledata.PlayerCupsAssets.CupsList[j].Id)
                {
                    if (PlayerDataManager.Instance.currRoledata.PlayerCupsAssets.CupsList[j].Count >= 1)
                    {
                        // Each match overwrites trophyIndex, so the highest matching room index
                        // wins. For example, owned cups at indices 1 and 4 leave 4.
                        trophyIndex = i;
                        trophyMaxNum = 1;
                    }
                }
                else if (JsonManager.Instance.singleRoomConfigureSnooker[i].CupId == PlayerDataManager.Instance.currRoledata.PlayerCupsAssets.CupsList[j].Id)
                {
                    if (PlayerDataManager.Instance.currRoledata.PlayerCupsAssets.CupsList[j].Count >= 1)
                    {
                        trophyIndex = i;
                        trophyMaxNum = 1;
                    }
                }
            }
        }
    }
			
	void Destroy()
	{
		// Removes this popup through UIManager by its registered name.
		UIManager.Instance.DestroyUI ("PlayerProfileUI");
	}
    /// <summary>
    /// Chooses the animated effect for a cue and stores its configure for SetCuesEffect.
    /// </summary>
    public void SetCuesEffectShow(int cueid)
    {
        cueConfigure = JsonManager.Instance.findCueByID(cueid);
        // Gold is tested first, so a gold cue whose ID falls in the 201 to 207 range still uses
        // Atlas1 and height 49.
        if (cueConfigure.Color == (int)eCueColor.CUE_GOLD)
        {
            SetCuesEffect(Atlas1);
            CuesIcon.height = 49;
        }
        else if (cueConfigure.ID > 200 && cueConfigure.ID < 208)
        {
            SetCuesEffect(Atlas2);
            CuesIcon.height = 69;
        }
        else
        {
            // Cues with no effect hide all four animation objects, so effects from an earlier cue
            // do not remain.
            CuesIcon.height = 49;
            NGUITools.SetActive(CuesAni1.gameObject, false);
            NGUITools.SetActive(CuesAni2.gameObject, false);
            NGUITools.SetActive(CuesSprAni1.gameObject, false);
            NGUITools.SetActive(CuesSprAni2.gameObject, false);
        }
    }

    /// <summary>
    /// Depends on cueConfigure being set by SetCuesEffectShow. Names are built from the cue ID, so
    /// ID 203 gives sprites "203_001" and "203_100" and animation prefixes "203_0" and "203_1".
    /// </summary>
    void SetCuesEffect(UIAtlas atlas)
    {
        NGUITools.SetActive(CuesAni1.gameObject, true);
        NGUITools.SetActive(CuesAni2.gameObject, true);
        NGUITools.SetActive(CuesSprAni1.gameObject, true);
        NGUITools.SetActive(CuesSprAni2.gameObject, true);
        CuesAni1.atlas = atlas;
        CuesAni2.atlas = atlas;
        CuesAni1.spriteName = cueConfigure.ID + "_001";
        CuesAni2.spriteName = cueConfigure.ID + "_100";
        CuesSprAni1.namePrefix = cueConfigure.ID + "_0";
        CuesSprAni2.namePrefix = cueConfigure.ID + "_1";
    }

    public void OnPressOpenCuesUIHadler()
    {
        // The static flag is set before CreateUI, so it already holds false when the shop UI is
        // created.
        ShopCuesUI.IsFristPage = false;
        UIManager.Instance.CreateUI("ShopCuesUI");
    }

    /// <summary>
    /// Only the cue panel is redrawn. Statistics and talent labels stay as they are.
    /// </summary>
    public void RefreshCuesTexture(int cueid)
    {
        InitCues(cueid);
    }
}
