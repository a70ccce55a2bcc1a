/*
 * Shows one friend row with a head icon, level, name and total winnings, and hides the challenge
 * button, winnings and level when both level and winnings are zero. Show caches the PopupFriendUI
 * if it is open. InitData sets a bundled default texture, then starts a download of the url unless
 * the popup's InviteIcons already holds that url. Finished downloads go into the popup's
 * FriendIcons dictionary, which Update polls every frame to swap in the real texture. Show must
 * run before InitData, since with FriendUI null no download starts and Update does nothing.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class FriendComponentUI : BaseUI {

	public UISprite BG;
	public UITexture HeadIcon;
	public UILabel LevelLabel;
	public UILabel NameLabel;
	public UILabel TotalWinnins;
	public GameObject  ChallengeBtn;
	public GameObject  InviteBtn;
	public GameObject TotalWinning;
	public GameObject LevelObj;
	public string id;
	public string FBid;
	private PopupFriendUI FriendUI;
	private string url = string.Empty;
	/// <summary>
	/// Static, so all rows share it; each LoadDefalutHeadIcon call overwrites it, while rows that
	/// already assigned it keep their texture.
	/// </summary>
	public static Texture2D DefaultHeadIcon = null;

	public override void Show ()
	{
		if(UIManager.Instance.ContainsUI("PopupFriendUI"))
		{
			FriendUI = UIManager.Instance.GetUI("PopupFriendUI") as PopupFriendUI;
		}
	}

	public void InitData(string FBid,string id,string url,string name,int level,long totalWinning)
	{
		LoadDefalutHeadIcon(url);
		HeadIcon.mainTexture = DefaultHeadIcon;
		// The coroutine runs on UIManager rather than on this row, so disabling the row does not
		// stop the download.
		if(!string.IsNullOrEmpty(url) && FriendUI != null && !FriendUI.InviteIcons.ContainsKey(url))
			UIManager.Instance.StartCoroutine(LoadIcon(url));

		this.id = id;
		this.url = url;
		this.FBid = FBid;
		LevelLabel.text = level.ToString();
		NameLabel.text = name.ToString();
		TotalWinnins.text =MathHelper.Instance.SetCoinsShow(totalWinning);
		if(level == 0 && totalWinning == 0)
		{
			NGUITools.SetActive(ChallengeBtn, false);
			NGUITools.SetActive(TotalWinning, false);
			NGUITools.SetActive(LevelObj, false);
		}
		else
		{
			NGUITools.SetActive(ChallengeBtn, true);
			NGUITools.SetActive(TotalWinning, true);
			NGUITools.SetActive(LevelObj, true);
		}
	}

	void Update()
	{
		if(FriendUI == null)
		{
			return;
		}
		if(!string.IsNullOrEmpty(url) && FriendUI.FriendIcons.ContainsKey(url))
		{
			HeadIcon.mainTexture = FriendUI.FriendIcons[url];
		}
	}

	private IEnumerator LoadIcon(string url)
	{
		// Claiming the url before waiting stops later rows from starting a second request for the
		// same url while this one is pending.
		FriendUI.InviteIcons[url] = DefaultHeadIcon;
		WWW www = new WWW(url);
		while (!www.isDone)
		{
			yield return null;
		}
		// On error nothing is stored, so rows keep the default icon, and because the url stays in
		// InviteIcons no later row retries it.
		if (String.IsNullOrEmpty(www.error))
		{
			FriendUI.FriendIcons[url] = www.texture;
		}
	}

	public void LoadDefalutHeadIcon(string roleIconnPath)
	{
		string textureName = string.Empty;
		// "X", null and any unrecognised value all give the default texture; only "M1" and "M2"
		// pick a bundled head texture.
		switch(roleIconnPath)
		{
		case "X":
		case null:
			textureName = "Texture/default";
			break;
		case "M1":
			textureName = "Texture/Head/头像1";
			break;
		case "M2":
			textureName = "Texture/Head/头像3";
			break;
		default:
			textureName = "Texture/default";
			break;
		}
		DefaultHeadIcon = Resources.Load<Texture2D>(textureName);
	}

	public void OnpressInviteFriend()
	{
	}
}
