/*
 * Drives one room card in a horizontally scrolling room picker. InitRoomInfo picks the room list
 * for the current game type and fills the card's textures, fee and prize text, fee badges and cup
 * progress, and greys the card out when the player's level is below the room's. A tap goes to
 * OnPressEnterHandler, which centers the card in the MainSingleMatch3DUI scroll view or, if it is
 * already centered, calls Enter to check level and coins and switch to the matching screen.
 * OnPressHelpHandler starts a flip animation that Update plays frame by frame between the two
 * faces in Trans.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

public class ContestButtonComponentUI : BaseUI
{
    /// <summary>
    /// The two card faces. Index 0 is shown and index 1 hidden at Start, and Rotate turns and swaps
    /// both.
    /// </summary>
    public Transform[] Trans;

	public UIButton EnterButton;
	public UIButton InfoButton;

	public string roomType;
	public UITexture uiBG;
	public UISprite areaIcon;
	public UISprite ringIcon;
	public UILabel ringtitlelabel;
	public UIProgressBar progressbar;
	public UILabel ringnum;
	public UILabel prizeValue;
	public Transform prizeLabel;
	public UILabel playersOnlineLabel;
    public UILabel entryeffLabel;
    public Transform entryFeeIcon;
    public Transform EntryFeeLabel;
    public Transform prizeIcon;
	public UILabel rulesLabel;
	public UILabel desLabel;
	public UITexture backTexture;
	public GameObject haveChanceForBox;
    public GameObject entryFeeNode;
    public GameObject GameFeeNode;
    public GameObject RulesObj;
    public GameObject Line1;
    public GameObject Line2;
    public GameObject Line3;
    //锁
    public GameObject UnklockObj;
    public UILabel UnlockLevel;
    public UITexture UnlockBG;

    public UILabel gameFeeLabel;
    public GameObject halfObj;
    public GameObject FreeObj;
    public UILabel FreeLabel;

	/// <summary>
	/// Loop counter kept as a field and reused by Rotate on every frame.
	/// </summary>
	private int i;
    /// <summary>
    /// Frames elapsed in the current flip. It reaches 30 at the end of a flip and is then reset to
    /// 0.
    /// </summary>
    private int count;
	private bool IsRotating=false;

	private List<RingConfigure> ringConfigure;
	/// <summary>
	/// Stays null until InitRoomInfo runs. Enter and InitCupsData index into it with myIndex, so
	/// InitRoomInfo must come first.
	/// </summary>
	private List<SingleRoomUIInfoConfigure> roomUIInfos = null;
	
	/// <summary>
	/// Position of this card's room in roomUIInfos. InitRoomInfo sets it, and Enter stores it as
	/// the selected room.
	/// </summary>
	public int myIndex;
    public Transform GameFeeTrans;

    //解锁mask
    public GameObject MaskGameObject;
    public UISprite Willcup;
    public UILabel[] MaskLabel;
    public UISprite[] MaskSprite;
    public UIButton[] MaskBtn;
    public UITexture[] MaskTexture;

    /// <summary>
    /// Starts with the front face visible so the first flip turns from front to back.
    /// </summary>
    void Start()
	{
		NGUITools.SetActive(Trans[0].gameObject,true);
		NGUITools.SetActive(Trans[1].gameObject,false);
	}

	/// <summary>
	/// posX is the card's x offset from the scroll view's center, and its sign is dropped so both
	/// sides shrink alike. Scale = 1 - (logicWidth/defaultWidth - 1)/3 - |posX|/3000. When
	/// logicWidth equals defaultWidth, the centered card gets 1 and a neighbour 1485 away gets 1 -
	/// 0.495 = 0.505.
	/// </summary>
	public void SetScale(float posX)
	{
		if(posX<0)
			posX=-posX;
		
		posX=1-(UIManager.Instance.logicWidth/UIManager.defaultWidth-1)/3-posX/3000;
        
		// Below 0.1 the method returns early and the card keeps whatever scale it had before.
		if(posX<0.1)
			return;
		this.transform.localScale=new Vector3(posX,posX,1);
	}
	
	void Update ()
	{
		Rotate();
	}

	/// <summary>
	/// Each frame turns both faces 6 degrees about Y. At frame 15 (90 degrees, edge-on) their
	/// active states are toggled so the other face becomes visible, and at frame 30 (180 degrees)
	/// the flip stops.
	/// </summary>
	public void Rotate()
	{
		if(IsRotating==false)	return;

		for(i=0;i<2;i++)
		{
			Trans[i].Rotate(new Vector3(0,6,0));
		}
		count++;
		if(count==15)
		{
			for(i=0;i<2;i++)
			{
				NGUITools.SetActive(Trans[i].gameObject,!NGUITools.GetActive(Trans[i].gameObject));
			}
		}
		if(count==30)
		{
			IsRotating=false;
			count=0;
			// At the end of a flip the parent scroll view is moved by Vector3.left.
			UIScrollView uiscrollview_sidepocket=(UIManager.Instance.GetUI("MainSingleMatch3DUI") as MainSingleMatch3DUI).ScrollView;
			uiscrollview_sidepocket.MoveRelative(Vector3.left);
		}
	}

	public void OnPressHelpHandler()
	{
		// A press during a running flip only sets the flag again. It does not reset count, so the
		// flip is not restarted.
		IsRotating=true;
	}

	public void OnPressEnterHandler()
	{
        // A first tap on an off-center card only centers it, and a tap on the centered card enters
        // the room.
        UICenterOnChild centeronchild = (UIManager.Instance.GetUI("MainSingleMatch3DUI") as MainSingleMatch3DUI).CenterOnChild;
        if (centeronchild.centeredObject == this.gameObject)
        {
            Enter();
        }
        else
        {
            centeronchild.CenterOn(this.transform);
        }

        // The END_BACK analytics event is logged at most once, and the state is cleared after
        // either branch.
        if (Eventmanager.Instance.OnState(EventState.END_BACK))
        {
            AnalyticsManager.Instance.CustomEvent("number", "back_playanother", "all", 1);
        }
        Eventmanager.Instance.RemoveState(EventState.END_BACK);
    }

    public void OnPressGameFeeButtonHandler()
    {
        // The tip UI is created before GetUI so that Init finds an existing instance anchored at
        // GameFeeTrans.
        UIManager.Instance.CreateUI("ItemTipsUI", GameFeeTrans, true);
        (UIManager.Instance.GetUI("ItemTipsUI") as ItemTipsUI).Init(633, ItemTipsMode.UP);
    }

	private void Enter()
	{
        //如果玩家没有达到厅的等级
        if (PlayerDataManager.Instance.currRoledata.userbase.Level < roomUIInfos[myIndex].Level)
        {
            return;
        }
		//进入相应比赛
		if(PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins >= roomUIInfos[myIndex].Entryfee)
		{
            NewGameManager.Instance.SingleRoomIndex = myIndex;
            //记录选择的厅
            PlayerPrefs.SetInt(PlayerDataManager.Instance.currRoledata.serverID + "SelectRoom", myIndex);
            // The room ID is the part of RoomType after its first 7 characters, so "ESingle0"
            // gives "0", which parses to 0. A RoomType shorter than 7 characters, or a suffix that
            // is not an integer, throws here.
            ClientServer.Instance.RoomID = int.Parse(roomUIInfos[myIndex].RoomType.Substring(7));
            // Both server clients get the same room ID so either game mode joins the chosen room.
            SnookerClientServer.Instance.RoomID = ClientServer.Instance.RoomID;
            UIManager.Instance.Hide("MainLeftBottomUI");
            UIManager.Instance.Hide("MainRightTopUI");
            UIManager.Instance.Hide("MainLeftTopUI");

            (UIManager.Instance.GetUI("MainSingleMatch3DUI") as MainSingleMatch3DUI).visted = false;
            UIManager.Instance.Hide("MainSingleMatch3DUI");
            UIManager.Instance.CreateUI("RoleMatchingUI");

            if (UIManager.Instance.ContainsUI("MainBG"))
            {
                (UIManager.Instance.GetUI("MainBG") as MainBG).ShowMatchingBG();
            }

            AnalyticsManager.Instance.LogScreen("ClickToMatch");

            // The analytics event depends on the battle count: counts 1 to 9 each log one matching
            // event and other counts log nothing. Count 1 also adds ENTER_SECONDGAME before
            // testing the combined first-game states.
            if (Eventmanager.Instance.BattleCount == 1)
            {
                Eventmanager.Instance.AddState(EventState.ENTER_SECONDGAME);
                if (Eventmanager.Instance.OnState(EventState.FIRST_IN | EventState.ENTER_SECONDGAME))
                {
                    AnalyticsManager.Instance.CustomEvent("number", "play2nd", "firstin", 1);
                    FacebookHandler.Instance.AlikeLog("play2nd", 0);
                }
                if (Eventmanager.Instance.OnState(EventState.FIRST_IN | EventState.WIN_FIRST | EventState.ENTER_SECONDGAME))
                {
                    AnalyticsManager.Instance.CustomEvent("gameresult", "win1st_play2nd", "firstin", 1);
                }
                if (Eventmanager.Instance.OnState(EventState.FIRST_IN | EventState.LOSE_FIRST | EventState.ENTER_SECONDGAME))
                {
                    AnalyticsManager.Instance.CustomEvent("gameresult", "lose1st_play2nd", "firstin", 1);
                }
            }
            if (Eventmanager.Instance.BattleCount == 2)
            {
                FacebookHandler.Instance.AlikeLog("play3rd", 0);
            }
            if (Eventmanager.Instance.BattleCount == 3)
            {
                FacebookHandler.Instance.AlikeLog("play4th", 0);
            }
            if (Eventmanager.Instance.BattleCount == 4)
            {
                FacebookHandler.Instance.AlikeLog("play5th", 0);
            }
            if (Eventmanager.Instance.BattleCount == 5)
            {
                FacebookHandler.Instance.AlikeLog("play6th", 0);
            }
            if (Eventmanager.Instance.BattleCount == 6)
            {
                FacebookHandler.Instance.AlikeLog("play7th", 0);
            }
            if (Eventmanager.Instance.BattleCount == 7)
            {
                FacebookHandler.Instance.AlikeLog("play8th", 0);
            }
            if (Eventmanager.Instance.BattleCount == 8)
            {
                FacebookHandler.Instance.AlikeLog("play9th", 0);
            }
            if (Eventmanager.Instance.BattleCount == 9)
            {
                FacebookHandler.Instance.AlikeLog("play10th", 0);
            }
        }
		else
		{
			// Not enough coins. The warning's first callback opens the shop on its gold tab and
			// closes the warning, and the second callback only closes it.
			WarnningStruct temp = new WarnningStruct(JsonManager.Instance.languageConfigure[420],JsonManager.Instance.languageConfigure[522],delegate(){
				
				UIManager.Instance.CreateUI("ShopUI");
				(UIManager.Instance.GetUI("ShopUI") as ShopUI).OnPressGoldHandler();
				UIManager.Instance.Hide("WarnningUI");
				
			},delegate(){
				
				UIManager.Instance.Hide("WarnningUI");
				
			},1,0);
			WarnningUI.AddWarnning(temp);
		}
	}

	public void InitRoomInfo(int index)
	{
        // For any other game type, roomUIInfos keeps its earlier value.
        if(DataManager.Instance.GameType==GameType.SingleOnline8Ball)
    			roomUIInfos = JsonManager.Instance.singleRoomConfigure8Ball;
        else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
            roomUIInfos = JsonManager.Instance.singleRoomConfigureSnooker;
        else if (DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
            roomUIInfos = JsonManager.Instance.singleRoomConfigure9Ball;
		myIndex = index;
		if(roomUIInfos[index].Chest==false)
		{
			haveChanceForBox.SetActive(false);
		}
		else
		{
			haveChanceForBox.SetActive(true);
		}
        // The room's UIBg name is loaded from Resources under Texture/Lever/ and shared by the
        // card, unlock and back textures.
        uiBG.mainTexture = Resources.Load<Texture2D>("Texture/Lever/" + roomUIInfos[myIndex].UIBg);
        UnlockBG.mainTexture = uiBG.mainTexture;

        Willcup.spriteName = roomUIInfos[myIndex].WillcupID.ToString();
        backTexture.mainTexture = Resources.Load<Texture2D>("Texture/Lever/" + roomUIInfos[myIndex].UIBg);		//背景图片地址

		roomType=roomUIInfos[myIndex].RoomType;

        // The two rooms whose type ends in Single0 use a different fee prefix here and show "2x"
        // instead of a prize amount below.
        if (roomType == "ESingle0" || roomType == "SSingle0")
        {
            entryeffLabel.text = JsonManager.Instance.languageConfigure[680] + MathHelper.Instance.Get888Comma888FormatString(roomUIInfos[myIndex].Entryfee);
        }
        else
        {
            entryeffLabel.text = JsonManager.Instance.languageConfigure[74] + MathHelper.Instance.Get888Comma888FormatString(roomUIInfos[myIndex].Entryfee);
        }
        // Moves the coin icon to x = half the label's width so it follows the length of the fee
        // text.
        entryFeeIcon.localPosition = new Vector3(entryeffLabel.width / 2, entryFeeIcon.localPosition.y, 0);

		// Descriptions 365 and 366 are format strings that take another text entry as their
		// argument, and every other description is used as is.
		if (roomUIInfos [myIndex].Des == 365 || roomUIInfos [myIndex].Des == 366) {
			desLabel.text = string.Format (JsonManager.Instance.languageConfigure [roomUIInfos [myIndex].Des], JsonManager.Instance.languageConfigure [712]);
		} else {
			desLabel.text = JsonManager.Instance.languageConfigure [roomUIInfos [myIndex].Des];
		}

		//规则
		rulesLabel.text=JsonManager.Instance.languageConfigure[roomUIInfos[myIndex].RulesType];

		//宝箱
        NGUITools.SetActive(haveChanceForBox, roomUIInfos[index].Chest);

        // Cup progress is filled in asynchronously, because the player's cup list may not have
        // loaded yet.
        StartCoroutine(InitCupsData());
        // Shows five times the activity's GameFee multiplier with one decimal, so a multiplier of
        // 1 gives "5.0%" and 0.5 gives "2.5%".
        gameFeeLabel.text = (5f * DataManager.Instance.SpecialActivityConf.GameFee).ToString("F1") + "%";
        // The prize shown is twice the entry fee, so an entry fee of 1000 gives 2000.
        long prizeBase = roomUIInfos[myIndex].Entryfee * 2;
        long gameFee = prizeBase / 20;

        // The half-fee marker is hidden here when GameFee is within Eps of 1. Its visibility is
        // decided again in the branch below.
        if (Mathf.Abs(DataManager.Instance.SpecialActivityConf.GameFee - 1) < MathHelper.Instance.Eps)
        {
            NGUITools.SetActive(halfObj, false);
        }
        else
        {
            gameFee /= 2;
        }
        TechnologyConfigure config = JsonManager.Instance.technologyConfigure[(int)ConstTech.AGENT];
        // The AGENT technology level is computed from the player's technology coins. At level 9 or
        // above the card shows the free "0%!" badge in place of the fee label and half marker.
        int level = MathHelper.Instance.CalculateTechLevel(config, PlayerDataManager.Instance.currRoledata.playerTechAssets.Coins);
        if (level >= 9)
        {
            NGUITools.SetActive(halfObj, false);
            NGUITools.SetActive(gameFeeLabel.gameObject, false);
            NGUITools.SetActive(FreeObj, true);
            NGUITools.SetActive(FreeLabel.gameObject, true);
            FreeLabel.text = "0%!";
            gameFee = 0;
        }
        else
        {
            // Below level 9 the half marker is shown whenever GameFee is not exactly 1.0.
            if (DataManager.Instance.SpecialActivityConf.GameFee != 1.0f)
            {
                NGUITools.SetActive(halfObj, true);
            }
            else
            {
                NGUITools.SetActive(halfObj, false);
            }
            NGUITools.SetActive(FreeLabel.gameObject, false);
            NGUITools.SetActive(FreeObj, false);
        }

        prizeValue.text = JsonManager.Instance.languageConfigure[72] + " : " + MathHelper.Instance.Get888Comma888FormatString(prizeBase);
        if (roomType.Equals("ESingle0") || roomType.Equals("SSingle0"))
        {
            prizeValue.text = "2x";
        }
        prizeIcon.localPosition = new Vector3(prizeValue.width / 2, prizeIcon.localPosition.y, 0);

        // Unlocked rooms get normal colors and enabled buttons. Locked rooms are greyed out and
        // show the required level in the unlock label.
        if (PlayerDataManager.Instance.currRoledata.userbase.Level >= roomUIInfos[myIndex].Level)
        {
            NGUITools.SetActive(UnklockObj, false);
            SetUINormalShow();
        }
        else
        {
            SetUIMaskShow();
            NGUITools.SetActive(UnklockObj, true);
            UnlockLevel.text = string.Format(JsonManager.Instance.languageConfigure[520], roomUIInfos[myIndex].Level);
        }

        NGUITools.SetActive(MaskGameObject, false);

        // Side-pocket rooms hide both the cup progress bar and the cup sprite.
        if (DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
        {
            (progressbar).gameObject.SetActive(false);
            (Willcup).gameObject.SetActive(false);
        }
    }

	IEnumerator InitCupsData()
	{
        // Waits one frame at a time until the player's cup list exists. If it never arrives, the
        // coroutine keeps waiting.
        while (PlayerDataManager.Instance.currRoledata.PlayerCupsAssets.CupsList == null)
        {
            yield return null;
        }

        int originalNeedCups = 0;
        // Finds the base cup target for this room's CupId. If several rings match, the last one
        // wins, and if none match the target stays 0.
        for (int k = 0; k < JsonManager.Instance.ringConfigure.Count; k++)
        {
            if (JsonManager.Instance.ringConfigure[k].RingID == roomUIInfos[myIndex].CupId)
            {
                originalNeedCups = JsonManager.Instance.ringConfigure[k].RingMaxProgress;
            }
        }

        // The defaults show no progress, for players without an entry for this cup.
        ringnum.text = "0/" + originalNeedCups;
        progressbar.value = 0;
        ringtitlelabel.text = string.Format(JsonManager.Instance.languageConfigure[397], 0);

        for (int i = 0; i < PlayerDataManager.Instance.currRoledata.PlayerCupsAssets.CupsList.Count; ++i)
        {
            if (roomUIInfos[myIndex].CupId == PlayerDataManager.Instance.currRoledata.PlayerCupsAssets.CupsList[i].Id)
            {
                int progress = PlayerDataManager.Instance.currRoledata.PlayerCupsAssets.CupsList[i].Progress;
                int increase = PlayerDataManager.Instance.currRoledata.PlayerCupsAssets.CupsList[i].Count;
                // The total is the base target plus the player's extra Count. For example, a
                // target of 10, a Count of 2 and Progress 6 give "6/12" and a bar value of 0.5.
                ringnum.text = progress + "/" + (originalNeedCups + increase);
                ringtitlelabel.text = string.Format(JsonManager.Instance.languageConfigure[397], increase);
                progressbar.value = (float)progress / (float)(originalNeedCups + increase);
                break;
            }
        }
    }

    /// <summary>
    /// Dims every listed label, sprite and texture to the same mid grey and disables every listed
    /// button. SetUINormalShow below undoes exactly these changes.
    /// </summary>
    public void SetUIMaskShow()
    {
        for (int m = 0; m < MaskLabel.Length; m++)
        {
            MaskLabel[m].color = new Color(0.43137255f, 0.43137255f, 0.43137255f, 1);
        }
        for (int n = 0; n < MaskSprite.Length; n++)
        {
            MaskSprite[n].color = new Color(0.43137255f, 0.43137255f, 0.43137255f, 1);
        }
        for (int o = 0; o < MaskTexture.Length; o++)
        {
            MaskTexture[o].color = new Color(0.43137255f, 0.43137255f, 0.43137255f, 1);
        }
        for (int k = 0; k < MaskBtn.Length; k++)
        {
            MaskBtn[k].isEnabled = false;
        }
    }
    public void SetUINormalShow()
    {
        for (int m = 0; m < MaskLabel.Length; m++)
        {
            MaskLabel[m].color = Color.white;
        }
        for (int n = 0; n < MaskSprite.Length; n++)
        {
            MaskSprite[n].color = Color.white;
        }
        for (int o = 0; o < MaskTexture.Length; o++)
        {
            MaskTexture[o].color = Color.white;
        }
        for (int k = 0; k < MaskBtn.Length; k++)
        {
            MaskBtn[k].isEnabled = true;
        }
    }
}
