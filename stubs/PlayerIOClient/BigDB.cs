// Stands in for the PlayerIO client/server: BigDB load, create and index ranges over the server's tables; answers come after a round trip.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PlayerIOClient
{
	public class BigDB
	{
		/// <summary>Index name (table/index) to its properties in order; "-" marks a descending one.</summary>
		static readonly Dictionary<string, string[]> Indexes = new Dictionary<string, string[]>
		{
			{ "UserBase/worldrankone", new[] { "Week1", "-Winnings1" } },
			{ "UserBase/worldranktwo", new[] { "Week2", "-Winnings2" } },
			{ "UserBase/countryrankone", new[] { "Country", "Week1", "-Winnings1" } },
			{ "UserBase/countryranktwo", new[] { "Country", "Week2", "-Winnings2" } },
		};

		internal BigDB() { }

		/// <summary>The server does the work at once; its answer reaches the client after a network round trip.</summary>
		internal static void Answer(Action answer) { UnityEngine.SdkCallbacks.Later(answer, 0.2f); }

		internal static void Error(Callback<PlayerIOError> errorCallback, ErrorCode code, string message)
		{
			Answer(() => PlayerIOError.Report(errorCallback, code, message));
		}

		static bool NoKey(string key, Callback<PlayerIOError> errorCallback)
		{
			if (key == null) Error(errorCallback, ErrorCode.GeneralError, "No key given");
			return key == null;
		}

		/// <summary>Passes a copy of the object, or null when the table has no such key.</summary>
		public void Load(string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback = null)
		{
			if (NoKey(key, errorCallback)) return;
			Server.Stored stored;
			DatabaseObject found = Server.Table(table).TryGetValue(key, out stored) ? DatabaseObject.FromStore(table, key, stored) : null;
			Answer(() => successCallback(found));
		}

		public void LoadOrCreate(string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback = null)
		{
			if (NoKey(key, errorCallback)) return;
			Dictionary<string, Server.Stored> t = Server.Table(table);
			Server.Stored stored;
			if (!t.TryGetValue(key, out stored)) { t[key] = stored = new Server.Stored { Data = new DatabaseObject(), Version = 1 }; Server.Write(); }
			DatabaseObject found = DatabaseObject.FromStore(table, key, stored);
			Answer(() => successCallback(found));
		}

		public void CreateObject(string table, string key, DatabaseObject obj, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback = null)
		{
			if (NoKey(key, errorCallback)) return;
			Dictionary<string, Server.Stored> t = Server.Table(table);
			if (t.ContainsKey(key)) { Error(errorCallback, ErrorCode.ObjectExists, table + "/" + key + " already exists"); return; }
			Server.Stored stored = t[key] = new Server.Stored { Data = (obj ?? new DatabaseObject()).CopyProps(), Version = 1 };
			Server.Write();
			DatabaseObject created = DatabaseObject.FromStore(table, key, stored);
			Answer(() => successCallback(created));
		}

		/// <summary>
		/// Objects whose first index properties equal path, with the next one between start and
		/// stop (either may be null), in index order, at most limit of them.
		/// </summary>
		public void LoadRange(string table, string index, object[] path, object start, object stop, int limit, Callback<DatabaseObject[]> successCallback, Callback<PlayerIOError> errorCallback = null)
		{
			string[] props;
			if (!Indexes.TryGetValue(table + "/" + index, out props)) { Error(errorCallback, ErrorCode.UnknownIndex, "No index " + index + " on " + table); return; }
			path = path ?? new object[0];
			string[] names = props.Select(p => p.TrimStart('-')).ToArray();
			IEnumerable<KeyValuePair<string, Server.Stored>> rows = Server.Table(table)
				.Where(r => names.All(n => r.Value.Data.Contains(n)))
				.Where(r => path.Select((v, i) => Values.Compare(r.Value.Data[names[i]], v) == 0).All(b => b));
			if (path.Length < names.Length)
			{
				string n = names[path.Length];
				int dir = props[path.Length][0] == '-' ? -1 : 1;
				if (start != null) rows = rows.Where(r => dir * Values.Compare(r.Value.Data[n], start) >= 0);
				if (stop != null) rows = rows.Where(r => dir * Values.Compare(r.Value.Data[n], stop) <= 0);
			}
			List<KeyValuePair<string, Server.Stored>> list = rows.ToList();
			list.Sort((a, b) =>
			{
				for (int i = path.Length; i < names.Length; i++)
				{
					int c = Values.Compare(a.Value.Data[names[i]], b.Value.Data[names[i]]);
					if (c != 0) return props[i][0] == '-' ? -c : c;
				}
				return string.CompareOrdinal(a.Key, b.Key);
			});
			DatabaseObject[] found = list.Take(limit > 0 ? limit : list.Count).Select(r => DatabaseObject.FromStore(table, r.Key, r.Value)).ToArray();
			Answer(() => successCallback(found));
		}
	}
}
