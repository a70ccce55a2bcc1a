// Stands in for the PlayerIO client/server: connect and register entry points, the Client, errors, and the server state with its seed, kept in a file beside the prefs file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PlayerIOClient
{
	public delegate void Callback();
	public delegate void Callback<T>(T value);

	public enum ErrorCode { GeneralError, UnknownUser, InvalidPassword, UserExists, UnknownRoom, RoomExists, ObjectExists, UnknownIndex, UnknownAchievement, MissingValue, StaleVersion }

	public class PlayerIOError : Exception
	{
		public ErrorCode ErrorCode { get; private set; }

		public PlayerIOError(ErrorCode code, string message) : base(message) { ErrorCode = code; }

		public override string ToString() { return ErrorCode + ": " + Message; }

		internal static void Report(Callback<PlayerIOError> error, ErrorCode code, string message)
		{
			PlayerIOError e = new PlayerIOError(code, message);
			if (error != null) error(e);
			else UnityEngine.Debug.LogError("PlayerIOError " + e);
		}
	}

	public static class PlayerIO
	{
		public static QuickConnect QuickConnect { get; } = new QuickConnect();

		/// <summary>Connects a guest or social user id, creating the user on first use.</summary>
		public static void Connect(string gameId, string connectionId, string userId, string auth, string partnerId, Callback<Client> success, Callback<PlayerIOError> error)
		{
			// a server answers after a network round trip
			UnityEngine.SdkCallbacks.Later(() =>
			{
				// gameId, connectionId, auth and partnerId are ignored here, so any non-empty user
				// id connects and is created on first use, unlike PlayerIO, which connects to the
				// game named by gameId and can require auth.
				if (string.IsNullOrEmpty(userId)) { PlayerIOError.Report(error, ErrorCode.UnknownUser, "No user id"); return; }
				if (!Server.Users.ContainsKey(userId)) { Server.Users[userId] = new Server.User(); Server.Write(); }
				success(new Client(userId));
			}, 1f);
		}

		/// <summary>Host/test-facing: a new install of the prefs file (Engine.PrefsFile): forgets users, rooms and progress and reloads the seed.</summary>
		public static void ResetStandIn() { Server.Reset(); }

		/// <summary>Host/test-facing: reads the server's file again, as the next start of the same install does.</summary>
		public static void LoadStandIn() { Server.Load(); }
	}

	public class QuickConnect
	{
		internal QuickConnect() { }

		public void SimpleRegister(string gameId, string username, string password, string email, Callback<Client> success, Callback<PlayerIOError> error)
		{
			// a server answers after a network round trip
			UnityEngine.SdkCallbacks.Later(() =>
			{
				if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)) { PlayerIOError.Report(error, ErrorCode.GeneralError, "Username and password are required"); return; }
				string id = "simple" + username;
				if (Server.Users.ContainsKey(id) || (!string.IsNullOrEmpty(email) && Server.FindByEmail(email) != null)) { PlayerIOError.Report(error, ErrorCode.UserExists, "User already exists: " + username); return; }
				Server.Users[id] = new Server.User { Password = password, Email = email };
				Server.Write();
				success(new Client(id));
			}, 1f);
		}

		/// <summary>Logs in a simple user by username or email.</summary>
		public void SimpleConnect(string gameId, string usernameOrEmail, string password, Callback<Client> success, Callback<PlayerIOError> error)
		{
			// a server answers after a network round trip
			UnityEngine.SdkCallbacks.Later(() =>
			{
				string id = Server.Users.ContainsKey("simple" + usernameOrEmail) ? "simple" + usernameOrEmail : Server.FindByEmail(usernameOrEmail);
				Server.User user;
				if (id == null || !Server.Users.TryGetValue(id, out user) || user.Password == null) { PlayerIOError.Report(error, ErrorCode.UnknownUser, "Unknown user: " + usernameOrEmail); return; }
				if (user.Password != password) { PlayerIOError.Report(error, ErrorCode.InvalidPassword, "Wrong password"); return; }
				success(new Client(id));
			}, 1f);
		}
	}

	public class Client
	{
		public string ConnectUserId { get; private set; }
		public BigDB BigDB { get; private set; }
		public Multiplayer Multiplayer { get; private set; }
		public Achievements Achievements { get; private set; }

		internal Client(string userId)
		{
			ConnectUserId = userId;
			BigDB = new BigDB();
			Multiplayer = new Multiplayer(userId);
			Achievements = new Achievements(userId);
		}
	}

	/// <summary>
	/// What the server keeps: users, BigDB tables, rooms and achievement progress. They live in one
	/// file beside the prefs file (PlayerPrefs.json keeps PlayerPrefs.server.json), read at start and
	/// written on each change; a new install starts from the seed's records.
	/// </summary>
	internal static class Server
	{
		internal class User { public string Password; public string Email; }
		internal class Stored { public DatabaseObject Data; public int Version; }

		internal static Dictionary<string, User> Users;
		internal static Dictionary<string, Dictionary<string, Stored>> Tables;
		internal static Dictionary<string, Room> Rooms;
		internal static int RoomCount;
		internal static List<AchievementDef> AchievementDefs;
		internal static Dictionary<string, Dictionary<string, int>> Progress;
		static string file;

		static Server() { Load(); }

		static string FileOf(string prefs) { return Path.ChangeExtension(prefs, ".server.json"); }

		internal static void Reset()
		{
			File.Delete(FileOf(UnityEngine.Engine.PrefsFile));
			Load();
		}

		internal static void Load()
		{
			file = FileOf(UnityEngine.Engine.PrefsFile);
			JObject seed = Read(Path.Combine(AppContext.BaseDirectory, "PlayerIOClient", "seed.json"));
			JObject saved = File.Exists(file) ? Read(file) : seed;
			Tables = new Dictionary<string, Dictionary<string, Stored>>();
			foreach (JProperty table in ((JObject)saved["BigDB"] ?? new JObject()).Properties())
				foreach (JProperty obj in ((JObject)table.Value).Properties())
					Table(table.Name)[obj.Name] = new Stored { Data = (DatabaseObject)FromJson(obj.Value), Version = 1 };
			Users = Get<Dictionary<string, User>>(saved, "Users");
			Rooms = Get<Dictionary<string, Room>>(saved, "Rooms");
			RoomCount = (int?)saved["RoomCount"] ?? 0;
			Progress = Get<Dictionary<string, Dictionary<string, int>>>(saved, "Progress");
			AchievementDefs = Get<List<AchievementDef>>(seed, "Achievements");
		}

		static JObject Read(string path)
		{
			if (!File.Exists(path)) return new JObject();
			using (JsonTextReader reader = new JsonTextReader(new StreamReader(path)) { DateParseHandling = DateParseHandling.None })
				return JObject.Load(reader);
		}

		static T Get<T>(JObject o, string name) where T : new()
		{
			JToken t = o[name];
			return t == null ? new T() : t.ToObject<T>();
		}

		/// <summary>Writes everything the server keeps to its file.</summary>
		internal static void Write()
		{
			JObject bigDB = new JObject(Tables.Select(t => new JProperty(t.Key, new JObject(t.Value.Select(o => new JProperty(o.Key, ToJson(o.Value.Data)))))));
			JObject all = new JObject { { "BigDB", bigDB }, { "Users", JObject.FromObject(Users) }, { "Rooms", JObject.FromObject(Rooms) }, { "RoomCount", RoomCount }, { "Progress", JObject.FromObject(Progress) } };
			File.WriteAllText(file, all.ToString(Formatting.None));
		}

		internal static Dictionary<string, Stored> Table(string name)
		{
			Dictionary<string, Stored> t;
			if (!Tables.TryGetValue(name, out t)) Tables[name] = t = new Dictionary<string, Stored>();
			return t;
		}

		internal static string FindByEmail(string email)
		{
			foreach (KeyValuePair<string, User> u in Users)
				if (u.Value.Email != null && string.Equals(u.Value.Email, email, StringComparison.OrdinalIgnoreCase)) return u.Key;
			return null;
		}

		/// <summary>A stored value as JSON; the types plain JSON would read back as another are tagged, e.g. {"$long":5}.</summary>
		static JToken ToJson(object v)
		{
			DatabaseObject o = v as DatabaseObject;
			if (o != null) return new JObject(o.Properties.Select(p => new JProperty(p, ToJson(o[p]))));
			DatabaseArray a = v as DatabaseArray;
			if (a != null) return new JArray(a.Items.Select(ToJson));
			if (v is int || v is float || v is bool || v is string) return new JValue(v);
			if (v is long) return new JObject(new JProperty("$long", v));
			if (v is uint) return new JObject(new JProperty("$uint", v));
			if (v is double) return new JObject(new JProperty("$double", v));
			if (v is DateTime) return new JObject(new JProperty("$date", ((DateTime)v).ToString("o", CultureInfo.InvariantCulture)));
			return new JObject(new JProperty("$bytes", Convert.ToBase64String((byte[])v)));
		}

		static object FromJson(JToken t)
		{
			switch (t.Type)
			{
				case JTokenType.Object:
					JProperty tag = ((JObject)t).Count == 1 ? ((JObject)t).Properties().First() : null;
					if (tag != null && tag.Name.StartsWith("$")) return Tagged(tag);
					DatabaseObject o = new DatabaseObject();
					foreach (JProperty p in ((JObject)t).Properties()) o.SetValue(p.Name, FromJson(p.Value));
					return o;
				case JTokenType.Array:
					DatabaseArray a = new DatabaseArray();
					foreach (JToken v in (JArray)t) a.AddValue(FromJson(v));
					return a;
				case JTokenType.Integer:
					long l = t.Value<long>();
					return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
				case JTokenType.Float: return t.Value<float>();
				case JTokenType.Boolean: return t.Value<bool>();
				case JTokenType.String: return t.Value<string>();
				default: throw new InvalidDataException("Unsupported seed value: " + t);
			}
		}

		static object Tagged(JProperty tag)
		{
			switch (tag.Name)
			{
				case "$long": return tag.Value.Value<long>();
				case "$uint": return tag.Value.Value<uint>();
				case "$double": return tag.Value.Value<double>();
				case "$date": return DateTime.Parse(tag.Value.Value<string>(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
				case "$bytes": return Convert.FromBase64String(tag.Value.Value<string>());
				default: throw new InvalidDataException("Unsupported stored value: " + tag);
			}
		}
	}
}
