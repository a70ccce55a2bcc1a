/*
 * Slides a menu in from one logical screen height below and back out, 0.3 seconds each way. Static
 * stacks, shared by all menus, hold the names of open menus and their panel counts. Show pushes
 * both and renumbers child panel depths after the running Counts, so newer menus draw on top;
 * OnDestroy pops them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopUpMenuBaseUI : BaseUI {
	public TweenPosition ShowIn;
	public TweenPosition HideOut;
	protected string UIName = "PopUpMenuBaseUI";

	void Start() {
		;
	}

	// Update is called once per frame
	void Update() {
		;
	}

	static public Stack<string> OpenedMenuStack = new Stack<string> ();
	static public Stack<int> CountPanels=new Stack<int>();
	static public int Counts=0;
	
	public override void Show() {
		LogHelper.Instance.Log ("show");
		ShowIn.from=new Vector3(0,-UIManager.Instance.logicHeight);
		HideOut.to=new Vector3(0,-UIManager.Instance.logicHeight);
		ShowIn.duration=0.3f;
		HideOut.duration=0.3f;
		transform.localPosition=ShowIn.from;
		ShowIn.ResetToBeginning ();
		ShowIn.PlayForward ();
		// Skipped when this name is already on top, so showing it again adds no second entry.
		if (OpenedMenuStack.Count == 0 || OpenedMenuStack.Peek()!=UIName) {	
			OpenedMenuStack.Push (UIName);	
			UIPanel[] UIPanels = GetComponentsInChildren<UIPanel> ();
			// Sorts the panels by ascending depth, then numbers them on from Counts: with Counts
			// at 2 and three panels, the depths become 14, 15 and 16.
			for (int i=0; i<UIPanels.Length; i++) {
				for(int j=i+1;j<UIPanels.Length;j++){
					if(UIPanels[i].depth>UIPanels[j].depth){
						UIPanel temp=UIPanels[i];
						UIPanels[i]=UIPanels[j];
						UIPanels[j]=temp;
					}
				}
				Counts++;
				UIPanels[i].depth=Counts+11;
			}
			CountPanels.Push (UIPanels.Length);	
		}
		NGUITools.SetActive(gameObject,true);
	}
	
	public override void Hide() {
		NGUITools.SetActive (gameObject, false);
	}

	public void PlayHideOutFinished(){
		LogHelper.Instance.Log ("hideoutfinish");
		UIManager.Instance.DestroyUI (UIName);
	}

	public void OnPressBackHandler() {
		HideOut.PlayForward ();
	}

	public void OnDestroy(){
		LogHelper.Instance.Log ("OnDestroy:"+UIName);
		// Pops the top entry and its panel count, then drops entries whose menu UIManager no
		// longer contains, so Counts falls back to the menus still open.
		if (OpenedMenuStack.Count != 0) {
			OpenedMenuStack.Pop ();
			Counts-=CountPanels.Pop();
		}
		if (OpenedMenuStack.Count == 0) {
			return;
		}else{
			string tempUIName=OpenedMenuStack.Peek();
			while(!UIManager.Instance.ContainsUI(tempUIName)){
				OpenedMenuStack.Pop ();
				Counts-=CountPanels.Pop();
				if(OpenedMenuStack.Count==0)
					break;
				tempUIName=OpenedMenuStack.Peek();
			}
		}
	}


}
