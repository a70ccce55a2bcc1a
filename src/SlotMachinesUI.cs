/*
 * A BaseUI panel exposing four parameterless button press handlers.
 */
using UnityEngine;

public class SlotMachinesUI : BaseUI {
	
	
	public void OnPress1()
	{}
	public void OnPress2()
	{}
	public void OnPress3()
	{}
	public void OnPress4()
	{}
}
