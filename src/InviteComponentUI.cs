/*
 * One selectable row in the invite list: it shows a name, keeps an id and a toggled selection
 * flag, and tells the cached PopupFriendUI whenever the selection flips.
 */
using UnityEngine;

public class InviteComponentUI : BaseUI {

	public UISprite Bg;
	public UIButton BG;
	public string id;
	public UITexture HeadIcon;
	public UILabel NameLabel;
	public bool IsSelect;
	private PopupFriendUI FriendUI;

	public override void Show ()
	{
		if(UIManager.Instance.ContainsUI("PopupFriendUI"))
		{
			FriendUI = UIManager.Instance.GetUI("PopupFriendUI") as PopupFriendUI;
		}
	}

	public void InitData(string id,string url,string name)
	{
		NameLabel.text = name.ToString();
		this.id = id;
	}

	public void Select()
	{
		IsSelect = !IsSelect;
		// FriendUI is only set in Show, so Select relies on Show having found the open popup
		// first.
		FriendUI.SelectChange();
	}
}
