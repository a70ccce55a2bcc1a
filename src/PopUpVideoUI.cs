/*
 * Lists videos in a horizontal scroll view. Show starts a coroutine that waits for
 * WebViewManager's video id list, then creates one VideoComponentUI per id, initialises it with
 * its index and lays out all created items left to right.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopUpVideoUI :PopUpMenuBaseUI
{
	public UIScrollView Scrollview;
	public Transform ListTrans;

	List<VideoComponentUI> VideoList;
	private int StartX;

	private void Awake()
	{
		UIName ="PopUpVideoUI";
		StartX = 0;
		VideoList = new List<VideoComponentUI>();
	}

	public override void Show ()
	{
		base.Show ();
		StartCoroutine("CreateComponentUI");
	}

	private IEnumerator CreateComponentUI()
	{
		// Polls once per frame until the list is assigned.
		while(WebViewManager.Instance.videoConfigure.videoIDList == null)
		{
			yield return null;
		}
		int count = WebViewManager.Instance.videoConfigure.videoIDList.Count;
		for(int i = 0;i < count;i ++)
		{
			yield return UIManager.Instance.CreateComponentUI("VideoComponentUI", ListTrans, i);
			VideoList.Add(UIManager.Instance.GetComponentUI("VideoComponentUI",i) as VideoComponentUI);
			VideoList[i].Init(i);
			// Lays out again after each creation so the scroll view resets around the items
			// present so far; each item sits 10 units past the previous background's width.
			RestPosition();
			Scrollview.ResetPosition();
		}
	}

	private void RestPosition()
	{
		int startx = StartX;
		int count = VideoList.Count;
		for(int i = 0;i < count;i ++)
		{
			VideoList[i].transform.localPosition = new Vector3(startx,VideoList[i].transform.localPosition.y);
			startx += VideoList[i].BG.width+ 10;
		}
	}

	private void OnDestroy()
	{
		// Destroys component indices 0 through 9 by index.
		for(int i = 0;i < 10;i ++)
		{
			UIManager.Instance.DestroyComponentUI("VideoComponentUI",i);
		}
	}
}
