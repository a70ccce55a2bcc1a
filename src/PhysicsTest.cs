/*
 * Racks eleven ball objects under a table transform and, on every fixed step, tests each pair
 * among the first eleven for a contact this step. Ball contacts and cushion bounces follow one
 * recipe. Each turns velocity and spin into a frame whose x axis is the contact normal, sets the
 * new normal speed from a coefficient, and pushes the tangential slip back with friction scaled by
 * miu or miubian. It then turns the results back to table axes. The sinalpha, cosalpha and qiujuli
 * fields are scratch values shared by these methods, so each method writes them before reading
 * them. FixedUpdate relies on Start having filled ballsList with at least eleven balls.
 */
using System.Collections.Generic;
using UnityEngine;
public class PhysicsTest : MonoBehaviour {
	/// <summary>
	/// Parent of every ball AddBall creates; all positions read and written by the collision code
	/// are local to it.
	/// </summary>
	public Transform TableTrans;
	/// <summary>
	/// Turned on every fixed step to face ballsList[0].
	/// </summary>
	public Transform CameraTrans;
	/// <summary>
	/// Index 0 is the ball placed alone at x=-10, and indices 1 to 10 form the triangle;
	/// FixedUpdate tests pairs only among indices 0 to 10.
	/// </summary>
	List<NewBallController> ballsList;
	float time=-10;
	/// <summary>
	/// sinalpha and cosalpha hold the collision frame of whichever method ran last; every collision
	/// method sets both before use.
	/// </summary>
	float sinalpha;
	float cosalpha;
	/// <summary>
	/// Closest centre distance of a pair over the current step, written by BallCollide before its
	/// range test.
	/// </summary>
	float qiujuli;
	/// <summary>
	/// Ball-on-ball friction factor: the tangential change is miu times the change in normal speed.
	/// </summary>
	float miu=0.02f;
	/// <summary>
	/// Cushion friction factor, used the same way as miu but by the four collider methods.
	/// </summary>
	float miubian=0.05f;
	/// <summary>
	/// Loop counters for FixedUpdate, kept as fields.
	/// </summary>
	int i;
	int j;
	// Use this for initialization
	void Start () 
	{
		 // The list must exist before AddBall, which appends to it.
		 ballsList=new List<NewBallController>();
		 //setup the beginning position of balls;
		AddBall(new Vector3(-10.0f,0.0f,0.0f),0);
		// The other ten form a triangle: one ball at x=29.14, then rows of two, three and four at
		// x 30, 30.86 and 31.72, spaced 0.99 apart in z.
		AddBall(new Vector3(30.0f,0.0f,0.495f),1);
		AddBall(new Vector3(30.0f,0.0f,-0.495f),2);
		AddBall(new Vector3(29.14f,0.0f,0.0f),3);
		AddBall(new Vector3(30.86f,0.0f,0.0f),4);
		AddBall(new Vector3(30.86f,0.0f,0.990f),5);
		AddBall(new Vector3(30.86f,0.0f,-0.990f),6);
		AddBall(new Vector3(31.72f,0.0f,0.495f),7);
		AddBall(new Vector3(31.72f,0.0f,-0.495f),8);
		AddBall(new Vector3(31.72f,0.0f,1.485f),9);
		AddBall(new Vector3(31.72f,0.0f,-1.485f),10);
		ShotBall(600.0f,0.0f,0.0f,0.0f,new Vector2(0.0f,1.0f),0);
	}
	void FixedUpdate()
	{
		//update the state of balls;
        CameraTrans.LookAt(ballsList[0].transform);
		// Each fixed step appends eleven more balls at ballsList[0]'s position and rotation. They
		// go on the end of the list, so indices 0 to 10 still refer to the racked balls while the
		// list grows by eleven per step.
		for (i=10;i>=0;i-=1)
		{
			time=Time.time;
			AddBall(ballsList[0].transform.localPosition,20);
			ballsList[ballsList.Count-1].transform.rotation=ballsList[0].transform.rotation;
		}
        // Visits each unordered pair among indices 0 to 10 once: j stays below i, so i=10 pairs
        // with 0 to 9 and i=0 with none, 55 pairs in all.
        for (i = 10; i >= 0; i -= 1)
        {
            for (j = 0; j < i; j += 1)
            {
                if (i != j)
                {
                    BallCollide(ballsList[i], ballsList[j]);
                }
            }
        }
	}
	//check if ball1 hit the outside boundary
	bool boundaryupdetection(NewBallController ball1)
	{
		// These four checks and the matching collider methods put the cushions at z=20, z=-20,
		// x=-20 and x=50 in TableTrans local units; a ball exactly on a limit is not reported.
		if (ball1.transform.localPosition.z>20.0f)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	//check if ball1 hit the outside boundary
	bool boundarydowndetection(NewBallController ball1)
	{
		if (ball1.transform.localPosition.z<-20.0f)
		{
			return true;
		}
		else 
		{
			return false;
		}
	}
	//check if ball1 hit the outside boundary
	bool boundaryleftdetection(NewBallController ball1)
	{
		if (ball1.transform.localPosition.x<-20.0f)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	//check if ball1 hit the outside boundary
	bool boundaryrightdetection(NewBallController ball1)
	{
		if (ball1.transform.localPosition.x>50.0f)
		{
			return true;
		}
		else 
		{
			return false;
		}
	}
	//deal with the collision between ball and boundary
	void upcollider(NewBallController ball1)
	{
		//the tangent of the collision;
		sinalpha=1.0f;
		// With sinalpha 1 and cosalpha 0 the frame's x axis is table +z, the normal of the z=20
		// cushion, and its y axis is table -x.
		cosalpha=0.0f;
		float random=MathHelper.Instance.getRand(1.0f,1.0f);
		PHYSICS.Physics.Ball b1=new PHYSICS.Physics.Ball{v=ball1.v,w=ball1.w};
		PHYSICS.Physics.CushionUp(b1,sinalpha,cosalpha,miubian,random);
		ball1.v=b1.v;
		ball1.w=b1.w;
		//put the ball back on the boundary;
		ball1.transform.localPosition=new Vector3(ball1.transform.localPosition.x,ball1.transform.localPosition.y,20.0f);
	}
	//deal with the collision between ball and boundary
	void downcollider(NewBallController ball1)
	{
		//the tangent of the collision;
		sinalpha=-1.0f;
		// Same steps as upcollider with the frame's x axis pointing to table -z, the normal of the
		// z=-20 cushion; the ball is then set on z=-20.
		cosalpha=0.0f;
		float random=MathHelper.Instance.getRand(1.0f,1.0f);
		PHYSICS.Physics.Ball b1=new PHYSICS.Physics.Ball{v=ball1.v,w=ball1.w};
		PHYSICS.Physics.CushionDown(b1,sinalpha,cosalpha,miubian,random);
		ball1.v=b1.v;
		ball1.w=b1.w;
		ball1.transform.localPosition=new Vector3(ball1.transform.localPosition.x,ball1.transform.localPosition.y,-20.0f);
	}
	//deal with the collision between ball and boundary
	void leftcollider(NewBallController ball1)
	{
		//the tangent of the collision;
		sinalpha=0.0f;
		// cosalpha -1 points the frame's x axis to table -x, so ball1vx is the speed toward the
		// x=-20 cushion.
		cosalpha=-1.0f;
		float random=MathHelper.Instance.getRand(1.0f,1.0f);
		PHYSICS.Physics.Ball b1=new PHYSICS.Physics.Ball{v=ball1.v,w=ball1.w};
		PHYSICS.Physics.CushionLeft(b1,sinalpha,cosalpha,miubian,random);
		ball1.v=b1.v;
		ball1.w=b1.w;
		ball1.transform.localPosition=new Vector3(-20.0f,ball1.transform.localPosition.y,ball1.transform.localPosition.z);
	}
	//deal with the collision between ball and boundary
	void rightcollider(NewBallController ball1)
	{
		//the tangent of the collision;
		sinalpha=0.0f;
		// cosalpha 1 makes the frame match table axes, so ball1vx is simply v.x toward the x=50
		// cushion.
		cosalpha=1.0f;
		float random=MathHelper.Instance.getRand(1.0f,1.0f);
		PHYSICS.Physics.Ball b1=new PHYSICS.Physics.Ball{v=ball1.v,w=ball1.w};
		PHYSICS.Physics.CushionRight(b1,sinalpha,cosalpha,miubian,random);
		ball1.v=b1.v;
		ball1.w=b1.w;
		ball1.transform.localPosition=new Vector3(50.0f,ball1.transform.localPosition.y,ball1.transform.localPosition.z);
	}
	//deal with the collision between two balls
	bool BallCollide(NewBallController ball1,NewBallController ball2)
	{
		//relative velocity;
		Vector2 vrel=new Vector2(ball1.v.x-ball2.v.x,ball1.v.z-ball2.v.z);
		// Pairs whose squared relative velocity is under Eps are treated as not approaching.
		if(vrel.sqrMagnitude<MathHelper.Instance.Eps)
		{
			return false;
		}
		// Displacement of ball1 relative to ball2 over one step; inside FixedUpdate,
		// Time.deltaTime is the fixed step.
		Vector2 deltaPos=new Vector2(vrel.x*Time.deltaTime,vrel.y*Time.deltaTime);
		//initial distance between two balls;
		Vector2 oriDist=new Vector2((ball1.transform.localPosition.x-ball2.transform.localPosition.x),
			(ball1.transform.localPosition.z-ball2.transform.localPosition.z));
		//final distance between two balls;
		Vector3 finalDist=oriDist+deltaPos;
		//the cross product result between relative velocity and initial distance;
		float oriCross=Mathf.Abs(oriDist.x*finalDist.y-oriDist.y*finalDist.x)/deltaPos.magnitude;
		// Dot1 and Dot2 carry the sign of the change in distance at the start and end of the step;
		// since Dot2 equals Dot1 plus deltaPos squared, Dot2 is never below Dot1. Both positive
		// means separating, so there is no collision. Both negative means still closing, so the
		// nearest point is the end. A sign change puts it mid-step, on the perpendicular.
		float Dot1=Vector2.Dot(oriDist,deltaPos);
		float Dot2=Vector2.Dot(finalDist,deltaPos);
		if (Dot1>0.0f&&Dot2>0.0f)
		{
			return false;
		}
		if (Dot1<0.0f&&Dot2<0.0f)
		{
			qiujuli=finalDist.magnitude;	
		}
		if (Dot1<0.0f&&Dot2>0.0f)
		{
			qiujuli=oriCross;
		}
		// Pairs whose closest approach exceeds 2.2 radii, 1.1 times the touching distance of two
		// equal balls, skip the rest.
		if (qiujuli>2.2f*NewBallController.radius)
		{
			return false;
		}
		//variable in quadratic equation;
		float Delta=(2.0f*vrel.y*oriDist.y+2.0f*vrel.x*oriDist.x)*
			(2.0f*vrel.y*oriDist.y+2.0f*vrel.x*oriDist.x)-4.0f*(vrel.x*vrel.x+vrel.y*vrel.y)*
			(oriDist.x*oriDist.x+oriDist.y*oriDist.y-4.84f*NewBallController.radius*NewBallController.radius);
		// Delta is the discriminant of the squared length of (oriDist plus s times vrel) set equal
		// to (2.2 radius) squared, where 4.84 is 2.2 squared and s is in seconds. A negative value
		// means the centres never come that close.
		if (Delta<0.0f)
		{
			return false;
		}
		// Roots of that quadratic; for example, oriDist (3,0), vrel (-1,0) and radius 1 give Delta
		// 19.36, s1 5.2 and s2 0.8.
		float s1=(-(2.0f*vrel.y*oriDist.y+(2.0f*vrel.x*oriDist.x))+Mathf.Sqrt(Delta))/(2.0f*(vrel.x*vrel.x+vrel.y*vrel.y));
		float s2=(-(2.0f*vrel.y*oriDist.y+(2.0f*vrel.x*oriDist.x))-Mathf.Sqrt(Delta))/(2.0f*(vrel.x*vrel.x+vrel.y*vrel.y));
		//find the time of the first collision;
		float s=s2;
		if(Mathf.Abs(s1)<Mathf.Abs(s2))
		{
			s=s1;
		}
		//the tangent of the collision;
		Vector2 relDist=new Vector2(-oriDist.x-s*vrel.x,-oriDist.y-s*vrel.y);
		// relDist is ball2 minus ball1 at time s; its x and z parts, scaled to unit length, become
		// the frame, whose x axis is the line of centres.
		cosalpha=relDist.x/relDist.magnitude;
		sinalpha=relDist.y/relDist.magnitude;
		//move back to the beginning of the collision;
		ball1.transform.localPosition+=ball1.v*s;
		ball2.transform.localPosition+=ball2.v*s;
		// random acts as the restitution coefficient e in u1x and u2x.
		float random=MathHelper.Instance.getRand(0.5f,1.0f);
		PHYSICS.Physics.Ball b1=new PHYSICS.Physics.Ball{v=ball1.v,w=ball1.w},b2=new PHYSICS.Physics.Ball{v=ball2.v,w=ball2.w};
		PHYSICS.Physics.BallBounce(b1,b2,sinalpha,cosalpha,miu,random);
		ball1.v=b1.v;
		ball1.w=b1.w;
		ball2.v=b2.v;
		ball2.w=b2.w;
		return true;
	}
	//deal with the collision between two balls that already touch each other
	void begincollide(NewBallController ball1,NewBallController ball2)
	{
		//the tangent of the collision;
		sinalpha=((ball2.transform.localPosition.z-ball1.transform.localPosition.z))/
			Mathf.Sqrt((ball1.transform.localPosition.x-ball2.transform.localPosition.x)*(ball1.transform.localPosition.x-ball2.transform.localPosition.x)+
			           (ball1.transform.localPosition.z-ball2.transform.localPosition.z)*(ball1.transform.localPosition.z-ball2.transform.localPosition.z));
		// sinalpha and cosalpha form the unit vector from ball1 to ball2 in the x-z plane; the
		// balls need distinct centres, since their distance is the divisor.
		cosalpha=((ball2.transform.localPosition.x-ball1.transform.localPosition.x))/
			Mathf.Sqrt((ball1.transform.localPosition.x-ball2.transform.localPosition.x)*(ball1.transform.localPosition.x-ball2.transform.localPosition.x)+
			           (ball1.transform.localPosition.z-ball2.transform.localPosition.z)*(ball1.transform.localPosition.z-ball2.transform.localPosition.z));
		float random=MathHelper.Instance.getRand(0.5f,1.0f);
		PHYSICS.Physics.Ball b1=new PHYSICS.Physics.Ball{v=ball1.v,w=ball1.w},b2=new PHYSICS.Physics.Ball{v=ball2.v,w=ball2.w};
		PHYSICS.Physics.TouchBounce(b1,b2,sinalpha,cosalpha,miu,random);
		ball1.v=b1.v;
		ball1.w=b1.w;
		ball2.v=b2.v;
		ball2.w=b2.w;
		// Direction from ball1 to ball2, used to push the pair apart.
		Vector3 vdist=(new Vector3(cosalpha,0.0f,sinalpha)).normalized;
		//make sure anymore collision will not happen;
		float changedist=2.0f*NewBallController.radius*1.1f-
			Mathf.Sqrt((ball1.transform.localPosition.x-ball2.transform.localPosition.x)*(ball1.transform.localPosition.x-ball2.transform.localPosition.x)+
			           (ball1.transform.localPosition.z-ball2.transform.localPosition.z)*(ball1.transform.localPosition.z-ball2.transform.localPosition.z));
		// Each ball moves half of changedist along the centre line, leaving the centres exactly
		// 2.2 radii apart. At radius 1 and distance 1.8, changedist is 0.4 and each ball moves
		// 0.2; a distance above 2.2 gives a negative changedist and draws them together.
		ball1.transform.localPosition-=0.5f*changedist*vdist;
		ball2.transform.localPosition+=0.5f*changedist*vdist;
	}

	//add a new ball
	void AddBall(Vector3 position,int id)
	{
		//instantiate a new ball;
		GameObject tmpObject=Instantiate(Resources.Load("Prefabs/Ball/NewBall")) as GameObject;
		// Parenting comes before setting localPosition, so the given position is taken relative to
		// TableTrans.
		tmpObject.transform.parent=TableTrans;
		// Resources.Load returns null when the prefab path has no asset, and Instantiate then
		// throws, so the prefab must exist at that path.
		NewBallController tmpBall=tmpObject.GetComponent<NewBallController>();
		//assigning properties to balls;
		tmpObject.transform.localPosition=position;
		ballsList.Add(tmpBall);
		Resources.UnloadUnusedAssets();
	}
	//shot the ball, add the initial force;
	void ShotBall(float I,float x,float z,float phi,Vector2 cue,int id)
	{

	}

}
