using UnityEngine;

namespace PHYSICS
{
	/// <summary>
	/// Billiards physics on the x-z plane (y up). v is in units/s, w in degrees/s with the contact
	/// point at -r*y, so a ball rolls when w = (v.z, 0, -v.x)/r in radians. Collisions run for the
	/// coming step [0, dt] before the step is integrated; the caller FixFloats state between steps.
	/// </summary>
	public class Physics
	{
		static Physics instance;
		public static Physics Instance { get { if (instance == null) instance = new Physics(); return instance; } }

		// Degrees to radians with pi as 3.14, and the same times 2/5 (I = 2/5 m r^2).
		const float K = 0.017444445f;
		const float KI = 0.006977778f;
		// Sliding friction against the cloth, and the cushion restitution.
		const float MiuSlide = 0.2f;
		const float CushionE = 0.8f;

		public float rolldrag = 0.006f, rolldragy = 0.0024f, slowrolldrag = 0.026f, slowrolldragy = 0.004f;
		public float constantphy;

		bool fixPhysicsBug;
		float miu = 0.05f;
		float miubian = 0.1f, miuinbian, radius = 0.45f, mass = 1f, g = 9.8f, drag = 30f;
		float sleepw = 19.1f, sqrSleepv = 0.0225f;

		float Dt { get { return Time.fixedDeltaTime; } }
		float Phy { get { return constantphy > 0 ? constantphy : Dt / (KI * radius); } }

		public void init1(bool fixFloatUseRound, bool fixPhysicsBug, bool isOnlineSnooker, bool playWithAI, int roomId, float miuBall, bool fixPhysicsBug2OrSidePocket)
		{
			this.fixPhysicsBug = fixPhysicsBug;
			miu = miuBall;
		}

		public void init2(float miubian, float zero, float radius, float r_2, float d_2, float mass, float g, float drag, float sleepv, float sleepw, float sqrSleepv, float sqrSleepw)
		{
			this.miubian = miubian;
			miuinbian = zero;
			this.radius = radius;
			this.mass = mass;
			this.g = g;
			this.drag = drag;
			this.sleepw = sleepw;
			this.sqrSleepv = sqrSleepv;
		}

		/// <summary>
		/// Cue strike from rest. x is the tip offset to the right, z below centre, phi the cue
		/// elevation; cue holds the direction as (z, x). The impulse at the tip gives v, and its
		/// moment about the centre gives w; the spin skill adds half again.
		/// </summary>
		public void Shot(float I, float x, float z, float phi, Vector2 cue, ref Vector3 v, ref Vector3 w, float spin)
		{
			Vector3 d = new Vector3(cue.y, 0f, cue.x);
			if (d.sqrMagnitude < 1e-12f)
				return;
			d = d.normalized;
			Vector3 right = new Vector3(-d.z, 0f, d.x);
			Vector3 hit = x * right - z * Vector3.up - Mathf.Sqrt(Mathf.Max(0f, radius * radius - x * x - z * z)) * d;
			Vector3 J = I * (Mathf.Cos(phi) * d - Mathf.Sin(phi) * Vector3.up);
			// Speed scale: the AI's softest pot (I = 928) must still carry across half the table.
			v = 0.3f * I * Mathf.Cos(phi) / mass * d;
			w = Vector3.Cross(hit, J) * (0.3f * (1f + 0.5f * spin) / (KI * radius * radius * mass));
		}

		// Velocity of the cloth contact point: zero when rolling.
		Vector3 Slip(Vector3 v, Vector3 w)
		{
			return new Vector3(v.x + K * radius * w.z, 0f, v.z - K * radius * w.x);
		}

		// Turns a cloth acceleration a on the ball into the spin change of one step.
		void Push(Vector3 a, ref Vector3 v, ref Vector3 w)
		{
			v += a * Dt;
			w += new Vector3(-a.z, 0f, a.x) * Phy;
		}

		public void NormalPhysics(ref Vector3 pos, ref Vector3 v, ref Vector3 w, Transform t, ref int countTime, ref Vector3[] lastW, ref Vector3[] lastV, ref Vector3[] P, ref Vector3[] V, ref Vector3[] W)
		{
			Step(ref pos, ref v, ref w, t, ref countTime, lastW, lastV, MiuSlide * g * drag);
		}

		public void NormalPhysics(ref Vector3 pos, ref Vector3 v, ref Vector3 w, Transform t, ref int countTime, ref Vector3[] lastW, ref Vector3[] lastV, ref Vector3[] P, ref Vector3[] V, ref Vector3[] W, int j)
		{
			if (j == 0)
				P[0] = pos;
			Step(ref pos, ref v, ref w, t, ref countTime, lastW, lastV, MiuSlide * g * drag);
			Record(pos, v, w, P, V, W, j);
		}

