// Stands in for the PlayerIO client/server: BigDB objects and arrays, with typed getters, setters and saving back to the server's store.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PlayerIOClient
{
	public class DatabaseObject
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		Dictionary<string, object> loaded = new Dictionary<string, object>();
		internal int Version;

		public string Table { get; internal set; }
		public string Key { get; internal set; }
		public int Count { get { return props.Count; } }
		public IEnumerable<string> Properties { get { return props.Keys.ToList(); } }

		public object this[string prop]
		{
			get { object v; return props.TryGetValue(prop, out v) ? v : null; }
			set { SetValue(prop, value); }
		}

		public bool Contains(string prop) { return props.ContainsKey(prop); }
		public object GetValue(string prop) { return this[prop]; }
		public DatabaseObject Remove(string prop) { props.Remove(prop); return this; }

		public DatabaseObject Set(string prop, int value) { return SetValue(prop, value); }
		public DatabaseObject Set(string prop, uint value) { return SetValue(prop, value); }
		public DatabaseObject Set(string prop, long value) { return SetValue(prop, value); }
		public DatabaseObject Set(string prop, float value) { return SetValue(prop, value); }
		public DatabaseObject Set(string prop, double value) { return SetValue(prop, value); }
		public DatabaseObject Set(string prop, bool value) { return SetValue(prop, value); }
		public DatabaseObject Set(string prop, string value) { return SetValue(prop, value); }
		public DatabaseObject Set(string prop, DateTime value) { return SetValue(prop, value); }
		public DatabaseObject Set(string prop, DatabaseObject value) { return SetValue(prop, value); }
		public DatabaseObject Set(string prop, DatabaseArray value) { return SetValue(prop, value); }

		internal DatabaseObject SetValue(string prop, object value)
		{
			if (value == null) props.Remove(prop);
			else props[prop] = Values.Check(value);
			return this;
		}

		public int GetInt(string prop) { return Values.Number<int>(Need(prop), prop); }
		public int GetInt(string prop, int defaultValue) { return Contains(prop) ? GetInt(prop) : defaultValue; }
		public uint GetUInt(string prop) { return Values.Number<uint>(Need(prop), prop); }
		public uint GetUInt(string prop, uint defaultValue) { return Contains(prop) ? GetUInt(prop) : defaultValue; }
		public long GetLong(string prop) { return Values.Number<long>(Need(prop), prop); }
		public long GetLong(string prop, long defaultValue) { return Contains(prop) ? GetLong(prop) : defaultValue; }
		public float GetFloat(string prop) { return Values.Number<float>(Need(prop), prop); }
		public float GetFloat(string prop, float defaultValue) { return Contains(prop) ? GetFloat(prop) : defaultValue; }
		public DateTime GetDateTime(string prop) { return Values.As<DateTime>(Need(prop), prop); }
		public DateTime GetDateTime(string prop, DateTime defaultValue) { return Contains(prop) ? GetDateTime(prop) : defaultValue; }
		public string GetString(string prop) { return Values.As<string>(this[prop], prop); }
		public DatabaseObject GetObject(string prop) { return Values.As<DatabaseObject>(this[prop], prop); }
		public DatabaseArray GetArray(string prop) { return Values.As<DatabaseArray>(this[prop], prop); }

		object Need(string prop)
		{
			object v;
			if (!props.TryGetValue(prop, out v)) throw new PlayerIOError(ErrorCode.MissingValue, "The object has no property " + prop);
			return v;
		}

		/// <summary>
		/// The store is updated before Save returns, and only successCallback waits for the
		/// simulated round trip; the PlayerIO client sends the save to the server and reports the
		/// outcome when it answers.
		/// </summary>
		public void Save(Callback successCallback = null, Callback<PlayerIOError> errorCallback = null) { Save(false, false, successCallback, errorCallback); }
		public void Save(bool useOptimisticLock, Callback successCallback = null, Callback<PlayerIOError> errorCallback = null) { Save(useOptimisticLock, false, successCallback, errorCallback); }

		/// <summary>
		/// Writes to the store. Without fullOverwrite only the properties changed since this copy
		/// was loaded are written; with useOptimisticLock the save fails with StaleVersion when
		/// another copy saved in between.
		/// </summary>
		public void Save(bool useOptimisticLock, bool fullOverwrite, Callback successCallback = null, Callback<PlayerIOError> errorCallback = null)
		{
			if (Table == null) { BigDB.Error(errorCallback, ErrorCode.GeneralError, "Object is not in the database"); return; }
			Dictionary<string, Server.Stored> table = Server.Table(Table);
			Server.Stored stored;
			if (!table.TryGetValue(Key, out stored)) table[Key] = stored = new Server.Stored { Data = new DatabaseObject() };
			if (useOptimisticLock && stored.Version != Version) { BigDB.Error(errorCallback, ErrorCode.StaleVersion, Table + "/" + Key + " was saved by someone else"); return; }
			Dictionary<string, object> target = stored.Data.props;
			if (fullOverwrite) target.Clear();
			foreach (string p in props.Keys.Union(loaded.Keys))
			{
				object now = this[p], before;
				loaded.TryGetValue(p, out before);
				if (!fullOverwrite && Values.Same(now, before)) continue;
				if (now == null) target.Remove(p);
				else target[p] = Values.Copy(now);
			}
			stored.Version++;
			Server.Write();
			Loaded(stored.Version);
			if (successCallback != null) BigDB.Answer(() => successCallback());
		}

		/// <summary>A detached copy of what the store holds, bound to its table and key.</summary>
		internal static DatabaseObject FromStore(string table, string key, Server.Stored stored)
		{
			DatabaseObject o = (DatabaseObject)Values.Copy(stored.Data);
			o.Table = table;
			o.Key = key;
			o.Loaded(stored.Version);
			return o;
		}

		void Loaded(int version)
		{
			Version = version;
			loaded = props.ToDictionary(p => p.Key, p => Values.Copy(p.Value));
		}

		internal DatabaseObject CopyProps()
		{
			DatabaseObject o = new DatabaseObject();
			foreach (KeyValuePair<string, object> p in props) o.props[p.Key] = Values.Copy(p.Value);
			return o;
		}

		internal bool SameAs(DatabaseObject other)
		{
			return props.Count == other.props.Count && props.All(p => other.props.ContainsKey(p.Key) && Values.Same(p.Value, other.props[p.Key]));
		}

		public override string ToString()
		{
			return "{" + string.Join(", ", props.Select(p => p.Key + ":" + p.Value)) + "}";
		}
	}

	public class DatabaseArray
	{
		internal readonly List<object> Items = new List<object>();

		public int Count { get { return Items.Count; } }

		/// <summary>
		/// Only string and object entries can be added in this stub; the PlayerIO DatabaseArray
		/// also has Add overloads for the other BigDB value types, such as numbers and bools.
		/// </summary>
		public DatabaseArray Add(string value) { return AddValue(value); }
		public DatabaseArray Add(DatabaseObject value) { return AddValue(value); }

		internal DatabaseArray AddValue(object value)
		{
			Items.Add(Values.Check(value));
			return this;
		}

		public int GetInt(int index) { return Values.Number<int>(Items[index], "[" + index + "]"); }
		public string GetString(int index) { return Values.As<string>(Items[index], "[" + index + "]"); }
		public DatabaseObject GetObject(int index) { return Values.As<DatabaseObject>(Items[index], "[" + index + "]"); }

		public override string ToString() { return "[" + string.Join(", ", Items) + "]"; }
	}

	/// <summary>The value types BigDB holds, and how they are read, copied and compared.</summary>
	internal static class Values
	{
		internal static object Check(object v)
		{
			if (v is int || v is uint || v is long || v is float || v is double || v is bool || v is string || v is DateTime || v is byte[] || v is DatabaseObject || v is DatabaseArray) return v;
			throw new ArgumentException("BigDB cannot store a " + (v == null ? "null" : v.GetType().Name));
		}

		internal static bool IsNumber(object v) { return v is int || v is uint || v is long || v is float || v is double; }

		internal static T Number<T>(object v, string prop)
		{
			if (!IsNumber(v)) throw new PlayerIOError(ErrorCode.GeneralError, prop + " is not a number: " + v);
			return (T)Convert.ChangeType(v, typeof(T));
		}

		internal static T As<T>(object v, string prop)
		{
			if (v == null || v is T) return (T)v;
			throw new PlayerIOError(ErrorCode.GeneralError, prop + " is a " + v.GetType().Name + ", not a " + typeof(T).Name);
		}

		internal static object Copy(object v)
		{
			DatabaseObject o = v as DatabaseObject;
			if (o != null) return o.CopyProps();
			DatabaseArray a = v as DatabaseArray;
			if (a == null) return v is byte[] ? ((byte[])v).Clone() : v;
			DatabaseArray c = new DatabaseArray();
			foreach (object i in a.Items) c.Items.Add(Copy(i));
			return c;
		}

		internal static bool Same(object x, object y)
		{
			if (x is DatabaseObject && y is DatabaseObject) return ((DatabaseObject)x).SameAs((DatabaseObject)y);
			if (x is DatabaseArray && y is DatabaseArray)
			{
				List<object> a = ((DatabaseArray)x).Items, b = ((DatabaseArray)y).Items;
				return a.Count == b.Count && a.Select((v, i) => Same(v, b[i])).All(s => s);
			}
			if (x is byte[] && y is byte[]) return ((byte[])x).SequenceEqual((byte[])y);
			return Equals(x, y);
		}

		/// <summary>Orders two index values: numbers by value, then strings, dates and bools.</summary>
		internal static int Compare(object x, object y)
		{
			if (IsNumber(x) && IsNumber(y)) return Convert.ToDecimal(x).CompareTo(Convert.ToDecimal(y));
			if (x is string && y is string) return string.CompareOrdinal((string)x, (string)y);
			if (x is DateTime && y is DateTime) return ((DateTime)x).CompareTo((DateTime)y);
			if (x is bool && y is bool) return ((bool)x).CompareTo((bool)y);
			throw new PlayerIOError(ErrorCode.GeneralError, "Cannot compare " + x + " with " + y);
		}
	}
}
