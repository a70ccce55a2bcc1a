// Stand-in for NGUI: UIRect, UIWidget and UILabel, widgets that keep their size, depth, colour and text.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	/// Snaps the widget to whole units.
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}
}

public class UILabel : UIWidget
{
	public int fontSize = 20;
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; UpdateText(); }
	}

	/// Sizes the label to its text: half the font size per narrow character, the full size per wide one.
	public void UpdateText()
	{
		string[] lines = mText.Split('\n');
		float widest = 0f;
		foreach (string line in lines)
		{
			float w = 0f;
			foreach (char c in line) w += c < 0x2E80 ? fontSize * 0.5f : fontSize;
			widest = Mathf.Max(widest, w);
		}
		width = Mathf.Max(2, Mathf.CeilToInt(widest));
		height = Mathf.Max(2, lines.Length * fontSize);
	}
}