		/// <summary>
		/// One step: sliding friction of size fs on the contact slip until the ball rolls, then
		/// rolling drag; side spin decays on its own. Small motion snaps to exact zero.
		/// </summary>
		void Step(ref Vector3 pos, ref Vector3 v, ref Vector3 w, Transform t, ref int countTime, Vector3[] lastW, Vector3[] lastV, float fs)
		{
			v.y = 0f;
			bool slow = v.sqrMagnitude < 100f * sqrSleepv;
			Vector3 u = Slip(v, w);
			if (u.sqrMagnitude > 0.01f * sqrSleepv)
			{
				// Slip shrinks 3.5 times as fast as v changes; the last step ends it exactly.
				float um = u.magnitude;
				Push(um > 3.5f * fs * Dt ? -fs / um * u : -u / (3.5f * Dt), ref v, ref w);
			}
			else
			{
				v *= 1f - (slow ? slowrolldrag : rolldrag);
				if (v.sqrMagnitude < sqrSleepv)
					v = Vector3.zero;
				w.x = v.z / (K * radius);
				w.z = -v.x / (K * radius);
			}
			// Side spin: proportional drag plus a small constant part so it comes to exact rest.
			w.y = Mathf.Sign(w.y) * Mathf.Max(0f, Mathf.Abs(w.y) * (1f - (slow ? slowrolldragy : rolldragy)) - 0.2f * sleepw);
			pos += v * Dt;
			if (t != null)
				t.Rotate(w * Dt, Space.World);
			lastV[countTime % lastV.Length] = v;
			lastW[countTime % lastW.Length] = w;
			countTime++;
		}

		void Record(Vector3 pos, Vector3 v, Vector3 w, Vector3[] P, Vector3[] V, Vector3[] W, int j)
		{
			P[j + 1] = pos;
			V[j] = v;
			W[j] = w;
		}

		public void AdvancePhysics(float ax, float bx, float cx, float az, float bz, float cz, ref int t, Vector3 f, ref Vector3 w, ref Vector3 v, ref Vector3 pos, Transform tr, ref Vector3[] P, ref Vector3[] V, ref Vector3[] W)
		{
			Advance(ax, bx, cx, az, bz, cz, ref t, f, ref w, ref v, ref pos, tr);
		}

		public void AdvancePhysics(float ax, float bx, float cx, float az, float bz, float cz, ref int t, Vector3 f, ref Vector3 w, ref Vector3 v, ref Vector3 pos, Transform tr, ref Vector3[] P, ref Vector3[] V, ref Vector3[] W, int j)
		{
			if (j == 0)
				P[0] = pos;
			Advance(ax, bx, cx, az, bz, cz, ref t, f, ref w, ref v, ref pos, tr);
			Record(pos, v, w, P, V, W, j);
		}

		/// <summary>
		/// Curved (masse) step: the slip stays opposite f, so the cloth pushes with the constant f
		/// and the path is the parabola x = ax T^2 + bx T + cx (same for z), T = t dt. While the ball
		/// is still on that parabola it is placed on it exactly; after a cushion it integrates.
		/// Once the slip is gone the curve is over and the ball rolls as usual, with the drags back.
		/// </summary>
		void Advance(float ax, float bx, float cx, float az, float bz, float cz, ref int t, Vector3 f, ref Vector3 w, ref Vector3 v, ref Vector3 pos, Transform tr)
		{
			Vector3 u = Slip(v, w);
			int c = 0;
			if (Vector3.Dot(u, f) >= 0f || u.sqrMagnitude <= 0.01f * sqrSleepv)
			{
				RestoreDrags();
				NewBallController.advance = false;
				Step(ref pos, ref v, ref w, tr, ref c, new Vector3[1], new Vector3[1], MiuSlide * g * drag);
				return;
			}
			float T = t * Dt;
			bool onCurve = (new Vector3(ax * T * T + bx * T + cx, pos.y, az * T * T + bz * T + cz) - pos).sqrMagnitude < 0.01f * radius * radius;
			Push(3.5f * f.magnitude * Dt >= u.magnitude ? -u / (3.5f * Dt) : f, ref v, ref w);
			t++;
			T = t * Dt;
			if (onCurve)
				pos = new Vector3(ax * T * T + bx * T + cx, pos.y, az * T * T + bz * T + cz);
			else
				pos += v * Dt;
			if (tr != null)
				tr.Rotate(w * Dt, Space.World);
		}

		void RestoreDrags()
		{
			rolldrag = fixPhysicsBug ? 0.01f : 0.006f;
			slowrolldrag = fixPhysicsBug ? 0.04f : 0.026f;
		}

		/// <summary>
		/// Velocity and spin of one ball, as the exchanges below read and write them.
		/// </summary>
		public class Ball
		{
			public Vector3 v, w;
		}

