/*
 * The "Loading" screen: a busy indicator over the UI with an optional line of text, shown while a
 * request to the server is pending.
 */
using UnityEngine;

public class DataLoading : BaseUI
{
	public UILabel LoadingLabel;

	/// <summary>
	/// Each showing starts without text; callers set it after CreateUI.
	/// </summary>
	public override void Show()
	{
		LoadingLabel.text = string.Empty;
		base.Show();
	}

	public void SetLoadingString(string text)
	{
		LoadingLabel.text = text;
	}
}
