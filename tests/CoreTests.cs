// The billiards core rules: physics steps, pockets, the seeded stream, the level tables and the AI's curve.
using System.Linq;
using PHYSICS;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests that step Physics call Init first, because Physics and MathHelper are shared
/// singletons and settings from an earlier test would carry over.
/// </summary>
public class CoreTests
{
	/// <summary>
	/// R is the ball radius. W and H are the half-length and half-width of the cushion rectangle,
	/// which is centred on the origin, with x along it and z across it.
	/// </summary>
	const float R = 13.5f, W = 600f, H = 300f;
	/// <summary>
	/// The cushion segments are (x, z) end pairs, taken in order around the table: top (z = H),
	/// right (x = W), bottom, left.
	/// </summary>
	static readonly Vector2[][] Cushions = {
		new[] { new Vector2(-W, H), new Vector2(W, H) }, new[] { new Vector2(W, H), new Vector2(W, -H) },
		new[] { new Vector2(W, -H), new Vector2(-W, -H) }, new[] { new Vector2(-W, -H), new Vector2(-W, H) } };

	/// <summary>
	/// Run's per-ball state. count, lastV, lastW and trace are buffers that NormalPhysics takes by
	/// ref, and the one trace array fills all three of its trace parameters.
	/// </summary>
	class Ball { public Vector3 p, v, w; public int bounces, count; public Vector3[] lastV = new Vector3[3], lastW = new Vector3[3], trace = new Vector3[1]; }

	static Physics Init()
	{
		Time.fixedDeltaTime = 0.02f;
		// sleepw is the spin, in degrees, of a ball rolling at the sleep speed: 4.5 / 13.5 ≈ 0.333
		// rad, times 180 / π ≈ 19.1. Both values are also passed squared, as about 20.25 and 365.
		float sleepv = 4.5f, sleepw = 180f * sleepv / 3.1415927f / R;
		var ph = Physics.Instance;
		ph.init1(false, true, false, true, 0, 0.05f, false);
		// R * R = 182.25 is the squared radius, and 4 * R * R = 729 is the squared distance
		// between the centres of two touching balls.
		ph.init2(0.1f, 0, R, R * R, 4 * R * R, 1, 9.8f, 30, sleepv, sleepw, sleepv * sleepv, sleepw * sleepw);
		ph.rolldrag = 0.01f; ph.rolldragy = 0.004f; ph.slowrolldrag = 0.04f; ph.slowrolldragy = 0.004f;
		ph.constantphy = 0;
		return ph;
	}

	/// <summary>
	/// The arguments are flat x, z pairs, so Balls(-500, 0, -350, 0) gives two balls on the z = 0
	/// line. The integer division drops a trailing odd value.
	/// </summary>
	static Ball[] Balls(params float[] xz)
	{
		var b = new Ball[xz.Length / 2];
		for (int i = 0; i < b.Length; i++) b[i] = new Ball { p = new Vector3(xz[2 * i], 0, xz[2 * i + 1]) };
		return b;
	}

	// Strikes ball 0 toward dir with the tip offset (x right, z below centre).
	static void Shoot(Ball cue, Vector3 dir, float x = 0, float z = 0, float I = 1500)
	{
		// The aim goes over with its components swapped, as (dir.z, dir.x). Only the cue ball's
		// velocity and spin are written back, and its position is untouched.
		Physics.Instance.Shot(I, x, z, 0, new Vector2(dir.z, dir.x), ref cue.v, ref cue.w, 0);
	}

	/// <summary>
	/// FixFloat's rounding depends on the server switch mask, as the seeded-stream test shows. Run
	/// quantises every component with it each step.
	/// </summary>
	static float F(float f) { return MathHelper.Instance.FixFloat(f); }

