// Stands in for the Fabric Answers analytics SDK: custom events are logged.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric.Answers
{
	public static class Answers
	{
		public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
		{
			var parts = new List<string>();
			if (customAttributes != null) foreach (var kv in customAttributes) parts.Add(kv.Key + "=" + kv.Value);
			Debug.Log("Answers " + eventName + " " + string.Join(",", parts));
		}
	}
}
