// Stands in for UnityEngine.Texture, Texture2D and Material: assets that keep what the scripts set on them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Texture mainTexture;
		public int renderQueue = 2000;

		public void SetColor(string name, Color value) { values[name] = value; }
		public void SetInt(string name, int value) { values[name] = value; }
		public int GetInt(string name) { object v; return values.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public void SetTextureScale(string name, Vector2 scale) { values[name + "_Scale"] = scale; }
	}
}
