// Stands in for UnityEngine.GameObject: a named, activatable holder of components in a hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool live, keep, self = true;
		// made by the editor-wiring stand-in (Engine.Wire), not by a script
		internal bool blank;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			live = !Engine.assetMode;
			transform = new Transform();
			Attach(transform);
			if (live) Engine.objects.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (self == value) return;
			Engine.HierarchyChange(this, () => self = value);
		}

		void Attach(Component c) { c.go = this; components.Add(c); }
		public Component AddComponent(Type type)
		{
			// as the engine does, the components a type requires come first
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c;
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				c = (Component)Activator.CreateInstance(type, true);
			else
			{
				// a script that declares only constructors with arguments: the engine builds it without them
				c = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				var t = type.BaseType;
				while (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) t = t.BaseType;
				t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(c, null);
			}
			Attach(c);
			if (live && c is MonoBehaviour mb)
			{
				Engine.behaviours.Add(mb);
				if (activeInHierarchy && !Engine.loading) Engine.Awaken(mb);
			}
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			var found = components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
			// a blank object stands for one the editor built: it has the engine and toolkit parts its scripts ask for
			if (found == null && blank && type.Assembly == typeof(GameObject).Assembly && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
				found = AddComponent(type);
			return found;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(transform, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, bool inactive, List<T> list)
		{
			if (!inactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.GetComponents<T>());
			foreach (var child in t.children) Collect(child, inactive, list);
		}
		/// <summary>
		/// This stub also searches inactive objects; Unity's GetComponentInParent without arguments
		/// skips parents that are not active.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool found = false;
			foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
				found |= Engine.Call(mb, methodName, value, value != null);
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var root in Engine.Roots)
				{
					if (root.name != parts[0]) continue;
					var t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}
}
