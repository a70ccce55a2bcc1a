/*
 * Holds five position transforms; GetYPos and GetXPos just return the given vector's y or x.
 */
using UnityEngine;

public class LimitedPos : MonoBehaviour {
	
	public Transform x_UpPos;
	public Transform x_DownPos;
	public Transform y_LeftPos;
	public Transform y_RightPos;
	public Transform y_CenterPos;

	public float GetYPos(Vector3 pos)
	{
		return pos.y;
	}
	public float GetXPos(Vector3 pos)
	{
		return pos.x;
	}
}
