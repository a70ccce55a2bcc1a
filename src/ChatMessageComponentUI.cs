/*
 * Represents one preset chat line: InitUI stores a message id and shows its language text, and a
 * press sends that id as a chat request and closes the selection list.
 */
using UnityEngine;

public class ChatMessageComponentUI : BaseUI
{
    public UILabel LanguageLabel;
    private int id;

    public void Show()
    {

    }

    public void OnPressHander()
    {
        PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.ReqChat(id));
        UIManager.Instance.Hide("ChatMessageSelectUI");
    }


    public void InitUI(int id)
    {
        this.id = id;
        LanguageLabel.text = JsonManager.Instance.languageConfigure[id];
    }
}