	// The table's step order (TableController.FixedUpdate) until every ball is exactly at rest.
	static void Run(Ball[] balls, int maxSteps = 3000)
	{
		var ph = Physics.Instance;
		// Each step quantises every ball, collides each pair once (j > i) in index order, tests
		// the cushions, and then advances only the balls that met no cushion. If any ball is still
		// moving after maxSteps, the test fails.
		for (int n = 0; n < maxSteps; n++)
		{
			// Rest means exact zeros. v.y is not checked, because each step rebuilds v with y = 0.
			if (balls.All(b => b.v.x == 0 && b.v.z == 0 && b.w == Vector3.zero)) return;
			foreach (var b in balls)
			{
				b.v = new Vector3(F(b.v.x), 0, F(b.v.z));
				b.w = new Vector3(F(b.w.x), F(b.w.y), F(b.w.z));
				b.p = new Vector3(F(b.p.x), F(b.p.y), F(b.p.z));
			}
			// peng marks a ball that met a cushion this step, and that ball skips NormalPhysics
			// until the next step.
			var peng = new bool[balls.Length];
			for (int i = 0; i < balls.Length; i++)
				for (int j = i + 1; j < balls.Length; j++)
					ph.BallCollide(ref balls[i].p, ref balls[i].v, ref balls[i].w, ref balls[j].p, ref balls[j].v, ref balls[j].w, true, false);
			// The break keeps only the first cushion that reports a hit, so a ball counts at most
			// one bounce per step, even in a corner.
			for (int i = 0; i < balls.Length; i++)
				foreach (var c in Cushions)
					if (ph.Boundary(c[0], c[1], true, ref balls[i].p, ref balls[i].v, ref balls[i].w, ref peng[i])) { balls[i].bounces++; break; }
			for (int i = 0; i < balls.Length; i++)
				if (!peng[i])
					ph.NormalPhysics(ref balls[i].p, ref balls[i].v, ref balls[i].w, null, ref balls[i].count, ref balls[i].lastW, ref balls[i].lastV, ref balls[i].trace, ref balls[i].trace, ref balls[i].trace);
		}
		Assert.Fail("balls still moving");
	}

	[Fact]
	public void StraightShotPassesItsMomentumAndBothBallsStop()
	{
		Init();
		// SameSeedSameEndPositions shows that end positions change with the seed, so a fixed seed
		// keeps this run repeatable.
		MathHelper.Instance.setSeed(7);
		var b = Balls(-500, 0, -350, 0);
		Shoot(b[0], Vector3.right, I: 1000);
		Assert.True(b[0].v.x > 100 && b[0].v.z == 0);
		Run(b);
		Assert.True(b[1].p.x > 0, "object ball ran on: " + b[1].p);
		// The cue ball touches the object ball at x = -377 (-350 - 2R). It must stop between that
		// point and a diameter short of where the object ball ends.
		Assert.True(b[0].p.x < b[1].p.x - 2 * R && b[0].p.x > -350 - 2 * R, "cue ball stopped behind it: " + b[0].p);
		Assert.Equal(0f, b[1].p.z, 3);
		Assert.Equal(0, b[0].bounces + b[1].bounces);
	}

	[Fact]
	public void CushionReflectsTheNormalSpeedOnce()
	{
		Init();
		// The ball starts at (0, 200), 100 below the top cushion. Aimed at 45° toward +x and +z,
		// it must end past x = 100 and under z = 266.5 (H - R - 20).
		var b = Balls(0, H - 100);
		Shoot(b[0], new Vector3(1, 0, 1).normalized, I: 800);
		Run(b);
		Assert.Equal(1, b[0].bounces);
		Assert.True(b[0].p.x > 100 && b[0].p.z < H - R - 20, "came back off the top cushion: " + b[0].p);

		// Directly: moving into the right cushion it bounces and is pushed back inside; moving away it does not.
		var ph = Init();
		// x = 585.5 is 1 short of contact at W - R = 586.5. The ball moves into the right cushion
		// at 200 and along it at 50.
		Vector3 p = new Vector3(W - R - 1, 0, 0), v = new Vector3(200, 0, 50), w = Vector3.zero;
		bool peng = false;
		Assert.True(ph.Boundary(Cushions[1][0], Cushions[1][1], true, ref p, ref v, ref w, ref peng));
		// Only the normal component flips: v.x turns negative while v.z stays positive, and p is
		// put back at or inside 586.5.
		Assert.True(peng && v.x < 0 && v.z > 0 && p.x <= W - R, v + " " + p);
		peng = false;
		// v.x is now negative, so the ball is moving away and Boundary reports no hit.
		Assert.False(ph.Boundary(Cushions[1][0], Cushions[1][1], true, ref p, ref v, ref w, ref peng));
		Assert.False(peng);
	}

	[Fact]
	public void DrawAndFollowMoveWhereTheCueBallStops()
	{
		float[] ends = new float[3];
		// Tip offsets of 8.1 below centre (draw), centre, and 8.1 above (follow), using Shoot's
		// convention that positive z is below centre.
		float[] tips = { 0.6f * R, 0, -0.6f * R };
		for (int k = 0; k < 3; k++)
		{
			Init();
			MathHelper.Instance.setSeed(1);
			var b = Balls(-150, 0, 0, 0);
			Shoot(b[0], Vector3.right, z: tips[k], I: 1000);
			Run(b);
			ends[k] = b[0].p.x;
		}
		// The cue ball touches the object ball at x = -27. Draw must end behind that point, and
		// follow must end beyond x = 27, past where the object ball started.
		Assert.True(ends[0] < -2 * R, "draw comes back: " + ends[0]);
		Assert.True(ends[2] > 2 * R, "follow goes through: " + ends[2]);
		Assert.True(ends[0] < ends[1] && ends[1] < ends[2], string.Join(" ", ends));
	}

