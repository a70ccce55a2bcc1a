// Stands in for UnityEngine.Camera: an orthographic camera mapping world points onto its viewport of the Screen.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// The first active camera in the scene, or one made on first use when there is none.
		public static Camera main
		{
			get
			{
				var found = FindObjectOfType(typeof(Camera)) as Camera;
				if (found != null) return found;
				return new GameObject("Main Camera").AddComponent<Camera>();
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			Vector3 local = position - transform.position;
			float halfWidth = orthographicSize * w / h;
			return new Vector3(rect.x * Screen.width + (local.x / halfWidth + 1f) * 0.5f * w,
				rect.y * Screen.height + (local.y / orthographicSize + 1f) * 0.5f * h, local.z);
		}
	}
}
