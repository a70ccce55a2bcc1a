/*
 * Runs the matchmaking screen shown before an online single match. The local player appears on one
 * side, a cycling placeholder head on the other until the opponent's icon arrives, and a pot
 * counter sits between them. Show fills player one, sets the entry fee and starts matching.
 * FixedUpdate then runs a 30-second timeout, the head-icon wipe and the pot count-up started by
 * Timing. InitRole2Info stops the timeout, reveals the opponent and starts WaitAlpha, which waits
 * for the pot to reach twice EntryFee before loading the game scene for the current game type.
 */
using UnityEngine;
using System.Collections;

public class RoleMatchingUI : BaseUI {

	#region Inspector
	
	public TweenPosition role1TwwenPos1;  //角色1匹配位置动画
	public TweenPosition role1TwwenPos2;  //角色1开始比赛位置动画
	public TweenPosition role2TwwenPos1;  //角色2匹配位置动画
	public TweenPosition role2TwwenPos2;  //角色2开始比赛位置动画
	public TweenPosition fundCountTweenPos; //奖池动画
	public TweenPosition role1FundTweenPos; //玩家1赛金动画
	public TweenPosition role2FundTweenPos; //玩家2赛金动画
	public TweenPosition vsTweenPos; //vs标示动画
	public TweenAlpha role1FundTweenAlpha; //玩家1赛金动画透明度
	public TweenAlpha role2FundTweenAlpha; //玩家2赛金动画透明度
	public TweenAlpha role2MaskAlpha; //玩家2遮罩透明度
	public TweenAlpha role2LevelBG; //Level背景
	
	public ParticleSystemMove Role1Ect; //玩家1赛金动画粒子动画
	public ParticleSystemMove Role2Ect; //玩家2赛金动画粒子动画
	
	public UILabel role1Name; //玩家1名字
	public UILabel role1Level; //玩家1等级
	public UITexture role1icon; //玩家1头像
	
	public UILabel role2Name; //玩家2名字
	public UILabel role2Level; //玩家2等级
	public UITexture role2icon; //玩家2头像
	public UILabel role1Fund; //玩家1赛金
	public UILabel role2Fund; //玩家2赛金
	public UILabel fundCount; //赛金总计
	public Transform fundCountIconTrans; //赛金总计金币位置 - 用于设置粒子ParticleSystemMove的End位置
	public UILabel countdownLabel; //倒计时显示
    public Animator coinsAddAnimator; //金币字体放大动画
    public ParticleSystem coinsAddPar; //金币飞屏粒子特效
	public Transform coinTrans;
	/// <summary>
	/// True from Timing until the displayed pot reaches twice EntryFee.
	/// </summary>
	private bool isTiming = false;
    #endregion

    public Texture2D[] Effect_Coins;
    public Texture2D[] Effect_Match;
    public UITexture EffectCoins;
    private long Prize;
    private float LastPlayTime;
    private bool IsPlay = false;
    private int index;
    /// <summary>
    /// Speed factor for the pot count-up, set in SetEntryFee.
    /// </summary>
    private float multiple;
	
    void Start()
    {
        // The main-menu corner panels are removed here and recreated only on timeout.
        if (UIManager.Instance.ContainsUI("MainLeftBottomUI"))
        {
            UIManager.Instance.DestroyUI("MainLeftBottomUI");
        }
        if (UIManager.Instance.ContainsUI("MainRightTopUI"))
        {
            UIManager.Instance.DestroyUI("MainRightTopUI");
        }
        if (UIManager.Instance.ContainsUI("MainLeftTopUI"))
        {
            UIManager.Instance.DestroyUI("MainLeftTopUI");
        }
		role2MaskAlpha.gameObject.SetActive(false);
		role2LevelBG.gameObject.SetActive(false);
		// Random.Range with integers excludes its upper bound, so the index always falls inside
		// the array.
		if(TipsLanguageIndexArr.Length > 0)
		{
			Tips.text = JsonManager.Instance.languageConfigure[TipsLanguageIndexArr[UnityEngine.Random.Range(0,TipsLanguageIndexArr.Length)]];
			TipsAlpha.PlayForward();
		}
	}
	
