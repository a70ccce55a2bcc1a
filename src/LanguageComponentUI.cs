/*
 * Builds one row of the settings dropdowns. InitLanguageUI or InitAiLevelUI stores the row's
 * index, looks up the open PopUpSettingUI, fills the matching label and shows only that row's
 * button. The button's handler then sends the stored index back to PopUpSettingUI.
 */
using UnityEngine;

public class LanguageComponentUI : BaseUI {

	int index;

	PopUpSettingUI settingUI;

	public GameObject Btn1;
	public GameObject Btn2;

	public UILabel LanguageLabel;
	public UILabel AILevelLabel;

	public override void Show() {
	}


	public void OnPressLanguageHander()
	{
		settingUI.OnLanguageChange(index);
	}

	public void OnPressAILevelHander()
	{
		settingUI.OnAILevelChange(index);
	}

	public void InitLanguageUI(int index){
		this.index =index;
		settingUI = UIManager.Instance.GetUI("PopUpSettingUI") as PopUpSettingUI;
		LanguageLabel.text = settingUI.LanguagesType[index];

		NGUITools.SetActive(Btn1, true);
		NGUITools.SetActive(Btn2, false);
	}

	public void InitAiLevelUI(int index){
		this.index =index;
		settingUI = UIManager.Instance.GetUI("PopUpSettingUI") as PopUpSettingUI;
		// The AI level entry is an id into languageConfigure, so the row shows localized text
		// rather than the raw number.
		AILevelLabel.text = JsonManager.Instance.languageConfigure[settingUI.AiLevel[index]];
		
		NGUITools.SetActive(Btn1, false);
		NGUITools.SetActive(Btn2, true);
	}
	
}
