/*
 * Box info popup with label and sprite fields; closing it destroys the popup by its registered
 * name.
 */
using UnityEngine;

public class PopUpTechnologyBoxInfoUI : BaseUI {


    public UILabel BoxInfoLabel;
    public UISprite BoxSpr;

   
	public override void Show()
	{}
	
	
    public void init(int index)
    {
	    
    }


    public void OnPressCloseHandler()
    {
        UIManager.Instance.DestroyUI("PopUpTechnologyBoxInfoUI");
    }
}
