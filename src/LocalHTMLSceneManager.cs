/*
 * Opens a UniWebView with its toolbar and shows it, loading either a StreamingAssets file named by
 * fileName or the raw htmlText. Both load methods share CreateWebView, which finds or makes the
 * host object.
 */
using UnityEngine;


/// <summary>
/// This is a sample on how to create a simple scene for a webview to load local HTML content,
/// either from a file in the StreamingAssets folder or from text.
/// </summary>
public class LocalHTMLSceneManager : MonoBehaviour {

	/// <summary>
	/// The name of the local html file in StreamingAssets.
	/// </summary>
	public string fileName;
	
	/// <summary>
	/// The local html as text.
	/// </summary>
	public string htmlText;

	/// <summary>
	/// Load content from file.
	/// </summary>
	public void LoadFromFile() {
		UniWebView webView = CreateWebView();
	    // The URL for the StreamingAssets file is built from fileName by UniWebViewHelper before
	    // Load is called.
	    webView.url = UniWebViewHelper.streamingAssetURLForPath(fileName);
		webView.Load();

          webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
	}

	/// <summary>
	/// Load content from text.
	/// </summary>
	public void LoadFromText() {

	     UniWebView webView = CreateWebView();
         webView.LoadHTMLString(htmlText, null);

          webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
	}
	
	UniWebView CreateWebView(){
		GameObject go = GameObject.Find("WebView");

		// Create the host object if the scene does not have one yet.
		if(go == null) {
			go = new GameObject("WebView");
		}
		
		// Reuse the UniWebView already on the object; add one only if it has none.
		UniWebView webView = go.GetComponent<UniWebView>();
		if(webView == null) {
			webView = go.AddComponent<UniWebView>();
		}
	   webView.toolBarShow = true;

		return webView;
	}
}
