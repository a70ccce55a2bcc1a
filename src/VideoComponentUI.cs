/*
 * One video tile: Init stores its index and asks WebViewManager for the video info, then sets the
 * title from index + 1 and the view count and downloads the thumbnail into Icon; pressing the tile
 * opens the view for that index.
 */
using UnityEngine;
using System.Collections;

public class VideoComponentUI : BaseUI {

	public UITexture Icon;
	public UILabel Title;
	private int index;
	public UISprite BG;
	
	public void Init(int index)
	{
		this.index = index;
		StartCoroutine(WebViewManager.Instance.LoadVideoInfo(index, (obj) => {
			// A null imageUrl leaves both title and icon unchanged.
			if(obj.imageUrl == null)
			{
				return;
			}
			Title.text = string.Format(JsonManager.Instance.languageConfigure[390], (index +1), obj.viewCount);
			StartCoroutine(LoadAsset(obj.imageUrl));
		}));
	}

	public void OnPressOpenVideoHandler()
	{
		WebViewManager.Instance.ShowView(index);
	}

	private IEnumerator LoadAsset(string path)
	{
		Debug.Log(path);
		using (WWW www = new WWW(path))
		{
			yield return www;
			Icon.mainTexture = www.texture;
		}
	}
}
