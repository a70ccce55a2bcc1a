/*
 * Holds four corner points, from which Initial derives q1 and q2 using the ball radius.
 */
using UnityEngine;

public class InHole
{
	public Vector2 p1;
	public Vector2 p2;
	public Vector2 p3;
	public Vector2 p4;
	public Vector2 q1;
	public Vector2 q2;

	public InHole(Vector2 v1, Vector2 v2, Vector2 v3, Vector2 v4)
	{
		p1 = v1;
		p2 = v2;
		p3 = v3;
		p4 = v4;
	}

	public void Initial()
	{
		Vector2 v1 = p1 - p2;
		Vector2 v2 = p1 - p3;
		Vector2 v3 = p3 - p4;
		Vector2 v4 = -v2;
		// q1 lies one radius past p1 and q2 one radius past p3 along the p1–p3 line, each also
		// moved one radius along its two adjacent edges' perpendiculars.
		q1 = p1 + new Vector2(v2.y, -v2.x).normalized * NewBallController.radius + new Vector2(v1.y, -v1.x).normalized * NewBallController.radius + v2.normalized*1f*NewBallController.radius;
		q2 = p3 - new Vector2(v4.y, -v4.x).normalized * NewBallController.radius - new Vector2(v3.y, -v3.x).normalized * NewBallController.radius + v4.normalized*1f*NewBallController.radius;
	}
}
