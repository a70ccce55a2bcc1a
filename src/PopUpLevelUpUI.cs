/*
 * Level-up popup that shows the new level and rewards held in static fields, which Init copies
 * into the labels. Show disables the animator, fills the labels, plays the show tween and the
 * level-up sound, and logs the level event. Closing zeroes the reward statics and asks the UI
 * manager to hide the popup. PlayHideOutFinished then deactivates and destroys it, first opening
 * the unlock popup if the level unlocks cues or stages, or else letting an open battle-end screen
 * show its objects.
 */
using UnityEngine;

public class PopUpLevelUpUI : BaseUI {

	public static int Cash=0;
	public static int SkillPoint=0;
	public static int VipPoint=0;
	public static int Coins=0;

	
	public TweenScale TweenScaleShow;
	public TweenScale TweenScaleHide;
	
	public Animator Ani;
	
	public GameObject Effect;
	

	bool IsClose=false;
	
	public UILabel VipPoints;
	public UILabel TechPoints;
	public UILabel CashLabel;
	public UILabel CoinsLabel;
	public UILabel LevelLabel;
	
	public	static int	Level=0;
	
	public void Init(){
		VipPoints.text="+"+VipPoint;
		TechPoints.text="+"+SkillPoint;
		CashLabel.text="+"+Cash;
		CoinsLabel.text="+"+Coins;
		LevelLabel.text=Level.ToString();
		
	}
	
	
	public override void Show(){
		Ani.enabled=false;
		Init();
		LogHelper.Instance.Log("show");
		TweenScaleShow.PlayForward();
		FacebookHandler.Instance.AlikeLog("level",PlayerDataManager.Instance.currRoledata.userbase.Level);
		AudioManager.Instance.PlaySound(AudioManager.Sound.LevelUpSound);
	}

	public override void Hide ()
	{
		LogHelper.Instance.Log("hide");
		TweenScaleHide.PlayForward();
	}

	public void PlayHideOutFinished(){
		gameObject.SetActive(false);
		IsOpenUnlockUI();
		LogHelper.Instance.Log("hideoutfinish");
		UIManager.Instance.DestroyUI("PopUpLevelUpUI");
	}

	public void OnPressCloseHandler()
	{
		Ani.enabled=false;
		Effect.SetActive(false);
		// Level is not cleared here, so IsOpenUnlockUI still reads the reached level when the hide
		// finishes.
		Coins=0;
		Cash=0;
		VipPoint=0;
		SkillPoint=0;
		UIManager.Instance.Hide("PopUpLevelUpUI");
	}

	public void SetAniPlay(){
		Ani.enabled=true;
	}
	
	#region try unlock cues data
	public void IsOpenUnlockUI(){
		if(MathHelper.Instance.findCuesWithLevel(Level).Count > 0 ||
		   MathHelper.Instance.FindStageWithLevel(Level).Count > 0){
			UIManager.Instance.CreateUI("PopUpUnlockCues");
			PopUpUnlockCues unlockUI = UIManager.Instance.GetUI("PopUpUnlockCues") as PopUpUnlockCues;
			unlockUI.GetCuesData(Level);
		}else if(UIManager.Instance.ContainsUI("BattleEndUI")){
			(UIManager.Instance.GetUI("BattleEndUI") as BattleEndUI).SetObjShow();
		}
		
		
	}
	#endregion
}
