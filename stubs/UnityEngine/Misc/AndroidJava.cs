// Stands in for UnityEngine.AndroidJavaObject: a Java object on a device with no Java side, so calls answer default values.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public T Call<T>(string methodName, params object[] args) { Debug.Log(className + "." + methodName); return Nothing<T>(); }
		public void CallStatic(string methodName, params object[] args) { Debug.Log(className + "." + methodName); }
		public T CallStatic<T>(string methodName, params object[] args) { Debug.Log(className + "." + methodName); return Nothing<T>(); }
		// no answer: an empty string for text, the default otherwise
		static T Nothing<T>() { return typeof(T) == typeof(string) ? (T)(object)"" : default(T); }
	}
}