	public UILabel Tips;
	public TweenAlpha TipsAlpha;
	public int[] TipsLanguageIndexArr;

    /// <summary>
    /// Cleared by InitRole2Info once an opponent is found, which stops the timeout check.
    /// </summary>
    public bool isCountdown = true;
    /// <summary>
    /// A value of -1 means not started; the first FixedUpdate records the start time.
    /// </summary>
    float timer = -1;
	float lastTime = -1;
    private long addvalue = 2;
    void FixedUpdate()
    {
        if (isCountdown)
        {
            if (timer < 0f)
            {
                timer = Time.time;
            }
            // Counts down in whole seconds. Starting at 10.0, a time of 25.7 gives 30 − 15 = 15.
            // At 40.0 it reaches 0 and the timeout branch runs.
            int seconds = 30 - (int)(Time.time - timer);
            if (seconds <= 0)
            {
                //超时移除RoleMatchingUI
                UIManager.Instance.DestroyUI("RoleMatchingUI");
                //超时创建界面
                
                UIManager.Instance.CreateUI("MainLeftBottomUI", UIManager.Instance.LeftBottom);
                UIManager.Instance.CreateUI("MainRightTopUI", UIManager.Instance.RightTop);
                UIManager.Instance.CreateUI("MainLeftTopUI", UIManager.Instance.LeftTop);
				if(UIManager.Instance.ContainsUI ("MainBG"))
				{
					(UIManager.Instance.GetUI("MainBG") as MainBG).ShowDefalutBG();
				}
				// The centre panel is recreated in 3D or 2D form to match the current panel type.
				// The stopped sound uses the same id Show started.
				if (DataManager.Instance.uiPanelType == UIPanelType.UIType_3D)
                {
                    UIManager.Instance.CreateUI("MainSingleMatch3DUI", UIManager.Instance.Center3D);
                }
                else if(DataManager.Instance.uiPanelType == UIPanelType.UIType_2D)
                {
                    UIManager.Instance.CreateUI("MainCenter2DUI", UIManager.Instance.LeftTop);
                }
				AudioManager.Instance.StopSound(12);
				
				AnalyticsManager.Instance.LogScreen("MatchTimeOut");
            }
         }
        
        // Until the opponent's icon is known, placeholder heads keep cycling. After that, a wipe
        // reveals the icon with a per-step speed of 1/(elapsed × 10 + 10): 0.1 at first, then 0.05
        // one second later.
        if(enemyHeadIcon == null)
        {
            UpdateTexturePos();
        }
        else
        {
            if(GotEnemyHeadTime < 0)
            {
                GotEnemyHeadTime = Time.time;
            }
            GotEnemyTexture(1f/((Time.time - GotEnemyHeadTime) * 10 + 10));
        }

        if (isTiming)
        {
            // Nothing counts during the first AnimatePlayDeltaTime seconds after Timing.
            if(Time.time - lastTime < AnimatePlayDeltaTime)
            {
                return;
            }
            if(!coinsAddAnimator.enabled)
            {
                coinsAddAnimator.enabled = true;
            }
            // Example: a fee of 500 with a reference fee of 100 gives multiple 5. The count then
            // grows 200 per second after the 0.8-second delay, so a 1000 pot completes 5.8 seconds
            // after Timing.
            TotalNum = (long)((Time.time - lastTime - AnimatePlayDeltaTime) * 40 * multiple);
            // Once the count passes the pot, the exact pot value is shown, the coin particles stop
            // and counting ends.
            if (TotalNum >= EntryFee * 2)
            {
                fundCount.text = MathHelper.Instance.Get888Comma888FormatString(EntryFee * 2);
                coinsAddPar.Stop();
                isTiming = false;
            }
            else
            {
                fundCount.text = MathHelper.Instance.Get888Comma888FormatString(TotalNum);
            }
        }
		else
		{
			// After counting ends, the coin animator is switched off and the coin's scale reset,
			// once more than 0.6 seconds have passed beyond the delay.
			if(coinsAddAnimator.enabled && Time.time - lastTime - AnimatePlayDeltaTime > .6f)
			{
	           	coinsAddAnimator.enabled = false;
				coinTrans.localScale = Vector3.one;
			}
      	}
    }
	
