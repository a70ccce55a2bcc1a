// Stand-in for NGUI: UIPanel, UIScrollView, UICenterOnChild and UIGrid, clipping and laying out children.
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth;
	/// Clip area: centre x, centre y, width, height; zero size means no clipping.
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;
	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public void SetRect(float x, float y, float width, float height)
	{
		baseClipRegion = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
	}

	public Vector2 GetViewSize()
	{
		if (baseClipRegion.z > 0f) return new Vector2(baseClipRegion.z, baseClipRegion.w);
		return new Vector2(Screen.width, Screen.height);
	}
}

public class UIScrollView : MonoBehaviour
{
	/// Set while a finger drags the view.
	public bool isDragging;
	Vector3 mStartPos;
	Vector2 mStartClip;

	/// The panel that clips the view, on the same object.
	public UIPanel panel
	{
		get
		{
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p : gameObject.AddComponent<UIPanel>();
		}
	}

	void Awake()
	{
		mStartPos = transform.localPosition;
		mStartClip = panel.clipOffset;
	}

	/// Moves the content by the offset while the clip area stays in place.
	public void MoveRelative(Vector3 offset)
	{
		transform.localPosition += offset;
		UIPanel p = panel;
		p.clipOffset = new Vector2(p.clipOffset.x - offset.x, p.clipOffset.y - offset.y);
	}

	/// Scrolls back to where the view started.
	public void ResetPosition()
	{
		transform.localPosition = mStartPos;
		panel.clipOffset = mStartClip;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject { get; private set; }

	/// Scrolls the enclosing scroll view so the target sits at the centre of its clip area.
	public void CenterOn(Transform target)
	{
		centeredObject = target != null ? target.gameObject : null;
		UIScrollView sv = GetComponentInParent<UIScrollView>();
		if (target == null || sv == null) return;
		Vector3 p = Vector3.zero;
		for (Transform t = target; t != null && t != sv.transform; t = t.parent) p += t.localPosition;
		UIPanel panel = sv.panel;
		Vector3 centre = new Vector3(panel.clipOffset.x + panel.baseClipRegion.x, panel.clipOffset.y + panel.baseClipRegion.y, p.z);
		sv.MoveRelative(centre - p);
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement;
	/// Cells per line before wrapping; 0 keeps one line.
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	/// Places the active children cell by cell, left to right and top to bottom.
	public void Reposition()
	{
		int x = 0, y = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; y++; }
		}
	}
}
