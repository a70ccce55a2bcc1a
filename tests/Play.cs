// Starts the game afresh inside the test process, as the host does, and drives it with the host's commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	// A new install: no saved settings, an empty server. With loadMenu, the menu scene is loaded as at start.
	public static void Start(bool loadMenu = true)
	{
		Fresh(Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json"), loadMenu);
	}

	// The next start of the same install: the saved settings and the server's file are kept.
	public static void Restart() { Fresh(Engine.PrefsFile, true); }

	// The engine and the game's static state as at process start; the server as its file (beside the prefs file) holds it.
	static void Fresh(string prefs, bool loadMenu)
	{
		bool install = prefs != Engine.PrefsFile;
		Engine.Reset();
		Engine.Quiet = true;
		Engine.PrefsFile = prefs;
		if (install) PlayerIOClient.PlayerIO.ResetStandIn();
		else PlayerIOClient.PlayerIO.LoadStandIn();
		foreach (var t in typeof(DataManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
		{
			foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer != null) Rerun(t.TypeInitializer);
		}
		Scenes.RegisterAll();
		if (!loadMenu) return;
		SceneManager.LoadScene("GameStart");
		Engine.Run(2f);
	}

	// runs a static constructor again (reflection's Invoke does not)
	static void Rerun(ConstructorInfo cctor)
	{
		var dm = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, cctor.Module, true);
		var il = dm.GetILGenerator();
		il.Emit(System.Reflection.Emit.OpCodes.Call, cctor);
		il.Emit(System.Reflection.Emit.OpCodes.Ret);
		((Action)dm.CreateDelegate(typeof(Action)))();
	}

	// One host command line, e.g. "tap LoginUI OnPressGuestHandler".
	public static void Do(string line) { Program.Command(line.Split(' ')); }

	public static string Screen() { return Program.Screen(); }

	public static void NoErrors() { Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors)); }
}