		// The contact exchanges of PhysicsTest's colliders, in the frame whose x axis (cosalpha,
		// sinalpha) is the unit normal from ball1 to what it hits; random is the restitution. The
		// four cushion ones are the same text, one per PhysicsTest cushion; Hit uses the first.
		public static void CushionUp(Ball ball1, float sinalpha, float cosalpha, float miubian, float random)
		{
			//define the changes of the states of each ball in the new coordinate system;
			float ball1vx=ball1.v.x*cosalpha+ball1.v.z*sinalpha;
			// ball1vx is the speed into the cushion and ball1vy the speed along it; ball2vy is the
			// spin component about that same tangential axis.
			float ball1vy=-ball1.v.x*sinalpha+ball1.v.z*cosalpha;
			float ball2vx=-ball1.v.x*cosalpha+ball1.v.z*sinalpha;
			float ball2vy=-ball1.w.x*sinalpha+ball1.w.z*cosalpha;
			// vrel is the tangential slip: the speed along the cushion less w.y times radius times
			// 0.017444445. wrel is the tangential spin times the same factor and radius.
			float vrel=ball1vy-0.017444445f*NewBallController.radius*ball1.w.y;
			float wrel=0.017444445f*NewBallController.radius*ball2vy;
			float delta=0.0f;
			float delta1=0.0f;
			// delta and delta1 form the unit vector opposite the slip (vrel, wrel); for example, vrel
			// 3 and wrel 4 give -0.6 and -0.8. When both are under Eps they stay 0, so the square root
			// is never zero in the divisor and friction changes nothing.
			if (Mathf.Abs(vrel)>MathHelper.Instance.Eps||Mathf.Abs(wrel)>MathHelper.Instance.Eps)
			{
				delta=-vrel/Mathf.Sqrt(wrel*wrel+vrel*vrel);
				delta1=-wrel/Mathf.Sqrt(wrel*wrel+vrel*vrel);
			}
			// The normal speed is reversed and scaled by random, so a speed of 3 into the cushion with
			// random 1 comes back as -3.
			float vnew=-random*ball1vx;
			// Friction is miubian times the change in normal speed, capped at the slip magnitude. With
			// 3 becoming -3 this is 0.05 times 6, giving 0.3, and a slip of 0.2 cuts it to 0.2.
			float fchange=Mathf.Abs(miubian*(vnew-ball1vx));
			if (Mathf.Abs(miubian*(vnew-ball1vx))>Mathf.Sqrt(vrel*vrel+wrel*wrel))
			{
				fchange=Mathf.Sqrt(vrel*vrel+wrel*wrel);
			}
			float ball1vynew=ball1vy+fchange*delta;
			// Turns the new normal and tangential speeds back to table x and z with the inverse of the
			// rotation used above.
			ball1.v.x=vnew*cosalpha-ball1vynew*sinalpha;
			ball1.v.z=vnew*sinalpha+ball1vynew*cosalpha;
			float ball2vxnew=ball2vx;
			// The spin change divides the friction term by 0.006977778 times radius; that constant is
			// 0.4 times the 0.017444445 used for slip.
			float ball2vynew=ball2vy+fchange*delta1*NewBallController.radius/(0.006977778f*NewBallController.radius*NewBallController.radius);
			ball1.w.x=ball2vxnew*cosalpha-ball2vynew*sinalpha;
			ball1.w.z=ball2vxnew*sinalpha+ball2vynew*cosalpha;
			// w.y changes with the opposite sign to the change made to the tangential speed.
			ball1.w.y=ball1.w.y-fchange*delta*NewBallController.radius/(0.006977778f*NewBallController.radius*NewBallController.radius);
		}

		public static void CushionDown(Ball ball1, float sinalpha, float cosalpha, float miubian, float random)
		{
			//define the changes of the states of each ball in the new coordinate system;
			float ball1vx=ball1.v.x*cosalpha+ball1.v.z*sinalpha;
			float ball1vy=-ball1.v.x*sinalpha+ball1.v.z*cosalpha;
			float ball2vx=-ball1.v.x*cosalpha+ball1.v.z*sinalpha;
			float ball2vy=-ball1.w.x*sinalpha+ball1.w.z*cosalpha;
			float vrel=ball1vy-0.017444445f*NewBallController.radius*ball1.w.y;
			float wrel=0.017444445f*NewBallController.radius*ball2vy;
			float delta=0.0f;
			float delta1=0.0f;
			if (Mathf.Abs(vrel)>MathHelper.Instance.Eps||Mathf.Abs(wrel)>MathHelper.Instance.Eps)
			{
				delta=-vrel/Mathf.Sqrt(wrel*wrel+vrel*vrel);
				delta1=-wrel/Mathf.Sqrt(wrel*wrel+vrel*vrel);
			}
			float vnew=-random*ball1vx;
			float fchange=Mathf.Abs(miubian*(vnew-ball1vx));
			if (Mathf.Abs(miubian*(vnew-ball1vx))>Mathf.Sqrt(vrel*vrel+wrel*wrel))
			{
				fchange=Mathf.Sqrt(vrel*vrel+wrel*wrel);
			}
			float ball1vynew=ball1vy+fchange*delta;
			ball1.v.x=vnew*cosalpha-ball1vynew*sinalpha;
			ball1.v.z=vnew*sinalpha+ball1vynew*cosalpha;
			float ball2vxnew=ball2vx;
			float ball2vynew=ball2vy+fchange*delta1*NewBallController.radius/(0.006977778f*NewBallController.radius*NewBallController.radius);
			ball1.w.x=ball2vxnew*cosalpha-ball2vynew*sinalpha;
			ball1.w.z=ball2vxnew*sinalpha+ball2vynew*cosalpha;
			ball1.w.y=ball1.w.y-fchange*delta*NewBallController.radius/(0.006977778f*NewBallController.radius*NewBallController.radius);
		}

