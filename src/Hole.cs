/*
 * Detects a ball entering a pocket bounded by four corner points and then animates its drop in two
 * steps. When a ball is detected, InHole sends a SyncInHole message on this player's turn or in an
 * AI game, clamps the ball's speed and hands it to InHoleUpdate, which Update calls each frame
 * while inHoleBall is set. In step 1 the ball stays inside a circle of radius R minus the ball
 * radius around HoleCenter until its offset is at least 120 degrees from the p2–p4 midpoint. In
 * step 2 it is lifted to height 100 and sent toward that midpoint until it passes R.
 * InHoleFinished then hides it and may queue it for the out-ball track.
 */
using UnityEngine;
using System.Collections;

public class Hole : MonoBehaviour 
{
	public int id;
	public Transform p1Trans;
	public Transform p2Trans;
	public Transform p3Trans;
	public Transform p4Trans;
	public Transform HoleCeneterTrans;

	/// <summary>
	/// Pocket corners in plane coordinates (x, z), filled by either SetPosition overload and passed
	/// to the ball's pocket and boundary tests.
	/// </summary>
	Vector2 p1;
	Vector2 p2;
	Vector2 p3;
	Vector2 p4;
	
	public Vector2 P1{get{return p1;}set{p1 = value;}}
	public Vector2 P2{get{return p2;}set{p2 = value;}}
	public Vector2 P3{get{return p3;}set{p3 = value;}}
	public Vector2 P4{get{return p4;}set{p4 = value;}}
	
	/// <summary>
	/// Ball currently being animated into this pocket; while it is non-null Update keeps stepping
	/// it, so this pocket animates only one ball at a time.
	/// </summary>
	NewBallController inHoleBall;
	float inHoleTime;
	int inHoleStep;
	Vector2 inHolePoint;
	[System.NonSerialized]public Vector2 P24CenterPoint2;
	[System.NonSerialized]public Vector3 P24CenterPoint3;
	[System.NonSerialized]public Vector3 HoleCenter;
	/// <summary>
	/// Step 1 confines the ball's centre to R minus the ball radius around HoleCenter, and step 2
	/// ends once the ball passes R.
	/// </summary>
	public float R;
	/// <summary>
	/// Time of the last InHoleUpdate, so each frame's displacement is velocity times the seconds
	/// elapsed since then.
	/// </summary>
	float inHoleLastCalculateTime;
	float inHoleNeedTime = 0.7f;

	public bool Collision(NewBallController ball)
	{
		return InHole(ball);
	}

	public bool Collision_inboundary (NewBallController ball)
	{
		// Tests the ball against the two pocket sides p2–p1 and p3–p4 with the ball's own boundary
		// check.
		return ball.BoundaryCollide(p2, p1, false) || ball.BoundaryCollide(p3, p4, false);
	}