	/// <summary>
	/// One Rect is reused for both uvRect assignments instead of creating a new one each step.
	/// </summary>
	private Rect tempRect = new Rect();
	public UITexture tex1;
	public UITexture tex2;
	public UITexture Mark;
	public Texture2D[] headIcons;
	private Texture2D enemyHeadIcon;
	private long TotalNum = 0;
	/// <summary>
	/// Sends particles from both heads to the pot icon and records the start time that FixedUpdate
	/// and WaitAlpha's count depend on.
	/// </summary>
	public void Timing()
    {
		isTiming = true;
        Role1Ect.Play(role1icon.transform, fundCountIconTrans, 10);
        Role2Ect.Play(role2icon.transform, fundCountIconTrans, 10);
        coinsAddPar.Play();
        lastTime = Time.time;
    }
	
    private float AnimatePlayDeltaTime = .8f;
	
    /// <summary>
    /// SetEntryFee(0) takes the fee from room configuration. GetEnemyInfo then starts the search
    /// while the intro tweens play.
    /// </summary>
    public override void Show()
    {
        EffectCoins.gameObject.SetActive(false);
        AudioManager.Instance.PlaySound(12, .5f);
        InitRole1Info();
        SetEntryFee(0);
        GetEnemyInfo();
        role1TwwenPos1.PlayForward();
        role2TwwenPos1.PlayForward();
        countdownLabel.text = string.Empty;
    }
    /// <summary>
    /// Plays every tween in reverse, including those only started by WaitPlay.
    /// </summary>
    public override void Hide()
    {
        role1TwwenPos1.PlayReverse();
        role2TwwenPos1.PlayReverse();
		role2LevelBG.PlayReverse();
		vsTweenPos.PlayReverse();
		role2MaskAlpha.PlayReverse();
        role1TwwenPos2.PlayReverse();
        role2TwwenPos2.PlayReverse();
        fundCountTweenPos.PlayReverse();
        role1FundTweenPos.PlayReverse();
        role2FundTweenPos.PlayReverse();
        role1FundTweenAlpha.PlayReverse();
        role2FundTweenAlpha.PlayReverse();
    }
    /// <summary>
    /// Plays the matched-state tweens and hides the tip once an opponent is shown.
    /// </summary>
    private void WaitPlay()
    {
		vsTweenPos.PlayForward();
		role2MaskAlpha.gameObject.SetActive(true);
		role2MaskAlpha.PlayForward();
        role1TwwenPos2.PlayForward();
        role2TwwenPos2.PlayForward();
        fundCountTweenPos.PlayForward();
        role1FundTweenPos.PlayForward();
        role2FundTweenPos.PlayForward();
		Tips.gameObject.SetActive(false);
    }
    /// <summary>
    /// Scene load waits until the pot counter reaches twice the entry fee, which Timing() starts.
    /// </summary>
    System.Collections.IEnumerator WaitAlpha()
    {
        while (TotalNum < EntryFee * 2)
        {
            yield return null;
        }
        // Any game type other than snooker or side pocket loads "PhysicsTest". Every branch
        // initialises per-game achievements after the scene loads.
        yield return new WaitForSeconds(1.5f);

        if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
        {
            GameScenesManager.Instance.LoadScene("Snooker", delegate()
            {
                AchievementManager.Instance.InitPerGame(false);
            });
        }
        else if (DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
        {
            GameScenesManager.Instance.LoadScene("SideScene", delegate()
            {
                AchievementManager.Instance.InitPerGame(false);
            });
        }
        else
        {
            GameScenesManager.Instance.LoadScene("PhysicsTest", delegate()
            {
                AchievementManager.Instance.InitPerGame(false);
            });
        }
    }

    /// <summary>
    /// The icon arrives through a callback, so the name and level appear first.
    /// </summary>
    public void InitRole1Info()
    {
        role1Name.text = PlayerDataManager.Instance.currRoledata.userbase.NickName;
        role1Level.text = PlayerDataManager.Instance.currRoledata.userbase.Level.ToString();
        PlayerDataManager.Instance.currRoledata.LoadIcon(
            PlayerDataManager.Instance.currRoledata.userbase.IconUrl,
            delegate(Texture2D icon)
            {
                role1icon.mainTexture = icon;
            });
    }
	
	/// <summary>
	/// Static, so the value persists across instances. FixedUpdate and WaitAlpha both compare
	/// against twice this amount.
	/// </summary>
	public static long EntryFee = 0;
    /// <summary>
    /// A fee of 0 means use the room configuration for the current game type at SingleRoomIndex;
    /// any other value overrides it. For game types not listed here, EntryFee keeps its previous
    /// value.
    /// </summary>
    public void SetEntryFee(long fee)
    {
        if (DataManager.Instance.GameType == GameType.SingleOnline8Ball)
        {
            if(fee == 0)
            {
                EntryFee = JsonManager.Instance.singleRoomConfigure8Ball[NewGameManager.Instance.SingleRoomIndex].Entryfee;
            }
            else
            {
                EntryFee = fee;
            }
        }
        else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
        {
            if (fee == 0)
            {
                EntryFee = JsonManager.Instance.singleRoomConfigureSnooker[NewGameManager.Instance.SingleRoomIndex].Entryfee;
            }
            else
            {
                EntryFee = fee;
            }
        }
        else if (DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
        {
            if (fee == 0)
            {
                EntryFee = JsonManager.Instance.singleRoomConfigure9Ball[NewGameManager.Instance.SingleRoomIndex].Entryfee;
            }
            else
            {
                EntryFee = fee;
            }
        }
        fundCount.text = "0";
        Prize = EntryFee * 2;
		role2Fund.text = role1Fund.text = MathHelper.Instance.Get888Comma888FormatString(EntryFee);
        // The speed factor is relative to the fee of 8-ball room 1, so larger pots count up
        // proportionally faster. A fee of 0 gives a factor of 0, and the counter then stops at
        // once because 0 already meets the target.
        multiple = EntryFee / (float)(JsonManager.Instance.singleRoomConfigure8Ball[1].Entryfee);
    }
    public void GetEnemyInfo()
    {
        // The tutorial path only clears the tutorial flag and forces maximum AI level; it starts
        // no search here.
        if (TutorialLogicHelper.Instance.IsTutorial)
        {
            TutorialLogicHelper.Instance.IsTutorial = false;
			MathHelper.Instance.ForceAIlevelMax = true;
        }
        else
        {
			MathHelper.Instance.ForceAIlevelMax = false;
            // A player on a streak of four or more wins gets a one-in-five chance of a failed
            // match result, built and handled locally with a zero fee, instead of a search.
            if (PlayerDataManager.Instance.currRoledata.playerContestAssets.WinStreak >= 4 && UnityEngine.Random.Range(0, 5) < 1)
            {
                Protocol.RltSingleRoomMatchResult protocol = new Protocol.RltSingleRoomMatchResult();
                protocol.EntryFee = 0;
                protocol.Rlt = "Faild";
                protocol.handler();
            }
            else
            {
                if (DataManager.Instance.GameType == GameType.SingleOnline8Ball)
                {
                    PlayerIORoomSessionManager.Instance.MatchSingleEnemy(JsonManager.Instance.singleRoomConfigure8Ball[NewGameManager.Instance.SingleRoomIndex].RoomType);
                }
                else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
                {
                    PlayerIORoomSessionManager.Instance.MatchSingleEnemy(JsonManager.Instance.singleRoomConfigureSnooker[NewGameManager.Instance.SingleRoomIndex].RoomType);
                }
                else if (DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
                {
                    // Side pocket joins a match room by name; the other two game types request a
                    // match with their room type.
                    PlayerIOMatchRoomSessionManager.Instance.JoinMatchRoom("NineBallMatchRoom");
                }
            }
        }
    }
    public void InitRole2Info(string rolename, string roleLevel)
    {
        // Stops the timeout, since an opponent has been found.
        isCountdown = false;
        // An empty URL or one of the listed values loads a bundled texture chosen by
        // GetPlayerHead. Other URLs load remotely, and both paths then run the same reveal
        // sequence. Setting enemyHeadIcon also switches FixedUpdate from cycling to revealing.
        if (string.IsNullOrEmpty(PlayerDataManager.Instance.netWorkRoledata.userbase.IconUrl) || PlayerDataManager.Instance.netWorkRoledata.userbase.IconUrl.Equals("X") || PlayerDataManager.Instance.netWorkRoledata.userbase.IconUrl.Equals("M1") || PlayerDataManager.Instance.netWorkRoledata.userbase.IconUrl.Equals("M2"))
        {
            enemyHeadIcon = Resources.Load<Texture2D>("Texture/" + PlayerDataManager.Instance.currRoledata.GetPlayerHead(PlayerDataManager.Instance.netWorkRoledata.userbase.IconUrl));
            role2Name.text = rolename;
            role2Level.text = roleLevel;
            StartCoroutine(ShowRole2Level());
            AudioManager.Instance.StopSound(12);
            AudioManager.Instance.PlaySound(13, 0.6f);
            WaitPlay();
            StartCoroutine(WaitAlpha());
        }
        else
        {
            PlayerDataManager.Instance.netWorkRoledata.LoadIcon(
            PlayerDataManager.Instance.netWorkRoledata.userbase.IconUrl,
            delegate(Texture2D icon)
            {
                enemyHeadIcon = icon;
                role2Name.text = rolename;
                role2Level.text = roleLevel;
                StartCoroutine(ShowRole2Level());
                AudioManager.Instance.StopSound(12);
                AudioManager.Instance.PlaySound(13, 0.6f);
                WaitPlay();
                StartCoroutine(WaitAlpha());
            }, 5);
        }
    }
	
	/// <summary>
	/// Post-increment with modulo cycles through headIcons endlessly, starting at index 3.
	/// </summary>
	private int lastHeadIcon = 3;
	/// <summary>
	/// tex1 grows by 0.1 per step while tex2 shrinks by the same amount, so after four steps tex1
	/// is at 0.4 and tex2 at 0.6. When tex1 is full, tex2 takes its texture and tex1 starts over
	/// with the next placeholder. Both share a UV rect offset by tex1's fill.
	/// </summary>
	public void UpdateTexturePos()
    {
        if (tex1.fillAmount >= 1f)
        {
            tex1.fillAmount = 0;
            tex2.mainTexture = tex1.mainTexture;

            tex1.mainTexture = headIcons[lastHeadIcon++ % (headIcons.Length)];
        }
        else
        {
            tex1.fillAmount += 0.1f;
        }
        tex2.fillAmount = Mathf.Max(1f - tex1.fillAmount, 0);
        tempRect.Set(0, tex1.fillAmount, 1, 1);
        tex1.uvRect = tempRect;
        tex2.uvRect = tempRect;
    }

    float GotEnemyHeadTime = -1;
    public void GotEnemyTexture(float speed)
    {
        // Stops once the enemy icon sits in tex2. That takes one completed wipe to put it into
        // tex1, then another completion to copy it across; the mark is hidden at the first
        // completion.
        if(tex2.mainTexture == enemyHeadIcon)
        {
            return;
        }
        if (tex1.fillAmount >= 1f)
        {
            tex1.fillAmount = 0;
            tex2.mainTexture = tex1.mainTexture;
            Mark.gameObject.SetActive(false);
            tex1.mainTexture = enemyHeadIcon;
        }
        else
        {
            tex1.fillAmount += speed;
        }
        tex2.fillAmount = Mathf.Max(1f - tex1.fillAmount, 0);
        tempRect.Set(0, tex1.fillAmount, 1, 1);
        tex1.uvRect = tempRect;
        tex2.uvRect = tempRect;
    }
    System.Collections.IEnumerator ShowRole2Level()
    {
        // A short delay before the opponent's level background appears and fades in.
        yield return new WaitForSeconds(.1f);
        role2LevelBG.gameObject.SetActive(true);
		role2LevelBG.PlayForward();
    }
}
