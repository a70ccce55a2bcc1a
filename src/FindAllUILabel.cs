/*
 * Calls UpdateText on every UILabel that FindObjectsOfType returns, reached through the static
 * instance that Awake registers.
 */
using UnityEngine;

public class FindAllUILabel : MonoBehaviour {

	public static FindAllUILabel instance;

	void Awake()
	{
		if(null == instance){
			instance = this;
		}
	}

	public void FindUILabel()
	{
		Object[] labels = Object.FindObjectsOfType(typeof(UILabel));
		foreach(UILabel label in labels)
		{
			label.UpdateText();
		}
	}
}