		public static void CushionLeft(Ball ball1, float sinalpha, float cosalpha, float miubian, float random)
		{
			//define the changes of the states of each ball in the new coordinate system;
			float ball1vx=ball1.v.x*cosalpha+ball1.v.z*sinalpha;
			float ball1vy=-ball1.v.x*sinalpha+ball1.v.z*cosalpha;
			float ball2vx=-ball1.v.x*cosalpha+ball1.v.z*sinalpha;
			float ball2vy=-ball1.w.x*sinalpha+ball1.w.z*cosalpha;
			float vrel=ball1vy-0.017444445f*NewBallController.radius*ball1.w.y;
			float wrel=0.017444445f*NewBallController.radius*ball2vy;
			float delta=0.0f;
			float delta1=0.0f;
			if (Mathf.Abs(vrel)>MathHelper.Instance.Eps||Mathf.Abs(wrel)>MathHelper.Instance.Eps)
			{
				delta=-vrel/Mathf.Sqrt(wrel*wrel+vrel*vrel);
				delta1=-wrel/Mathf.Sqrt(wrel*wrel+vrel*vrel);
			}
			float vnew=-random*ball1vx;
			float fchange=Mathf.Abs(miubian*(vnew-ball1vx));
			if (Mathf.Abs(miubian*(vnew-ball1vx))>Mathf.Sqrt(vrel*vrel+wrel*wrel))
			{
				fchange=Mathf.Sqrt(vrel*vrel+wrel*wrel);
			}
			float ball1vynew=ball1vy+fchange*delta;
			ball1.v.x=vnew*cosalpha-ball1vynew*sinalpha;
			ball1.v.z=vnew*sinalpha+ball1vynew*cosalpha;
			float ball2vxnew=ball2vx;
			float ball2vynew=ball2vy+fchange*delta1*NewBallController.radius/(0.006977778f*NewBallController.radius*NewBallController.radius);
			ball1.w.x=ball2vxnew*cosalpha-ball2vynew*sinalpha;
			ball1.w.z=ball2vxnew*sinalpha+ball2vynew*cosalpha;
			ball1.w.y=ball1.w.y-fchange*delta*NewBallController.radius/(0.006977778f*NewBallController.radius*NewBallController.radius);
		}

		public static void CushionRight(Ball ball1, float sinalpha, float cosalpha, float miubian, float random)
		{
			//define the changes of the states of each ball in the new coordinate system;
			float ball1vx=ball1.v.x*cosalpha+ball1.v.z*sinalpha;
			float ball1vy=-ball1.v.x*sinalpha+ball1.v.z*cosalpha;
			float ball2vx=-ball1.v.x*cosalpha+ball1.v.z*sinalpha;
			float ball2vy=-ball1.w.x*sinalpha+ball1.w.z*cosalpha;
			float vrel=ball1vy-0.017444445f*NewBallController.radius*ball1.w.y;
			float wrel=0.017444445f*NewBallController.radius*ball2vy;
			float delta=0.0f;
			float delta1=0.0f;
			if (Mathf.Abs(vrel)>MathHelper.Instance.Eps||Mathf.Abs(wrel)>MathHelper.Instance.Eps)
			{
				delta=-vrel/Mathf.Sqrt(wrel*wrel+vrel*vrel);
				delta1=-wrel/Mathf.Sqrt(wrel*wrel+vrel*vrel);
			}
			float vnew=-random*ball1vx;
			float fchange=Mathf.Abs(miubian*(vnew-ball1vx));
			if (Mathf.Abs(miubian*(vnew-ball1vx))>Mathf.Sqrt(vrel*vrel+wrel*wrel))
			{
				fchange=Mathf.Sqrt(vrel*vrel+wrel*wrel);
			}
			float ball1vynew=ball1vy+fchange*delta;
			ball1.v.x=vnew*cosalpha-ball1vynew*sinalpha;
			ball1.v.z=vnew*sinalpha+ball1vynew*cosalpha;
			float ball2vxnew=ball2vx;
			float ball2vynew=ball2vy+fchange*delta1*NewBallController.radius/(0.006977778f*NewBallController.radius*NewBallController.radius);
			ball1.w.x=ball2vxnew*cosalpha-ball2vynew*sinalpha;
			ball1.w.z=ball2vxnew*sinalpha+ball2vynew*cosalpha;
			ball1.w.y=ball1.w.y-fchange*delta*NewBallController.radius/(0.006977778f*NewBallController.radius*NewBallController.radius);
		}

