/*
 * Predicts the cue ball's path on the table and draws it with the ghost ball and guide lines.
 * Start and Init first build the collision geometry from the table: cushion edges, hole side
 * edges, inner hole edges, and corners. AssumeShot and AdvancedAssumeShot each start a coroutine,
 * and a finished flag lets only one of each kind run at a time. The coroutine fills position,
 * velocity and spin arrays step by step through PHYSICS.Physics. It runs Detection on each step,
 * and the first contact found goes to PengBall, PengCorner or PengBoundary, which fix ilast and
 * draw the overlays. The path up to ilast is then drawn, and the shared contact fields (flags,
 * pid, nid, cornerid, collidetime, ilast) are reset for the next pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AIAssembly;
using PHYSICS;



public class Trajectory : MonoBehaviour
{
	/// <summary>
	/// Parent transform for balls created by AddBall; table supplies edges, holes, the live ball
	/// list and the CueController that draws everything.
	/// </summary>
	public Transform TableTrans;
	public TableController table;
	/// <summary>
	/// Filled only by AddBall; the prediction passes use table.NotInHoleBallsList instead.
	/// </summary>
	private List<NewBallController> ballsList = new List<NewBallController>(); 
	/// <summary>
	/// Edge slots used by Detection, which walks all 24. With six table edges and six holes, Start
	/// fills 0-5 with edges and 6-17 with two hole sides each, and Init fills 18-23 from InHole.
	/// </summary>
	public Edge[] edgeList = new Edge[24]; 
	private List<Corner> cornerlist = new List<Corner>();
	private List<InHole> inholelist = new List<InHole>(); 
	/// <summary>
	/// Path buffers for a real shot; position has one more slot than V and W because Detection
	/// reads position[j + 1]. The step loops run up to TraceAddition, so that value has to fit
	/// these sizes.
	/// </summary>
	private Vector3[] position = new Vector3[231];
	private Vector3[] V = new Vector3[230];
	private Vector3[] W = new Vector3[230];
	private Vector3 vfi;
	private Vector3 wfi;

	/// <summary>
	/// Velocity and spin buffers for the advanced pass; its positions are written into the position
	/// field above.
	/// </summary>
	private Vector3[] V_advance = new Vector3[230];
	private Vector3[] W_advance = new Vector3[230];
	private bool wan;
	/// <summary>
	/// Buffers for the default trace drawn by DrawInitialLine when no strength is given.
	/// </summary>
	private Vector3[] positioni = new Vector3[231];
	private Vector3[] Vi = new Vector3[230];
	private Vector3[] Wi = new Vector3[230];
	private Vector3[] line = new Vector3[50];
	private float up;
	private float down;
	private float left;
	private float right;
	private float up1;
	private float down1;
	private float left1;
	private float right1;
	private int ilast;
	private int linelast = 50;
	/// <summary>
	/// Index into the ball list of the ball hit; 230 lies past any ball index and marks no hit.
	/// </summary>
	private int pid = 230;
	private int nid = 230;
	private int cornerid = 230;
	/// <summary>
	/// Carried by ref through every Detection call of a pass and set back to 100 at the end of each
	/// pass.
	/// </summary>
	private float collidetime = 100f;
	private float spin;
	private int countTime;
	private Vector3 vnext;
	private Vector3 vvnext;
	private Vector3 wnext;
	/// <summary>
	/// Passed by ref into NormalPhysics on every step of MakeArray.
	/// </summary>
	private Vector3[] lastW = new Vector3[3];

	private Vector3[] lastV = new Vector3[3];

	private float constantphy;
	private float	a11;
	private float	k11;
	private float	a22;
	private float	k22;
	private float	rr;
	private double xx;
	private double zz;
	private double phiphi;

	/// <summary>
	/// Buffers for the pass in AssumeShot that uses the real strength and offsets.
	/// </summary>
	private Vector3[] position1 = new Vector3[231];
	private Vector3[] V1 = new Vector3[230];
	private Vector3[] W1 = new Vector3[230];
	private bool pengball;
	private bool pengoutboundary;
	private bool penginboundary;
	private bool penginhole;
	private bool pengcorner;
	public float delayTime = 0f;
	private Vector2 dian1;
	private Vector2 dian2;	
	private Vector2 qiedian;	
	private Vector2 qiedian1;	
	private Vector2 qiedian2;
	private Vector2 corner;
	private Vector2 afterboundaryline;
	private Vector2 afterballwhiteballline;
	private Vector2 afterballcoloredballline;
	/// <summary>
	/// Used only to hold the v and w that Physics.Shot writes and NormalPhysics then advances.
	/// </summary>
	private NewBallController whiteball = new NewBallController();
	/// <summary>
	/// Cleared at the top of each coroutine and set again at its end, so AssumeShot and
	/// AdvancedAssumeShot drop calls while a pass is running.
	/// </summary>
	private bool AssumeShotFinished = true;
	private bool AssumeAdvanceShotFinished = true;
	private Vector2 jk;
	private Vector2 j1k;
	private Vector2 jj1;
	private float h;
	private float juli;
	private float m1;
	private float m2;
	private float tempf;
	private float tempf2;
	private float tempf3;
	private float tempf4;

	private float t1;
	private float t2;
	private float t;
	private float d1;
	private float d2;
	private float delta;
	private float sintheta;
	private float costheta;
	private float cosgama;
	private float cosgama2;
	private float singama;
	private float sudubi;
	private float tx;
	private Vector2 j1dian1;
	private Vector2 j1dian2;
	private Vector2 jdian2;
	private Vector2 jdian1;
	private Vector2 dian1dian2;
	private Vector2 qiediandian1;
	private Vector2 qiediandian2;
	private Vector2 jcorner;
	private Vector2 j1corner;
	private Vector2 colliderorient;
	private Vector2 cornervector;
	private Vector3 vv;
	private Vector3 friction;
	private Vector3 Position;

	/// <summary>
	/// Static, so one call to SetBoundaryUnrealballLine affects every instance; it gates the guide
	/// line after corner and cushion hits.
	/// </summary>
	private static bool boundaryunrealballline = false;
	private float sinalpha;
	private float cosalpha;
	private float v1n;
	private float v1t;
	private float v2n;
	private float v2t;
	private float w1t;
	private float w2t;
	private float a;
	private float vxiangt;
	private float vxiangy;
	private float xishu1;
	private float v1n1;
	private float v2n1;
	private float bianhua;
	private float v1t1;
	private float v2t1;
	private float energylostwall;

	private float ax;
	private float bx;
	private float cx;
	private float az;
	private float bz;
	private float cz;
	private float x_extreme;
	private float z_extreme;
	private int t_advance;
	private Vector3 position_start;
	private Vector3 v_1;
	private Vector3 v_2;
	private Vector3 v_3;
	private Vector3 v_4;
	private Vector3 v_start;
	private Vector3 v_fi;
	private Vector3 w_start;
	private Vector3 w_startTest;
	private Vector3 v_startTest;
	private float h_1;
	private double sintheta1;
	private double costheta1;
	/// <summary>
	/// Yielded on every 40th step so a long pass is spread over several frames.
	/// </summary>
	private WaitForEndOfFrame WaitForEndOfFrame;
	public static void SetBoundaryUnrealballLine(bool show)
	{
		boundaryunrealballline = show;
	}

	// Use this for initialization
	void Start ()
	{
		// Copies the table edges, then appends each hole's two sides, with the first side's points
		// given in reverse order.
		for (int i = 0; i < table.edges.Length; i++)
		{
			edgeList[i] = table.edges[i];
		}
		for (int i = 0; i < table.holes.Length; i++)
		{
			edgeList[i * 2 + table.edges.Length] = new Edge(table.holes[i].P2, table.holes[i].P1); 
			edgeList[i * 2 + table.edges.Length + 1] = new Edge(table.holes[i].P3, table.holes[i].P4); 
		}
		// Two corners per table edge: one at P2, joining this edge to hole i's P1-P2 side, and one
		// at P1, joining it to the next hole's P4-P3 side. The % 6 wraps, so edge 5 pairs with
		// hole 0.
		for (int i = 0; i < table.edges.Length; i++)
		{
			cornerlist.Add(new Corner(table.edges[i].P2, table.holes[i].P2 - table.holes[i].P1, table.edges[i].P1 -  table.edges[i].P2));
			cornerlist.Add(new Corner(table.edges[i].P1, table.edges[i].P1 - table.edges[i].P2, table.holes[(i + 1) % 6].P3 - table.holes[(i + 1) % 6].P4));
		}
	}

	/// <summary>
	/// Rebuilds the hole list on each call, so repeated calls don't pile up entries; it must have
	/// run before any pass because Detection reads edgeList[18..23].
	/// </summary>
	public void Init()
	{
		this.inholelist.Clear();
		for (int i = 0; i < table.holes.Length; i++)
		{
			this.inholelist.Add(new InHole(table.holes[i].P1, table.holes[i].P2, table.holes[i].P3, table.holes[i].P4));
			this.inholelist[i].Initial();
			this.edgeList[i + 18] = new Edge(this.inholelist[i].q1, this.inholelist[i].q2);
		}
		// Inner rectangle the ball centre can reach without touching a cushion, shrunk by radius
		// plus a 0.01 margin. The table's 2D y maps to 3D z. For example, with edges[0].P1.y = -1
		// and radius 0.03, up is -0.96.
		up = table.edges[0].P1.y + NewBallController.radius + 0.01f;
		down = table.edges[4].P1.y - NewBallController.radius - 0.01f;
		left = table.edges[5].P1.x + NewBallController.radius + 0.01f;
		right = table.edges[2].P1.x - NewBallController.radius - 0.01f;

		// The same rectangle with no shrink, taken straight from the cushion lines.
		up1 = table.edges[0].P1.y;
		down1 = table.edges[4].P1.y;
		left1 = table.edges[5].P1.x;
		right1 = table.edges[2].P1.x;
	}

	/// <summary>
	/// Strict bounds: a centre lying exactly on up, down, left or right counts as outside.
	/// </summary>
	private bool InTable(Vector3 v3)
	{
		if(v3.x < right  && v3.x > left && v3.z > up && v3.z < down) {
			return true;
		}
		else 
			return false;
	}
	
	private bool InTable1(Vector3 v3)
	{
		if(v3.x < right1  && v3.x > left1 && v3.z > up1 && v3.z < down1) {
			return true;
		}
		else 
			return false;
	}

	//Calculate postion
	private void AddBall(Vector3 position, int index)
	{
		// Loads the prefab on every call, parents it to TableTrans and places it in table-local
		// space; index is not read.
		GameObject ball = Instantiate(Resources.Load("Prefabs/Ball/NewBall")) as GameObject;
		ball.transform.parent = this.TableTrans;
		NewBallController ballctrl = ball.GetComponent<NewBallController>();
		ball.transform.localPosition = position;
		ballsList.Add(ballctrl);
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Drawing with a count of 0 removes the predicted path.
	/// </summary>
	private void HideAllLine()
	{
		table.CueController.DrawLine(ref position ,0);
	}

	/// <summary>
	/// Starts from the cue ball, index 0, and always runs 230 steps whatever TraceAddition is.
	/// Results land in the position field and in the V and W passed in.
	/// </summary>
	private void MakeAdvancedArray(Vector3 v_start, Vector3 w_start, List<NewBallController> ballControllers, Vector3[] position_test, Vector3[] V, Vector3[] W, Quadratic Qua, Vector3 f)
    {
		position_start = ballControllers[0].PhysicsPosition;
		for (int j = 0; j < 230; j++)
		{
			// Snapping to FixFloat is decided per step on the current v_start.x, which
			// AdvancePhysics updates by ref; a step whose x speed is exactly 0 skips it.
			if(v_start.x != 0)
			{
				position_start = new Vector3(MathHelper.Instance.FixFloat(position_start.x),MathHelper.Instance.FixFloat(position_start.y),MathHelper.Instance.FixFloat(position_start.z));
				v_start = new Vector3(MathHelper.Instance.FixFloat(v_start.x),MathHelper.Instance.FixFloat(v_start.y),MathHelper.Instance.FixFloat(v_start.z));

				w_start = new Vector3(MathHelper.Instance.FixFloat(w_start.x),MathHelper.Instance.FixFloat(w_start.y),MathHelper.Instance.FixFloat(w_start.z));

			}
			// t_advance persists across steps through ref and is reset to 0 only at the end of
			// AdvancedAssumeShotCoroutine.
			PHYSICS.Physics.Instance.AdvancePhysics(Qua.ax, Qua.bx, Qua.cx, Qua.az, Qua.bz, Qua.cz, ref t_advance, f, ref w_start, ref v_start, ref position_start, null, ref position, ref V, ref W, j);
			
        }
		countTime = 0;
		
	}

	/// <summary>
	/// spin is chosen here from SpinSkillOn, replacing any value set before the call. Physics.Shot
	/// turns strength and cue offsets into the cue ball's v and w, and NormalPhysics then steps
	/// them.
	/// </summary>
	private void MakeArray(float I, float x, float z, float phi, Vector2 cue, List<NewBallController> ballControllers, Vector3[] position, Vector3[] V, Vector3[] W)
	{
		if(NewGameManager.Instance.SpinSkillOn){
			spin = 1f;
		}
		else{
			spin = 0f;
		}
		PHYSICS.Physics.Instance.Shot(I, x, z, phi, cue, ref whiteball.v, ref whiteball.w, spin);
		Position = ballControllers[0].PhysicsPosition;
		// Steps from the cue ball's current position; j indexes the arrays passed in, so
		// TraceAddition steps are written.
		for (int j = 0; j < (int)NewGameManager.Instance.TraceAddition; j++)
        {
			// FixFloat snapping runs only when phi > 0; the default trace, called with phi = 0,
			// never snaps.
			if(phi > 0)
			{
				Position = new Vector3(MathHelper.Instance.FixFloat(Position.x),MathHelper.Instance.FixFloat(Position.y),MathHelper.Instance.FixFloat(Position.z));
				whiteball.v = new Vector3(MathHelper.Instance.FixFloat(whiteball.v.x),MathHelper.Instance.FixFloat(whiteball.v.y),MathHelper.Instance.FixFloat(whiteball.v.z));
				whiteball.w = new Vector3(MathHelper.Instance.FixFloat(whiteball.w.x),MathHelper.Instance.FixFloat(whiteball.w.y),MathHelper.Instance.FixFloat(whiteball.w.z));

			}
			PHYSICS.Physics.Instance.NormalPhysics(ref Position, ref whiteball.v, ref whiteball.w, null, ref countTime, ref this.lastW, ref this.lastV, ref position, ref V, ref W, j);
        }
		
		countTime = 0;
	}

	/// <summary>
	/// Checks the step from position[j] to position[j + 1]. Each of the three loops stops at the
	/// first call that returns false, and pid, nid, cornerid and collidetime carry results between
	/// calls by ref.
	/// </summary>
	private void Detection(Vector3[] position, Vector3[] V, Vector3[] W,List<NewBallController> ballControllers, int j)
	{
		// Starts at 1 so the cue ball at index 0 is never tested against itself.
		for (int i = 1; i < ballControllers.Count; i++)
		{
			if (!(PHYSICS.Physics.Instance.DetectionBall(ballControllers[i].PhysicsPosition, position, V, j, ref pengball, ref NewBallController.pengball1, ref pid, ref collidetime, i)))
			{
				break;
			}
		}

		// Corners and edges are only tested once the next position leaves the inner rectangle;
		// steps well inside it touch no cushion.
		if(!InTable(position[(j + 1)]))
		{
			for (int i = 0; i < 12; i++)
				{
					if (!(PHYSICS.Physics.Instance.DetectionCorner(cornerlist[i].cornerposition, cornerlist[i].cornervector1, cornerlist[i].cornervector2, j, position, V, ref pengball, ref NewBallController.pengball1, ref pengcorner, ref pid, ref collidetime, i, ref cornerid)))
					{
						break;
					}
				}

			for (int i = 0; i < 24; i++)
			{
				if(!(PHYSICS.Physics.Instance.DetectionBoundary(position, V, j, i, this.edgeList[i].P1, this.edgeList[i].P2, ref pengball, ref NewBallController.pengball1, ref pengcorner, ref pengoutboundary, ref penginboundary, ref penginhole, ref pid, ref collidetime, ref nid)))  
				{
					break;
				}
			}                    
		}
	}

	/// <summary>
	/// The physics call sets ilast (the step where the ghost ball sits), the direction of the hit
	/// ball and cosgama2, which then scales its line.
	/// </summary>
	private void PengBall(Vector3[] position, Vector3[] V, Vector3[] W,List<NewBallController> ballControllers, int j)
	{
		PHYSICS.Physics.Instance.PengBall(position, V, W, ballControllers[pid].PhysicsPosition, ballControllers[pid].v, ballControllers[pid].w, j, ref this.ilast, DataManager.Instance.IsMyTurn, ref this.afterballcoloredballline, ref this.cosgama2, NewGameManager.Instance.AimAddition);
		
		// All three overlays are hidden first so nothing left from an earlier contact type stays
		// on screen.
		table.CueController.DrawBall(false, Vector3.zero, null);
		table.CueController.DrawColorBallLine(false, Vector3.zero, Vector3.zero);
		table.CueController.DrawUnrealBallLine(false, Vector3.zero, Vector3.zero);
		
		table.CueController.DrawBall(true, position[this.ilast], ballControllers[pid]);
		if(!table.CueController.UnrealBall.IsShowStopMark)
		{
			table.CueController.DrawColorBallLine(true, new Vector3(ballControllers[pid].PhysicsPosition.x, 0,ballControllers[pid].PhysicsPosition.z),
			                                      new Vector3(ballControllers[pid].PhysicsPosition.x + afterballcoloredballline.normalized.x * cosgama2 * NewBallController.radius * 1, 0, ballControllers[pid].PhysicsPosition.z + afterballcoloredballline.normalized.y * cosgama2 * NewBallController.radius * 1));
		
				// Reads position[ilast + 1], so ilast must stay below the last slot.
				table.CueController.DrawUnrealBallLine(true, position[ilast], position[ilast + 1]);
		}
	}
	
	/// <summary>
	/// Shows the ghost ball at the contact step with no target ball.
	/// </summary>
	private void PengBoundary(Vector3[] position, Vector3[] V, Vector3[] W,List<NewBallController> ballControllers, int j)
	{
		PHYSICS.Physics.Instance.PengBoundary(position, V, W, this.edgeList[this.nid].P1, this.edgeList[this.nid].P2, j, ref this.ilast, this.nid, NewGameManager.Instance.AimAddition);
		table.CueController.DrawBall(false, Vector3.zero, null);
		table.CueController.DrawColorBallLine(false, Vector3.zero, Vector3.zero);
		table.CueController.DrawBall(true, position[this.ilast], null);		
				table.CueController.DrawUnrealBallLine(false, Vector3.zero, Vector3.zero);
				// The guide line is only drawn for edges below 18, the cushions and hole sides
				// from Start, not the inner hole edges from Init.
				if (boundaryunrealballline && this.nid < 18)
				{
					table.CueController.DrawUnrealBallLine(false, Vector3.zero, Vector3.zero); 
					table.CueController.DrawUnrealBallLine(true, position[this.ilast], position[this.ilast + 1]);
				}
	}

	/// <summary>
	/// Same drawing sequence as PengBoundary, using the corner chosen by Detection through
	/// cornerid.
	/// </summary>
	private void PengCorner(Vector3[] position, Vector3[] V, Vector3[] W,List<NewBallController> ballControllers, int j)
	{
		PHYSICS.Physics.Instance.PengCorner(position, V, W, this.cornerlist[this.cornerid].cornerposition, j, ref ilast, NewGameManager.Instance.AimAddition);
		table.CueController.DrawBall(false, Vector3.zero, null);
		table.CueController.DrawColorBallLine(false, Vector3.zero, Vector3.zero);
		table.CueController.DrawUnrealBallLine(false, Vector3.zero, Vector3.zero);

		table.CueController.DrawBall(true, position[ilast], null);		
		if (boundaryunrealballline)
		{
			table.CueController.DrawUnrealBallLine(true, position[ilast], position[ilast + 1]);
		}
	}

	/// <summary>
	/// If v_s is near zero, only the default trace is drawn. Otherwise MakeAdvancedArray builds the
	/// path from v_s, w_s, qua and f, which then goes through the same detect, draw and reset
	/// steps.
	/// </summary>
	private IEnumerator AdvancedAssumeShotCoroutine(Vector3 v_s, Vector3 w_s, Vector2 cue, Quadratic qua, Vector3 f)
	{		
		// Set before the first yield; StartCoroutine runs the body at once up to that point, so a
		// second call in the same frame is already refused.
		AssumeAdvanceShotFinished = false;
		List<NewBallController> ballControllers = table.NotInHoleBallsList;
		table.CueController.DrawInitialLine(false, ref line, 50);

		// Strength 2000 with zero offsets and phi gives a fixed straight trace along cue.
		if(v_s.magnitude < MathHelper.Instance.Eps){
			MakeArray(2000,0,0,0, cue, ballControllers, positioni, Vi, Wi);
			// Stops at TraceAddition - 1 so Detection's position[j + 1] stays inside the filled
			// steps.
			for(int j = 0; j < (int)NewGameManager.Instance.TraceAddition - 1; j++)
			{
				// Yields at j = 39, 79, 119 and so on, before that step is checked.
				if(j % 40 == 39){
					yield return WaitForEndOfFrame;
				}
				Detection(positioni, Vi, Wi, ballControllers, j);
				if(pengball){
					PengBall(positioni, Vi, Wi, ballControllers, j);
					break;
				}
				if(pengcorner){
					PengCorner(positioni, Vi, Wi, ballControllers, j);
					break;
				}
				if (penginboundary || pengoutboundary || penginhole)
				{
					PengBoundary(positioni, Vi, Wi, ballControllers, j);
					break;
				}
				if (pengball || penginboundary || pengoutboundary || penginhole || pengcorner)
				{
					break;
				}
			}
			// No contact at all: every overlay is hidden and the whole traced path is drawn.
			if (!pengball && !pengoutboundary && !penginboundary && !penginhole && !pengcorner)
			{
				table.CueController.DrawBall(false, Vector3.zero, null);
				table.CueController.DrawColorBallLine(false, Vector3.zero, Vector3.zero);
				table.CueController.DrawUnrealBallLine(false, Vector3.zero, Vector3.zero);
				// For example, TraceAddition 200 gives ilast 199, and 200 points are drawn.
				this.ilast = (int)NewGameManager.Instance.TraceAddition - 1;

			}
			// according to the ilast, draw the predict line
			table.CueController.DrawInitialLine(true, ref positioni, this.ilast + 1);
			// Clears only the slots just drawn, so the next pass starts from zeros there.
			System.Array.Clear(positioni, 0, this.ilast + 1);

			// reback the value
			pid = 230; // 0 is white ball, overflow means invalid ball
			nid = 100; // nid < 18 valid boundary
			cornerid = 100;
			collidetime = 100;
			pengball = false;
			pengoutboundary = false; // Outside the range of the first nid edge
			penginboundary = false;
			penginhole = false;
			pengcorner = false;
			this.ilast = 0;
			linelast = 50;
		}
		// While the cue ball is being dragged or synced, no ghost ball or guide lines are shown.
		if(table.DragWhiteBallOnPressed || table.IsSyncingWhiteBall){
			table.CueController.DrawBall(false, Vector3.zero, null);
			table.CueController.DrawUnrealBallLine(false, Vector3.zero, Vector3.zero);
			table.CueController.DrawColorBallLine(false, Vector3.zero, Vector3.zero);
		}
		
		if(NewGameManager.Instance.SpinSkillOn){
			spin = 0.5f;
		}
		else{
			spin = 0f;
		}
		
		// The check is a strict greater-than, so a magnitude equal to Eps runs neither this branch
		// nor the one above; the else below then hides the path.
		if(v_s.magnitude > MathHelper.Instance.Eps){
			MakeAdvancedArray(v_s, w_s, ballControllers, position, V_advance, W_advance, qua, f);
			for(int j = 0; j < (int)NewGameManager.Instance.TraceAddition - 1; j++)
			{
				if(j % 40 == 39){
					yield return WaitForEndOfFrame;
				}
				Detection(position, V_advance, W_advance, ballControllers, j);
				if(pengball){
					PengBall(position, V_advance, W_advance, ballControllers, j);
					break;
				}
				if(pengcorner){
					PengCorner(position, V_advance, W_advance, ballControllers, j);
					break;
				}
				if (penginboundary || pengoutboundary || penginhole)
				{
					PengBoundary(position, V_advance, W_advance, ballControllers, j);
					break;
				}
				if (pengball || penginboundary || pengoutboundary || penginhole || pengcorner)
				{
					break;
				}
			}
			if (!pengball && !pengoutboundary && !penginboundary && !penginhole && !pengcorner)
			{
				table.CueController.DrawBall(false, Vector3.zero, null);
				table.CueController.DrawColorBallLine(false, Vector3.zero, Vector3.zero);
				table.CueController.DrawUnrealBallLine(false, Vector3.zero, Vector3.zero);

				this.ilast = (int)NewGameManager.Instance.TraceAddition - 1;

			}
			// according to the ilast, draw the predict line
			table.CueController.DrawLine(ref position, this.ilast + 1);
			// Clears only the prefix that was drawn.
			System.Array.Clear(position, 0, this.ilast + 1);

		}else{
			// With no velocity, the predicted path is hidden.
			table.CueController.DrawLine(ref position, 0);
		}

		// reback the value
		pid = 230; // 0 is white ball, overflow means invalid ball
		nid = 100; // nid < 18 valid boundary
		cornerid = 100;
		collidetime = 100;
		pengball = false;
		pengoutboundary = false; // Outside the range of the first nid edge
		penginboundary = false;
		penginhole = false;
		pengcorner = false;
		this.ilast = 0;
		linelast = 50;

		// Re-enables AdvancedAssumeShot only once this whole pass, including its yields, has
		// ended.
		AssumeAdvanceShotFinished = true;
		t_advance = 0;
	}

	private IEnumerator AssumeShotCoroutine(float I, float x, float z, float phi, Vector2 cue)
	{
		AssumeShotFinished = false;
		List<NewBallController> ballControllers = table.NotInHoleBallsList;
		table.CueController.DrawInitialLine(false, ref line, 50);
		line[0] = ballControllers[0].PhysicsPosition;
		
		// Every call made during a sync moves delayTime forward, so the timer below counts from
		// the last sync call.
		if(table.IsSyncingWhiteBall)
		{
			delayTime = Time.time;
		}
		// For example, if the last sync call was at t = 5.00, a call at 5.10 skips the default
		// trace and one at 5.20 draws it.
		if(!table.DragWhiteBallOnPressed && !table.IsSyncingWhiteBall && (Time.time - delayTime >= 0.19f))
		{
			// Zero strength shows the fixed default trace instead of a real prediction.
			if (I < MathHelper.Instance.Eps)
			{
				MakeArray(2000f, 0f, 0f, 0f, cue, ballControllers, positioni, Vi, Wi);
				for (int j = 0; j < (int)NewGameManager.Instance.TraceAddition - 1; j++)
				{
					if(j % 40 == 39){
						yield return WaitForEndOfFrame;
					}
					Detection(positioni, Vi, Wi,ballControllers, j);
					if(pengball){
						PengBall(positioni, Vi, Wi,ballControllers, j);
						break;
					}
					if(pengcorner){
						PengCorner(positioni, Vi, Wi,ballControllers, j);
						break;
					}
					if (penginboundary || pengoutboundary || penginhole)
					{
						PengBoundary(positioni, Vi, Wi,ballControllers, j);
						break;
					}
					if (pengball || penginboundary || pengoutboundary || penginhole || pengcorner)
					{
						break;
					}
				}

				if (!pengball && !pengoutboundary && !penginboundary && !penginhole && !pengcorner)
				{
					table.CueController.DrawBall(false, Vector3.zero, null);
					table.CueController.DrawColorBallLine(false, Vector3.zero, Vector3.zero);
					table.CueController.DrawUnrealBallLine(false, Vector3.zero, Vector3.zero);

					this.ilast = (int)NewGameManager.Instance.TraceAddition - 1;
				}
				// according to the ilast, draw the predict line
				table.CueController.DrawInitialLine(true, ref positioni, this.ilast + 1);
				System.Array.Clear(positioni, 0, this.ilast + 1);

				// reback the value
				pid = 230; // 0 is white ball, overflow means invalid ball
				nid = 100; // nid < 18 valid boundary
				cornerid = 100;
				collidetime = 100;
				pengball = false;
				pengoutboundary = false; // Outside the range of the first nid edge
				penginboundary = false;
				penginhole = false;
				pengcorner = false;
				this.ilast = 0;
				linelast = 50;
			}
		}

		if(table.DragWhiteBallOnPressed || table.IsSyncingWhiteBall){
			table.CueController.DrawBall(false, Vector3.zero, null);
			table.CueController.DrawUnrealBallLine(false, Vector3.zero, Vector3.zero);
			table.CueController.DrawColorBallLine(false, Vector3.zero, Vector3.zero);
		}
		// Zero strength ends here, after the default trace, with the main path hidden and the flag
		// set back so later calls are accepted.
		if (I < MathHelper.Instance.Eps)
		{
			HideAllLine();
			AssumeShotFinished = true;
			yield break;
		}
		
		if(NewGameManager.Instance.SpinSkillOn){
			spin = 0.5f;
		}
		else{
			spin = 0f;
		}
		
		// The real pass writes into position1, V1 and W1, kept apart from the default trace
		// buffers.
		MakeArray(I, x, z, phi, cue, ballControllers, position1, V1, W1);
		for (int j = 0; j < (int)NewGameManager.Instance.TraceAddition - 1; j++)
		{
			if(j % 40 == 39){
				yield return WaitForEndOfFrame;
			}
			Detection(position1, V1, W1, ballControllers, j);
			if(pengball){
				PengBall(position1, V1, W1, ballControllers, j);
				break;
			}
			if(pengcorner){
				PengCorner(position1, V1, W1, ballControllers, j);
				break;
			}
			if (penginboundary || pengoutboundary || penginhole)
			{
				PengBoundary(position1, V1, W1, ballControllers, j);
				break;
			}
			if (pengball || penginboundary || pengoutboundary || penginhole || pengcorner)
			{
				break;
			}
		}

		if (!pengball && !pengoutboundary && !penginboundary && !penginhole && !pengcorner)
		{
			table.CueController.DrawBall(false, Vector3.zero, null);
			table.CueController.DrawColorBallLine(false, Vector3.zero, Vector3.zero);
			table.CueController.DrawUnrealBallLine(false, Vector3.zero, Vector3.zero);

			// The whole traced path is drawn when nothing was hit.
			this.ilast = (int)NewGameManager.Instance.TraceAddition - 1;

		}
		// according to the ilast, draw the predict line
		table.CueController.DrawLine(ref position1, this.ilast + 1);
		System.Array.Clear(position1, 0, this.ilast + 1);

		// reback the value
		pid = 230; // 0 is white ball, overflow means invalid ball
		nid = 100; // nid < 18 valid boundary
		cornerid = 100;
		collidetime = 100;
		pengball = false;
		pengoutboundary = false; // Outside the range of the first nid edge
		penginboundary = false;
		penginhole = false;
		pengcorner = false;
		ilast = 0;
		linelast = 50;
		AssumeShotFinished = true;
	}
	
	/// <summary>
	/// A call made while a pass is running is dropped, not queued; the next call after it finishes
	/// starts a new pass.
	/// </summary>
	public void AssumeShot(float I, float x, float z, float phi, Vector2 cue)
	{
		if(AssumeShotFinished)
		{
			StartCoroutine(AssumeShotCoroutine(I, x, z, phi, cue));
		}
	}

	/// <summary>
	/// Guarded by its own flag, separate from AssumeShot's.
	/// </summary>
	public void AdvancedAssumeShot(Vector3 v_s, Vector3 w_s, Vector2 cue, Quadratic qua, Vector3 f)
	{
		if(AssumeAdvanceShotFinished)
		{
			StartCoroutine(AdvancedAssumeShotCoroutine(v_s, w_s, cue, qua, f));
		}
	}
}
