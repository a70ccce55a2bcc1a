/*
 * Fits this camera's viewport to the screen rectangle between two marker transforms, as seen by a
 * source camera, and scales its orthographic size with that rectangle's height; the camera is
 * switched off while the top-left marker is inactive.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft !=null && bottomRight!=null)
		{
			if (topLeft.gameObject.activeInHierarchy == true)
			{
				Vector3 topleft = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 bottomright = sourceCamera.WorldToScreenPoint(bottomRight.position);
				
				// Screen y grows upward, so the bottom-right marker gives the bottom edge; e.g.
				// markers at (100,500) and (300,200) on a 1000x800 screen give (0.1, 0.25, 0.2,
				// 0.375).
				Rect rect = new Rect(
					topleft.x / Screen.width, 
					bottomright.y / Screen.height,
					(bottomright.x - topleft.x)/Screen.width,
					(topleft.y - bottomright.y)/Screen.height
				);

				float size = fullSize*(rect.height);
				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
				mCam.enabled=true;
			}
			else
				mCam.enabled=false;
		}
	}
}