	[Fact]
	public void SameSeedSameEndPositions()
	{
		Vector3[] Break(long seed)
		{
			Init();
			MathHelper.Instance.setSeed(seed);
			// Seven balls: the cue ball at (-250, 3), 3 off the rack's line, and a rack of six in
			// rows 29.7 (2.2R) apart. The closest starting centres are 28 apart, just over the 27
			// contact distance.
			var b = Balls(-250, 3, 0, 0, 2.2f * R, R + 0.5f, 2.2f * R, -R - 0.5f, 4.4f * R, 0, 4.4f * R, 2.2f * R, 4.4f * R, -2.2f * R);
			Shoot(b[0], Vector3.right, I: 2500);
			Run(b, 6000);
			return b.Select(x => x.p).ToArray();
		}
		var a = Break(42);
		Assert.Equal(a, Break(42));
		// A different seed must change at least one end position, so the physics draws on the
		// seeded stream.
		Assert.NotEqual(a, Break(43));
	}

	[Fact]
	public void InHoleOnlyPastTheMouthBetweenTheJaws()
	{
		// Top-right corner pocket: mouth P2-P4 across the corner, jaws running out to P1, P3.
		Vector2 p2 = new Vector2(W - 30, H), p4 = new Vector2(W, H - 30), p1 = new Vector2(W - 10, H + 20), p3 = new Vector2(W + 20, H - 10);
		var ph = Init();
		// The mouth runs from (570, 300) to (600, 270), on the line x + z = 870. At (602, 302), x
		// + z = 904, past the mouth and between the jaws; at (580, 280) it is 860, on the table's
		// side.
		Assert.True(ph.InHole(p1, p2, p3, p4, new Vector3(W + 2, 0, H + 2)));
		Assert.False(ph.InHole(p1, p2, p3, p4, new Vector3(W - 20, 0, H - 20)), "still on the table");
		// (540, 330) lies on the mouth's line extended (x + z = 870), but to the left of the jaw
		// from P2 to P1.
		Assert.False(ph.InHole(p1, p2, p3, p4, new Vector3(W - 60, 0, H + 30)), "beside the jaws");
	}

	[Fact]
	public void SeededStreamRepeatsAndFixFloatFollowsTheSwitch()
	{
		var m = MathHelper.Instance;
		m.setSeed(12345);
		// After reseeding, the same five draws must come back and getSeed must reach the same
		// state. The five values must also differ from each other, and an empty range returns its
		// bound.
		var first = Enumerable.Range(0, 5).Select(i => m.getRand(0, 1)).ToArray();
		long next = m.getSeed();
		m.setSeed(12345);
		Assert.Equal(first, Enumerable.Range(0, 5).Select(i => m.getRand(0, 1)).ToArray());
		Assert.Equal(next, m.getSeed());
		Assert.All(first, f => Assert.InRange(f, 0f, 1f));
		Assert.True(first.Distinct().Count() == 5);
		Assert.Equal(2.5f, m.getRand(2.5f, 2.5f));

		var conf = DataManager.Instance.VersionConf;
		// SwitchMask sits on a shared singleton, so it is saved here and put back at the end.
		long saved = conf.SwitchMask;
		conf.SwitchMask = 0;
		// With no switch set, FixFloat truncates toward zero at three decimals: -1.2349 gives
		// -1.234, not -1.235.
		Assert.Equal(1.234f, m.FixFloat(1.2349f));
		Assert.Equal(-1.234f, m.FixFloat(-1.2349f));
		conf.SwitchMask = (long)ServerSwitchMask.FIX_FLOAT_USE_ROUND_SWITCH;
		// With the round switch, 1.2349 rounds to 1.235, and applying FixFloat a second time
		// changes nothing.
		Assert.Equal(1.235f, m.FixFloat(1.2349f));
		Assert.Equal(m.FixFloat(1.2349f), m.FixFloat(m.FixFloat(1.2349f)));
		conf.SwitchMask = saved;
	}

