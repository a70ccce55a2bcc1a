/*
 * The first-run tutorial. TutorialState is -1 until it starts, then walks the table steps: 0 turn
 * the cue, 1 aim, 2 pull the force bar, 3 the shot rolls; InGameSceneState (5) once its balls stop,
 * which returns to the menu, and 6 once the player picks a match there. Entering a table step shows
 * that step's guidance; the caller that leaves it hides it. A state from InGameSceneState on is kept
 * in PlayerPrefs, so the tutorial starts by itself only for a new player, or again from the menu's
 * tutorial button.
 */
using System.Collections;
using UnityEngine;

public class TutorialLogicHelper
{
	private const string StateKey = "TutorialState";
	private const int FinishedState = 6;
	private static TutorialLogicHelper _instance;

	public int InGameSceneState = 5;
	public int TutorialState;
	/// <summary>
	/// Set when the first-run tutorial starts; the first match after it is against the strongest AI.
	/// </summary>
	public bool IsTutorial;
	private bool startWanted;

	private TutorialLogicHelper()
	{
		// A tutorial left before its end starts again.
		int saved = PlayerPrefs.GetInt(StateKey, -1);
		TutorialState = saved < InGameSceneState ? -1 : saved;
	}

	public static TutorialLogicHelper Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new TutorialLogicHelper();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Asks for the tutorial again, for an old player too.
	/// </summary>
	public void ChangeToStart()
	{
		TutorialState = -1;
		startWanted = true;
	}

	/// <summary>
	/// Loads the tutorial table when one is waiting: asked for, or the first menu of a new player.
	/// An old player's first menu marks the tutorial as done.
	/// </summary>
	public void CheckToStartTutorial()
	{
		if (TutorialState != -1)
		{
			return;
		}
		if (!startWanted)
		{
			if (DataManager.Instance.LoginState != LoginType.IN)
			{
				return;
			}
			if (DataManager.Instance.IsOldPlayer)
			{
				SetState(FinishedState);
				return;
			}
		}
		IsTutorial = !startWanted;
		startWanted = false;
		TutorialState = 0;
		GameScenesManager.Instance.StartTutorialMode();
		// The menu's objects go with its scene, so the session object waits for the table.
		PlayerIOServerSessionManager.Instance.StartCoroutine(ShowStepAtTable());
	}

	/// <summary>
	/// Moves to nextState and shows its guidance. In order, only from the step before it;
	/// otherwise from any earlier state of a started tutorial. False when the state did not change.
	/// </summary>
	public bool ChangeToNextState(int nextState = 3, bool inOrder = true)
	{
		if (inOrder ? TutorialState != nextState - 1 : TutorialState < 0 || TutorialState >= nextState)
		{
			return false;
		}
		SetState(nextState);
		ShowStep();
		return true;
	}

	private void SetState(int state)
	{
		TutorialState = state;
		if (state >= InGameSceneState)
		{
			PlayerPrefs.SetInt(StateKey, state);
		}
	}

	private IEnumerator ShowStepAtTable()
	{
		while (DataManager.Instance.GameType == GameType.TutorialMode && NewGameManager.Instance.m_kTableController == null)
		{
			yield return null;
		}
		ShowStep();
	}

	private void ShowStep()
	{
		TableController table = NewGameManager.Instance.m_kTableController;
		if (DataManager.Instance.GameType != GameType.TutorialMode || table == null)
		{
			return;
		}
		switch (TutorialState)
		{
		case 0:
			UIManager.Instance.SetActive(table.Tutorial0Obj, true);
			if (table.TutorialText != null)
			{
				UIManager.Instance.SetActive(table.TutorialText.gameObject, true);
			}
			break;
		case 1:
			UIManager.Instance.SetActive(table.Tutorial1Obj, true);
			break;
		case 2:
			// The table of the tutorial has no HUD; its force bar comes with this step.
			CueForceUI force = UIManager.Instance.CreateUI("CueForceUI", UIManager.Instance.LeftBottom, true) as CueForceUI;
			force.SetUIShow();
			UIManager.Instance.SetActive(force.Tutorial3Obj, true);
			break;
		case 5:
			// The tutorial shot has come to rest: back to the menu, which matches the new player at once.
			GameScenesManager.Instance.LoadScene("GameStart", null);
			break;
		}
	}
}
