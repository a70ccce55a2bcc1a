/*
 * Achievement banner. initMessage refreshes achievements, and when the refresh completes it plays
 * a sound, sets the icon and title for the ID, slides the banner in and hides it after 3 seconds.
 */
using UnityEngine;
using System.Collections;

public class ReachedHintUI : BaseUI
{
	public UISprite Icon;
	public UILabel MessageLabel;
	public TweenPosition ShowIn;


	public override void Show ()
	{
		
	}

	public override void Hide ()
	{
		
			ShowIn.PlayReverse ();
	}

	public void initMessage(string id )
	{
				int Num=0;
				DataManager.Instance.Client.Achievements.Refresh(delegate {
						AudioManager.Instance.PlaySound(16,-1);
						// A trailing digit is dropped to get the icon name, so an ID like "win3"
						// uses the icon "win". An ID ending in a non-digit is used as it is.
						string figure=id.Substring(0,id.Length-1);
						string lastFigure=id.Substring(id.Length-1,1);
						if(int.TryParse(lastFigure,out Num))
						{
							Icon.spriteName=figure;
						}
						else
						{
							Icon.spriteName=id;
						}
						StartCoroutine ( HideWait (3f));
						MessageLabel.text = AchievementManager.Instance.FormatLanguage(DataManager.Instance.Client.Achievements.Get(id).Title);
						ShowIn.PlayForward ();
			});
		((BaseUI)this).GetComponent<UIPanel>().depth = PopUpMenuBaseUI.Counts + 100;
	 
	}

		IEnumerator  HideWait( float time)
		{
				yield return new WaitForSeconds( time );
				Hide();
		}
		 
}
