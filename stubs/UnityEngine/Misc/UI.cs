// Stands in for UnityEngine.UI.Text: a label that keeps its text.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}
}
