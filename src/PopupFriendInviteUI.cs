/*
 * Popup that names the first entry of FacebookHandler.SendToWhoName. Claiming sets the one-time
 * "Invited" flag, logs a yes event, sends a thanks message, deletes all requests and closes.
 * Closing without claiming sets the same flag and logs a no event instead; sendgift stops a claim
 * from also logging no.
 */
using UnityEngine;

public class PopupFriendInviteUI : BaseUI {

	public TweenScale ShowIn;
	public TweenScale HideOut;
	public TweenAlpha MaskAlpha;
	public UILabel InfoLabel;

	private bool sendgift=false;
	public override void Show()
	{
		// Needs SendToWhoName to have at least one entry.
		InfoLabel.text = string.Format(JsonManager.Instance.languageConfigure[794],FacebookHandler.Instance.SendToWhoName[0]);
		ShowIn.PlayForward();
		MaskAlpha.PlayForward();
		sendgift = false;
	}

	public override void Hide()
	{
		HideOut.PlayForward();
		MaskAlpha.PlayReverse();
	}

	public void OnpressClaimHandler()
	{
		// The stored flag makes AlikeLog fire only while "Invited" is still 0 on this device.
		if(PlayerPrefs.GetInt("Invited",0)==0)
		{
			PlayerPrefs.SetInt("Invited",1);
			FacebookHandler.Instance.AlikeLog("Invited",0);
		}	
		AnalyticsManager.Instance.CustomEvent("number", "friend_feedback_yes", "all", 1);
		FacebookHandler.Instance.SendThanksMessage();
		FacebookHandler.Instance.DelectAllrequests();
		sendgift = true;
		OnPressCloseHandler();
	}

	public void PlayHideOutFinished()
	{
		UIManager.Instance.DestroyUI("PopupFriendInviteUI");
	}

	public void OnPressCloseHandler()
	{
		if(!sendgift)
		{
			if(PlayerPrefs.GetInt("Invited",0)==0)
			{
				PlayerPrefs.SetInt("Invited",1);
				FacebookHandler.Instance.AlikeLog("Invited",0);
			}
			AnalyticsManager.Instance.CustomEvent("number", "friend_feedback_no", "all", 1);
		}
		UIManager.Instance.Hide("PopupFriendInviteUI");
	}
}
