// Stands in for the PlayerIO client/server: rooms (kept with the server's data; their connections live in this process only), connections that record what they send, and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace PlayerIOClient
{
	internal class Room
	{
		public string Id, RoomType;
		public bool Visible;
		public Dictionary<string, string> RoomData;
		[JsonIgnore] public readonly List<Connection> Connections = new List<Connection>();
	}

	public class RoomInfo
	{
		public string Id { get; internal set; }
		public string RoomType { get; internal set; }
		public int OnlineUsers { get; internal set; }
		public Dictionary<string, string> RoomData { get; internal set; }
	}

	public class Multiplayer
	{
		readonly string userId;

		internal Multiplayer(string userId) { this.userId = userId; }

		/// <summary>Host/test-facing: the live connections of a room, empty when there is no such room.</summary>
		public static Connection[] StandInConnections(string roomId)
		{
			Room room;
			return Server.Rooms.TryGetValue(roomId, out room) ? room.Connections.ToArray() : new Connection[0];
		}

		/// <summary>
		/// When roomId is null, this stub names the room "room" plus a running count that is kept
		/// in the server file, unlike PlayerIO, whose server picks the id.
		/// </summary>
		public void CreateRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, Callback<string> successCallback, Callback<PlayerIOError> errorCallback = null)
		{
			if (roomId == null) roomId = "room" + ++Server.RoomCount;
			if (Server.Rooms.ContainsKey(roomId)) { PlayerIOError.Report(errorCallback, ErrorCode.RoomExists, "Room " + roomId + " already exists"); return; }
			Server.Rooms[roomId] = new Room { Id = roomId, RoomType = roomType, Visible = visible, RoomData = new Dictionary<string, string>(roomData ?? new Dictionary<string, string>()) };
			Server.Write();
			successCallback(roomId);
		}

		/// <summary>
		/// joinData is dropped here and no server-side room code runs, unlike PlayerIO, which hands
		/// the join data to the room's code on the server.
		/// </summary>
		public void JoinRoom(string roomId, Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback = null)
		{
			Room room;
			if (roomId == null || !Server.Rooms.TryGetValue(roomId, out room)) { PlayerIOError.Report(errorCallback, ErrorCode.UnknownRoom, "No room " + roomId); return; }
			Connection c = new Connection(room, userId);
			room.Connections.Add(c);
			successCallback(c);
		}

		public void CreateJoinRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback = null)
		{
			if (roomId == null || !Server.Rooms.ContainsKey(roomId))
			{
				bool created = false;
				CreateRoom(roomId, roomType, visible, roomData, id => { roomId = id; created = true; }, errorCallback);
				if (!created) return;
			}
			JoinRoom(roomId, joinData, successCallback, errorCallback);
		}

		/// <summary>Visible rooms of the type whose room data has every search value; a limit of 0 means all.</summary>
		public void ListRooms(string roomType, Dictionary<string, string> searchCriteria, int resultLimit, int resultOffset, Callback<RoomInfo[]> successCallback, Callback<PlayerIOError> errorCallback = null)
		{
			IEnumerable<Room> rooms = Server.Rooms.Values.Where(r => r.Visible && r.RoomType == roomType);
			if (searchCriteria != null)
				rooms = rooms.Where(r => searchCriteria.All(s => { string v; return r.RoomData.TryGetValue(s.Key, out v) && v == s.Value; }));
			rooms = rooms.Skip(resultOffset);
			if (resultLimit > 0) rooms = rooms.Take(resultLimit);
			successCallback(rooms.Select(r => new RoomInfo { Id = r.Id, RoomType = r.RoomType, OnlineUsers = r.Connections.Count, RoomData = new Dictionary<string, string>(r.RoomData) }).ToArray());
		}
	}

	public class Connection
	{
		readonly Room room;

		/// <summary>Host/test-facing: what this connection sent, in order.</summary>
		public readonly List<Message> Sent = new List<Message>();
		public string RoomId { get { return room.Id; } }
		public string UserId { get; private set; }
		public bool Connected { get; private set; }

		public event Action<object, Message> OnMessage;
		public event Action<object, string> OnDisconnect;

		internal Connection(Room room, string userId)
		{
			this.room = room;
			UserId = userId;
			Connected = true;
		}

		public void Send(string type, params object[] parameters) { Send(Message.Create(type, parameters)); }

		/// <summary>
		/// Unlike PlayerIO, which sends the message to the room on the server, this stub only
		/// appends it to Sent while connected, so nothing answers and no other connection receives
		/// it.
		/// </summary>
		public void Send(Message message)
		{
			if (Connected) Sent.Add(message);
		}

		/// <summary>Host/test-facing: hands a message to this client as the server would.</summary>
		public void Deliver(Message message)
		{
			if (Connected && OnMessage != null) OnMessage(this, message);
		}

		/// <summary>Leaves the room (which closes when it empties) and raises OnDisconnect once.</summary>
		public void Disconnect()
		{
			if (!Connected) return;
			Connected = false;
			room.Connections.Remove(this);
			if (room.Connections.Count == 0 && Server.Rooms.Remove(room.Id)) Server.Write();
			if (OnDisconnect != null) OnDisconnect(this, "Disconnected");
		}
	}

	public class Message
	{
		readonly List<object> values = new List<object>();

		public string Type { get; private set; }
		public uint Count { get { return (uint)values.Count; } }
		public object this[uint index] { get { return values[(int)index]; } }

		public Message(string type, params object[] parameters)
		{
			Type = type;
			foreach (object p in parameters ?? new object[0]) Add(p);
		}

		public static Message Create(string type, params object[] parameters) { return new Message(type, parameters); }

		public void Add(object value)
		{
			if (!(value is string || value is int || value is uint || value is long || value is ulong || value is float || value is double || value is bool || value is byte[]))
				throw new ArgumentException("A message cannot carry a " + (value == null ? "null" : value.GetType().Name));
			values.Add(value);
		}

		public int GetInt(uint index) { return Get<int>(index); }
		public uint GetUInt(uint index) { return Get<uint>(index); }
		public long GetLong(uint index) { return Get<long>(index); }
		public float GetFloat(uint index) { return Get<float>(index); }
		public string GetString(uint index) { return Get<string>(index); }

		T Get<T>(uint index)
		{
			object v = values[(int)index];
			if (v is T) return (T)v;
			throw new InvalidCastException("Message " + Type + " value " + index + " is a " + v.GetType().Name + ", not a " + typeof(T).Name);
		}

		public override string ToString() { return Type + "(" + string.Join(", ", values) + ")"; }
	}
}
