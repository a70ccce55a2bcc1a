/*
 * Keeps a single instance alive across scene loads, starts the notification plugin once, and turns
 * pipe-delimited strings into analytics events or log lines.
 */
using System.Collections.Generic;

using UnityEngine;

public class AndoridEventLisener : MonoBehaviour {


	static  bool inited =  false;
	
	void Awake()
	{
		if (!inited)
		{			
			inited = true;
			NotificationPushHelper.Instance.Init();
			
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void LogEvent(string s)
	{
		string[] infoArr = s.Split('|');		
		// Expects name|key|value, so "Level|id|3" logs custom event Level with id set to "3"; any
		// fields after the third are ignored.
		if (infoArr.Length < 3)
			return;
		
		var dic = new Dictionary<string, object>();
		dic.Add(infoArr[1], infoArr[2]);
		Fabric.Answers.Answers.LogCustom(infoArr[0], dic);
	}
	
	public void AccountKitLoginSuccess(string s)
	{
		string[] infoArr = s.Split('|');		
		if (infoArr == null)
			return;
		
		for (int i = 0; i < infoArr.Length; i++)
		{
			LogHelper.Instance.Log("AccountKit" + i + ":" + infoArr[i]);

		}
		
	}

}