	public bool InHole(NewBallController ball)
	{
		bool result = ball.InHole1(p1, p2, p3, p4);
		// Pockets with id 1 and 4 use the ball's InHole2 test in place of InHole1.
		if ( id == 1 || id == 4 )
			result = ball.InHole2(p1, p2, p3, p4);
		if ( result )
		{
			if (DataManager.Instance.IsMyTurn || NewGameManager.Instance.PlayWithAI) {
				PlayerIORoomSessionManager.Instance.SendMsg (new Protocol.SyncInHole (id, ball.ID));
			}
			// An 8 ball pocketed outside this player's turn clears both achievement flags.
			if(!DataManager.Instance.IsMyTurn && ball.ID == 8)
			{
				AchievementManager.Instance.CarefulGame = AchievementManager.Instance.PowerGame = false;
			}
			// The combo tip shows at most once per turn, and only in the two listed game types
			// when a target ball falls after at least one combo; a ComboCount of 2 shows 3.
			if(!GameTips2UI.ThisTurnShownCombo)
			{
				if(DataManager.Instance.GameType == GameType.OfflineChinesePool || 
					DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
				{
					if(NewGameManager.Instance.CheckIsTargetBall(ball.ID) && NewGameManager.Instance.ComboCount >= 1)
					{
						GameTips2UI.ShowCombo(NewGameManager.Instance.ComboCount + 1);
					}
				}
			}
			// Ends any ball still animating in this pocket before taking over the new one.
			InHoleFinished();
			ball.isOnTrack = true;
			NewGameManager.Instance.m_kTableController.RemoveBallFromNotInHoleList (ball);
			ball.ballIsOut = true;
			inHoleBall = ball;
			ball.IsInHoleing = true;
			inHoleTime = Time.time;
			NGUITools.SetActive (inHoleBall.ShadowTrans.gameObject, false);
			NewGameManager.Instance.SetBallRealLocalPosByPhysicsPos (inHoleBall);
			inHoleStep = 1;
			float vMagnitude = ball.v.magnitude;
			// Speed is clamped into 100–400 with the direction kept, e.g. 50 becomes 100 and 600
			// becomes 400.
			ball.v = Mathf.Clamp(vMagnitude, 100, 400f) * ball.v.normalized;
			// Rolling spin is the velocity rotated in the plane, divided by the ball radius and
			// turned from radians to degrees with 180/3.14.
			inHoleBall.w = new Vector3(-inHoleBall.v.z, 0f, -inHoleBall.v.x)*180f/3.14f/NewBallController.radius;
			inHoleLastCalculateTime = Time.time;
			// The immediate call has zero elapsed time, so its first stored displacement is zero.
			InHoleUpdate();
		}

		return result;
	}

	void Update () 
	{
		if ( inHoleBall != null )
			InHoleUpdate();
	}
	void InHoleUpdate()
	{
		if ( inHoleStep == 1 )
		{
			HoleCenter.y = 0;
			// Acts only while the ball moves away from HoleCenter, i.e. while the x/z dot product
			// of velocity and offset is positive.
			if ( inHoleBall.v.x * (inHoleBall.PhysicsPosition - HoleCenter).x + inHoleBall.v.z * (inHoleBall.PhysicsPosition - HoleCenter).z > 0 )
			{
				if ( (R - NewBallController.radius) * (R - NewBallController.radius) < (inHoleBall.PhysicsPosition - HoleCenter).sqrMagnitude )
				{
					// Once the ball reaches the inner circle it is pinned to that circle's edge.
					inHoleBall.PhysicsPosition = HoleCenter + (inHoleBall.PhysicsPosition - HoleCenter).normalized * (R - NewBallController.radius);
					Vector3 point = P24CenterPoint3;
					point -= HoleCenter;
					// The angle is measured between the ball's offset and the direction to the
					// p2–p4 midpoint. Below 120 degrees the ball is steered toward the circle
					// point opposite that midpoint, keeping its speed.
					if ( Mathf.Acos(Vector3.Dot(point, inHoleBall.PhysicsPosition - HoleCenter)/point.magnitude/(inHoleBall.PhysicsPosition - HoleCenter).magnitude) < 2.0943952f )
					{
			
						point = HoleCenter - point.normalized * (R - NewBallController.radius);
						inHoleBall.v = inHoleBall.v.magnitude * (point - inHoleBall.PhysicsPosition).normalized;
						inHoleBall.w = new Vector3(-inHoleBall.v.z, 0f, -inHoleBall.v.x)*180f/3.14f/NewBallController.radius;
					}
					else 
					{
						// Otherwise step 2 starts. A sound plays with pitch set by speed (400
						// gives 1, 100 gives 0.25), the ball and its target are raised to height
						// 100, and the shadow and light widgets go to depth -3.
						AudioManager.Instance.PlaySound(1, 0.2f);
						AudioManager.Instance.myAudio[1].pitch = Mathf.Clamp(inHoleBall.v.magnitude, 100f, 400f) / 400f;
						inHoleStep = 2;
						point = P24CenterPoint3;
						inHoleBall.PhysicsPosition = new Vector3(inHoleBall.PhysicsPosition.x, 100f, inHoleBall.PhysicsPosition.z);
						inHoleBall.ShadowTrans.GetComponent<UIWidget>().depth = -3;
						inHoleBall.LightTrans.GetComponent<UIWidget>().depth = -3;
						point.y = 100f;
						inHoleBall.v = inHoleBall.v.magnitude * (point - inHoleBall.PhysicsPosition).normalized;
						inHoleBall.w = new Vector3(-inHoleBall.v.z, 0f, -inHoleBall.v.x)*180f/3.14f/NewBallController.radius;
					}
				}
			}
			// This frame's displacement and rotation are stored on the ball, not applied here.
			inHoleBall.InholeFixPosition = inHoleBall.v * (Time.time - inHoleLastCalculateTime);
			inHoleBall.InholeFixRotation = inHoleBall.w * (Time.time - inHoleLastCalculateTime);
		}
		else if ( inHoleStep == 2 )
		{
			HoleCenter.y = 100f;
			// Finishes once the raised ball is farther than R from the raised HoleCenter.
			if ( R*R < (inHoleBall.PhysicsPosition - HoleCenter).sqrMagnitude )
			{
				InHoleFinished();
			}
			else
			{
				inHoleBall.InholeFixPosition = inHoleBall.v * (Time.time - inHoleLastCalculateTime);
				inHoleBall.InholeFixRotation = inHoleBall.w * (Time.time - inHoleLastCalculateTime);
			}
		}
		inHoleLastCalculateTime = Time.time;
	}

	/// <summary>
	/// After two seconds, if the ball is still out and its ID is not 0, moves it to the out-ball
	/// start position, adds it to WaitForOutBall and shows it with its shadow and light.
	/// </summary>
	IEnumerator AddInWaitForOutList(NewBallController ball)
	{
		yield return new WaitForSeconds(2f);
		if (!ball.ballIsOut)
			yield break;
		if(ball.ID != 0)
		{
			ball.PhysicsPosition = NewGameManager.Instance.m_kTableController.OutBallStartPosition;
			NewGameManager.Instance.SetBallRealLocalPosByPhysicsPos(ball);
			NewGameManager.Instance.WaitForOutBall.Add(ball);
			ball.isOnTrack = true;
			NGUITools.SetActive(ball.gameObject,true);
			NGUITools.SetActive(ball.ShadowTrans.gameObject, true);
			NGUITools.SetActive(ball.LightTrans.gameObject, true);
			ball.ShadowTrans.localPosition = ball.transform.localPosition;
			ball.LightTrans.localPosition = ball.transform.localPosition;
		}
	}

	void InHoleFinished()
	{
		if ( inHoleBall != null )
		{
			inHoleBall.IsInHoleing = false;
			
			// Balls no longer marked out are only released. Out balls are hidden and stopped, and
			// in non-snooker game types those with a non-zero ID are queued for the track.
			if(inHoleBall.ballIsOut)
			{
				NGUITools.SetActive(inHoleBall.gameObject, false);
				NGUITools.SetActive(inHoleBall.ShadowTrans.gameObject, false);
				NGUITools.SetActive(inHoleBall.LightTrans.gameObject, false);
				if(inHoleBall.ID != 0 && DataManager.Instance.GameType != GameType.OfflineSnooker && DataManager.Instance.GameType != GameType.SingleOnlineSnooker)
				{
					StartCoroutine (AddInWaitForOutList(inHoleBall));
				}
				inHoleBall.w = Vector3.zero;
				inHoleBall.v = Vector3.zero;
			}
			inHoleTime = 0;
			inHoleBall = null;
		}
	}

	public void SetPosition()
	{
		inHoleBall = null;
		// Corner transforms feed the points crosswise (p1Trans to p3, p3Trans to p1, p2Trans to
		// p4, p4Trans to p2), and each local y is negated to become the plane's second coordinate.
		p3 = new Vector2(p1Trans.localPosition.x, -p1Trans.localPosition.y);
		p4 = new Vector2(p2Trans.localPosition.x, -p2Trans.localPosition.y);
		p1 = new Vector2(p3Trans.localPosition.x, -p3Trans.localPosition.y);
		p2 = new Vector2(p4Trans.localPosition.x, -p4Trans.localPosition.y);
		
		inHolePoint = (p1 + p3)/2;
		// The p2–p4 midpoint, kept as a plane point and as a 3D point at height 0, is the drop
		// animation's target.
		P24CenterPoint2 = (p2 +p4)/2;
		P24CenterPoint3.x = P24CenterPoint2.x;
		P24CenterPoint3.y = 0;
		P24CenterPoint3.z = P24CenterPoint2.y;
		
		HoleCenter.x = HoleCeneterTrans.localPosition.x;
		// Example: a centre local y of 10 gives z = 39.
		HoleCenter.z = -(HoleCeneterTrans.localPosition.y-49);
		HoleCenter.y = 100;
	}
	/// <summary>
	/// Subtracts center from each corner, scales by cSize then size, shifts by fixPos x/z and
	/// passes the result through FixFloat. The transforms get p/size + center back, so they keep
	/// the cSize scaling and fixPos shift. With cSize 1, size 2 and zero center and fixPos, (10,5)
	/// gives p = (20,10), and the transform stays (10,5) apart from FixFloat.
	/// </summary>
	public void SetPosition(float cSize, Vector3 center, float size, Vector3 fixPos)
	{
		p1 = new Vector2(p1Trans.localPosition.x-center.x, p1Trans.localPosition.y-center.y)*cSize;
		p2 = new Vector2(p2Trans.localPosition.x-center.x, p2Trans.localPosition.y-center.y)*cSize;
		p3 = new Vector2(p3Trans.localPosition.x-center.x, p3Trans.localPosition.y-center.y)*cSize;
		p4 = new Vector2(p4Trans.localPosition.x-center.x, p4Trans.localPosition.y-center.y)*cSize;
		
		p1 *= size;
		p2 *= size;
		p3 *= size;
		p4 *= size;
		
		p1 += new Vector2(fixPos.x, fixPos.z);
		p2 += new Vector2(fixPos.x, fixPos.z);
		p3 += new Vector2(fixPos.x, fixPos.z);
		p4 += new Vector2(fixPos.x, fixPos.z);
		p1 = new Vector2(MathHelper.Instance.FixFloat(p1.x), MathHelper.Instance.FixFloat(p1.y));
		p2 = new Vector2(MathHelper.Instance.FixFloat(p2.x), MathHelper.Instance.FixFloat(p2.y));
		p3 = new Vector2(MathHelper.Instance.FixFloat(p3.x), MathHelper.Instance.FixFloat(p3.y));
		p4 = new Vector2(MathHelper.Instance.FixFloat(p4.x), MathHelper.Instance.FixFloat(p4.y));
		p1Trans.localPosition = p1 / size + new Vector2(center.x, center.y);
		p2Trans.localPosition = p2 / size + new Vector2(center.x, center.y);
		p3Trans.localPosition = p3 / size + new Vector2(center.x, center.y);
		p4Trans.localPosition = p4 / size + new Vector2(center.x, center.y);
	}
}
