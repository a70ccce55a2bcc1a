// The start: does the engine's part. Loads GameStart (or --scene <name>), runs frames, and reads one command a line:
//   tap <UIName>[#index] <Handler> [args]   calls a screen's (or table object's) handler as a tap would
//   set <UIName> <field> <value>            fills a text input, slider, toggle or plain field
//   aim <degrees> <force>                   turns the cue and sets the power bar
//   place <x> <z>                           drags the cue ball in hand there
//   touch <x> <y>                           a finger down and up at screen coordinates
//   deliver <table|match|28> <Type> [values] hands the game a server message on that room
//   wait <seconds>                          lets game time pass
//   screen                                  prints each open screen and its visible label texts, and the balls at a table
//   quit
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		// --social-user <id>: the social SDK's signed-in user (signed out without it)
		int u = Array.IndexOf(args, "--social-user");
		if (u >= 0) Facebook.Unity.FB.StandInUserId = args[u + 1];
		// --scene <name>: another registered scene instead of the menu
		int s = Array.IndexOf(args, "--scene");
		Scenes.RegisterAll();
		SceneManager.LoadScene(s >= 0 ? args[s + 1] : "GameStart");
		Engine.Run(2f);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			var w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			try
			{
				if (!Command(w)) break;
			}
			catch (Exception e)
			{
				Console.WriteLine("! " + (e.InnerException ?? e).Message);
			}
		}
		return 0;
	}

	public static bool Command(string[] w)
	{
		switch (w[0])
		{
			case "quit": return false;
			case "wait": Engine.Run(float.Parse(w[1])); return true;
			case "screen": Console.Write(Screen()); return true;
			case "tap": Tap(Find(w[1]), w[2], w.Skip(3).ToArray()); break;
			case "set": Set(Find(w[1]), w[2], string.Join(" ", w.Skip(3))); break;
			case "aim": Aim(float.Parse(w[1]), float.Parse(w[2])); break;
			case "place": Place(float.Parse(w[1]), float.Parse(w[2])); break;
			case "touch": Touch(new Vector2(float.Parse(w[1]), float.Parse(w[2]))); break;
			case "deliver": Deliver(w[1], w[2], w.Skip(3).ToArray()); break;
			default: Console.WriteLine("? tap, set, aim, place, touch, deliver, wait, screen, quit"); return true;
		}
		Engine.Run(0.5f);
		return true;
	}

	// A screen by its UI name, or a list row as name#index, through UIManager or a list an open screen
	// keeps (named by the field or its row type); else any object of that name, hidden ones too.
	public static Component Find(string name)
	{
		var ui = Scenes.GameType("UIManager");
		var uim = ui.GetField("Instance").GetValue(null);
		var parts = name.Split('#');
		object found = uim == null ? null : parts.Length > 1
			? ui.GetMethod("GetComponentUI").Invoke(uim, new object[] { parts[0], int.Parse(parts[1]) })
			: ui.GetMethod("GetUI", new[] { typeof(string) }).Invoke(uim, new object[] { parts[0] });
		var c = found as Component ?? (found as GameObject)?.GetComponent(Scenes.GameType("BaseUI"));
		if (c == null && parts.Length > 1) c = Row(parts[0], int.Parse(parts[1]));
		if (c == null) c = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).FirstOrDefault(t => t.name == name);
		if (c == null) throw new Exception("no open screen " + name);
		return c;
	}

	static Component Row(string list, int index)
	{
		foreach (var screen in OpenScreens())
			foreach (var f in screen.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				var rows = f.GetValue(screen) as System.Collections.IList;
				if (rows == null || rows.Count <= index || !(rows[index] is Component)) continue;
				if (f.Name == list || rows[index].GetType().Name == list) return (Component)rows[index];
			}
		return null;
	}

	public static void Tap(Component target, string handler, string[] args)
	{
		foreach (var c in target.gameObject.GetComponents<Component>())
		{
			var m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.FirstOrDefault(x => x.Name == handler && x.GetParameters().Length == args.Length
					|| x.Name == handler && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(GameObject));
			if (m == null) continue;
			var ps = m.GetParameters();
			var values = ps.Select((p, i) => p.ParameterType == typeof(GameObject)
				? (args.Length > i ? (object)Child(target, args[i]) : target.gameObject)
				: Convert.ChangeType(args[i], p.ParameterType)).ToArray();
			m.Invoke(c, values);
			return;
		}
		throw new Exception(target.name + " has no handler " + handler);
	}

	static GameObject Child(Component target, string name)
	{
		var t = target.GetComponentsInChildren<Transform>(true).FirstOrDefault(x => x.name == name);
		return t != null ? t.gameObject : target.gameObject;
	}

	// The cue turned to an angle (degrees, 0 = toward +x) as the fine-aim wheel turns it, and the
	// power bar dragged to a force 0..1.
	static void Aim(float degrees, float force)
	{
		var cue = NewGameManager.Instance.m_kTableController.CueController;
		cue.SetCueAngle(degrees - cue.transform.localEulerAngles.z);
		DataManager.Instance.CueForceValue = force;
	}

	// Ball in hand: a finger drags the cue ball to physics (x, z) on the table.
	static void Place(float x, float z)
	{
		var table = NewGameManager.Instance.m_kTableController;
		Func<Vector3, Vector2> screen = p => new Vector2(p.x * table.scale, -p.z * table.scale) * (UnityEngine.Screen.height / UIManager.defaultHeight) + new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
		Input.SimulateTouch(TouchPhase.Began, screen(table.AllBallsList[0].PhysicsPosition));
		Engine.Step();
		Input.SimulateTouch(TouchPhase.Moved, screen(new Vector3(x, 0f, z)));
		Engine.Step();
		Input.SimulateTouch(TouchPhase.Ended, screen(new Vector3(x, 0f, z)));
	}

	// A finger down, then up, at screen (x, y).
	static void Touch(Vector2 at)
	{
		Input.SimulateTouch(TouchPhase.Began, at);
		Engine.Step();
		Input.SimulateTouch(TouchPhase.Ended, at);
	}

	// As the server would: a message of the given type to the newest connection of the room the game
	// joined, each value typed as the reply's property in the order the room pump sets them.
	static readonly System.Collections.Generic.Dictionary<string, string> rooms = new System.Collections.Generic.Dictionary<string, string>
		{ { "table", "PlayerIORoomSessionManager" }, { "match", "PlayerIOMatchRoomSessionManager" }, { "28", "PlayerIOBlackJackRoomSessionManager" } };

	static void Deliver(string room, string type, string[] values)
	{
		var manager = Scenes.GameType(rooms[room]);
		var joined = (PlayerIOClient.Connection)manager.GetField("connection", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(manager.GetField("Instance").GetValue(null));
		if (joined == null) throw new Exception("no " + room + " room joined");
		int code = (int)typeof(MsgType).GetField(type).GetValue(null);
		var props = MsgType.map[code].GetProperties();
		var typed = values.Select((v, i) => Convert.ChangeType(v, i < props.Length ? props[i].PropertyType : typeof(string))).ToArray();
		(PlayerIOClient.Multiplayer.StandInConnections(joined.RoomId).LastOrDefault() ?? joined).Deliver(new PlayerIOClient.Message(code.ToString(), typed));
	}

	public static void Set(Component target, string field, string value)
	{
		const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		// the field of the screen, or of another component on the same object
		var owner = target.gameObject.GetComponents<Component>().Prepend(target).FirstOrDefault(x => x.GetType().GetField(field, any) != null);
		if (owner == null) throw new Exception(target.name + " has no field " + field);
		target = owner;
		var f = target.GetType().GetField(field, any);
		var cur = f.GetValue(target);
		var input = cur as UIInput;
		if (input != null) input.value = value;
		else if (cur is UILabel) ((UILabel)cur).text = value;
		else if (cur is UIProgressBar) ((UIProgressBar)cur).value = float.Parse(value);
		else if (cur is UIToggle) ((UIToggle)cur).value = bool.Parse(value);
		else f.SetValue(target, Convert.ChangeType(value, f.FieldType));
	}

	static Component Owner(Transform t, Type baseUI)
	{
		for (; t != null; t = t.parent)
		{
			var c = t.GetComponent(baseUI);
			if (c != null) return c;
		}
		return null;
	}

	static System.Collections.Generic.IEnumerable<Component> OpenScreens()
	{
		var baseUI = Scenes.GameType("BaseUI");
		return Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Component>(false).Where(baseUI.IsInstanceOfType));
	}

	// Each open screen (a BaseUI whose object is active) with the label texts under it that show; in a
	// scene with no screens, the labels that show; at a billiards table, each ball still on the table.
	public static string Screen()
	{
		var sb = new System.Text.StringBuilder();
		var baseUI = Scenes.GameType("BaseUI");
		var screens = OpenScreens().ToList();
		foreach (var ui in screens)
		{
			sb.AppendLine("[" + ui.name + "]");
			foreach (var l in ui.GetComponentsInChildren<UILabel>(false))
				if (!string.IsNullOrEmpty(l.text) && Owner(l.transform, baseUI) == ui)
					sb.AppendLine("  " + l.name + ": " + l.text);
		}
		if (screens.Count == 0)
			foreach (var l in Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Component>(false)))
			{
				var text = (l as UILabel)?.text ?? (l as UnityEngine.UI.Text)?.text;
				if (!string.IsNullOrEmpty(text)) sb.AppendLine("  " + l.transform.parent?.name + "/" + l.name + ": " + text);
			}
		var table = NewGameManager.Instance != null ? NewGameManager.Instance.m_kTableController : null;
		if (table != null && table.NotInHoleBallsList != null)
			sb.AppendLine("balls: " + string.Join(", ", table.NotInHoleBallsList.Select(b => b.ID + " (" + b.PhysicsPosition.x.ToString("0.00") + ", " + b.PhysicsPosition.z.ToString("0.00") + ")")));
		return sb.ToString();
	}
}
