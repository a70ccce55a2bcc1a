// Stands in for the PlayerIO client/server: connect and register entry points, the Client, errors, and the in-memory server state with its seed.
using System;
using System.Collections.Generic;
using System.IO;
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
				if (string.IsNullOrEmpty(userId)) { PlayerIOError.Report(error, ErrorCode.UnknownUser, "No user id"); return; }
				if (!Server.Users.ContainsKey(userId)) Server.Users[userId] = new Server.User();
				success(new Client(userId));
			}, 1f);
		}

		/// <summary>Host/test-facing: forgets users, rooms and progress and reloads the seed.</summary>
		public static void ResetStandIn() { Server.Reset(); }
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

	/// <summary>What the server keeps: users, BigDB tables, rooms and achievement progress.</summary>
	internal static class Server
	{
		internal class User { public string Password; public string Email; }
		internal class Stored { public DatabaseObject Data; public int Version; }

		internal static Dictionary<string, User> Users;
		internal static Dictionary<string, Dictionary<string, Stored>> Tables;
		internal static Dictionary<string, Room> Rooms;
		internal static List<AchievementDef> AchievementDefs;
		internal static Dictionary<string, Dictionary<string, int>> Progress;

		static Server() { Reset(); }

		internal static void Reset()
		{
			Users = new Dictionary<string, User>();
			Tables = new Dictionary<string, Dictionary<string, Stored>>();
			Rooms = new Dictionary<string, Room>();
			AchievementDefs = new List<AchievementDef>();
			Progress = new Dictionary<string, Dictionary<string, int>>();
			string path = Path.Combine(AppContext.BaseDirectory, "PlayerIOClient", "seed.json");
			if (!File.Exists(path)) return;
			JObject seed;
			using (JsonTextReader reader = new JsonTextReader(new StreamReader(path)) { DateParseHandling = DateParseHandling.None })
				seed = JObject.Load(reader);
			foreach (JProperty table in ((JObject)seed["BigDB"]).Properties())
				foreach (JProperty obj in ((JObject)table.Value).Properties())
					Table(table.Name)[obj.Name] = new Stored { Data = (DatabaseObject)FromJson(obj.Value), Version = 1 };
			foreach (JObject a in (JArray)seed["Achievements"])
				AchievementDefs.Add(a.ToObject<AchievementDef>());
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

		static object FromJson(JToken t)
		{
			switch (t.Type)
			{
				case JTokenType.Object:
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
	}
}
