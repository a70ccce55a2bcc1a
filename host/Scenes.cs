// The scenes as the engine's editor would hold them: per scene name, the objects it starts with.
using System;
using UnityEngine;

public static class Scenes
{
	public static Type GameType(string name) { return Type.GetType(name + ", Game"); }

	// A type that is not in the build yet (see src/Game.csproj) is left out.
	public static Component Add(GameObject go, string type) { var t = GameType(type); return t == null ? null : go.AddComponent(t); }

	// An object as the editor saves it: its components' references wired before Awake runs.
	public static GameObject Make(string name, params string[] types)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		foreach (var t in types) { var c = Add(go, t); if (c != null) Engine.Wire(c); }
		go.SetActive(true);
		return go;
	}

	public static void RegisterAll()
	{
		Engine.RegisterScene("GameStart", GameStart);
		TableScenes.Register();
		Scene28.Register();
	}

	// The menu scene. Objects that keep themselves across loads (DontDestroyOnLoad) come with the
	// first load only, as later copies would destroy themselves.
	static void GameStart()
	{
		if (!EventListenerManager.Instance)
		{
			Make("EventListenerManager", "EventListenerManager", "PlayerIOServerSessionManager", "PlayerIODataBaseServerSessionManager",
				"PlayerIORoomSessionManager", "PlayerIOMatchRoomSessionManager", "PlayerIOBlackJackRoomSessionManager", "FacebookHandler", "GoogleIABEventListener", "StoreKitListener", "JsonManager");
			Make("AndoridEventLisener", "AndoridEventLisener");
		}
		Make("UIRoot", "UIManager");
		Make("GameStartSceneLuncher", "GameStartSceneLuncher");
		Make("tutorialCamera", "tutorialCamera");
		Make("FindAllUILabel", "FindAllUILabel");
		Make("_28Enter", "_28Enter");
	}
}
