/*
 * Fills and updates the top bar of the match screen for the local player and the opponent:
 * avatars, names, levels, country flags, remaining-ball indicators, score or prize text, turn
 * timers and chat bubbles. Show reads both role records from PlayerDataManager once and sets the
 * static level-progress values. RefreshBallsShow is called from outside whenever ball state should
 * be redrawn, and ShowChatMessage whenever a chat phrase arrives. Update runs every frame in
 * online and tutorial modes, hiding chat bubbles after ChatDeltaTime seconds and drawing both turn
 * timers from DataManager.LeftTime. Most branches key off DataManager.GameType, so a mode not
 * named in a branch leaves those widgets as they were.
 */
using UnityEngine;

public class GameSceneTopPlayerInfoUI : BaseUI
{
	/// <summary>
	/// Indicator slots for the local player's ball group; RefreshBallsShow indexes slots 0 to 6 in
	/// 8-ball modes, so the array must hold at least seven entries.
	/// </summary>
	public UISprite[] MyBallsSprs;

	/// <summary>
	/// Opponent's indicator slots, with the same seven-slot minimum.
	/// </summary>
	public UISprite[] EneBallsSprs;

	public UISprite CostSpr;

	public UISprite MyLevelSpr;

	public UISprite EneLevelSpr;

	public UILabel MyNameLabel;

	public UILabel EneNameLabel;

	public UILabel Score_8Ball;

	public UILabel Score_Snooker;

	public UILabel Score_AllInRound;

	public GameObject LogoIcon;

	public UILabel MyLevelLabel;

	public UILabel EneLevelLabel;

	public UILabel MyTimeLeftLabel;

	public UILabel EneTimeLeftLabel;

	public UITexture MyIconTex;

	public UITexture EneIconTex;

	public UISprite MyTimeStrip;

	public UISprite MyTimeStripBG;

	public UISprite EneTimeStrip;

	public UISprite EneTimeStripBG;

	public GameObject MyChatNode;

	public GameObject EneChatNode;

	public UITexture MyCountry;

	public UITexture EneCountry;

	public UILabel MyChatLabel;

	public UILabel EneChatLabel;

	/// <summary>
	/// Seconds a chat bubble stays up; Update hides a bubble once Time.time is more than this past
	/// its timestamp.
	/// </summary>
	public float ChatDeltaTime = 2f;

	/// <summary>
	/// Time.time stamps written by ShowChatMessage and compared against ChatDeltaTime in Update.
	/// </summary>
	public float LastMyChatTime;

	public float LastEneChatTime;

	public UISprite MyChatSpr;

	public UISprite EneChatSpr;

	/// <summary>
	/// Start of the timer measurement; -1 means unset, and the first Update frame that sees a value
	/// of zero or less replaces it with Time.time. This class writes it only that once, so elapsed
	/// time in the strip fill counts from that frame.
	/// </summary>
	public float LastTime = -1f;

	public UISprite CoinsIcon;

	public UISprite MyMask;

	public UISprite EnMask;

	/// <summary>
	/// Experience inside the current level and the span of that level, both set by Show; being
	/// static, they are shared by every instance and readable without one.
	/// </summary>
	public static long CurrLevelExp;

	public static long CurrLevelTotalExp;

	public static int CurrRoleLevel;

	private void Start()
	{
	}

