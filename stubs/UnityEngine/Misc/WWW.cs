// Stands in for UnityEngine.WWW: a web request on a device with no network, done at once with an error.
namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, System.IDisposable
	{
		public readonly string url;
		public bool isDone { get { return true; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { return "no network"; } } public string text { get { return ""; } }
		// As the engine does for a failed download, a blank texture.
		public Texture2D texture { get { return new Texture2D { name = url }; } }

		public WWW(string url)
		{
			this.url = url;
			Debug.Log("WWW " + url + ": no network");
		}

		public void Dispose() { }
	}
}
