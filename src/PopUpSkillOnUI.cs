/*
 * Shows queued skill notifications one at a time. AddPopUpSkillUI appends a skill id to the static
 * SkillPopList and creates the popup only if none exists. init shows the head of the queue and
 * starts Logic, which waits, fades out, removes that head and then shows the next id or destroys
 * the popup.
 */
using UnityEngine;
using System.Collections;


public class PopUpSkillOnUI : BaseUI {

	public UISprite SkillIcon;
	
	public UILabel SkillName;

	public TweenPosition ShowIn;

	public TweenAlpha BgTweenAlpha;

	public TweenAlpha SprTweenAlpha;
	
	public TweenAlpha TextTweenAlpha;

	public static System.Collections.Generic.List<int> SkillPopList = new System.Collections.Generic.List<int>();
	
	
	public void init()
	{
		// Needs a non-empty queue. The head stays in the list until Logic removes it.
		int tempSkillID = SkillPopList[0];

		// The skill's SkillType is used as a key into languageConfigure to get the displayed name.
		SkillName.text = JsonManager.Instance.languageConfigure[JsonManager.Instance.technologyConfigure[tempSkillID].SkillType];
		
		SkillIcon.spriteName = JsonManager.Instance.technologyConfigure[tempSkillID].SkillIcon;
		
		ShowIn.ResetToBeginning();
		
		ShowIn.PlayForward();

		BgTweenAlpha.PlayForward();
		
		SprTweenAlpha.PlayForward();
		
		TextTweenAlpha.PlayForward();
				
		StartCoroutine(Logic());
	}
	
	IEnumerator Logic()
	{
		// Each notice is visible for 3 seconds, then gets 1 second to fade out before the next
		// one.
		yield return new WaitForSeconds(3);
		
		BgTweenAlpha.PlayReverse();
		
		SprTweenAlpha.PlayReverse();
		
		TextTweenAlpha.PlayReverse();
		
		yield return new WaitForSeconds(1);
		
		SkillPopList.RemoveAt(0);
		
		// Ids added while this popup was showing are picked up here, so the list drains in the
		// order it was filled.
		if(SkillPopList.Count > 0)
		{
			init();
		}
		else
		{
			UIManager.Instance.DestroyUI("PopUpSkillOnUI");
		}
	}
	
	public static void AddPopUpSkillUI(int SkillIndex)
	{
		SkillPopList.Add(SkillIndex);

		// If the popup already exists, its running Logic loop will reach the new id, so no second
		// popup is created.
		if(UIManager.Instance.ContainsUI("PopUpSkillOnUI"))
		{
			return;
		}

		UIManager.Instance.CreateUI("PopUpSkillOnUI");
		(UIManager.Instance.GetUI("PopUpSkillOnUI") as PopUpSkillOnUI).init();
	}
}
