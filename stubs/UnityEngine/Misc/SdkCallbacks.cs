// Stands in for the SDKs' native side answering later: runs queued SDK answers on the next engine frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal class SdkCallbacks : MonoBehaviour
	{
		static SdkCallbacks runner;
		static readonly List<Action> queue = new List<Action>();

		// The runner of this engine run; it compares == null once the engine is reset, which ends SDK sessions too.
		internal static SdkCallbacks Session { get { return runner; } }

		internal static void Later(Action answer)
		{
			if (runner == null)
			{
				// None yet, or the engine was reset: answers meant for the old objects are dropped.
				queue.Clear();
				var go = new GameObject("SdkCallbacks");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<SdkCallbacks>();
			}
			queue.Add(answer);
		}

		void Update()
		{
			for (int n = queue.Count; n > 0 && queue.Count > 0; n--)
			{
				Action answer = queue[0];
				queue.RemoveAt(0);
				answer();
			}
		}
	}
}
