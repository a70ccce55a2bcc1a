/*
 * Base of every screen and list row UIManager creates by name. Show is called once the copy is
 * registered under its name (and again when a hidden screen is re-created or shown); Hide only
 * deactivates it, so it stays registered until UIManager.DestroyUI.
 */
using UnityEngine;

public class BaseUI : MonoBehaviour
{
	/// <summary>
	/// Cue colours as stored in CueConfigure.Color; blue gives the free skill, red and gold also
	/// the line skill.
	/// </summary>
	public enum eCueColor
	{
		CUE_BLUE = 1,
		CUE_RED = 2,
		CUE_GOLD = 3,
	}

	/// <summary>
	/// Keys into the language table; each name ends with its key.
	/// </summary>
	public enum eLanguageIndex
	{
		Cues_46 = 46,
		Coins_401 = 401,
		VipPoints_606 = 606,
		FreeInformation_631 = 631,
		LineInformation_632 = 632,
		AchievementsInformation_634 = 634,
		MasterInformationForceLevel_635 = 635,
		MasterInformationAimLevel_636 = 636,
		MasterInformationSpinLevel_637 = 637,
		MasterInformationTraceLevel_638 = 638,
		MasterInformationTimeLevel_639 = 639,
		MasterInformationForceSpeed_640 = 640,
		MasterInformationSpinSpeed_641 = 641,
		MasterInformationTraceSpeed_642 = 642,
		MasterInformationTimeSpeed_643 = 643,
		MasterInformationRepairSpeed_644 = 644,
		MasterTalentInformationExpB_645 = 645,
		MasterTalentInformationCash_646 = 646,
		MasterAccolades_647 = 647,
		Levelname_711 = 711,
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}
