/*
 * Marks a numbered hole as selected when pressed during the local player's turn. It then updates
 * the hole's sprite, refreshes the table's ball bag and sends the hole Id to the room.
 */
using UnityEngine;
using Protocol;
using DG.Tweening;

public class SelectBag : MonoBehaviour
{

	//1-5号孔是否被选中
	public bool ISelected;
    //选中图片
    public UISprite Icon;
    //孔编号
    public int Id;
	public void OnPressHandler()
	{
		if (DataManager.Instance.IsMyTurn)
		{
            if (UIManager.Instance.ContainsUI("TipsInfoUI"))
            {
                UIManager.Instance.StartCoroutine(TipsInfoUI.WaitHide(2));
            }
            SelectIt();
            PlayerIORoomSessionManager.Instance.SendMsg(new ReqSelectHole(Id));
        }
	}

    public void SelectIt()
    {
        ISelected = true;
        Icon.spriteName="green-circle";
        NewGameManager.Instance.m_kTableController.RefreshBallBag();
    }
}
