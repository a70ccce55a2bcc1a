/*
 * On Awake, also in the editor, moves to x = manualHeightDiv2 times the screen's width-to-height
 * ratio and y = -manualHeightDiv2.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RightBottomNode : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		transform.localPosition=new Vector3(Screen.width*UIManager.manualHeightDiv2/Screen.height,-UIManager.manualHeightDiv2);
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
