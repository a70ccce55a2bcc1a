using UnityEngine;

namespace AIAssembly
{
	/// <summary>
	/// A curved cue-ball path x = ax T^2 + bx T + cx, z = az T^2 + bz T + cz, T in seconds; t is the
	/// step (fixed dt) at which it reaches its target.
	/// </summary>
	public class Quadratic
	{
		public float ax, bx, cx, az, bz, cz;
		public int t;

		public Vector3 At(float T)
		{
			return new Vector3(ax * T * T + bx * T + cx, 0f, az * T * T + bz * T + cz);
		}
	}

	/// <summary>
	/// Geometry of the AI's curved (masse) shots. The cloth pushes the sliding ball with a constant
	/// force drag*g at right angles to the chord, so the path is a parabola that bows h to the side
	/// and reaches the target when the slip ends.
	/// </summary>
	public class AIAssembly
	{
		public Vector3 v_1, v_2, v_3, v_4;
		public float tempf, tempf2;
		public float r, theta1, theta2;
		public Vector3 v_start, w_start;

		Quadratic scratch = new Quadratic();
		Vector3 accel;
		float time;

		public void Quadratic(Quadratic q, Vector3 start, float h, Vector3 target, float drag, float g)
		{
			Vector3 chord = target - start;
			chord.y = 0f;
			time = Mathf.Sqrt(8f * Mathf.Abs(h) / (drag * g));
			accel = -8f * h / (time * time) * new Vector3(-chord.z, 0f, chord.x).normalized;
			v_4 = -accel;
			Vector3 v0 = chord / time - 0.5f * time * accel;
			q.ax = 0.5f * accel.x;
			q.bx = v0.x;
			q.cx = start.x;
			q.az = 0.5f * accel.z;
			q.bz = v0.z;
			q.cz = start.z;
			q.t = Mathf.CeilToInt(time / Time.fixedDeltaTime);
		}

		public bool CheckQuadraticCrossWall(Quadratic q, float xMin, float xMax, float zMin, float zMax)
		{
			float T = q.t * Time.fixedDeltaTime;
			return Leaves(q.ax, q.bx, q.cx, T, xMin, xMax) || Leaves(q.az, q.bz, q.cz, T, zMin, zMax);
		}

		// Whether a T^2 + b T + c leaves [min, max] for T in [0, end].
		static bool Leaves(float a, float b, float c, float end, float min, float max)
		{
			float lo = Mathf.Min(c, a * end * end + b * end + c), hi = Mathf.Max(c, a * end * end + b * end + c);
			if (a != 0f && -b / (2f * a) > 0f && -b / (2f * a) < end)
			{
				float top = c - b * b / (4f * a);
				lo = Mathf.Min(lo, top);
				hi = Mathf.Max(hi, top);
			}
			return lo < min || hi > max;
		}

		public bool SolveQuadraticCrossBall(Quadratic q, Vector3 ballPos, float d_2)
		{
			ballPos.y = 0f;
			for (int i = 0; i <= q.t; i++)
			{
				if ((q.At(i * Time.fixedDeltaTime) - ballPos).sqrMagnitude < d_2)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Launch v and w (degrees/s) for the curve: the contact slip starts at -3.5 accel time, so
		/// friction stays along accel and the slip ends at the target. r and theta2 give the tip
		/// offset shown on the ball, theta1 the cue elevation in degrees.
		/// </summary>
		public void GetVW(Vector3 start, Vector3 target, float h, float drag, float g, float radius)
		{
			Quadratic(scratch, start, h, target, drag, g);
			v_start = new Vector3(scratch.bx, 0f, scratch.bz);
			Vector3 slip = -3.5f * time * accel;
			float k = 0.017444445f * radius;
			w_start = new Vector3((v_start.z - slip.z) / k, 0f, (slip.x - v_start.x) / k);
			Vector3 dir = v_start.normalized;
			float along = Mathf.Abs(Vector3.Dot(w_start, dir)), roll = Mathf.Abs(Vector3.Dot(w_start, new Vector3(dir.z, 0f, -dir.x)));
			theta2 = Mathf.Atan2(along, roll);
			theta1 = theta2 * 57.29578f;
			r = Mathf.Min(0.9f * radius, w_start.magnitude * 0.017444445f * radius * radius / (2.5f * Mathf.Max(v_start.magnitude, 1f)));
		}
	}
}