		public static void BallBounce(Ball ball1, Ball ball2, float sinalpha, float cosalpha, float miu, float random)
		{
			//define the changes of the states of each ball in the new coordinate system;
			float ball1vx=ball1.v.x*cosalpha+ball1.v.z*sinalpha;
			// ball1vx and ball2vx are speeds along the line of centres and the y values are speeds
			// across it; ball3vy and ball4vy are each ball's spin about the across axis.
			float ball1vy=-ball1.v.x*sinalpha+ball1.v.z*cosalpha;
			float ball2vx=ball2.v.x*cosalpha+ball2.v.z*sinalpha;
			float ball2vy=-ball2.v.x*sinalpha+ball2.v.z*cosalpha;
			float ball3vy=-ball1.w.x*sinalpha+ball1.w.z*cosalpha;
			float ball4vy=-ball2.w.x*sinalpha+ball2.w.z*cosalpha;
			float vslip=ball1vy-ball2vy-0.017444445f*NewBallController.radius*(ball1.w.y-ball2.w.y);
			float wrel=0.017444445f*NewBallController.radius*(ball3vy-ball4vy);
			float delta=0.0f;
			float delta1=0.0f;
			if (Mathf.Abs(vslip)>MathHelper.Instance.Eps||Mathf.Abs(wrel)>MathHelper.Instance.Eps)
			{
				delta=-vslip/Mathf.Sqrt(wrel*wrel+vslip*vslip);
				delta1=-wrel/Mathf.Sqrt(wrel*wrel+vslip*vslip);
			}
			// Equal-mass restitution gives u1x = (v1+v2)/2 + e(v2-v1)/2. With v1 2, v2 0 and e 0.5,
			// u1x is 0.5 and u2x is 1.5, so the sum of 2 is kept; e 1 swaps the speeds.
			float u1x=0.5f*((random+1.0f)*ball2vx-(random-1.0f)*ball1vx);
			float u2x=0.5f*((random+1.0f)*ball1vx-(random-1.0f)*ball2vx);
			// the real friction
			float fchange=miu*delta*(u1x-ball1vx);
			float fdchange=miu*delta1*(u1x-ball1vx);
			//new decomposed velocity in the direction of tangential;
			float ball1vynew=ball1vy+fchange;
			float ball2vynew=ball2vy-fchange;
			ball1.v.x=u1x*cosalpha-ball1vynew*sinalpha;;
			ball1.v.z=u1x*sinalpha+ball1vynew*cosalpha;
			ball2.v.x=u2x*cosalpha-ball2vynew*sinalpha;
			ball2.v.z=u2x*sinalpha+ball2vynew*cosalpha;
			ball2.v.y=0.0f;
			//new decomposed angular velocity in the direction perpendicular to the surface of table poll;
			float ball3vynew=ball3vy+fdchange*NewBallController.radius/(0.006977778f*NewBallController.radius*NewBallController.radius);
			float ball4vynew=ball4vy-fdchange*NewBallController.radius/(0.006977778f*NewBallController.radius*NewBallController.radius);
			// w.x and w.z are set from the across-axis spin only, leaving no spin about the line of
			// centres.
			ball1.w.x=ball3vynew*-sinalpha;;
			ball1.w.z=ball3vynew*cosalpha;
			ball2.w.x=ball4vynew*-sinalpha;
			ball2.w.z=ball4vynew*cosalpha;
			//angular velocity rotates along the axis that perpendicular to the table poll because of the friction;
			ball1.w.y=ball1.w.y+miu*delta*NewBallController.radius*(u1x-ball1vx)/(0.006977778f*NewBallController.radius*NewBallController.radius);;
			ball2.w.y=ball2.w.y-miu*delta*NewBallController.radius*(u1x-ball1vx)/(0.006977778f*NewBallController.radius*NewBallController.radius);;
		}

