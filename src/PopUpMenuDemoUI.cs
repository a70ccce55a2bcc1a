/*
 * Popup menu that only sets its UIName on Awake.
 */
using UnityEngine;

public class PopUpMenuDemoUI : PopUpMenuBaseUI {
	
	void Awake () {
		UIName = "PopUpMenuDemoUI";
	}
}
