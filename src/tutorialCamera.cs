/*
 * Every frame while MainLeftTopUI is open, asks the tutorial helper to check whether to start a
 * tutorial.
 */
using UnityEngine;

public class tutorialCamera : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if ( UIManager.Instance.ContainsUI("MainLeftTopUI"))
		{
			TutorialLogicHelper.Instance.CheckToStartTutorial();
		}
	}
}
