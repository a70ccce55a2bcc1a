/*
 * Builds a horizontal carousel of contest room buttons, one component per entry in
 * singleRoomUIInfos, spaced 1485 units apart under scrollView. Each frame, every button is
 * rescaled from its offset against the scroll position. Enter and Info are disabled on all buttons
 * when a drag starts, and re-enabled only on the centred button when it ends. OnDestroy removes
 * the created components by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMultiplayerMatch3DUI : BaseUI {


	private List<ContestButtonComponentUI> contestButtonCoponentUI;
	public Transform scrollView;
	public UICenterOnChild CenterOnChild;
    public UIScrollView ScrollView;
	public List<SingleRoomUIInfoConfigure> singleRoomUIInfos;
    /// <summary>
    /// True while buttons are enabled. It flips on each drag start and end, so each toggle runs
    /// only once.
    /// </summary>
    bool SetEnable;

	public override void Show()
	{
		contestButtonCoponentUI = new List<ContestButtonComponentUI>();
        for (int i = 0; i < singleRoomUIInfos.Count; i++)
        {
            UIManager.Instance.CreateComponentUI("ContestButtonComponentUI", scrollView, i);
            contestButtonCoponentUI.Add(UIManager.Instance.GetComponentUI("ContestButtonComponentUI", i) as ContestButtonComponentUI);
            contestButtonCoponentUI[i].InitRoomInfo(i);
        }
		float width = 1485f;
		for (int i = 0; i < singleRoomUIInfos.Count; i++) 
		{
			// For example, index 2 sits at x = 2970.
			contestButtonCoponentUI[i].transform.localPosition = new Vector3(width * i, 0, 0);
		}
        SetEnable = true;
	}

	void Update ()
	{   
		for (int i = 0; i < contestButtonCoponentUI.Count; i++)
		{
			// The argument is the button's offset from the view: with scrollView at -1485, the
			// second button at 1485 gets 0.
			contestButtonCoponentUI[i].SetScale(scrollView.localPosition.x + contestButtonCoponentUI[i].transform.localPosition.x);
		}
        if (ScrollView.isDragging == true && SetEnable == true)
        {
            for (int i = 0; i < contestButtonCoponentUI.Count; i++)
            {
                contestButtonCoponentUI[i].EnterButton.enabled = false;
                contestButtonCoponentUI[i].InfoButton.enabled = false;
            }
            SetEnable = false;
        }
        if (ScrollView.isDragging == false && SetEnable == false)
        {
            // Only the centred button is re-enabled here; the others stay disabled until the next
            // drag start and end.
            ContestButtonComponentUI _UI = CenterOnChild.centeredObject.GetComponent<ContestButtonComponentUI>();
            _UI.EnterButton.enabled = true;
            _UI.InfoButton.enabled = true;
            SetEnable = true;
        }
	}

    private void OnDestroy()
    {
        for (int i = 0; i < contestButtonCoponentUI.Count; i++)
        {
            UIManager.Instance.DestroyComponentUI("ContestButtonComponentUI", i);
        }
    }
}
