using UnityEngine;

/// <summary>
/// The best shot the AI solvers have found this turn: pocket, target, aim offset from the cue
/// ball, power and score; power -1 means a curved shot carried by v and w.
/// </summary>
public class MaxAISolve
{
	public int holeId = -1;
	public float score;
	public float power;
	public Vector3 cuePivot;
	public NewBallController targetBall;
	public Vector3 v;
	public Vector3 w;

	public void Clear()
	{
		holeId = -1;
		score = 0f;
		power = 0f;
		cuePivot = Vector3.zero;
		targetBall = null;
		v = Vector3.zero;
		w = Vector3.zero;
	}
}
