/*
 * Popup that shows the skill icon, skill name and skill description of the technology entry at an
 * index, with the text resolved through the language table.
 */
using UnityEngine;

public class PopUpTechnologySkillInfoUI : BaseUI {


    public UILabel SkillName;
    public UILabel SkillInfoLabel;
    public UISprite SkillSpr;

   
	public override void Show()
	{}
	
	
    public void init(int index)
    {
		SkillSpr.spriteName =	JsonManager.Instance.technologyConfigure[index].SkillIcon;
		SkillName.text = JsonManager.Instance.languageConfigure[JsonManager.Instance.technologyConfigure[index].SkillType];
		SkillInfoLabel.text = JsonManager.Instance.languageConfigure[JsonManager.Instance.technologyConfigure[index].SkillInfo];

        // The depth is one above the value PopUpTechnologyAddUI uses, so this popup draws over
        // that one.
        GetComponent<UIPanel>().depth = PopUpMenuBaseUI.Counts + 13;
    }


    public void OnPressCloseHandler()
    {
        UIManager.Instance.DestroyUI("PopUpTechnologySkillInfoUI");
    }
}
