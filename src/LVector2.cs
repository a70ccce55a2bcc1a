/*
 * Two-dimensional vector with whole-number long components, for maths without floating-point
 * drift. Every operator returns a new vector. The vector-by-vector * multiplies component by
 * component, while Dot gives the scalar product.
 */
using System;

public class LVector2
{
	public long x = 0, y = 0;
	public LVector2 () { x = 0; y = 0; }
	public LVector2 (long x, long y) { this.x = x; this.y = y; }
	public static LVector2 operator+ (LVector2 a, LVector2 b) { return new LVector2 (a.x + b.x, a.y + b.y); }
	public static LVector2 operator- (LVector2 a, LVector2 b) { return new LVector2 (a.x - b.x, a.y - b.y); }
	public static LVector2 operator* (LVector2 a, LVector2 b) { return new LVector2(a.x*b.x , a.y*b.y); }
	public static LVector2 operator* (LVector2 a, long b) { return new LVector2 (a.x * b, a.y * b); }
	public static LVector2 operator/ (LVector2 a, long b) { return new LVector2 (a.x / b, a.y / b);}
	/// <summary>
	/// Divides the number by each component in turn: 100 / (3, 4) gives (33, 25), truncated toward
	/// zero.
	/// </summary>
	public static LVector2 operator/ (long a , LVector2 b) { return new LVector2 (a / b.x, a / b.y); }
	public static LVector2 operator* (long a, LVector2 b){ return b * a; }
	#region Cross and Dot
	public static long Cross(LVector2 a, LVector2 b) { return a.Cross(b); }
	/// <summary>
	/// Positive when the other vector turns counterclockwise from this one; for example, (1, 0)
	/// crossed with (0, 1) is 1.
	/// </summary>
	public long Cross(LVector2 a) { return this.x * a.y - this.y * a.x; }
	public static long Dot (LVector2 a , LVector2 b) { return a.Dot (b); }
	public long Dot(LVector2 a) { return this.x * a.x + this.y * a.y; }
	#endregion
	public long sqrMagnitude { get { return x * x + y * y; } }
	/// <summary>
	/// The square root is taken as a double and truncated, so (1, 1) has magnitude 1.
	/// </summary>
	public long magnitude { get { return (long)System.Math.Sqrt (sqrMagnitude); } }
	/// <summary>
	/// Scales to a length of about 100000 rather than 1, which keeps precision in whole numbers:
	/// (3, 4) becomes (300000, 400000) / 5 = (60000, 80000).
	/// </summary>
	public LVector2 normalized { get { long m = magnitude; return m == 0 ? new LVector2 () : this * 100000 / m; } }
	public static LVector2 zero = new LVector2 ();
	public static LVector2 up = new LVector2 (0 , 1);
	public static LVector2 one = new LVector2 (1 , 1);
}
