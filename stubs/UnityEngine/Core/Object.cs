// Stands in for UnityEngine.Object: named engine objects that compare == null once destroyed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		internal bool destroyed;
		string objName;

		public virtual string name { get { return objName; } set { objName = value; } }
		internal Object Copy() { var o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }
		public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
		/// <summary>
		/// For an object that has a parent, this sets keep on the root of its hierarchy; Unity
		/// applies DontDestroyOnLoad only to root GameObjects (or their components) and only warns
		/// otherwise.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, null); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Clone(original, parent); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var o = Engine.Clone(original, null);
			var tr = (o as GameObject)?.transform ?? (o as Component)?.transform;
			if (tr != null) { tr.position = position; tr.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent); }

		/// <summary>
		/// Only components are searched, plus GameObjects when the type is exactly GameObject, so
		/// asking for Object finds no GameObjects here, unlike Unity.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.LiveComponents().Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).Cast<Object>()
				.Concat(type == typeof(GameObject) ? Engine.AllObjects().Where(g => g.activeInHierarchy).Cast<Object>() : Enumerable.Empty<Object>())
				.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
