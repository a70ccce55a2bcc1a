// Stands in for UnityEngine.Renderer, MeshRenderer and LineRenderer: components that hold a material (and a line's points).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material own;
		// Each renderer has its own material instance, made on first use.
		public Material material
		{
			get { if (own == null) own = new Material { name = name + " (Instance)" }; return own; }
			set { own = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		// a new line has two points, as in the engine
		readonly List<Vector3> points = new List<Vector3> { Vector3.zero, Vector3.zero };

		public void SetVertexCount(int count)
		{
			while (points.Count > count) points.RemoveAt(points.Count - 1);
			while (points.Count < count) points.Add(Vector3.zero);
		}

		public void SetPosition(int index, Vector3 position) { points[index] = position; }
	}
}
