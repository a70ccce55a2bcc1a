/*
 * The video corner: after login it loads the list of video ids (VideoConfigure, from MixConfigure),
 * fetches each video's thumbnail for the list rows, and opens a video in a full-screen web view.
 */
using System;
using System.Collections;
using UnityEngine;

public class WebViewManager
{
	static WebViewManager _instance;

	public static WebViewManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new WebViewManager();
			return _instance;
		}
	}

	public const string WatchUrl = "https://www.youtube.com/watch?v=";
	const string InfoUrl = "https://www.youtube.com/oembed?format=json&url=";

	public VideoConfigure videoConfigure = new VideoConfigure();

	/// <summary>
	/// What a list row shows for one video; imageUrl stays null when the info could not be read.
	/// The public info reply carries no view count, so viewCount stays 0 there.
	/// </summary>
	public class VideoInfo
	{
		public string imageUrl;
		public long viewCount;
	}

	[Serializable]
	class InfoReply
	{
		public string thumbnail_url;
	}

	UniWebView webView;

	public void InitAfterLogin()
	{
		videoConfigure.Load();
	}

	public IEnumerator LoadVideoInfo(int index, Action<VideoInfo> callBack)
	{
		WWW www = new WWW(InfoUrl + WatchUrl + videoConfigure.videoIDList[index]);
		yield return www;
		VideoInfo info = new VideoInfo();
		if (string.IsNullOrEmpty(www.error))
			info.imageUrl = JsonUtility.FromJson<InfoReply>(www.text).thumbnail_url;
		callBack(info);
	}

	public void ShowView(int index)
	{
		if (webView == null)
			webView = new GameObject("WebView").AddComponent<UniWebView>();
		webView.url = WatchUrl + videoConfigure.videoIDList[index];
		webView.Load();
		webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
	}
}
