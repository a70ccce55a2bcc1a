// Stand-in for NGUI: sprites, textures, atlases and sprite animations, keeping what the scripts set.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	float mFill = 1f;

	public float fillAmount
	{
		get { return mFill; }
		set { mFill = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	Material mat;
	// one the editor built carries the material it was given
	public Material material { get { if (mat == null && gameObject.blank) mat = new Material(); return mat; } set { mat = value; } }
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
}

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";
}