	public override void Show()
	{
		// The avatar loads asynchronously; the callback assigns the texture whenever it arrives,
		// which may be after Show has returned.
		PlayerDataManager.Instance.currRoledata.LoadIcon(PlayerDataManager.Instance.currRoledata.userbase.IconUrl, delegate(Texture2D icon)
		{
			MyIconTex.mainTexture = icon;
		}, 5f);
		// In tutorial mode the opponent avatar, name and level widgets are hidden and its timer
		// strip emptied, instead of loading an opponent avatar.
		if (DataManager.Instance.GameType == GameType.TutorialMode)
		{
			NGUITools.SetActive(EneIconTex.gameObject, false);
			NGUITools.SetActive(EneNameLabel.gameObject, false);
			NGUITools.SetActive(EneLevelLabel.gameObject, false);
			EneTimeStrip.fillAmount = 0f;
		}
		else
		{
			PlayerDataManager.Instance.netWorkRoledata.LoadIcon(PlayerDataManager.Instance.netWorkRoledata.userbase.IconUrl, delegate(Texture2D icon)
			{
				EneIconTex.mainTexture = icon;
			}, 5f);
		}
		SetScoreShow();
		NGUITools.SetActive(MyChatNode, false);
		NGUITools.SetActive(EneChatNode, false);
		// Default score position; it is moved to y = 22 when Score_AllInRound is shown.
		Score_Snooker.transform.localPosition = new Vector3(0f, 40f, 0f);
		if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.SingleOnlineSnooker || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
		{
			// The room type string is read from PlayerPrefs under serverID + "RoomType"; the round
			// score appears only when that string is non-empty and its character at index 7 is
			// '0', so a stored value must then be at least eight characters long.
			if (!string.IsNullOrEmpty(PlayerPrefs.GetString(PlayerDataManager.Instance.currRoledata.serverID + "RoomType")) && PlayerPrefs.GetString(PlayerDataManager.Instance.currRoledata.serverID + "RoomType")[7] == '0')
			{
				NGUITools.SetActive(Score_AllInRound.gameObject, true);
				Score_AllInRound.text = "0:0";
				Score_Snooker.transform.localPosition = new Vector3(0f, 22f, 0f);
			}
			else
			{
				NGUITools.SetActive(Score_AllInRound.gameObject, false);
			}
		}
		else
		{
			NGUITools.SetActive(Score_AllInRound.gameObject, false);
		}
		// Offline login overwrites the nickname and level before the labels and level-progress
		// values below read them, so this must stay ahead of those lines.
		if (DataManager.Instance.LoginState == LoginType.Offline)
		{
			PlayerDataManager.Instance.currRoledata.userbase.NickName = "Player";
			PlayerDataManager.Instance.currRoledata.userbase.Level = 1;
		}
		MyNameLabel.text = PlayerDataManager.Instance.currRoledata.userbase.NickName;
		MyLevelLabel.text = PlayerDataManager.Instance.currRoledata.userbase.Level.ToString();
		EneNameLabel.text = PlayerDataManager.Instance.netWorkRoledata.userbase.NickName;
		EneLevelLabel.text = PlayerDataManager.Instance.netWorkRoledata.userbase.Level.ToString();
		MyTimeLeftLabel.text = string.Empty;
		EneTimeLeftLabel.text = string.Empty;
		for (int i = 0; i < MyBallsSprs.Length; i++)
		{
			NGUITools.SetActive(MyBallsSprs[i].gameObject, false);
		}
		for (int j = 0; j < EneBallsSprs.Length; j++)
		{
			NGUITools.SetActive(EneBallsSprs[j].gameObject, false);
		}
		// Experience earned inside the current level is total Exp minus the threshold of the
		// previous level. For example, if GetExpByLevel gave 100 for level 2 and 250 for level 3,
		// a level-3 player with 180 Exp gets CurrLevelExp 80 and CurrLevelTotalExp 150.
		CurrLevelExp = PlayerDataManager.Instance.currRoledata.userbase.Exp - MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level - 1);
		CurrLevelTotalExp = MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level) - MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level - 1);
		// Flags are replaced only when a country texture is already present; otherwise each widget
		// keeps the texture it had.
		RefreshMyCountry();
		RefreshEneCountry();
		CurrRoleLevel = PlayerDataManager.Instance.currRoledata.userbase.Level;
		// Turn masks are applied here only for offline login.
		if (DataManager.Instance.LoginState == LoginType.Offline)
		{
			SetUIBgShow();
		}
		base.Show();
	}

	/// <summary>
	/// Chooses which score widget shows: online 8-ball and side pocket show the prize, both snooker
	/// modes show a fresh 0 : 0 score, and offline 8-ball and side pocket show neither. Tutorial
	/// mode matches no branch and leaves the widgets untouched.
	/// </summary>
	public void SetScoreShow()
	{
		if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
		{
			SetPrizeShow();
			NGUITools.SetActive(Score_8Ball.gameObject, true);
			NGUITools.SetActive(Score_Snooker.gameObject, false);
			NGUITools.SetActive(LogoIcon, false);
		}
		else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
		{
			Score_Snooker.text = "0 : 0";
			NGUITools.SetActive(Score_8Ball.gameObject, false);
			NGUITools.SetActive(Score_Snooker.gameObject, true);
			NGUITools.SetActive(CoinsIcon.gameObject, false);
			NGUITools.SetActive(LogoIcon, false);
		}
		else if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OffLineSidePocket)
		{
			NGUITools.SetActive(CoinsIcon.gameObject, false);
			NGUITools.SetActive(Score_8Ball.gameObject, false);
			NGUITools.SetActive(Score_Snooker.gameObject, false);
			NGUITools.SetActive(LogoIcon, false);
		}
		else if (DataManager.Instance.GameType == GameType.OfflineSnooker)
		{
			Score_Snooker.text = "0 : 0";
			NGUITools.SetActive(Score_8Ball.gameObject, false);
			NGUITools.SetActive(Score_Snooker.gameObject, true);
			NGUITools.SetActive(CoinsIcon.gameObject, false);
			NGUITools.SetActive(LogoIcon, false);
		}
	}

	/// <summary>
	/// Copies the local player's country texture if one has been loaded; a null icon leaves the
	/// current texture in place.
	/// </summary>
	public void RefreshMyCountry()
	{
		if (PlayerDataManager.Instance.currRoledata.userbase.countryIcon != null)
		{
			MyCountry.mainTexture = PlayerDataManager.Instance.currRoledata.userbase.countryIcon;
		}
	}

	/// <summary>
	/// Same as RefreshMyCountry, for the opponent record.
	/// </summary>
	public void RefreshEneCountry()
	{
		if (PlayerDataManager.Instance.netWorkRoledata.userbase.countryIcon != null)
		{
			EneCountry.mainTexture = PlayerDataManager.Instance.netWorkRoledata.userbase.countryIcon;
		}
	}

	/// <summary>
	/// The prize is twice RoleMatchingUI.EntryFee; for example, a fee of 500 passes 1000 to
	/// MathHelper's formatter.
	/// </summary>
	public void SetPrizeShow()
	{
		long num = 0L;
		num = RoleMatchingUI.EntryFee * 2;
		Score_8Ball.text = MathHelper.Instance.Get888Comma888FormatString(num);
	}

	/// <summary>
	/// Side-pocket modes use a single slot per side, and both are set to the current TargetBall
	/// number as the sprite name.
	/// </summary>
	private void RefreshBallsShowForSide()
	{
		NGUITools.SetActive(MyBallsSprs[0].gameObject, true);
		MyBallsSprs[0].spriteName = NewGameManager.Instance.TargetBall.ToString();
		NGUITools.SetActive(EneBallsSprs[0].gameObject, true);
		EneBallsSprs[0].spriteName = NewGameManager.Instance.TargetBall.ToString();
	}

	/// <summary>
	/// Rebuilds the ball indicators from NewGameManager.TargetBall and the table's ball list;
	/// mySlot and eneSlot count the slots filled so far on each side.
	/// </summary>
	public void RefreshBallsShow()
	{
		int mySlot = 0;
		int eneSlot = 0;
		if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.Offline8Ball)
		{
			// With TargetBall 0 no group is drawn, and the else branch hides every slot.
			if (NewGameManager.Instance.TargetBall != 0)
			{
				// Index 0 of the ball list is skipped; each ball still on the table is sorted to a
				// side by its ID.
				for (int i = 1; i < NewGameManager.Instance.m_kTableController.AllBallsList.Count; i++)
				{
					if (!NewGameManager.Instance.m_kTableController.AllBallsList[i].ballIsOut)
					{
						// A ball belongs to the local player when ID - 8 has the same sign as
						// TargetBall. With TargetBall 1, ball 11 gives 3 > 0 and goes to me, while
						// ball 3 gives -5 and goes to the opponent; with a negative TargetBall the
						// sides swap. Ball 8 gives 0 and is placed on neither side.
						if ((NewGameManager.Instance.m_kTableController.AllBallsList[i].ID - 8) * NewGameManager.Instance.TargetBall > 0)
						{
							NGUITools.SetActive(MyBallsSprs[mySlot].gameObject, true);
							MyBallsSprs[mySlot++].spriteName = NewGameManager.Instance.m_kTableController.AllBallsList[i].ID.ToString();
						}
						else if (NewGameManager.Instance.m_kTableController.AllBallsList[i].ID != 8)
						{
							NGUITools.SetActive(EneBallsSprs[eneSlot].gameObject, true);
							EneBallsSprs[eneSlot++].spriteName = NewGameManager.Instance.m_kTableController.AllBallsList[i].ID.ToString();
						}
					}
				}
				// When a side has no group balls left, its first slot shows the 8 sprite; only the
				// sprite name changes, so the slot's active state stays as it was.
				if (mySlot == 0)
				{
					MyBallsSprs[mySlot++].spriteName = "8";
				}
				if (eneSlot == 0)
				{
					EneBallsSprs[eneSlot++].spriteName = "8";
				}
				// Hides the unused slots up to the fixed count of seven.
				while (mySlot < 7)
				{
					NGUITools.SetActive(MyBallsSprs[mySlot++].gameObject, false);
				}
				while (eneSlot < 7)
				{
					NGUITools.SetActive(EneBallsSprs[eneSlot++].gameObject, false);
				}
			}
			else
			{
				while (mySlot < 7)
				{
					NGUITools.SetActive(MyBallsSprs[mySlot++].gameObject, false);
				}
				while (eneSlot < 7)
				{
					NGUITools.SetActive(EneBallsSprs[eneSlot++].gameObject, false);
				}
			}
		}
		else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker || DataManager.Instance.GameType == GameType.OfflineSnooker)
		{
			// Snooker: the side whose turn it is gets the target indicator, and the other side's
			// slots are cleared.
			if (DataManager.Instance.IsMyTurn)
			{
				SetEneBallsSprs();
				// TargetBall 1: a single generic S0 sprite is shown if any ball at indices 1 to 14
				// is still on the table, and the loop stops at the first such index.
				if (NewGameManager.Instance.TargetBall == 1)
				{
					SetMyBallsSprs();
					for (int i = 1; i < 15; i++)
					{
						if (!NewGameManager.Instance.m_kTableController.AllBallsList[i].ballIsOut)
						{
							NGUITools.SetActive(MyBallsSprs[mySlot].gameObject, true);
							MyBallsSprs[mySlot++].spriteName = "S0";
							break;
						}
					}
					return;
				}
				// TargetBall 0: every ball from index 16 to the end of the list is shown in order,
				// without clearing the slots first and regardless of ballIsOut, so the slot array
				// needs room for all of them.
				if (NewGameManager.Instance.TargetBall == 0)
				{
					for (int i = 16; i < NewGameManager.Instance.m_kTableController.AllBallsList.Count; i++)
					{
						NGUITools.SetActive(MyBallsSprs[mySlot].gameObject, true);
						MyBallsSprs[mySlot++].spriteName = NewGameManager.Instance.m_kTableController.AllBallsList[i].ID.ToString();
					}
					return;
				}
				// Any other TargetBall maps to list index TargetBall + 14; for example, TargetBall
				// 3 shows the ball at index 17.
				SetMyBallsSprs();
				NGUITools.SetActive(MyBallsSprs[mySlot].gameObject, true);
				MyBallsSprs[mySlot++].spriteName = NewGameManager.Instance.m_kTableController.AllBallsList[NewGameManager.Instance.TargetBall + 14].ID.ToString();
				return;
			}
			// Opponent's turn: the same three cases, mirrored onto the opponent's slots.
			SetMyBallsSprs();
			if (NewGameManager.Instance.TargetBall == 1)
			{
				SetEneBallsSprs();
				for (int i = 1; i < 15; i++)
				{
					if (!NewGameManager.Instance.m_kTableController.AllBallsList[i].ballIsOut)
					{
						NGUITools.SetActive(EneBallsSprs[eneSlot].gameObject, true);
						EneBallsSprs[eneSlot++].spriteName = "S0";
						break;
					}
				}
				return;
			}
			if (NewGameManager.Instance.TargetBall == 0)
			{
				for (int i = 16; i < NewGameManager.Instance.m_kTableController.AllBallsList.Count; i++)
				{
					NGUITools.SetActive(EneBallsSprs[eneSlot].gameObject, true);
					EneBallsSprs[eneSlot++].spriteName = NewGameManager.Instance.m_kTableController.AllBallsList[i].ID.ToString();
				}
				return;
			}
			SetEneBallsSprs();
			NGUITools.SetActive(EneBallsSprs[eneSlot].gameObject, true);
			EneBallsSprs[eneSlot++].spriteName = NewGameManager.Instance.m_kTableController.AllBallsList[NewGameManager.Instance.TargetBall + 14].ID.ToString();
		}
		else if (DataManager.Instance.GameType == GameType.OffLineSidePocket || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
		{
			RefreshBallsShowForSide();
		}
	}

	/// <summary>
	/// Hides every opponent ball slot.
	/// </summary>
	private void SetEneBallsSprs()
	{
		for (int i = 0; i < EneBallsSprs.Length; i++)
		{
			NGUITools.SetActive(EneBallsSprs[i].gameObject, false);
		}
	}

	/// <summary>
	/// Hides every local ball slot.
	/// </summary>
	private void SetMyBallsSprs()
	{
		for (int i = 0; i < MyBallsSprs.Length; i++)
		{
			NGUITools.SetActive(MyBallsSprs[i].gameObject, false);
		}
	}

	/// <summary>
	/// Per-frame timer and chat handling; offline match modes return at once, so their timers and
	/// bubbles are never updated here.
	/// </summary>
	private void Update()
	{
		if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.OffLineSidePocket)
		{
			return;
		}
		// Hides each chat bubble once it has been up longer than ChatDeltaTime; for example, a
		// bubble shown at 10.0 s disappears on the first frame after 12.0 s.
		if (Time.time - LastMyChatTime > ChatDeltaTime && NGUITools.GetActive(MyChatNode))
		{
			NGUITools.SetActive(MyChatNode, false);
		}
		if (Time.time - LastEneChatTime > ChatDeltaTime && NGUITools.GetActive(EneChatNode))
		{
			NGUITools.SetActive(EneChatNode, false);
		}
		// The active side's strip drains and shows the seconds left, while the waiting side's
		// strip is held full and its label blank.
		if (DataManager.Instance.IsMyTurn)
		{
			if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.TutorialMode || DataManager.Instance.GameType == GameType.OffLineSidePocket)
			{
				MyTimeLeftLabel.text = string.Empty;
			}
			else
			{
				// LeftTime is truncated, so 9.8 shows as 9.
				MyTimeLeftLabel.text = ((int)DataManager.Instance.LeftTime).ToString();
			}
			if (LastTime <= 0f)
			{
				LastTime = Time.time;
			}
			// Fill is remaining time over remaining time plus time elapsed since LastTime; for
			// example, 20 s left after 10 s elapsed gives 20 / 30 ≈ 0.67.
			float fillAmount = DataManager.Instance.LeftTime / (DataManager.Instance.LeftTime + (Time.time - LastTime));
			MyTimeStrip.fillAmount = fillAmount;
			EneTimeStrip.fillAmount = 1f;
			EneTimeLeftLabel.text = string.Empty;
			// At 10 seconds or less the strip turns red and switches sprite; exactly zero is
			// excluded and falls back to white.
			if (DataManager.Instance.LeftTime <= 10f && DataManager.Instance.LeftTime != 0f)
			{
				MyTimeStrip.color = new Color(1f, 40f / 255f, 60f / 255f, 1f);
				MyTimeStrip.spriteName = "头像-bg";
			}
			else
			{
				MyTimeStrip.color = Color.white;
				MyTimeStrip.spriteName = "touciang-bg";
			}
			// The background tint is reapplied on every frame of this turn.
			MyTimeStripBG.color = new Color(110f / 255f, 100f / 255f, 100f / 255f, 1f);
			EneTimeStrip.spriteName = "头像-bg";
		}
		else
		{
			MyTimeStrip.spriteName = "头像-bg";
			MyTimeLeftLabel.text = string.Empty;
			if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.TutorialMode || DataManager.Instance.GameType == GameType.OffLineSidePocket)
			{
				EneTimeLeftLabel.text = string.Empty;
			}
			else
			{
				EneTimeLeftLabel.text = ((int)DataManager.Instance.LeftTime).ToString();
			}
			if (LastTime <= 0f)
			{
				LastTime = Time.time;
			}
			// Same fill formula, applied to the opponent's strip.
			float fillAmount2 = DataManager.Instance.LeftTime / (DataManager.Instance.LeftTime + (Time.time - LastTime));
			EneTimeStrip.fillAmount = fillAmount2;
			MyTimeStrip.fillAmount = 1f;
			if (DataManager.Instance.LeftTime <= 10f && DataManager.Instance.LeftTime != 0f)
			{
				EneTimeStrip.color = new Color(1f, 40f / 255f, 60f / 255f, 1f);
				EneTimeStrip.spriteName = "头像-bg";
			}
			else
			{
				EneTimeStrip.color = Color.white;
				EneTimeStrip.spriteName = "touciang-bg";
			}
			EneTimeStripBG.color = new Color(110f / 255f, 100f / 255f, 100f / 255f, 1f);
		}
	}

	/// <summary>
	/// Opens the role popup for the local player; the press is ignored in offline match modes.
	/// </summary>
	public void OnPressPlayerInfoHandler()
	{
		if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.OffLineSidePocket)
		{
			return;
		}
		UIManager.Instance.CreateUI("PopupRoleInfo");
		(UIManager.Instance.GetUI("PopupRoleInfo") as PopupRoleInfo).InitRoleData(PlayerDataManager.Instance.currRoledata.serverID);
	}

	public void OnPressEnemyInfoHandler()
	{
		if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.OffLineSidePocket)
		{
			return;
		}
		// An AI opponent's popup opens at once. For a human opponent, the contest assets are
		// loaded first behind the Loading screen, and the popup opens in the load callback.
		if (NewGameManager.Instance.PlayWithAI)
		{
			UIManager.Instance.CreateUI("PopupRoleInfo");
			(UIManager.Instance.GetUI("PopupRoleInfo") as PopupRoleInfo).InitRoleData(PlayerDataManager.Instance.netWorkRoledata.serverID);
		}
		else
		{
			if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.OffLineSidePocket)
			{
				return;
			}
			UIManager.Instance.CreateUI("Loading");
			// The callback also clears NewGameManager.IsDisconnect before building the popup.
			PlayerDataManager.Instance.netWorkRoledata.playerContestAssets.Load(PlayerDataManager.Instance.netWorkRoledata.serverID, delegate
			{
				UIManager.Instance.DestroyUI("Loading");
				NewGameManager.Instance.IsDisconnect = false;
				UIManager.Instance.CreateUI("PopupRoleInfo");
				(UIManager.Instance.GetUI("PopupRoleInfo") as PopupRoleInfo).InitRoleData(PlayerDataManager.Instance.netWorkRoledata.serverID);
			}, null);
		}
	}

	/// <summary>
	/// Shows a chat phrase looked up by id in the language table, with me choosing the side; the
	/// timestamp starts that bubble's ChatDeltaTime countdown in Update.
	/// </summary>
	public void ShowChatMessage(bool me, int id)
	{
		if (me)
		{
			NGUITools.SetActive(MyChatNode, true);
			MyChatLabel.text = JsonManager.Instance.languageConfigure[id];
			LastMyChatTime = Time.time;
			// The bubble background width is the label width plus 17.
			MyChatSpr.width = MyChatLabel.width + 17;
		}
		else
		{
			NGUITools.SetActive(EneChatNode, true);
			EneChatLabel.text = JsonManager.Instance.languageConfigure[id];
			LastEneChatTime = Time.time;
			EneChatSpr.width = EneChatLabel.width + 17;
		}
	}

	/// <summary>
	/// Masks the side whose turn it is not: on my turn only the opponent's mask is shown, otherwise
	/// only mine.
	/// </summary>
	public void SetUIBgShow()
	{
		if (DataManager.Instance.IsMyTurn)
		{
			MyMask.gameObject.SetActive(false);
			EnMask.gameObject.SetActive(true);
		}
		else
		{
			MyMask.gameObject.SetActive(true);
			EnMask.gameObject.SetActive(false);
		}
	}
}
