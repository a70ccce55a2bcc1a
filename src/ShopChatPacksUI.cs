using UnityEngine;

/// <summary>
/// Shop popup with no behaviour of its own beyond PopUpMenuBaseUI.
/// </summary>
public class ShopChatPacksUI : PopUpMenuBaseUI {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
