using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using PlayerIOClient;


/// <summary>
/// Holds the room connection of the "28" stake game. Incoming messages are queued and then decoded
/// on the main thread in Update, as in the other room managers.
/// </summary>
public class PlayerIOBlackJackRoomSessionManager : MonoBehaviour
{
	/// <summary>
	/// Room type of the "28" tables; a room's "stake" data is the stake it was joined with.
	/// </summary>
	private const string RoomType = "BlackJack";
	private const int Seats = 3;

	private PlayerIOClient.Message tmpMsg;
	private uint tmpI;
	private object tmpObj;
	private System.Type tmpType;
	private PropertyInfo[] tmpPropertys;

	private Connection connection;
	private Queue<PlayerIOClient.Message> msgQueue = new Queue<PlayerIOClient.Message> ();
	public static PlayerIOBlackJackRoomSessionManager Instance = null;

	void Awake(){
		if (Instance != null)
			return;
		Instance = this;
	}

	void Update(){
		while (true) {
			lock (msgQueue) {
				if (msgQueue.Count == 0)
					break;
				tmpMsg = msgQueue.Dequeue ();
			}
			// An unknown type code makes the map lookup throw, and that stops the drain for this
			// frame.
			tmpType = MsgType.map [int.Parse (tmpMsg.Type)];
			tmpObj = Activator.CreateInstance (tmpType);

			tmpI = 0;
			tmpPropertys = tmpType.GetProperties ();
			while ((ulong)tmpI < (ulong)tmpPropertys.Length) {
				tmpType.InvokeMember (tmpPropertys [tmpI].Name,
					BindingFlags.SetProperty,
					null,
					tmpObj,
					new object[]{ tmpMsg [tmpI++] });
			}
			(tmpObj as RltProtocolBase).handler ();
		}
	}

	void OnDestroy ()
	{
		if (connection != null)
			connection.Disconnect ();
	}

	/// <summary>
	/// Sits at a table of this stake that has a free seat, or opens a new one.
	/// </summary>
	public void JoinRoom(int stake){
		Dictionary<string, string> roomData = new Dictionary<string, string> ();
		roomData ["stake"] = stake.ToString ();
		DataManager.Instance.Client.Multiplayer.ListRooms (RoomType, roomData, 0, 0, (RoomInfo[] rooms) => {
			foreach (RoomInfo room in rooms) {
				if (room.OnlineUsers < Seats) {
					DataManager.Instance.Client.Multiplayer.JoinRoom (room.Id, null, RoomConnectSuccess, RoomConnectError);
					return;
				}
			}
			DataManager.Instance.Client.Multiplayer.CreateJoinRoom (null, RoomType, true, roomData, null, RoomConnectSuccess, RoomConnectError);
		}, RoomConnectError);
	}

	public void SendMsg(ReqProtocolBase req){
		req.SendMsg (connection);
	}

	public void Disconnect(){
		if (connection != null) {
			connection.Disconnect ();
		}
	}

	void RoomConnectSuccess(Connection connection){
		// Drops any earlier table connection so only one stays subscribed.
		Disconnect ();
		lock (msgQueue) {
			msgQueue.Clear ();
		}
		this.connection = connection;
		connection.OnMessage += HandleRoomMessage;
	}

	void RoomConnectError(PlayerIOError error)
	{
		Debug.Log ("Join 28 room faild: " + error);
	}

	void HandleRoomMessage(object sender, PlayerIOClient.Message m){
		lock (msgQueue) {
			msgQueue.Enqueue (m);
		}
	}
}
