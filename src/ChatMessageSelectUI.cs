/*
 * Builds the preset chat list each time it is shown. One ChatMessageComponentUI is created per id
 * in ChatMessages under ChatMessageSelectionList, then the background is sized to fit and the
 * scroll view is reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChatMessageSelectUI : BaseUI
{
    public Transform ChatMessageSelectionList;
    public int[] ChatMessages;
    public UISprite Bg;
    public UIScrollView ScrollView;
    private List<ChatMessageComponentUI> ChatMessageComponentsList;

    public override void Show()
    {
        base.Show();
        ChatMessageComponentsList = new List<ChatMessageComponentUI>();
        for (int i = 0; i < ChatMessages.Length; i++)
        {
            UIManager.Instance.CreateComponentUI("ChatMessageComponentUI", ChatMessageSelectionList, i);
            ChatMessageComponentsList.Add(UIManager.Instance.GetComponentUI("ChatMessageComponentUI", i) as ChatMessageComponentUI);
            ChatMessageComponentsList[i].InitUI(ChatMessages[i]);
            // Rows stack downward 45 units apart. For example, row 3 sits at y -135.
            ChatMessageComponentsList[i].transform.localPosition = new Vector3(0, -i * 45, 0);
        }
        // Background height is 78 plus 45 per row; for example, 5 messages give 303. From 12 rows
        // on it is capped at 580 and the scroll view handles the rest.
        if (ChatMessages.Length > 11)
        {
            Bg.height = 580;

        }
        else
        {

            Bg.height = 78 + ChatMessages.Length * 45;
        }
        ScrollView.ResetPosition();
        NGUITools.SetActive(gameObject, true);
    }

    public override void Hide()
    {
        base.Hide();
        NGUITools.SetActive(gameObject, false);
    }


}
