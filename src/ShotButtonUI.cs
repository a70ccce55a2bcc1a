/*
 * Shot button panel: showing it also hides the mark object, and pressing it fires the cue shot
 * when a shot is allowed.
 */
using UnityEngine;

public class ShotButtonUI : BaseUI {
	public GameObject mark;

	public override void Show()
	{
		NGUITools.SetActive(gameObject, true);
        HidePointMask();
	}

	public override void Hide()
	{
        NGUITools.SetActive(gameObject, false);
	}
	
	public void HidePointMask()
    {  
        NGUITools.SetActive(mark, false);
    }

	public void OnPressShotButtonHandler()
	{
		// A press counts only while the cue is controllable, no shot has been made yet and it is
		// the local player's turn. The button hides and CueForceUI's shot state clears only when
		// Shot() returns true, but the analytics and event states below run for every accepted
		// press either way.
		if(NewGameManager.Instance.CanControlCue && !NewGameManager.Instance.Shoted && DataManager.Instance.IsMyTurn)
		{
			if(NewGameManager.Instance.m_kTableController.CueController.Shot())
			{
				UIManager.Instance.Hide("ShotButtonUI");
				(UIManager.Instance.GetUI("CueForceUI") as CueForceUI).ChangeShotButtonState(false);
			}
			AnalyticsManager.Instance.CustomEvent("ingame", "pressShotbutton", "all", 1);
			FacebookHandler.Instance.AlikeLog("Advanced_player", 0f);
			Eventmanager.Instance.AddState((long)EventType.FIVE);

			if (Eventmanager.Instance.OnState((long)EventType.ONE))
			{
				AnalyticsManager.Instance.CustomEvent("ingame", "pressShotbutton", "firstin", 1);
			}
		}
	}
	void Update () {
	
	}
}
