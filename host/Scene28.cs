// The "_28" stake game's scene "Test" and the stand-alone sample scenes, as the editor would hold them.
using System.Reflection;
using UnityEngine;

public static class Scene28
{
	public static void Register()
	{
		Engine.RegisterScene("Test", Test);
		Engine.RegisterScene("PhysicsSandbox", () => Scenes.Make("PhysicsTest", "PhysicsTest"));
		Engine.RegisterScene("TopScene", TopScene);
		// the page the editor names, shipped in StreamingAssets
		Engine.RegisterScene("LocalHTML", () => Scenes.Make("LocalHTMLSceneManager", "LocalHTMLSceneManager").GetComponent<LocalHTMLSceneManager>().fileName = "local.html");
	}

	// A serialized field the editor fills, private ones too.
	static void Set(object o, string field, object v) { o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, v); }
	static GameObject Child(Transform parent, string name) { var g = new GameObject(name); g.transform.SetParent(parent, false); return g; }
	static T Widget<T>(GameObject g) where T : Component { g.AddComponent<UISprite>(); g.AddComponent<TweenScale>(); return g.AddComponent<T>(); }

	static void Ball(Transform parent, int id)
	{
		var g = Child(parent, "ball" + id);
		g.AddComponent<UISprite>(); g.AddComponent<TweenPosition>();
		Set(g.AddComponent<_28BallUnit>(), "_id", id);
	}

	static ClientMap Seat(Transform root, string name)
	{
		var g = Child(root, name);
		var c = g.AddComponent<ClientMap>();
		Set(c, "icon", Widget<_28Icon>(Child(g.transform, "icon")));
		var hole = Widget<_28Hole>(Child(g.transform, "hole"));
		Child(hole.transform, "text").AddComponent<UILabel>();
		Set(c, "hole", hole);
		var allin = Widget<_28AllIn>(Child(g.transform, "allin"));
		allin.gameObject.AddComponent<TweenPosition>();
		Set(c, "allin", allin);
		Engine.Wire(c);
		Engine.Wire(allin);
		return c;
	}

	// The table: three seats (local in the middle), the action buttons, pot, round, the public and hidden balls.
	static void Test()
	{
		var root = new GameObject("Test");
		root.SetActive(false);
		var middle = Seat(root.transform, "middleClient");
		var left = Seat(root.transform, "leftClient");
		var right = Seat(root.transform, "rightClient");
		var buttons = Child(root.transform, "buttons");
		var b = buttons.AddComponent<_28Buttons>();
		Set(b, "localClient", middle);
		b.raiseButtons = Child(buttons.transform, "raiseButtons");
		for (int i = 0; i < 5; i++)
		{
			var s = Child(b.raiseButtons.transform, "raise" + i);
			s.AddComponent<UISprite>(); s.AddComponent<UIButton>();
			Child(s.transform, "number").AddComponent<UILabel>();
		}
		var jackpot = Child(root.transform, "jackpot").AddComponent<JackpotController>();
		Engine.Wire(jackpot);
		var round = Child(root.transform, "round").AddComponent<RoundController>();
		Engine.Wire(round);
		var pub = Child(root.transform, "PubBallArea");
		pub.AddComponent<TweenPosition>(); pub.AddComponent<PubBallArea>();
		for (int i = 1; i <= 15; i++) Ball(pub.transform, i);
		var hide = Child(root.transform, "HideBallArea");
		hide.AddComponent<TweenPosition>();
		Set(hide.AddComponent<HideBallArea>(), "pubTW", pub.GetComponent<TweenPosition>());
		for (int i = 0; i < 6; i++) Ball(hide.transform, 0);
		Child(root.transform, "cache").AddComponent<_28Cache>();
		// Last, so the seats' widgets have started before GlobalUI.Start seats the players.
		var ui = Child(root.transform, "GlobalUI").AddComponent<GlobalUI>();
		ui.middleClient = middle;
		Set(ui, "leftClient", left); Set(ui, "rightClient", right);
		Set(ui, "buttons", buttons); Set(ui, "jackpot", jackpot); Set(ui, "round", round);
		Engine.Wire(ui);
		root.SetActive(true);
	}

	// The count-down label and the web view it turns on.
	static void TopScene()
	{
		var web = new GameObject("webview");
		web.AddComponent<UniWebView>();
		web.SetActive(false);
		var go = new GameObject("TopSceneManager");
		go.SetActive(false);
		go.AddComponent<TopSceneManager>().webview = web;
		Engine.Wire(go.GetComponent<TopSceneManager>());
		go.SetActive(true);
	}
}