		public static void TouchBounce(Ball ball1, Ball ball2, float sinalpha, float cosalpha, float miu, float random)
		{
			//define the changes of the states of each ball in the new coordinate system;
			float ball1vx=ball1.v.x*cosalpha+ball1.v.z*sinalpha;
			float ball1vy=-ball1.v.x*sinalpha+ball1.v.z*cosalpha;
			float ball2vx=ball2.v.x*cosalpha+ball2.v.z*sinalpha;
			float ball2vy=-ball2.v.x*sinalpha+ball2.v.z*cosalpha;
			// ball3vx and ball4vx are spin about the across axis; ball3vy and ball4vy are built from
			// linear velocity and later become the spin about the line of centres.
			float ball3vy=-ball1.v.x*cosalpha+ball1.v.z*sinalpha;
			float ball3vx=-ball1.w.x*sinalpha+ball1.w.z*cosalpha;
			float ball4vy=-ball2.v.x*cosalpha+ball2.v.z*sinalpha;
			float ball4vx=-ball2.w.x*sinalpha+ball2.w.z*cosalpha;
			float vrel=ball1vy-ball2vy-0.017444445f*NewBallController.radius*(ball1.w.y-ball2.w.y);
			float wrel=0.017444445f*NewBallController.radius*(ball3vx-ball4vx);
			float delta=0.0f;
			float delta1=0.0f;
			if (Mathf.Abs(vrel)>MathHelper.Instance.Eps||Mathf.Abs(wrel)>MathHelper.Instance.Eps)
			{
				delta=-vrel/Mathf.Sqrt(wrel*wrel+vrel*vrel);
				delta1=-wrel/Mathf.Sqrt(wrel*wrel+vrel*vrel);
			}
			// Writes Eps to the console on every call.
			Debug.Log("eps:"+MathHelper.Instance.Eps);
			// Same restitution formula as BallCollide, with random as the coefficient.
			float ball1velocity=0.5f*((random+1.0f)*ball2vx-(random-1.0f)*ball1vx);
			float ball2velocity=0.5f*((random+1.0f)*ball1vx-(random-1.0f)*ball2vx);
			// the real friction
			float fchange=Mathf.Abs(miu*(ball1velocity-ball1vx));
			if (Mathf.Abs(miu*(ball1velocity-ball1vx))>Mathf.Sqrt(vrel*vrel+wrel*wrel))
			{
				fchange=Mathf.Sqrt(vrel*vrel+wrel*wrel);
			}
			float ball1vynew=ball1vy+fchange*delta;
			float ball2vynew=ball2vy-fchange*delta;
			float ball1vxnew=ball3vy;
			float ball2vxnew=ball4vy;
			float ball1wynew=ball3vx+fchange*delta1*NewBallController.radius/(0.006977778f*NewBallController.radius*NewBallController.radius);
			float ball2wynew=ball4vx-fchange*delta1*NewBallController.radius/(0.006977778f*NewBallController.radius*NewBallController.radius);
			//new decomposed velocity in the direction of tangential;
			ball1.v.x=ball1velocity*cosalpha-ball1vynew*sinalpha;;
			ball1.v.z=ball1velocity*sinalpha+ball1vynew*cosalpha;
			ball2.v.x=ball2velocity*cosalpha-ball2vynew*sinalpha;
			ball2.v.z=ball2velocity*sinalpha+ball2vynew*cosalpha;
			ball2.v.y=0.0f;
			//new decomposed angular velocity in the direction perpendicular to the surface of table poll;
			ball1.w.x=ball1vxnew*cosalpha-ball1wynew*sinalpha;
			ball1.w.z=ball1vxnew*sinalpha+ball1wynew*cosalpha;
			ball2.w.x=ball2vxnew*cosalpha-ball2wynew*sinalpha;
			ball2.w.z=ball2vxnew*sinalpha+ball2wynew*cosalpha;
			//angular velocity rotates along the axis that perpendicular to the table poll because of the friction;
			ball1.w.y=ball1.w.y-fchange*delta*NewBallController.radius/(0.006977778f*NewBallController.radius*NewBallController.radius);;
			ball2.w.y=ball2.w.y+fchange*delta*NewBallController.radius/(0.006977778f*NewBallController.radius*NewBallController.radius);;
		}

		// Earliest s in [0, max] with |d + s dv| = dist while closing; -1 if none.
		static float Contact(Vector3 d, Vector3 dv, float dist, float max)
		{
			d.y = 0f;
			dv.y = 0f;
			float b = Vector3.Dot(d, dv);
			if (b >= 0f)
				return -1f;
			float c = d.sqrMagnitude - dist * dist;
			if (c <= 0f)
				return 0f;
			float a = dv.sqrMagnitude;
			float disc = b * b - a * c;
			if (disc < 0f)
				return -1f;
			float s = (-b - Mathf.Sqrt(disc)) / a;
			return s <= max ? s : -1f;
		}

		/// <summary>
		/// Ball-ball hit within the coming step: both balls go to the contact, exchange, and step
		/// back along their new velocities, so the step's integration ends where it should.
		/// </summary>
		public bool BallCollide(ref Vector3 p1, ref Vector3 v1, ref Vector3 w1, ref Vector3 p2, ref Vector3 v2, ref Vector3 w2, bool isMyTurn, bool isFirstShot)
		{
			float s = Contact(p1 - p2, v1 - v2, 2f * radius, Dt);
			if (s < 0f)
				return false;
			p1 += v1 * s;
			p2 += v2 * s;
			Vector3 n = new Vector3(p2.x - p1.x, 0f, p2.z - p1.z).normalized;
			Ball ball1 = new Ball { v = v1, w = w1 }, ball2 = new Ball { v = v2, w = w2 };
			BallBounce(ball1, ball2, n.z, n.x, miu, MathHelper.Instance.getRand(0.9f, 0.98f));
			v1 = ball1.v;
			w1 = ball1.w;
			v2 = ball2.v;
			w2 = ball2.w;
			p1 -= v1 * s;
			p2 -= v2 * s;
			return true;
		}

		public bool BallCollideDectection(Vector3 p1, Vector3 v1, Vector3 p2, Vector3 v2, Vector3 w2, ref bool peng, ref int pid, ref float collidetime, int j)
		{
			float s = Contact(p1 - p2, v1 - v2, 2f * radius, Dt);
			if (s >= 0f && s < collidetime)
			{
				collidetime = s;
				pid = j;
				peng = true;
			}
			return true;
		}

		// Inward normal (table side) of segment d1->d2, which has the table on its right.
		static Vector3 Inward(Vector2 d1, Vector2 d2)
		{
			return new Vector3(d2.y - d1.y, 0f, d1.x - d2.x).normalized;
		}

