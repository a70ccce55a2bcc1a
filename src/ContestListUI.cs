/*
 * Builds a row of four room cards under the scroll view and rescales each one every frame by its
 * distance from the view's center. While the view is dragged, the enter and info buttons of all
 * cards are disabled. When dragging stops, only the centered card's buttons are re-enabled.
 * ContestButtons is created only in Show, so Update relies on Show having run first.
 */
using UnityEngine;
using System.Collections.Generic;
public class ContestListUI : BaseUI
{
    private List<ContestButtonComponentUI> ContestButtons;

    public Transform ScrollViewTrans;
    public UICenterOnChild CenterOnChild;
    public UIScrollView ScrollView;

    private int tempX;
    private int i;
    /// <summary>
    /// Tracks whether buttons are currently enabled, so each drag start and each drag end is
    /// handled once rather than on every frame.
    /// </summary>
    private bool SetEnable = true;

    public override void Show()
    {
        base.gameObject.SetActive(true);

        // A fresh list is made on each Show, holding the four cards fetched by their component
        // indices 0 to 3.
        ContestButtons = new List<ContestButtonComponentUI>();

        UIManager.Instance.CreateComponentUI("ContestButtonComponentUI", ScrollViewTrans, 0);
        UIManager.Instance.CreateComponentUI("ContestButtonComponentUI", ScrollViewTrans, 1);
        UIManager.Instance.CreateComponentUI("ContestButtonComponentUI", ScrollViewTrans, 2);
        UIManager.Instance.CreateComponentUI("ContestButtonComponentUI", ScrollViewTrans, 3);

        ContestButtons.Add(UIManager.Instance.GetComponentUI("ContestButtonComponentUI", 0) as ContestButtonComponentUI);
        ContestButtons.Add(UIManager.Instance.GetComponentUI("ContestButtonComponentUI", 1) as ContestButtonComponentUI);
        ContestButtons.Add(UIManager.Instance.GetComponentUI("ContestButtonComponentUI", 2) as ContestButtonComponentUI);
        ContestButtons.Add(UIManager.Instance.GetComponentUI("ContestButtonComponentUI", 3) as ContestButtonComponentUI);

        // The cards are spaced 1485 units apart, at x = 0, 1485, 2970 and 4455.
        float rate = 1485;
        for (i = 0; i < 4; i++)
        {
            ContestButtons[i].transform.localPosition = new Vector3(rate * i, 0, 0);
        }

        SetEnable = true;
    }

    void Update()
    {
        for (i = 0; i < ContestButtons.Count; i++)
        {
            // The scroll offset plus the card's own x gives the card's distance from the view
            // center, which SetScale turns into a scale.
            ContestButtons[i].SetScale(ScrollViewTrans.localPosition.x + ContestButtons[i].transform.localPosition.x);
        }

        if (ScrollView.isDragging && SetEnable == true)
        {
            for (i = 0; i < ContestButtons.Count; i++)
            {
                ContestButtons[i].EnterButton.enabled = false;
                ContestButtons[i].InfoButton.enabled = false;
            }
            SetEnable = false;
        }

        if (!ScrollView.isDragging && SetEnable == false)
        {
            // The centered object is expected to exist and to carry a ContestButtonComponentUI.
            ContestButtonComponentUI ContestButtonComponentUI = CenterOnChild.centeredObject.GetComponent<ContestButtonComponentUI>();
            ContestButtonComponentUI.EnterButton.enabled = true;
            ContestButtonComponentUI.InfoButton.enabled = true;
            SetEnable = true;
        }
    }

    /// <summary>
    /// index must be 0 to 3. Only that card's buttons are left enabled before it is centered.
    /// </summary>
    public void SetCenter(int index)
    {
        for (i = 0; i < ContestButtons.Count; i++)
        {
            ContestButtons[i].EnterButton.enabled = false;
            ContestButtons[i].InfoButton.enabled = false;
        }
        ContestButtons[index].EnterButton.enabled = true;
        ContestButtons[index].InfoButton.enabled = true;
        SetEnable = true;
        CenterOnChild.CenterOn(ContestButtons[index].transform);
    }
}