	[Fact]
	public void LevelVipAndTechLevelsFollowTheTables()
	{
		Play.Start();
		var m = MathHelper.Instance;
		var vip = JsonManager.Instance.vipConfigure;
		Assert.Equal(1, m.GetVipLevel(0));
		// vip[1].NeedPoint is the total for VIP level 2: one point less stays at level 1, and
		// uint.MaxValue reaches the last row, vip.Count.
		Assert.Equal(1, m.GetVipLevel((uint)vip[1].NeedPoint - 1));
		Assert.Equal(2, m.GetVipLevel((uint)vip[1].NeedPoint));
		Assert.Equal(vip.Count, m.GetVipLevel(uint.MaxValue));

		var force = JsonManager.Instance.technologyConfigure[0];
		Assert.Equal(0, m.CalculateTechLevel(force, 0));
		// A track's level is the highest index whose NeedPoints total is reached: exactly
		// NeedPoints[9] gives 9, and one less gives 8.
		Assert.Equal(9, m.CalculateTechLevel(force, force.NeedPoints[9]));
		Assert.Equal(8, m.CalculateTechLevel(force, force.NeedPoints[9] - 1));
		Assert.Equal(force.Effect.Length - 1, m.CalculateTechLevel(force, 60));

		// A player with every track complete: the bonuses are the tables' last entries.
		float f = 0, a = 0, t = 0, s = 0, time = 0, exp = 0, chip = 0;
		var full = new PlayerTechAssets { Force = 60, Aim = 60, Spin = 60, Trace = 60, Time = 60, Exp = 60, Coins = 60 };
		m.CalculateTechAddition(full, ref f, ref a, ref t, ref s, ref time, ref exp, ref chip);
		Assert.Equal(force.MinEffect[force.MinEffect.Length - 1], f);

		// Level 1's bar starts at no exp.
		Assert.Equal(0, m.GetExpByLevel(0));
	}

	// An offline 8-ball game at the player's turn; the server's layout message puts the cue ball and one of the
	// AI's balls near the top-right pocket (the rest potted, the 8 at eight if given), then the turn goes to the AI.
	static NewBallController AITurn(float[] eight)
	{
		Play.Start();
		MathHelper.Instance.ForceAIlevelMax = true;
		GameScenesManager.Instance.Start8BallOffLineMode();
		// If the AI has the break, its turn plays out first.
		for (int k = 0; k < 120 && !(DataManager.Instance.IsMyTurn && NewGameManager.Instance.AllIsSleeping); k++) Play.Do("wait 1");
		var table = NewGameManager.Instance.m_kTableController;
		int id = table.eightBallAI.TargetList[0].ID;
		// There are 32 values, an x, z pair for each ball from 0 to 15. 10000 puts every other
		// ball far outside the table.
		var pos = Enumerable.Repeat(10000f, 32).ToArray();
		// The cue ball goes to (-250, -100) and the target to (300, -150). Ball 8's pair is at
		// indices 16 and 17.
		pos[0] = -250; pos[1] = -100; pos[2 * id] = 300; pos[2 * id + 1] = -150;
		if (eight != null) { pos[16] = eight[0]; pos[17] = eight[1]; }
		new Protocol.RltBallPos(pos).handler();
		// Every other ball, ball 8 included, leaves the AI's target list, so only this ball can be
		// chosen.
		for (int i = 1; i < 16; i++) if (i != id) table.eightBallAI.RemoveTargets(i);
		new Protocol.RltCurrentPlayerAndTime { CurrentID = "ai", ServerTime = 30, IsObeyRules = true, RandNow = 1 }.handler();
		Play.Do("wait 2");
		return table.AllBallsList[id];
	}

	[Fact]
	public void EightBallAIPotsAnOpenBallAndCurvesAroundABlocker()
	{
		// Two layouts: first ball 8 off the table, then ball 8 at (0, -122). The straight
		// cue-to-target line crosses x = 0 at z ≈ -122.7 (-100 - 50 × 250 / 550), so the second
		// layout puts ball 8 almost on it.
		foreach (var eight in new[] { null, new[] { 0f, -122f } })
		{
			var ball = AITurn(eight);
			var table = NewGameManager.Instance.m_kTableController;
			var solve = table.eightBallAI.MaxAISolve;
			Assert.Equal(ball, solve.targetBall);
			Assert.Equal(2, solve.holeId);
			// A straight shot has a power; a curve around the 8 is carried by v and w (power -1).
			Assert.Equal(eight != null, solve.power < 0);
			for (int k = 0; k < 30 && !ball.ballIsOut; k++) Play.Do("wait 1");
			Assert.True(ball.ballIsOut);
			Assert.False(table.AllBallsList[0].ballIsOut || eight != null && table.AllBallsList[8].ballIsOut);
			Assert.False(NewBallController.advance);
			Play.NoErrors();
		}
	}
}