		/// <summary>
		/// Cushion (Out, friction miubian) or pocket jaw (friction miuinbian) segment: a ball within
		/// reach this step and moving into it bounces.
		/// </summary>
		public bool Boundary(Vector2 d1, Vector2 d2, bool Out, ref Vector3 pos, ref Vector3 v, ref Vector3 w, ref bool pengb)
		{
			Vector3 a = new Vector3(d1.x, pos.y, d1.y), seg = new Vector3(d2.x - d1.x, 0f, d2.y - d1.y);
			Vector3 n = Inward(d1, d2);
			float along = Vector3.Dot(pos - a, seg);
			if (along < 0f || along > seg.sqrMagnitude)
				return false;
			float dist = Vector3.Dot(pos - a, n), vn = -Vector3.Dot(v, n);
			if (dist < -radius || vn <= 0f || dist - vn * Dt >= radius)
				return false;
			return Hit(-n, Mathf.Max(0f, (dist - radius) / vn), Out ? miubian : miuinbian, ref pos, ref v, ref w, ref pengb);
		}

		// Goes to the contact at time s, bounces off a wall with normal n, then finishes the step.
		bool Hit(Vector3 n, float s, float friction, ref Vector3 pos, ref Vector3 v, ref Vector3 w, ref bool peng)
		{
			pos += v * s;
			n = n.normalized;
			Ball ball1 = new Ball { v = v, w = w };
			CushionUp(ball1, n.z, n.x, friction, CushionE);
			v = ball1.v;
			w = ball1.w;
			pos += v * (Dt - s);
			peng = true;
			return true;
		}

		/// <summary>
		/// Nose point where a jaw meets a cushion: only past the end of the first segment and
		/// before the second, where neither segment test reaches.
		/// </summary>
		public bool Corner(ref Vector3 v, ref Vector3 w, ref Vector3 pos, Vector2 corner, Vector2 dirIn, Vector2 dirOut, ref bool pengj)
		{
			Vector3 c = new Vector3(corner.x, pos.y, corner.y);
			Vector3 d = pos - c;
			if (Vector3.Dot(d, new Vector3(dirIn.x, 0f, dirIn.y)) <= 0f || Vector3.Dot(d, new Vector3(dirOut.x, 0f, dirOut.y)) >= 0f)
				return false;
			float s = Contact(d, v, radius, Dt);
			if (s < 0f)
				return false;
			return Hit(c - (pos + v * s), s, miubian, ref pos, ref v, ref w, ref pengj);
		}

		/// <summary>
		/// True once the centre is past the line halfway between the mouth (P2-P4) and the deep
		/// ends of the jaws (P1, P3), between the jaws.
		/// </summary>
		public bool InHole(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, Vector3 pos)
		{
			Vector2 a = (p1 + p2) / 2f, b = (p3 + p4) / 2f, p = new Vector2(pos.x, pos.z);
			Vector2 ab = b - a, deep = (p1 + p3) / 2f - (p2 + p4) / 2f;
			float side = Cross(ab, p - a) * Cross(ab, deep);
			float along = Vector2.Dot(p - a, ab);
			return side > 0f && along >= 0f && along <= ab.sqrMagnitude;
		}

		static float Cross(Vector2 a, Vector2 b)
		{
			return a.x * b.y - a.y * b.x;
		}

		/// <summary>
		/// Where a ball on the return track lies one step (a quarter radius) further toward the
		/// track point (x, z), at tray height.
		/// </summary>
		public Vector3 Ontrack(float x, float z, int inhole, Vector3 pos)
		{
			Vector3 to = new Vector3(x, 100f, z) - new Vector3(pos.x, 100f, pos.z);
			float step = radius / 4f;
			return new Vector3(pos.x, 100f, pos.z) + (to.magnitude <= step ? to : to.normalized * step);
		}

		// Preview: earliest hit on step j, as a fraction of the step, against a stationary thing.
		static bool Earlier(float s, int j, ref float collidetime)
		{
			if (s < 0f || s > 1f || j + s >= collidetime)
				return false;
			collidetime = j + s;
			return true;
		}

		public bool DetectionBall(Vector3 other, Vector3[] P, Vector3[] V, int j, ref bool pengball, ref bool pengball1, ref int pid, ref float collidetime, int i)
		{
			if (j == 0 && i == 1)
				pengball1 = false;
			if (Earlier(Contact(P[j] - other, P[j + 1] - P[j], 2f * radius, 1f), j, ref collidetime))
			{
				pengball = pengball1 = true;
				pid = i;
			}
			return true;
		}

		public bool DetectionCorner(Vector2 c, Vector2 dIn, Vector2 dOut, int j, Vector3[] P, Vector3[] V, ref bool pengball, ref bool pengball1, ref bool pengcorner, ref int pid, ref float collidetime, int i, ref int cornerid)
		{
			Vector3 cp = new Vector3(c.x, 0f, c.y), step = P[j + 1] - P[j];
			float s = Contact(P[j] - cp, step, radius, 1f);
			if (s < 0f)
				return true;
			Vector3 d = P[j] + step * s - cp;
			if (Vector3.Dot(d, new Vector3(dIn.x, 0f, dIn.y)) > 0f && Vector3.Dot(d, new Vector3(dOut.x, 0f, dOut.y)) < 0f && Earlier(s, j, ref collidetime))
			{
				pengcorner = true;
				pengball = pengball1 = false;
				cornerid = i;
			}
			return true;
		}

