// The table scenes PhysicsTest (8-ball), Snooker and SideScene (9-ball) as the editor would hold them.
// Geometry is in the table's UI frame (x, y = -physics z): a cloth of 800 by 400 around the origin,
// pockets at the corners and mid-sides; balls sit under a node of scale K, so physics = local x K.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class TableScenes
{
	const float K = 25f, X = 400f, Z = 200f, Corner = 36f, Middle = 25f, Depth = 20f;
	const float R = 0.45f * K, Row = 2.02f * R * 0.8660254f, Gap = 2.02f * R;

	public static void Register()
	{
		Engine.RegisterScene("PhysicsTest", () => Build("AI.EightBallAI", "eightBallAI", -200f, EightBall()));
		Engine.RegisterScene("SideScene", () => Build("AI.NineBallsAI", "_9ballAI", -200f, NineBall()));
		Engine.RegisterScene("Snooker", () => Build("AI.SnookerAI2", "snookerAI", -240f, Snooker()));
	}

	// Physics (x, z) of each ball id, cue ball first.
	static List<Vector2> Rack(Vector2 cue, float apex, int[][] rows)
	{
		var pos = new List<Vector2> { cue };
		var byId = new SortedDictionary<int, Vector2>();
		for (int r = 0; r < rows.Length; r++)
			for (int i = 0; i < rows[r].Length; i++)
				byId[rows[r][i]] = new Vector2(apex + r * Row, (i - (rows[r].Length - 1) / 2f) * Gap);
		pos.AddRange(byId.Values);
		return pos;
	}

	static List<Vector2> EightBall()
	{
		return Rack(new Vector2(-200f, 0f), 200f, new[] { new[] { 1 }, new[] { 9, 2 }, new[] { 10, 8, 3 }, new[] { 11, 4, 12, 5 }, new[] { 6, 13, 14, 7, 15 } });
	}

	static List<Vector2> NineBall()
	{
		return Rack(new Vector2(-200f, 0f), 200f, new[] { new[] { 1 }, new[] { 2, 3 }, new[] { 4, 9, 5 }, new[] { 6, 7 }, new[] { 8 } });
	}

	// Reds behind the pink; the colours 16-21 (2 to 7 points) on their spots, the D on the baulk line.
	static List<Vector2> Snooker()
	{
		var pos = Rack(new Vector2(-260f, 20f), 200f + 2.1f * R, new[] { new[] { 1 }, new[] { 2, 3 }, new[] { 4, 5, 6 }, new[] { 7, 8, 9, 10 }, new[] { 11, 12, 13, 14, 15 } });
		pos.AddRange(new[] { new Vector2(-240f, 65f), new Vector2(-240f, -65f), new Vector2(-240f, 0f), new Vector2(0f, 0f), new Vector2(200f, 0f), new Vector2(335f, 0f) });
		return pos;
	}

	static GameObject Child(Transform parent, string name, float x = 0f, float y = 0f)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static T With<T>(Transform parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }

	static void Set(object o, string field, object value)
	{
		o.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
	}

	static Transform Mark(Transform parent, string name, Vector2 physics, float yOffset = 0f)
	{
		return Child(parent, name, physics.x, -physics.y + yOffset).transform;
	}

	static void Build(string aiType, string aiField, float centerLine, List<Vector2> balls)
	{
		var ui = Scenes.Make("UIRoot", "UIManager");
		ui.transform.localScale = Vector3.one * (2f / 768f);
		// The snooker concede panel sits in every table scene (elsewhere it removes itself).
		var giveUp = Child(ui.transform, "GiveUpBtnUI");
		Engine.Wire(giveUp.AddComponent<GiveUpBtnUI>());
		Scenes.Make("GameSceneLuncher", "GameSceneLuncher");

		var root = new GameObject("Table");
		root.SetActive(false);
		var table = root.AddComponent<TableController>();
		table.table = With<UITexture>(root.transform, "table");
		table.left_Right_Edge = new UITexture[0];
		table.up_bottom_edge = new UITexture[0];
		table.BallOutTex = With<UITexture>(root.transform, "BallOutTex");
		table.BallOutTrans = Child(table.BallOutTex.transform, "BallOutTrans").transform;
		table.center = Child(root.transform, "center").transform;
		table.Tutorial0Obj = Child(root.transform, "Tutorial0Obj");
		table.Tutorial1Obj = Child(root.transform, "Tutorial1Obj");
		table.TutorialText = With<UILabel>(root.transform, "TutorialText");

		// Pockets 0-5: top-left, top-middle, top-right, bottom-right, bottom-middle, bottom-left. Each
		// has its mouth on the cushion noses (P4 on the cushion before it, P2 on the one after) and
		// parallel jaws going out of the table to P3 and P1.
		var c = Corner;
		var mouths = new[]
		{
			new[] { new Vector2(-X, -Z + c), new Vector2(-X + c, -Z), new Vector2(-1f, -1f) },
			new[] { new Vector2(-Middle, -Z), new Vector2(Middle, -Z), new Vector2(0f, -1f) },
			new[] { new Vector2(X - c, -Z), new Vector2(X, -Z + c), new Vector2(1f, -1f) },
			new[] { new Vector2(X, Z - c), new Vector2(X - c, Z), new Vector2(1f, 1f) },
			new[] { new Vector2(Middle, Z), new Vector2(-Middle, Z), new Vector2(0f, 1f) },
			new[] { new Vector2(-X + c, Z), new Vector2(-X, Z - c), new Vector2(-1f, 1f) },
		};
		table.holes = new Hole[6];
		table.selectBags = new SelectBag[6];
		for (int i = 0; i < 6; i++)
		{
			Vector2 p4 = mouths[i][0], p2 = mouths[i][1], o = mouths[i][2].normalized;
			var h = With<Hole>(root.transform, "Hole" + i);
			h.id = i;
			h.R = 2.2f * R;
			// Hole.SetPosition reads the markers swapped: p1Trans is P3, p2Trans P4, p3Trans P1, p4Trans P2.
			h.p1Trans = Mark(h.transform, "p1", p4 + o * Depth);
			h.p2Trans = Mark(h.transform, "p2", p4);
			h.p3Trans = Mark(h.transform, "p3", p2 + o * Depth);
			h.p4Trans = Mark(h.transform, "p4", p2);
			h.HoleCeneterTrans = Mark(h.transform, "center", (p2 + p4) / 2f + o * (h.R - R), 49f);
			table.holes[i] = h;

			var bag = With<SelectBag>(root.transform, "SelectBag" + i);
			bag.Id = i;
			bag.Icon = With<UISprite>(bag.transform, "Icon");
			bag.gameObject.SetActive(false);
			table.selectBags[i] = bag;
		}
		// Cushion i runs from pocket i+1's P4 to pocket i's P2, the cloth on its right; SetPosition
		// reads p1Trans as P2 and p2Trans as P1.
		table.edges = new Edge[6];
		for (int i = 0; i < 6; i++)
		{
			var e = With<Edge>(root.transform, "Edge" + i);
			e.p1Trans = Mark(e.transform, "p1", mouths[i][1]);
			e.p2Trans = Mark(e.transform, "p2", mouths[(i + 1) % 6][0]);
			table.edges[i] = e;
		}
		table.limitedPos = With<LimitedPos>(root.transform, "LimitedPos");
		table.limitedPos.x_UpPos = Mark(table.limitedPos.transform, "x_UpPos", new Vector2(0f, -Z));
		table.limitedPos.x_DownPos = Mark(table.limitedPos.transform, "x_DownPos", new Vector2(0f, Z));
		table.limitedPos.y_LeftPos = Mark(table.limitedPos.transform, "y_LeftPos", new Vector2(-X, 0f));
		table.limitedPos.y_RightPos = Mark(table.limitedPos.transform, "y_RightPos", new Vector2(X, 0f));
		table.limitedPos.y_CenterPos = Mark(table.limitedPos.transform, "y_CenterPos", new Vector2(centerLine, 0f));

		// The ball node: at the table origin, turned so its local x-z plane faces the camera.
		var node = Child(root.transform, "Balls").transform;
		node.localScale = Vector3.one * K;
		node.localRotation = Quaternion.Euler(90f, 0f, 0f);
		table.AllBallsList = new List<NewBallController>();
		table.TurnColorBallsInHoleList = new List<NewBallController>();
		for (int i = 0; i < balls.Count; i++)
			table.AllBallsList.Add(Ball(node, "Ball" + i, i, balls[i] / K, false));

		var cue = With<NewCueController>(root.transform, "Cue");
		cue.gameObject.AddComponent<AudioSource>();
		table.CueController = cue;
		cue.TableController = table;
		cue.Trajectory = With<Trajectory>(cue.transform, "Trajectory");
		cue.Trajectory.table = table;
		cue.Trajectory.TableTrans = root.transform;
		cue.UnrealBall = Ball(node, "UnrealBall", 0, Vector2.zero, true);
		Engine.Wire(cue);
		Engine.Wire(cue.Trajectory);

		var ai = Child(root.transform, "AI").AddComponent(Scenes.GameType(aiType));
		Set(table, aiField, ai);
		root.SetActive(true);
	}

	static NewBallController Ball(Transform node, string name, int id, Vector2 local, bool unreal)
	{
		var go = Child(node, name);
		go.transform.localPosition = new Vector3(local.x, 0f, local.y);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<AudioSource>();
		var b = go.AddComponent<NewBallController>();
		Set(b, "id", id);
		b.IsUnRealBall = unreal;
		b.ShadowTrans = With<UISprite>(node, name + "Shadow").transform;
		b.LightTrans = With<UISprite>(node, name + "Light").transform;
		b.myself = go;
		b.Parent = node.gameObject;
		Engine.Wire(b);
		return b;
	}
}
