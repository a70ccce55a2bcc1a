// Stands in for the UniWebView plugin: a web view component on a device with no web view; it logs what it would load and show.
using System;
using System.IO;
using UnityEngine;

public enum UniWebViewTransitionEdge { None }

public class UniWebView : MonoBehaviour
{
	public string url;
	public bool toolBarShow;

	public void Load()
	{
		Debug.Log("Web view load: " + url);
		string path = url.StartsWith("file://") ? url.Substring(7) : null;
		if (path != null) Debug.Log(File.Exists(path) ? File.ReadAllText(path) : "Web view: no page at " + path);
	}
	public void LoadHTMLString(string htmlString, string baseUrl) { Debug.Log("Web view load HTML (" + (htmlString ?? "").Length + " chars)"); }

	public void Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
	{
		Debug.Log("Web view shown" + (toolBarShow ? " with toolbar" : ""));
		if (finishAction != null) finishAction();
	}
}

public static class UniWebViewHelper
{
	public static string streamingAssetURLForPath(string path)
	{
		return "file://" + Path.Combine(AppContext.BaseDirectory, "StreamingAssets", path);
	}
}
