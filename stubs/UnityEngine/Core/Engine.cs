// Stands in for the engine's player loop: the host-facing API that drives frames, scenes and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string PrefsFile = "PlayerPrefs.json";
		public static bool Quiet;
		public static readonly List<string> Errors = new List<string>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string activeScene = "", pendingScene;
		internal static AsyncOperation pendingOp;
		internal static bool assetMode, loading;
		static float fixedDue;

		internal class Timer { public MonoBehaviour owner; public string method; public float at, rate; }

		public static IEnumerable<GameObject> Roots { get { return objects.Where(g => !g.destroyed && g.transform.parent == null).ToList(); } }
		internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToList(); }
		internal static IEnumerable<Component> LiveComponents() { return AllObjects().SelectMany(g => g.components).Where(c => !c.destroyed).ToList(); }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void Reset()
		{
			foreach (var g in Roots) DestroyNow(g);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
			scenes.Clear(); Resources.cache.Clear(); Errors.Clear();
			activeScene = ""; pendingScene = null; pendingOp = null; assetMode = loading = false;
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f; Time.frameCount = 0; Time.fixedDeltaTime = 0.02f; fixedDue = 0f;
			PlayerPrefs.Forget();
		}

		public static void Run(float seconds, float dt = 1f / 30f)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / dt - 1e-4));
			for (int i = 0; i < frames; i++) Step(dt);
		}

		public static void Step(float dt = 1f / 30f)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			// Unlike Unity, where realtimeSinceStartup reads the real clock, here it advances only
			// by each step's simulated dt.
			Time.realtimeSinceStartup += dt;
			if (pendingScene != null) LoadPending();
			foreach (var mb in Snapshot()) if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start", null, false); }
			fixedDue += Time.deltaTime;
			// Unlike Unity, which caps a frame's fixed steps with Time.maximumDeltaTime, this loop
			// runs every due step, so a large dt gives many FixedUpdate calls. At dt 1/30 and
			// fixedDeltaTime 0.02, frames average about 1.67 calls: one, then two, then two.
			for (float frameDelta = Time.deltaTime; Time.fixedDeltaTime > 0f && fixedDue >= Time.fixedDeltaTime; fixedDue -= Time.fixedDeltaTime)
			{
				// As in Unity, deltaTime reads fixedDeltaTime during FixedUpdate. Unlike Unity,
				// Time.time keeps the frame's value here instead of switching to fixedTime.
				Time.deltaTime = Time.fixedDeltaTime;
				Message("FixedUpdate");
				Time.deltaTime = frameDelta;
			}
			Message("Update");
			foreach (var co in coroutines.ToList()) if (!co.done && !co.endOfFrame && co.ready()) Advance(co);
			foreach (var t in invokes.ToList())
			{
				if (Time.time < t.at || !invokes.Contains(t)) continue;
				if (t.rate > 0f) t.at += t.rate; else invokes.Remove(t);
				if (t.owner) Call(t.owner, t.method, null, false);
			}
			Message("LateUpdate");
			foreach (var co in coroutines.ToList()) if (!co.done && co.endOfFrame && co.eofFrame <= Time.frameCount) Advance(co);
			foreach (var d in doomed.ToList())
				if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
		}

		static List<MonoBehaviour> Snapshot() { return behaviours.ToList(); }
		static void Message(string name)
		{
			foreach (var mb in Snapshot()) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, name, null, false);
		}

		static void LoadPending()
		{
			string name = pendingScene;
			var op = pendingOp;
			if (op != null && !op.allowSceneActivation) { op.progress = 0.9f; return; }
			pendingScene = null; pendingOp = null;
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Fail("Scene '" + name + "' couldn't be loaded: it is not registered"); return; }
			foreach (var g in Roots) if (!g.keep) DestroyNow(g);
			activeScene = name;
			var before = new HashSet<GameObject>(objects);
			loading = true;
			try { build(); }
			catch (Exception e) { Fail(e.ToString()); }
			finally { loading = false; }
			foreach (var mb in objects.Where(g => !before.Contains(g)).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
				if (!mb.destroyed && !mb.awoken && mb.gameObject.activeInHierarchy) Awaken(mb);
			if (op != null) { op.progress = 1f; op.isDone = true; }
		}

		// ---- messages ----
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static MethodInfo Find(Type type, string name, bool withArg)
		{
			string key = type.FullName + "." + name + (withArg ? "/1" : "/0");
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= (withArg ? 1 : 0))
					.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			return methods[key] = m;
		}

		internal static object Invoke(MonoBehaviour mb, string name, object arg)
		{
			var m = Find(mb.GetType(), name, arg != null);
			if (m == null) { Debug.LogError("Method " + name + " not found on " + mb.GetType().Name); return null; }
			try { return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (Exception e) { Fail((e.InnerException ?? e).ToString()); return null; }
		}

		/// Calls a message if the behaviour has it; an IEnumerator result runs as a coroutine. Returns whether it had it.
		internal static bool Call(MonoBehaviour mb, string name, object arg, bool withArg)
		{
			var m = Find(mb.GetType(), name, withArg);
			if (m == null) return false;
			try
			{
				var r = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null) as IEnumerator;
				if (r != null) StartCoroutine(mb, r, name);
			}
			catch (Exception e) { Fail((e.InnerException ?? e).ToString()); }
			return true;
		}

		internal static void Fail(string error)
		{
			Errors.Add(error);
			Debug.LogError(error);
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null, false); }
			if (mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "OnEnable", null, false);
		}

		static IEnumerable<MonoBehaviour> Tree(GameObject g)
		{
			return g.components.OfType<MonoBehaviour>().ToList().Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
		}

		/// Awake/OnEnable for the behaviours of a newly live hierarchy that is active.
		static void Activate(GameObject root)
		{
			foreach (var mb in Tree(root).ToList())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy && !mb.awoken) Awaken(mb);
		}

		/// Runs a change to active flags or parents, then sends Awake/OnEnable/OnDisable to the behaviours it switched.
		internal static void HierarchyChange(GameObject g, Action change)
		{
			if (!g.live || loading) { change(); return; }
			var before = Tree(g).ToDictionary(mb => mb, mb => mb.isActiveAndEnabled);
			change();
			foreach (var p in before)
			{
				var mb = p.Key;
				if (mb.destroyed) continue;
				bool now = mb.isActiveAndEnabled;
				if (mb.gameObject.activeInHierarchy && !mb.awoken) Awaken(mb);
				else if (now && !p.Value) Call(mb, "OnEnable", null, false);
				else if (!now && p.Value) Call(mb, "OnDisable", null, false);
				if (!mb.gameObject.activeInHierarchy) StopCoroutines(c => c.owner == mb);
			}
		}

		internal static void ActiveChanged(Behaviour b, bool was)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || !mb.go.live || !mb.awoken || loading) return;
			if (mb.isActiveAndEnabled && !was) Call(mb, "OnEnable", null, false);
			else if (!mb.isActiveAndEnabled && was) Call(mb, "OnDisable", null, false);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (owner.go.live && !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, method = method };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (var co in coroutines.Where(which).ToList()) { co.done = true; coroutines.Remove(co); }
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Fail(e.ToString()); more = false; co.stack.Clear(); }
				if (co.done) return;
				if (!more)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.endOfFrame = y is WaitForEndOfFrame;
				co.eofFrame = Time.frameCount;
				int frame = Time.frameCount;
				var wait = y as WaitForSeconds;
				var other = y as Coroutine;
				var op = y as AsyncOperation;
				if (wait != null) { float at = Time.time + wait.seconds; co.ready = () => Time.time >= at; }
				else if (other != null) co.ready = () => other.done;
				else if (op != null) co.ready = () => op.isDone;
				else co.ready = () => Time.frameCount > frame;
				return;
			}
		}

		// ---- destruction ----
		internal static void QueueDestroy(Object obj, float delay) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			var g = obj as GameObject;
			if (g != null)
			{
				foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (var c in g.components.Where(c => !(c is Transform)).ToList()) DestroyNow(c);
				g.destroyed = g.transform.destroyed = true;
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.Remove(g);
				return;
			}
			var comp = obj as Component;
			if (comp is Transform && !comp.gameObject.destroyed) { DestroyNow(comp.gameObject); return; }
			var mb = comp as MonoBehaviour;
			if (mb != null && mb.go.live)
			{
				if (mb.isActiveAndEnabled && mb.awoken) Call(mb, "OnDisable", null, false);
				if (mb.awoken) Call(mb, "OnDestroy", null, false);
				behaviours.Remove(mb);
				StopCoroutines(c => c.owner == mb);
				invokes.RemoveAll(t => t.owner == mb);
			}
			obj.destroyed = true;
			if (comp != null) comp.gameObject.components.Remove(comp);
		}

		// ---- cloning, prefabs and wiring ----
		internal static Object Clone(Object original, Transform parent)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) return original.Copy();
			var map = new Dictionary<Object, Object>();
			bool wasLoading = loading;
			loading = true;
			GameObject root;
			try
			{
				root = CloneTree(srcGo, map);
				root.name = srcGo.name + "(Clone)";
				foreach (var p in map.ToList()) if (p.Key is Component) CopyFields(p.Key, p.Value, map);
				if (parent != null) root.transform.SetParent(parent, false);
			}
			finally { loading = wasLoading; }
			if (!loading) Activate(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, self = src.self, blank = src.blank };
			map[src] = g;
			map[src.transform] = g.transform;
			foreach (var c in src.components) if (!(c is Transform)) map[c] = g.AddComponent(c.GetType());
			foreach (var child in src.transform.children) CloneTree(child.gameObject, map).transform.SetParent(g.transform, false);
			return g;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type, Type stop)
		{
			for (var t = type; t != null && t != stop; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
						yield return f;
		}

		/// Stand-in components keep what the editor would serialize in fields of any kind.
		static IEnumerable<FieldInfo> StubFields(Type type)
		{
			for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly) yield return f;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			var t = src as Transform;
			if (t != null)
			{
				var d = (Transform)dst;
				d.localPosition = t.localPosition; d.localRotation = t.localRotation; d.localScale = t.localScale;
				return;
			}
			if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
			foreach (var f in src.GetType().Assembly == typeof(Engine).Assembly ? StubFields(src.GetType()) : SerializedFields(src.GetType(), typeof(Behaviour)))
				f.SetValue(dst, CopyValue(f.GetValue(src), f.GetValue(dst), map));
		}

		static object CopyValue(object v, object fresh, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			var o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			var a = v as Array;
			if (a != null)
			{
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), null, map), i);
				return copy;
			}
			var type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var e in (IList)v) list.Add(CopyValue(e, null, map));
				return list;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var copy = Activator.CreateInstance(type);
				foreach (var f in SerializedFields(type, null)) f.SetValue(copy, CopyValue(f.GetValue(v), null, map));
				return copy;
			}
			return fresh;
		}

		static readonly Dictionary<string, Type> scriptTypes = new Dictionary<string, Type>();
		static Type ScriptType(string name)
		{
			Type t;
			if (scriptTypes.TryGetValue(name, out t)) return t;
			t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
				.Where(x => x.Name == name && typeof(MonoBehaviour).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition)
				.OrderBy(x => x.Namespace != null).FirstOrDefault();
			if (t != null) scriptTypes[name] = t;
			return t;
		}
		static Type[] Types(Assembly asm)
		{
			try { return asm.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
		}

		/// A prefab asset: a template object (not in the scene) named by the path's last segment, carrying the script of that name (or that name + "Controller").
		internal static GameObject Prefab(string name)
		{
			bool was = assetMode;
			assetMode = true;
			try
			{
				var g = new GameObject(name) { blank = true }; // built in the editor, as its wired children
				var type = ScriptType(name) ?? ScriptType(name + "Controller"); // "NewBall" carries NewBallController
				if (type != null) Saved(Wire(g.AddComponent(type)), name);
				return g;
			}
			finally { assetMode = was; }
		}

		/// Fills the null serialized Component/GameObject references of a game script with blank children, as the editor's wiring would.
		public static Component Wire(Component c) { Wire(c, 0); return c; }

		/// Values the editor saved in a prefab, from Resources/PrefabValues/<name>.json: a field's value (a child's own values), or for a list or
		/// array of children its length or its entries' values; entries beyond the length are removed. A child's event list (an input's
		/// onChange) names the method of the script holding the child that the editor linked it to.
		static void Saved(Component c, string name)
		{
			var file = Path.Combine(ResourcesPath, "PrefabValues", name + ".json");
			if (File.Exists(file)) Saved(c, Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file)));
		}
		static void Saved(Component c, Newtonsoft.Json.Linq.JObject values, MonoBehaviour holder = null)
		{
			foreach (var p in values.Properties())
			{
				var f = SerializedFields(c.GetType(), typeof(MonoBehaviour)).First(x => x.Name == p.Name);
				var list = f.GetValue(c) as IList;
				var entry = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments().FirstOrDefault();
				if (f.GetValue(c) is Component && p.Value is Newtonsoft.Json.Linq.JObject) { Saved((Component)f.GetValue(c), (Newtonsoft.Json.Linq.JObject)p.Value, c as MonoBehaviour); continue; } // a child's own values
				if (entry == typeof(EventDelegate)) { list.Add(new EventDelegate(holder, (string)p.Value)); continue; }
				if (p.Value.Type == Newtonsoft.Json.Linq.JTokenType.Null && f.GetValue(c) is Component) DestroyNow(((Component)f.GetValue(c)).gameObject); // left empty in the editor
				if (list == null || !Wireable(entry) || p.Value.Type == Newtonsoft.Json.Linq.JTokenType.String) { f.SetValue(c, p.Value.ToObject(f.FieldType)); continue; }
				var entries = p.Value as Newtonsoft.Json.Linq.JArray;
				int n = entries != null ? entries.Count : (int)p.Value;
				var kept = list.Cast<object>().Take(n).ToList();
				while (kept.Count < n) kept.Add(Blank(c, f.Name, f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0], 1));
				foreach (var gone in list.Cast<object>().Skip(n).OfType<Component>()) DestroyNow(gone.gameObject);
				if (f.FieldType.IsArray)
				{
					var arr = Array.CreateInstance(f.FieldType.GetElementType(), kept.Count);
					for (int i = 0; i < kept.Count; i++) arr.SetValue(kept[i], i);
					f.SetValue(c, arr);
				}
				else { list.Clear(); foreach (var k in kept) list.Add(k); }
				for (int i = 0; entries != null && i < kept.Count; i++)
					if (kept[i] is Component && entries[i] is Newtonsoft.Json.Linq.JObject) Saved((Component)kept[i], (Newtonsoft.Json.Linq.JObject)entries[i]);
			}
		}
		static void Wire(Component c, int depth)
		{
			if (depth >= 3 || c.GetType().Assembly == typeof(Engine).Assembly) return;
			foreach (var f in SerializedFields(c.GetType(), typeof(MonoBehaviour)).Where(x => x.DeclaringType.Assembly != typeof(Engine).Assembly))
			{
				var ft = f.FieldType;
				var value = f.GetValue(c);
				if (ft.IsArray && Wireable(ft.GetElementType()) && (value == null || ((Array)value).Length == 0))
				{
					// The length of 10 is fixed here, whereas a real prefab's arrays have whatever
					// length the editor saved. The lists below get the same fixed length.
					var arr = Array.CreateInstance(ft.GetElementType(), 10);
					for (int i = 0; i < arr.Length; i++) arr.SetValue(Blank(c, f.Name, ft.GetElementType(), depth), i);
					f.SetValue(c, arr);
				}
				else if (Wireable(ft) && (value == null || !(Object)value)) f.SetValue(c, Blank(c, f.Name, ft, depth));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Wireable(ft.GetGenericArguments()[0]) && (value == null || ((System.Collections.IList)value).Count == 0))
				{
					var list = (System.Collections.IList)Activator.CreateInstance(ft);
					for (int i = 0; i < 10; i++) list.Add(Blank(c, f.Name, ft.GetGenericArguments()[0], depth));
					f.SetValue(c, list);
				}
				// asset arrays the editor filled (head textures, clips): blank assets
				else if (ft.IsArray && IsAsset(ft.GetElementType()) && (value == null || ((Array)value).Length == 0))
				{
					var arr = Array.CreateInstance(ft.GetElementType(), 10);
					for (int i = 0; i < arr.Length; i++) { var o = (Object)Activator.CreateInstance(ft.GetElementType()); o.name = f.Name + i; arr.SetValue(o, i); }
					f.SetValue(c, arr);
				}
				// the serializer gives other arrays and lists empty, not null
				else if (value == null && ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (value == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				// the editor links a tween's On Finished to the script's Play<Tween>Finished, e.g. HideOut to PlayHideOutFinished;
				// a hide tween of another name (TweenScaleHide) to PlayHideOutFinished
				var tween = f.GetValue(c) as UITweener;
				var done = "Play" + f.Name + "Finished";
				if (c.GetType().GetMethod(done, Type.EmptyTypes) == null && f.Name.IndexOf("hide", StringComparison.OrdinalIgnoreCase) >= 0) done = "PlayHideOutFinished";
				if (tween && c is MonoBehaviour && c.GetType().GetMethod(done, Type.EmptyTypes) != null)
					tween.onFinished.Add(new EventDelegate((MonoBehaviour)c, done));
			}
		}
		static bool IsAsset(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && !Wireable(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null;
		}
		static bool Wireable(Type t)
		{
			return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
		}
		static Object Blank(Component owner, string name, Type type, int depth)
		{
			var g = new GameObject(name) { blank = true };
			g.transform.SetParent(owner.transform, false);
			if (type == typeof(GameObject)) return g;
			if (type == typeof(Transform)) return g.transform;
			var c = g.AddComponent(type);
			Wire(c, depth + 1);
			return c;
		}
	}
}
