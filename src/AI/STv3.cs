using UnityEngine;

/// <summary>
/// A plain value copy of a Vector3 that protocol messages carry and send field by field.
/// </summary>
[System.Serializable]
public class STv3
{
	public float x;
	public float y;
	public float z;

	public STv3(Vector3 v)
	{
		x = v.x;
		y = v.y;
		z = v.z;
	}
}
