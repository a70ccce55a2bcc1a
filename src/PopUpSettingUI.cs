/*
 * Drives the settings popup. Show reads the saved sound, music, vibrate, language and AI level
 * choices from PlayerPrefs and sets the on/off nodes and labels. It then builds hidden dropdown
 * lists of LanguageComponentUI rows and plays the open tweens. The rows call back into
 * OnLanguageChange and OnAILevelChange. Hide only starts the closing tweens, and
 * PlayHideOutFinished destroys the popup. Language rows and AI rows share one UIManager index
 * range, and OnDestroy uses that range to remove them all.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PopUpSettingUI : BaseUI {


	public GameObject SoundOnNode, SoundOffNode, MusicOnNode, MusicOffNode, VibrateOnNode, VibrateOffNode;
	

	public TweenScale ShowIn, HideOut;
	
	public TweenAlpha MaskTweenAlpha;

	//-----LanguageSelection-----

	public UILabel CurrentLanguageLabel;
	public UISprite LanguageSelectionBg;
	public GameObject LanguageSelectionObj;
	public Transform LanguageSelectionTrans;

	//-----AILevel-----

	public UILabel CurrentAILevelLabel;
	public UISprite AILevelBg;
	public GameObject AILevelObj;
	public Transform AILevelTrans;

	public UIScrollView LanguagesScrollView;
	public UIScrollView AILevelScrollView;
	
	public string[] LanguagesType;

	public int[] AiLevel;

	List<LanguageComponentUI> LanguageComponentsList;

	public override void Show() {
		// Sound and music use 0 for on, so an unset key (default 0) counts as on. Vibrate uses 1
		// for on, so an unset key counts as off.
		SetButtonState(SoundOnNode, SoundOffNode, PlayerPrefs.GetInt("enableSound", 0) == 0);	//Null value assumed as DEFAULTLY ON
		SetButtonState(MusicOnNode, MusicOffNode, PlayerPrefs.GetInt("enableMusic", 0) == 0);
		SetButtonState(VibrateOnNode, VibrateOffNode, PlayerPrefs.GetInt("enableVibrate") == 1);
		CurrentLanguageLabel.text = PlayerPrefs.GetString("Languages");
		// The saved AI level is an index into AiLevel, and the entry found there is a key into
		// languageConfigure for the displayed text.
		CurrentAILevelLabel.text = JsonManager.Instance.languageConfigure[AiLevel[PlayerPrefs.GetInt("AILevel")]];
		// The list is recreated on every Show. The AI rows that follow depend on the language rows
		// holding positions 0 to LanguagesType.Length-1.
		LanguageComponentsList = new List<LanguageComponentUI>();
		CreateLanguageComponentUI();
		CreateAILevelComponentUI();
		ShowIn.PlayForward();
		MaskTweenAlpha.PlayForward();
	}

	/// <summary>
	/// Creates one row per language with component index i and stacks the rows 45 units apart
	/// downward, so row 2 sits at y = -90.
	/// </summary>
	void CreateLanguageComponentUI(){
		for (int i = 0; i < LanguagesType.Length; i++)
		{
			UIManager.Instance.CreateComponentUI("LanguageComponentUI",LanguageSelectionTrans,i);
			LanguageComponentsList.Add(UIManager.Instance.GetComponentUI("LanguageComponentUI", i) as LanguageComponentUI);
			LanguageComponentsList[i].InitLanguageUI(i);
			LanguageComponentsList[i].transform.localPosition = new Vector3(0, (-i * 45), 0);
		}
		// The background fits up to four rows: with 3 languages it is 5 + 3*45 = 140. Beyond four
		// rows it stays at 185, which is the four-row height, and the scroll view handles the
		// rest.
		if(LanguagesType.Length > 4)
			LanguageSelectionBg.height = 185;
		else
			LanguageSelectionBg.height = 5 + LanguagesType.Length * 45;
		
		LanguagesScrollView.ResetPosition();
		
		// The list starts hidden. OnPressLanguageHandler toggles it.
		NGUITools.SetActive(LanguageSelectionObj, false);
	}

	void CreateAILevelComponentUI(){
		// Indices continue after the language rows so they don't clash in UIManager or in the
		// shared list. With 3 languages and 2 levels, i runs 3 to 4 while the local level index
		// runs 0 to 1.
		for (int i = LanguagesType.Length; i < AiLevel.Length + LanguagesType.Length; i++)
		{
			UIManager.Instance.CreateComponentUI("LanguageComponentUI",AILevelTrans,i);
			LanguageComponentsList.Add(UIManager.Instance.GetComponentUI("LanguageComponentUI", i) as LanguageComponentUI);
			LanguageComponentsList[i].InitAiLevelUI(i - LanguagesType.Length);
			// Positions use the local index, so the first AI row sits at y = 0 under AILevelTrans,
			// just like the first language row.
			LanguageComponentsList[i].transform.localPosition = new Vector3(0, (-(i - LanguagesType.Length) * 45), 0);
		}
		// Same sizing rule as the language list: 5 + 45 per row, capped at 185.
		if(AiLevel.Length > 4)
			AILevelBg.height = 185;
		else
			AILevelBg.height = 5 + AiLevel.Length * 45;
		
		AILevelScrollView.ResetPosition();
		
		NGUITools.SetActive(AILevelObj, false);
	}

	public override void Hide() {
		
		HideOut.PlayForward();
		MaskTweenAlpha.PlayReverse();
	}
	
	private void SetButtonState(GameObject obj1, GameObject obj2, bool state) {
		NGUITools.SetActive(obj1, state);
		NGUITools.SetActive(obj2, !state);
	}
	
	//Access from other classes
	
	public static bool MusicOn() {
		// The static accessors use the same encodings as Show: music and sound are on when the
		// value is 0, vibrate is on when it is 1.
		return PlayerPrefs.GetInt("enableMusic", 0) == 0;
	}
	
	public static bool SoundOn() {
		return PlayerPrefs.GetInt("enableSound", 0) == 0;
	}

	public static bool VibrateOn() {
		return PlayerPrefs.GetInt("enableVibrate", 0) == 1;
	}

	//-------------------------Events-------------------------

	public void PlayHideOutFinished(){

		// Hide only plays the tweens, so the popup is destroyed here instead.
		UIManager.Instance.DestroyUI("PopUpSettingUI");
	}
	
	public void OnPressCloseHandler() {
		UIManager.Instance.Hide("PopUpSettingUI");
	}

	public void OnPressLanguageHandler(){
		NGUITools.SetActive(LanguageSelectionObj, !NGUITools.GetActive(LanguageSelectionObj));
	}

	public void OnPressAILevelHandler(){
		NGUITools.SetActive(AILevelObj, !NGUITools.GetActive(AILevelObj));
	}

	void InitData(){
	}
	
	public void OnPressVibrateHandler() {
		// 1 - value flips 0 and 1, and an unset key reads as 0 and becomes 1. Vibrate treats the
		// new value 1 as on.
		int value = 1 - PlayerPrefs.GetInt("enableVibrate");
		PlayerPrefs.SetInt("enableVibrate", value);
		SetButtonState(VibrateOnNode, VibrateOffNode, value == 1);
	}

	public void OnPressSoundHandler() {
		// For sound, the new value 0 means on, the reverse of vibrate.
		int value = 1 - PlayerPrefs.GetInt("enableSound");
		PlayerPrefs.SetInt("enableSound", value);
		SetButtonState(SoundOnNode, SoundOffNode, value == 0);
	}
	
	public void OnpressMusicHandler() {
		int value = 1 - PlayerPrefs.GetInt("enableMusic");
		PlayerPrefs.SetInt("enableMusic", value);
		SetButtonState(MusicOnNode, MusicOffNode, value == 0);

		// Turning music on restarts background music only in the GameStart scene (track 0 at
		// volume 0.5). The other named scenes do nothing here. Turning it off always stops the
		// music.
		if(value == 0){

			if(SceneManager.GetActiveScene().name.Equals("GameStart")){
				AudioManager.Instance.PlayBGM(0, 0.5f);
			}
			else if(SceneManager.GetActiveScene().name.Equals("PhysicsTest")){
			}

			else if(SceneManager.GetActiveScene().name.Equals("Snooker")){
			}
		}
		else{
			AudioManager.Instance.StopBGM();
		}
	}

	//Close All UI Open This UI
	public void OnLanguageChange(int index)
	{
		// Picking the language already saved returns at once, so it skips the relabel and the
		// scene reload.
		if(PlayerPrefs.GetString("Languages") == LanguagesType[index]){
			return;
		}
		CurrentLanguageLabel.text = LanguagesType[index];
		PlayerPrefs.SetString("Languages", LanguagesType[index]);
		JsonManager.Instance.ChangeLanguage(LanguagesType[index]);
		// Refreshes the text of every UILabel found so they switch to the new language.
		// FindAllUILabel.instance must already exist.
		FindAllUILabel.instance.FindUILabel();
		NGUITools.SetActive(LanguageSelectionObj, false);
		// GameStart is then reloaded, with an empty completion callback.
		GameScenesManager.Instance.LoadScene("GameStart", () => {});
	}
	
	public void OnAILevelChange(int index)
	{
		// The raw row index is saved, and Show and the next line turn it back into AiLevel[index]
		// for the label.
		PlayerPrefs.SetInt("AILevel", index);
		CurrentAILevelLabel.text = JsonManager.Instance.languageConfigure[AiLevel[PlayerPrefs.GetInt("AILevel")]];
		NGUITools.SetActive(AILevelObj, false);
	}

	//-------登出-------
	public void OnPressLogOutHandler()
	{
		// 退出当前游戏账号
		if (PlayerPrefs.GetInt("loginChannel") == 0)
		{
			PlayerPrefs.SetInt("loginChannel", -1);
		}
		else if (PlayerPrefs.GetInt("loginChannel") == 1)
		{
			PlayerPrefs.SetInt("loginChannel", -1);
			FacebookHandler.Instance.LogOut();
		}
		else if (PlayerPrefs.GetInt("loginChannel") == 2)
		{
			GoogleAndAppStroeSDKBinding.LogOut();
			
			PlayerPrefs.SetInt("loginChannel", -1);
		}
		else if (PlayerPrefs.GetInt("loginChannel") == 3)
		{
			PlayerPrefs.SetInt("loginChannel", -1);
		}
		UIManager.Instance.Hide("PopUpSettingUI");
		PlayerIODataBaseServerSessionManager.Instance.Disconnect();
	}


	//-------------------------/end-------------------------

	private void OnDestroy(){
		// One destroy runs for each entry in the list, using indices 0 to Count-1, which covers
		// the language and AI rows built in their shared range.
		for(int i=0; i< LanguageComponentsList.Count; i++){
			UIManager.Instance.DestroyComponentUI("LanguageComponentUI", i);
		}
	}

}
