/*
 * Runs the computer opponent's turn in a Unity billiards game. Update detects the AI's turn,
 * resets the per-turn state and starts the LogicUpdate coroutine. That coroutine runs the solver
 * list to fill MaxAISolve, adds level-based aim noise and builds an RltShotBall message. It then
 * hands control back to Update through the ReadyForShot and PerformanceOver flags, so the cue can
 * wobble toward the aim, or feint at another ball, before the shot. Each wobble frame is sent as a
 * SyncCuePivotAngles message. The public methods at the end are geometry tests on ball positions
 * and the table outline, and several of them share scratch fields.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Protocol;

namespace AI
{
	public class AIBase : MonoBehaviour {
		/// <summary>
		/// Start sets this to null, so yielding it only waits until the next frame.
		/// </summary>
		private WaitForEndOfFrame waitForEndOfFrame;
		public WaitForEndOfFrame WaitForEndOfFrame { get { return waitForEndOfFrame; } }
		private WaitForSeconds waitForSyncTime;
		public WaitForSeconds WaitForSyncTime { get { return waitForSyncTime; } }
		private WaitForSeconds waitForSecond_1;
		public WaitForSeconds WaitForSecond_1 { get { return waitForSecond_1; } }
		private WaitForSeconds waitForSecond_5;
		public WaitForSeconds WaitForSecond_5 { get { return waitForSecond_5; } }
		private WaitForSeconds waitForSecond_10;
		public WaitForSeconds WaitForSecond_10 { get { return waitForSecond_10; } }
		private WaitForSeconds waitForSecond_20;
		public WaitForSeconds WaitForSecond_20 { get { return waitForSecond_20; } }

		/// <summary>
		/// Handshake between the LogicUpdate coroutine and Update. LogicUpdate sets ReadyForShot
		/// once msg exists, Update then animates the cue, and PerformanceUpdate sets
		/// PerformanceOver to release the coroutine.
		/// </summary>
		private bool ReadyForShot = false;
		private bool PerformanceOver = false;
		/// <summary>
		/// Start time and length of the current wobble interval. PreformanceLastX/Z hold the
		/// current random offset in hundredths of a table unit, and its size can only shrink from
		/// one interval to the next.
		/// </summary>
		private float PreformanceLastTime = 0f;
		private float PerformaceDeltaTime = 1f;
		private Quaternion PreformanceTempQuarnion;
		private Quaternion PreformanceLastQuarnion;
		private Vector3 PreformanceTempVec3;
		private float PreformanceLastX = 0f;
		private float PreformanceLastZ = 0f;

		/// <summary>
		/// A negative value means no feint is running. Otherwise it is the Time.time at which the
		/// current 3-second feint began.
		/// </summary>
		private float FackPerformaceStartTime = -1f;
		private float FackPerformaceFinishedDeltaTime = 3f;
		private Vector3 FackPreformaceCuePivot = Vector3.zero;
		[NonSerialized]
		public int FackPerformanceTimes = 0;

		/// <summary>
		/// Eleven angles in radians: 0, then plus and minus 15, 30, 45, 60 and 75 degrees.
		/// </summary>
		private float[] angleList = new float[] {
			0,
			-Mathf.PI / 12,
			Mathf.PI / 12,
			-Mathf.PI / 6,
			Mathf.PI / 6,
			-Mathf.PI / 4,
			Mathf.PI / 4,
			-Mathf.PI / 3,
			Mathf.PI / 3,
			-Mathf.PI * 5 / 12,
			Mathf.PI * 5 / 12
		};
		public float[] AngleList { get { return angleList; } }

		/// <summary>
		/// Four offsets of one ball radius along +z, -z, -x and +x, built by InitTableEdges.
		/// </summary>
		private Vector3[] dv;
		public Vector3[] Dv { get { return dv; } }

		/// <summary>
		/// The default of 7 is replaced in Start by MathHelper's level. Lower levels add more aim
		/// noise and more random misplays.
		/// </summary>
		private int aiLevel = 7;
		public int AiLevel { get { return aiLevel; } }

		/// <summary>
		/// Stays empty unless a subclass fills it in InitAiLogicSolversList. With no solvers,
		/// LogicUpdate picks a random hole.
		/// </summary>
		protected List<AiLogicSolverBase> AiLogicSolvers = new List<AiLogicSolverBase>();
		/// <summary>
		/// Every ball in AllBallsList except indices 0 and 8. Subclasses can narrow it through
		/// SetTargets and RemoveTargets.
		/// </summary>
		private List<NewBallController> targetList = new List<NewBallController>();
		public List<NewBallController> TargetList { get { return targetList; } }
		private MaxAISolve maxAISolve = new MaxAISolve();
		public MaxAISolve MaxAISolve { get { return maxAISolve; } }
		private List<Vector2> tableVertexes = new List<Vector2>();
		public List<Vector2> TableVertexes { get { return tableVertexes; } }
		private TableController tableController;
		public TableController TableController { get { return tableController; } }
		private RltShotBall msg;
		[NonSerialized]
		public bool Caluculating;
		[NonSerialized]
		public int SelectHoleId = -1;

		[NonSerialized]
		public float BallPivotX = 0f;
		[NonSerialized]
		public float BallPivotZ = 0f;

		private float AddStopTime = 0f;

		void Start()  {
			tableController = NewGameManager.Instance.m_kTableController;
			// Index 0 is used elsewhere as the cue ball's position, so it is left out here along
			// with index 8.
			for (int i = 0; i < tableController.AllBallsList.Count; i++) {
				if (i != 0 && i != 8) {
					TargetList.Add (tableController.AllBallsList [i]);
				}
			}
			Caluculating = false;
			initTableEdges = false;
			waitForEndOfFrame = null;
			waitForSyncTime = new WaitForSeconds(0.021f);
			waitForSecond_1 = new WaitForSeconds(0.1f);
			waitForSecond_5 = new WaitForSeconds(0.5f);
			waitForSecond_10 = new WaitForSeconds(1f);
			waitForSecond_20 = new WaitForSeconds(2f);
			aiLevel = MathHelper.Instance.GetAILevel ();
			InitAiLogicSolversList ();
		}

		/// <summary>
		/// Does nothing while the game is paused, so neither the turn start nor the cue animation
		/// advances.
		/// </summary>
		void Update() {
			if (NewGameManager.Instance.GamePause)
				return;
			// Caluculating blocks this block from firing again while a turn is being worked out.
			// The offsets of 600 mean the first wobble can move the aim up to 6 units.
			if (NewGameManager.Instance.GameStarted 
				&& NewGameManager.Instance.PlayWithAI 
				&& !DataManager.Instance.IsMyTurn
				&& !Caluculating) {
				Caluculating = true;
				PerformanceOver = false;
				ReadyForShot = false;
				PreformanceLastX = PreformanceLastZ = 600f;
				InitTableEdges ();
				MaxAISolve.Clear ();
				FackPerformanceTimes = 0;
				SelectHoleId = -1;
				StartCoroutine( LogicUpdate() );
			}
			// Runs only after LogicUpdate has built msg and set ReadyForShot. While
			// FackPerformanceTimes is above zero, feints play before the final wobble.
			if (NewGameManager.Instance.GameStarted 
				&& NewGameManager.Instance.PlayWithAI 
				&& !DataManager.Instance.IsMyTurn 
				&& !PerformanceOver
				&& ReadyForShot) {
				if (FackPerformanceTimes == 0) {
					PerformanceUpdate ();
				} else {
					FackPerformanceUpdate ();
				}
			}
		}

		/// <summary>
		/// ai生成路线时假动作
		/// </summary>
		void PerformanceUpdate() {
			// A new target is chosen only when the random interval has elapsed. Every other frame
			// just keeps interpolating toward the current target.
			if(Time.time - PreformanceLastTime > PerformaceDeltaTime) {
				PreformanceLastTime = Time.time;
				PerformaceDeltaTime = UnityEngine.Random.Range (0.2f, 0.8f);
				// The wobble ends once both offsets are under 1, which is under 0.01 units from
				// the cue pivot. Because each new offset is drawn from (-old, old), it keeps
				// shrinking. For example, 600 might become 240 and then 31.
				if (Mathf.Abs (PreformanceLastX) < 1f && Mathf.Abs (PreformanceLastZ) < 1f) {
					PerformanceOver = true;
					return;
				}
				PreformanceLastX = UnityEngine.Random.Range (-PreformanceLastX, PreformanceLastX);
				PreformanceLastZ = UnityEngine.Random.Range (-PreformanceLastZ, PreformanceLastZ);
				PreformanceTempVec3 = new Vector3 (maxAISolve.cuePivot.x + PreformanceLastX / 100f, 0f, maxAISolve.cuePivot.z + PreformanceLastZ / 100f);
				// Overwrites the shot direction in msg, so the shot uses the last small jitter and
				// not the raw cue pivot. Note that the x and z axes are swapped.
				msg.Cuex = PreformanceTempVec3.z;
				msg.Cuey = PreformanceTempVec3.x;
				float tempF = Mathf.Sqrt (PreformanceTempVec3.z * PreformanceTempVec3.z + PreformanceTempVec3.x * PreformanceTempVec3.x);
				// The unit quaternion built from the normalized direction is rotated about z.
				// Lerping half way from identity gives the cue's target rotation, and 180 degrees
				// are added when x is negative.
				PreformanceTempQuarnion = Quaternion.Lerp (Quaternion.identity, new Quaternion (0, 0, -PreformanceTempVec3.z / tempF, PreformanceTempVec3.x / tempF), 0.5f);
				if (PreformanceTempVec3.x < 0) {
					PreformanceTempQuarnion.eulerAngles += new Vector3 (0, 0, 180f);
				}
				PreformanceLastQuarnion = tableController.CueController.transform.localRotation;
			}
			// The blend runs from the cue's rotation at the start of the interval to the new
			// target. It uses the fraction of the interval that has elapsed, so the sent angles
			// move smoothly between picks.
			PlayerIODataBaseServerSessionManager.Instance.SendMsg (new SyncCuePivotAngles (Quaternion.Lerp (PreformanceLastQuarnion, PreformanceTempQuarnion, (Time.time - PreformanceLastTime) / PerformaceDeltaTime).eulerAngles));
		}

		/// <summary>
		/// 进球假动作
		/// <para>返回值为 假动作是否结束</para>
		/// </summary>
		bool FackPerformanceFinished() {
			// On the first call it picks a random target ball and aims the feint at it. It also
			// resets the offsets to 600. TargetList must not be empty at this point.
			if (FackPerformaceStartTime < 0f) {
				FackPerformaceStartTime = Time.time;
				PreformanceLastX = PreformanceLastZ = 600f;
				int tempS = UnityEngine.Random.Range (0, TargetList.Count);
				FackPreformaceCuePivot = CalculateCuePivot (TargetList [tempS].PhysicsPosition);
				return false;
			}
			// The feint lasts 3 seconds. After that the timer is cleared and the counter goes down
			// by one, and when it reaches 0 Update switches to PerformanceUpdate.
			if (FackPerformaceStartTime + FackPerformaceFinishedDeltaTime > Time.time) {
				return false;
			} else {
				FackPerformaceStartTime = -1f;
				PreformanceLastX = PreformanceLastZ = 600f;
				FackPerformanceTimes--;
			}
			return true;
		}

		/// <summary>
		/// 击球时假动作
		/// </summary>
		void FackPerformanceUpdate() {
			// On the frame a feint ends, nothing is sent.
			if (FackPerformanceFinished ()) {
				return;
			}
			// Same shrinking jitter as PerformanceUpdate, with shorter intervals, around the feint
			// pivot. Convergence does not end the feint, only the timer does, and msg is never
			// touched.
			if(Time.time - PreformanceLastTime > PerformaceDeltaTime) {
				PreformanceLastTime = Time.time;
				PerformaceDeltaTime = UnityEngine.Random.Range (0.2f, 0.6f);
				if (Mathf.Abs (PreformanceLastX) < 1f && Mathf.Abs (PreformanceLastZ) < 1f) {
					return;
				}
				PreformanceLastX = UnityEngine.Random.Range (-PreformanceLastX, PreformanceLastX);
				PreformanceLastZ = UnityEngine.Random.Range (-PreformanceLastZ, PreformanceLastZ);
				PreformanceTempVec3 = new Vector3 (FackPreformaceCuePivot.x + PreformanceLastX / 100f, 0f, FackPreformaceCuePivot.z + PreformanceLastZ / 100f);
				float tempF = Mathf.Sqrt (PreformanceTempVec3.z * PreformanceTempVec3.z + PreformanceTempVec3.x * PreformanceTempVec3.x);
				PreformanceTempQuarnion = Quaternion.Lerp (Quaternion.identity, new Quaternion (0, 0, -PreformanceTempVec3.z / tempF, PreformanceTempVec3.x / tempF), 0.5f);
				if (PreformanceTempVec3.x < 0) {
					PreformanceTempQuarnion.eulerAngles += new Vector3 (0, 0, 180f);
				}
				PreformanceLastQuarnion = tableController.CueController.transform.localRotation;
			}
			PlayerIODataBaseServerSessionManager.Instance.SendMsg (new SyncCuePivotAngles (Quaternion.Lerp (PreformanceLastQuarnion, PreformanceTempQuarnion, (Time.time - PreformanceLastTime) / PerformaceDeltaTime).eulerAngles));
		}

		/// <summary>
		/// Logic update.
		/// </summary>
		protected virtual IEnumerator LogicUpdate() {
			// The first handler call resets the force slider to zero before anything else happens.
			RltCueForceValue msg_CueForce = new RltCueForceValue ();
			msg_CueForce.CueForceValue = 0f;
			msg_CueForce.handler ();
			// In online games, levels below 4 have a 1% chance per turn to wait 1 second and leave
			// the room instead of shooting.
			if (DataManager.Instance.GameType != GameType.Offline8Ball && DataManager.Instance.GameType != GameType.OfflineSnooker) {
				if (aiLevel < 4 && UnityEngine.Random.Range (0, 100) < 1) {
					yield return waitForSecond_10;
					ClientServer.Instance.AILeaveRoom ();
					yield break;
				}
			}
			// Each solver's Solve is yielded in turn, so the solvers run one after another and can
			// refine MaxAISolve.
			for (int i = 0; i < AiLogicSolvers.Count; i++) {
				yield return AiLogicSolvers [i].Solve ();
			}
			// If no solver picked a hole, a random index from 0 to 5 is used, so holes and
			// selectBags are always indexed in range.
			if (maxAISolve.holeId == -1) {
				maxAISolve.holeId = UnityEngine.Random.Range (0, 6);
			}
			if (tableController.selectBags.Length == 6) {
				tableController.selectBags [maxAISolve.holeId].SelectIt ();
			}
			PlayerIORoomSessionManager.Instance.SendMsg (new ReqSelectHole (maxAISolve.holeId));
			msg = new RltShotBall ();
			DataManager.Instance.CueForceValue = msg_CueForce.CueForceValue;
			float tempF = 0f;
			// Aim noise is the miss factor times the angle ratio. It stays 0 when there is no
			// target ball, and it is applied to both pivot axes only when IsObeyRules is set.
			if (maxAISolve.targetBall != null) {
				tempF = GetMissParamByAILevel (tableController.holes [maxAISolve.holeId], maxAISolve.targetBall) * CalculateAngle (maxAISolve.cuePivot, maxAISolve.targetBall.PhysicsPosition);
			}
			if (NewGameManager.Instance.IsObeyRules) {
				maxAISolve.cuePivot.z += UnityEngine.Random.Range (-tempF, tempF);
				maxAISolve.cuePivot.x += UnityEngine.Random.Range (-tempF, tempF);
			}

			msg.Phi = 0f;
			msg.Z = BallPivotZ;
			msg.X = BallPivotX;
			msg.WhiteBallPos_X = tableController.AllBallsList [0].PhysicsPosition.x;
			msg.WhiteBallPos_Z = tableController.AllBallsList [0].PhysicsPosition.z;
			msg.Cuex = maxAISolve.cuePivot.z;
			msg.Cuey = maxAISolve.cuePivot.x;
			//推杆进度和击球

			//等待表现结束
			ReadyForShot = true;
			// Waits until the PerformanceUpdate wobble in Update has converged and set
			// PerformanceOver.
			while (!PerformanceOver) {
				yield return waitForEndOfFrame;
			}
			yield return waitForSecond_5;
			// Points the cue locally along the final msg direction, using the same half-way
			// quaternion method as the wobble.
			tempF = Mathf.Sqrt (msg.Cuex * msg.Cuex + msg.Cuey * msg.Cuey);
			Quaternion tempQuarnion = new Quaternion (0, 0, -msg.Cuex / tempF, msg.Cuey / tempF);
			tableController.CueController.transform.localRotation = Quaternion.Lerp (Quaternion.identity, tempQuarnion, 0.5f);
			if (msg.Cuey < 0) {
				tableController.CueController.transform.localEulerAngles += new Vector3 (0, 0, 180f);
			}
			yield return waitForSecond_1;
			// A negative power marks a fake shot. The message is refilled from v and w, the force
			// slider is ramped in four steps 0.021 seconds apart, and the fake physics ends after
			// 1 second.
			if (maxAISolve.power < 0) {
				//生成一个假击球信息
				msg.Cuex = maxAISolve.v.x;
				msg.Cuey = maxAISolve.v.z;
				msg.WhiteBallPos_X = maxAISolve.w.x;
				msg.WhiteBallPos_Z = maxAISolve.w.z;
				tableController.CueController.ShotFromServerFackAIPhysicsStart (msg);
				msg_CueForce.CueForceValue = UnityEngine.Random.Range(0, 0.2f);
				msg_CueForce.handler ();
				yield return waitForSyncTime;
				msg_CueForce.CueForceValue = UnityEngine.Random.Range(0.3f, 0.5f);
				msg_CueForce.handler ();
				yield return waitForSyncTime;
				msg_CueForce.CueForceValue = UnityEngine.Random.Range(0.6f, 0.8f);
				msg_CueForce.handler ();
				yield return waitForSyncTime;
				msg_CueForce.CueForceValue = 1f;
				msg_CueForce.handler ();
				yield return WaitForSecond_10;
				tableController.CueController.ShotFromServerFackAIPhysicsEnd ();
			} else {
				// Random misplay chance by level: 10% at level 0, 5% at level 1 and 1% at levels 2
				// and 3. The shot is then played with force 0.2 × 1500 = 300.
				if ((aiLevel == 0 && UnityEngine.Random.Range (0, 100) < 10)
				    || (aiLevel == 1 && UnityEngine.Random.Range (0, 100) < 5)
				    || (aiLevel > 1 && aiLevel < 4 && UnityEngine.Random.Range (0, 100) < 1)) {
					msg_CueForce.CueForceValue = 0.2f;
					msg_CueForce.handler ();
					yield return waitForSyncTime;
					msg.I = msg_CueForce.CueForceValue * 1500f;
					tableController.CueController.ShotFromServer(msg);
				} else {
					Debug.Log("maxAISolve.power:"+maxAISolve.power);
					Debug.Log("maxAISolve.score:"+maxAISolve.score);
					// Power is first mapped into the range 200 to 550: a score under 5 gives 550,
					// otherwise power/10 is clamped. The quadratic then turns it into an impulse.
					// 200 gives 1650 − 350 + 700 = 2000, and 550 gives 1650 − 2646.875 + 1925 =
					// 928.125, so a larger input gives a smaller impulse.
					if(maxAISolve.score < 5)
						maxAISolve.power = 550f;
					else
						maxAISolve.power = Mathf.Clamp(maxAISolve.power / 10f, 200f, 550f);
					//估算力值
					//多项式计算 =-0.00875x^2+3.5x+1650
					maxAISolve.power = (1650f-0.00875f*maxAISolve.power*maxAISolve.power+3.5f*maxAISolve.power);

					//播放假动作 slider
					msg_CueForce.CueForceValue = UnityEngine.Random.Range(0, 0.2f)*(maxAISolve.power/1600);
					// Each slider step is scaled by power/1600. For example, 928.125 gives factors
					// about 0.58 times the random range.
					msg_CueForce.handler ();
					yield return waitForSyncTime;
					msg_CueForce.CueForceValue = UnityEngine.Random.Range(0.3f, 0.5f)*(maxAISolve.power/1600);
					msg_CueForce.handler ();
					yield return waitForSyncTime;
					msg_CueForce.CueForceValue = UnityEngine.Random.Range(0.6f, 0.8f)*(maxAISolve.power/1600);
					msg_CueForce.handler ();
					yield return waitForSyncTime;
					msg_CueForce.CueForceValue = UnityEngine.Random.Range(0.8f, 1f)*(maxAISolve.power/1600);
					msg_CueForce.handler ();
					yield return WaitForSecond_5;

					// The first shot ignores the solver and uses a fixed impulse. Level 7 gives
					// (1500 + 700) × 1.5 = 3300.
					if (!NewGameManager.Instance.IsFirstShot) {
						msg.I = maxAISolve.power;
					} else {
						msg.I = (1500 + aiLevel * 100) * 1.5f;
					}
					tableController.CueController.ShotFromServer(msg);
					if (UIManager.Instance.ContainsUI ("GameSceneRightTopUI")) {
						(UIManager.Instance.GetUI ("GameSceneRightTopUI") as GameSceneRightTopUI).PointNode.SetActive (false);
					}
				}
			}
		}

		private bool initTableEdges = false;
		/// <summary>
		/// Update calls this every turn, but the flag means the outline and dv are built only once
		/// per component.
		/// </summary>
		void InitTableEdges() {
			if (!initTableEdges) {
				// Adds the four corner points of each of the 6 holes in order, giving a 24-point
				// polygon that CheckOutOfWalls walks as the table outline.
				for(int i = 0;i < 6;i++){
					TableVertexes.Add (tableController.holes [i].P4);
					TableVertexes.Add (tableController.holes [i].P3);
					TableVertexes.Add (tableController.holes [i].P1);
					TableVertexes.Add (tableController.holes [i].P2);
				}
				dv = new Vector3[4];
				dv[0] = new Vector3(0, 0, NewBallController.radius);
				dv[1] = new Vector3(0, 0, -NewBallController.radius);
				dv[2] = new Vector3(-NewBallController.radius, 0, 0);
				dv[3] = new Vector3(NewBallController.radius, 0, 0);
				initTableEdges = true;
			}
		}

		/// <summary>
		/// 击球方向与目标球连线的夹角比例
		/// </summary>
		float CalculateAngle(Vector3 v, Vector3 pos) {
			// pos becomes the vector from the aim point (cue ball plus v) to the target ball. The
			// negated v points from the aim point back to the cue ball.
			pos -= v + tableController.AllBallsList [0].PhysicsPosition;
			v = -v;
			float tempA = Vector3.Angle (v, pos);
			if (tempA > 180f) {
				tempA = 360f - tempA;
			}
			// Maps the angle from 0–180 to −1..1. Perpendicular gives 0 and opposite directions
			// give 1.
			return (tempA - 90f) / 90f;
		}

		private Vector3 holeCenter;
		/// <summary>
		/// ai瞄准偏差系数
		/// </summary>
		float GetMissParamByAILevel(Hole hole,NewBallController ball)
		{
			// Without a ball the factor is simply 10 − level.
			if (ball == null) {
				return 10f - aiLevel;
			}
			// The hole's 2D midpoint has its y moved into z, and the ball's height is copied in,
			// so the distance is measured on the table plane.
			holeCenter = (Vector3)((hole.P1 + hole.P2) / 2f);
			holeCenter.z = holeCenter.y;
			holeCenter.y = ball.PhysicsPosition.y;
			// Levels above 1 always use the first formula. Random.Range(-1, 2) gives −1, 0 or 1,
			// so level 0 uses it 1 time in 3 and level 1 uses it 2 times in 3.
			if (aiLevel > 1 || UnityEngine.Random.Range (-1, 2) < aiLevel) {
				// The squared distance is clamped to 5000–80000. The factor is 0 up to 5000, and
				// 42500 at level 7 gives 3 × 0.5 = 1.5.
				return (10 - aiLevel) * ((Mathf.Clamp ((holeCenter - ball.PhysicsPosition).sqrMagnitude, 5000f, 80000f) - 5000f) / 75000f);
			} else {
				// The harsher branch never drops to zero. It ranges from (20 − level) × 0.067 to
				// (20 − level) × 1.067.
				return (20 - aiLevel) * (Mathf.Clamp ((holeCenter - ball.PhysicsPosition).sqrMagnitude, 5000f, 80000f) / 75000f);
			}
		}

		/// <summary>
		/// 创建路线算法列表
		/// </summary>
		protected virtual void InitAiLogicSolversList() {}
		/// <summary>
		/// 设置特异的目标球list
		/// </summary>
		public virtual void SetTargets(bool littleBall) {}
		/// <summary>
		/// 设置特异的目标球list
		/// </summary>
		public virtual void SetTargets(int targetBall,int redCount) {}
		/// <summary>
		/// 动态删除TargetList里的球
		/// </summary>
		public virtual void RemoveTargets(int ballID) {}


		/// <summary>
		/// ai假动作
		/// 白球旋转
		/// </summary>
		/// <param name="x">X.</param>
		public void ChangeBallPivot(float x, float z) {
			// Z is passed to the UI negated, matching the UI's pivot axes.
			BallPivotZ = z;
			BallPivotX = x;
			if (UIManager.Instance.ContainsUI ("GameSceneRightTopUI")) {
				(UIManager.Instance.GetUI ("GameSceneRightTopUI") as GameSceneRightTopUI).SetPivotFromServer (new Vector3 (x, -z, 0f), NewBallController.radius);
			}
		}

		/// <summary>
		/// 求解 任意打点
		/// </summary>
		public Vector3 CalculateCuePivot(Vector3 p)
		{
			// Gives the aim vector from the cue ball to p, which is the form maxAISolve.cuePivot
			// uses.
			return p - tableController.AllBallsList [0].PhysicsPosition;
		}

		/// <summary>
		/// 检查任意位置是否能放下白球
		/// </summary>
		public bool CheckPlaceCanPutABall(Vector3 v3) {
			// Skips the first entry of NotInHoleBallsList. d_2 is compared with a squared
			// distance, so it is a squared clearance.
			for (int i = 1; i < tableController.NotInHoleBallsList.Count; i++) {
				if ((tableController.NotInHoleBallsList [i].PhysicsPosition - v3).sqrMagnitude <= NewBallController.d_2) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 叉乘
		/// </summary>
		public float CrossV2(Vector2 v1,Vector2 v2) {
			return v1.x * v2.y - v1.y * v2.x;
		}

		/// <summary>
		/// Check the out of walls.
		/// </summary>
		private Vector2 coowTempV2;
		/// <summary>
		/// Scratch state for CheckOutOfWalls. The loop counter fantbrI is shared with the FindAny
		/// methods, so none of these may run inside another's loop.
		/// </summary>
		private float coowX;
		private float coowSum;
		private Vector2 coowV1;
		private Vector2 coowV2;
		/// <summary>
		/// Sums the signed angle each outline edge subtends at p. The total is about ±2π inside the
		/// polygon and near 0 outside, so a total under 1 means p is outside. An empty outline also
		/// returns true.
		/// </summary>
		public bool CheckOutOfWalls(Vector3 p) {
			coowTempV2.x = p.x;
			coowTempV2.y = p.z;
			coowX = 0; coowSum = 0;
			for (fantbrI = 0; fantbrI < tableVertexes.Count; fantbrI++)
			{
				coowV1 = tableVertexes[fantbrI] - coowTempV2;
				coowV2 = tableVertexes[(fantbrI+1) % tableVertexes.Count] - coowTempV2;
				coowX = Mathf.Acos(Vector2.Dot(coowV1, coowV2) / (coowV1.magnitude * coowV2.magnitude));
				if (CrossV2(coowV1, coowV2) < 0)
				{
					coowSum -= coowX;
				}
				else
				{
					coowSum += coowX;
				}
			}
			if (Mathf.Abs(coowSum) < 1f)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Check the in wall.
		/// </summary>
		public bool CheckWhiteBallOutOutWalls(Vector3 p) {
			// The ball counts as out when its edge touches or passes any limit marker. Table z is
			// compared against the markers' local y with its sign flipped.
			if (p.x + NewBallController.radius >= tableController.limitedPos.y_RightPos.localPosition.x) {
				return true;
			}
			if (p.x - NewBallController.radius <= tableController.limitedPos.y_LeftPos.localPosition.x) {
				return true;
			}
			if (-p.z - NewBallController.radius <= tableController.limitedPos.x_DownPos.localPosition.y) {
				return true;
			}
			if (-p.z + NewBallController.radius >= tableController.limitedPos.x_UpPos.localPosition.y) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Finds any not target ball in rect.
		/// </summary>
		private int fantbrI;
		private int fantbrJ;
		private bool fantbrFlag;
		private Vector3 fantbrTempV31,fantbrTempV32;
		/// <summary>
		/// Ignores target balls and the first list entry. It tests the remaining balls against the
		/// capsule around segment p1 to p2, so the check is O(balls × targets).
		/// </summary>
		public bool FindAnyNotTargetBallInRect(Vector3 p1, Vector3 p2) {
			for (fantbrI = 1; fantbrI < tableController.NotInHoleBallsList.Count; fantbrI++)
			{
				fantbrFlag = false;
				for (fantbrJ = 0; fantbrJ < TargetList.Count; fantbrJ++)
				{
					if (tableController.NotInHoleBallsList[fantbrI] == TargetList[fantbrJ])
					{
						fantbrFlag = true;
						break;
					}
				}
				if (fantbrFlag)continue;
				fantbrTempV31 = tableController.NotInHoleBallsList [fantbrI].PhysicsPosition - p1;
				fantbrTempV32 = p2 - p1;
				// Both dot products being non-negative means the ball projects within the segment.
				// The squared cross product divided by the squared length gives the squared
				// distance from the line.
				if (Vector3.Dot (fantbrTempV31, fantbrTempV32) >= 0
						&& Vector3.Dot (p1 - p2, tableController.NotInHoleBallsList [fantbrI].PhysicsPosition - p2) >= 0
						&& Vector3.Cross (fantbrTempV31, fantbrTempV32).sqrMagnitude / fantbrTempV32.sqrMagnitude < NewBallController.d_2) {
					return true;
				}

				// Also counts a ball sitting within d_2 of the end point p2.
				fantbrTempV32 = tableController.NotInHoleBallsList [fantbrI].PhysicsPosition - p2;
				if (fantbrTempV32.sqrMagnitude <= NewBallController.d_2) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// check need avoid ball
		/// </summary>
		public bool FindAnyBallInRect(Vector3 p1, Vector3 p2, int banBallID) {
			// Same capsule test as above, but it skips only the ball whose ID equals banBallID.
			// Pass an unused ID to test every ball.
			for (fantbrI = 1; fantbrI < tableController.NotInHoleBallsList.Count; fantbrI++)
			{
				if (banBallID == tableController.NotInHoleBallsList [fantbrI].ID) {
					continue;
				}
				fantbrTempV31 = tableController.NotInHoleBallsList [fantbrI].PhysicsPosition - p1;
				fantbrTempV32 = p2 - p1;
				if (Vector3.Dot (fantbrTempV31, fantbrTempV32) >= 0
						&& Vector3.Dot (p1 - p2, tableController.NotInHoleBallsList [fantbrI].PhysicsPosition - p2) >= 0
						&& Vector3.Cross (fantbrTempV31, fantbrTempV32).sqrMagnitude / fantbrTempV32.sqrMagnitude < NewBallController.d_2) {
					return true;
				}

				fantbrTempV32 = tableController.NotInHoleBallsList [fantbrI].PhysicsPosition - p2;
				if (fantbrTempV32.sqrMagnitude <= NewBallController.d_2) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// check need avoid ball
		/// </summary>
		public bool FindAnyBallInRect2(Vector3 p1, Vector3 p2, int banBallID) {
			// Ray variant: any ball strictly ahead of p1 and close to the line counts, even beyond
			// p2, and there is no end-point check.
			for (fantbrI = 1; fantbrI < tableController.NotInHoleBallsList.Count; fantbrI++)
			{
				if (banBallID == tableController.NotInHoleBallsList [fantbrI].ID) {
					continue;
				}
				fantbrTempV31 = tableController.NotInHoleBallsList [fantbrI].PhysicsPosition - p1;
				fantbrTempV32 = p2 - p1;
				if (Vector3.Dot (fantbrTempV31, fantbrTempV32) > 0) {
					if (Vector3.Cross (fantbrTempV31, fantbrTempV32).sqrMagnitude / fantbrTempV32.sqrMagnitude < NewBallController.d_2) {
						return true;
					}
				}
			}
			return false;
		}
	}
}