		/// <summary>
		/// Slots 0-5 are cushions, 6-17 jaws (the centre comes within r), 18-23 pocket mouths (the
		/// centre crosses the line).
		/// </summary>
		public bool DetectionBoundary(Vector3[] P, Vector3[] V, int j, int i, Vector2 d1, Vector2 d2, ref bool pengball, ref bool pengball1, ref bool pengcorner, ref bool pengout, ref bool pengin, ref bool penginhole, ref int pid, ref float collidetime, ref int nid)
		{
			float s = SegmentContact(P[j], P[j + 1], d1, d2, i < 18 ? radius : 0f);
			if (Earlier(s, j, ref collidetime))
			{
				nid = i;
				pengout = i < 6;
				pengin = i >= 6 && i < 18;
				penginhole = i >= 18;
				pengball = pengball1 = pengcorner = false;
			}
			return true;
		}

		// Fraction of the move from->to at which the centre reaches distance gap from segment
		// d1-d2 on its table side (either side when gap is 0); -1 if it does not.
		float SegmentContact(Vector3 from, Vector3 to, Vector2 d1, Vector2 d2, float gap)
		{
			Vector3 a = new Vector3(d1.x, 0f, d1.y), seg = new Vector3(d2.x - d1.x, 0f, d2.y - d1.y), n = Inward(d1, d2);
			float h0 = Vector3.Dot(from - a, n), h1 = Vector3.Dot(to - a, n);
			if (gap == 0f && h0 < 0f)
			{
				h0 = -h0;
				h1 = -h1;
			}
			if (h0 < gap - radius || h1 >= gap || h1 >= h0)
				return -1f;
			float s = Mathf.Max(0f, (h0 - gap) / (h0 - h1));
			float along = Vector3.Dot(from + (to - from) * s - a, seg);
			return along >= 0f && along <= seg.sqrMagnitude ? s : -1f;
		}

		// Guide length after a hit, in radii, from the cue's aim points.
		static float GuideLength(float aimAddition)
		{
			return 2f + aimAddition;
		}

		// Cuts the preview at the contact on step j: P[ilast] is the cue ball there and P[ilast+1]
		// the end of its line along dir.
		void Cut(Vector3[] P, int j, float s, Vector3 dir, float length, ref int ilast)
		{
			Vector3 c = P[j] + (P[j + 1] - P[j]) * Mathf.Clamp01(s);
			ilast = j + 1;
			P[ilast] = c;
			P[ilast + 1] = c + (dir.sqrMagnitude > 0f ? dir.normalized : Vector3.zero) * length * radius;
		}

		/// <summary>
		/// Ghost ball on the object ball: the object ball leaves along the line of centres, with a
		/// line of cos(cut) times the guide length; the cue ball's line takes the rest (sin).
		/// </summary>
		public bool PengBall(Vector3[] P, Vector3[] V, Vector3[] W, Vector3 otherPos, Vector3 otherV, Vector3 otherW, int j, ref int ilast, bool isMyTurn, ref Vector2 objDir, ref float cosgama2, float aimAddition)
		{
			float s = Mathf.Max(0f, Contact(P[j] - otherPos, P[j + 1] - P[j], 2f * radius, 1f));
			Vector3 c = P[j] + (P[j + 1] - P[j]) * s;
			Vector3 n = otherPos - c, d = P[j + 1] - P[j];
			n.y = d.y = 0f;
			n = n.normalized;
			d = d.normalized;
			float cos = Mathf.Clamp01(Vector3.Dot(d, n));
			objDir = new Vector2(n.x, n.z);
			cosgama2 = cos * GuideLength(aimAddition);
			Cut(P, j, s, d - cos * n, Mathf.Sqrt(1f - cos * cos) * GuideLength(aimAddition), ref ilast);
			return true;
		}

		public bool PengBoundary(Vector3[] P, Vector3[] V, Vector3[] W, Vector2 d1, Vector2 d2, int j, ref int ilast, int nid, float aimAddition)
		{
			float s = SegmentContact(P[j], P[j + 1], d1, d2, nid < 18 ? radius : 0f);
			Vector3 n = Inward(d1, d2), d = P[j + 1] - P[j];
			Cut(P, j, s, nid < 18 ? d - 2f * Vector3.Dot(d, n) * n : Vector3.zero, GuideLength(aimAddition), ref ilast);
			return true;
		}

		public bool PengCorner(Vector3[] P, Vector3[] V, Vector3[] W, Vector2 corner, int j, ref int ilast, float aimAddition)
		{
			Vector3 cp = new Vector3(corner.x, 0f, corner.y), d = P[j + 1] - P[j];
			float s = Mathf.Max(0f, Contact(P[j] - cp, d, radius, 1f));
			Vector3 n = (P[j] + d * s - cp).normalized;
			Cut(P, j, s, d - 2f * Vector3.Dot(d, n) * n, GuideLength(aimAddition), ref ilast);
			return true;
		}
	}
}
