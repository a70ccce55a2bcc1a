// Stands in for the SDKs' native side answering later: runs queued SDK answers on the next engine frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal class SdkCallbacks : MonoBehaviour
	{
		static SdkCallbacks runner;
		static readonly List<KeyValuePair<float, Action>> queue = new List<KeyValuePair<float, Action>>();

		// The runner of this engine run; it compares == null once the engine is reset, which ends SDK sessions too.
		internal static SdkCallbacks Session { get { return runner; } }

		// delay: seconds of game time before the answer, as a network round trip takes
		internal static void Later(Action answer, float delay = 0f)
		{
			if (runner == null)
			{
				// None yet, or the engine was reset: answers meant for the old objects are dropped.
				queue.Clear();
				var go = new GameObject("SdkCallbacks");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<SdkCallbacks>();
			}
			queue.Add(new KeyValuePair<float, Action>(Time.time + delay, answer));
		}

		void Update()
		{
			foreach (var answer in queue.ToArray())
				if (answer.Key <= Time.time && queue.Remove(answer)) answer.Value();
		}
	}
}
