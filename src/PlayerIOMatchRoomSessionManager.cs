/*
 * Joins one shared match room per room type and dispatches the messages it receives. Network
 * callbacks queue messages under a lock, and Update drains the queue, building a protocol object
 * through MsgType.map and calling its handler. A successful join replaces any earlier connection,
 * unpauses the game and clears the database manager's disconnect guard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using PlayerIOClient;


public class PlayerIOMatchRoomSessionManager : MonoBehaviour
{
	private PlayerIOClient.Message tmpMsg;
	private uint tmpI;
	private object tmpObj;
	private System.Type tmpType;
	private PropertyInfo[] tmpPropertys;

	private int tmpMsgType;

	private Connection connection;
	private Queue<PlayerIOClient.Message> msgQueue = new Queue<PlayerIOClient.Message> ();
	public static PlayerIOMatchRoomSessionManager Instance = null;

	void Awake(){
		if (Instance != null)
			return;
		Instance = this;
	}

	/// <summary>
	/// Drains every queued message each frame. The lock covers only the dequeue, so handlers run
	/// outside it.
	/// </summary>
	void Update(){
		while (true) {
			lock (msgQueue) {
				if (msgQueue.Count == 0)
					break;
				tmpMsg = msgQueue.Dequeue ();
			}
			tmpMsgType = int.Parse (tmpMsg.Type);
			// Ball positions, shot time data and others' achievements are built from the whole message
			// instead of the reflective decode below.
			if (tmpMsgType == MsgType.RltBallPos || tmpMsgType == MsgType.RltShotTimeData || tmpMsgType == MsgType.RltOthersAchievements) {
				tmpObj = Activator.CreateInstance (MsgType.map [tmpMsgType], tmpMsg);
				(tmpObj as RltProtocolBase).handler ();
				continue;
			} 

			// The i-th message value is written into the i-th property returned by GetProperties,
			// so the property order of the type has to match the field order of the message.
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

	public void JoinMatchRoom(string roomType){
		// The room id is the room type plus "_MatchRoom", so every player of that type is put into
		// the same room, which is created if it is missing.
		DataManager.Instance.Client.Multiplayer.CreateJoinRoom (roomType + "_MatchRoom", roomType, true, null, null, MatchRoomConnectSuccess, RoomConnectError);
	}

	public void SendMsg(ReqProtocolBase req){
		req.SendMsg (connection);
	}

	public void Disconnect(){
		if (connection != null) {
			connection.Disconnect ();
		}
	}

	/// <summary>
	/// Disconnect closes the previous connection held in the field before the new one is stored.
	/// </summary>
	void MatchRoomConnectSuccess(Connection connection){
		Disconnect ();
		this.connection = connection;
			NewGameManager.Instance.GamePause = false;
			PlayerIODataBaseServerSessionManager.Instance.handleRoomDisconnectRunning = false;
		
		connection.OnMessage += HandleRoomMessage;
		connection.OnDisconnect += HandleRoomDisconnect;
	}

	void RoomConnectError(PlayerIOError error)
	{
		Debug.Log ("Match faild");

	}

	void HandleRoomMessage(object sender, PlayerIOClient.Message m){
		lock (msgQueue) {
			msgQueue.Enqueue (m);
		}
	}

	void HandleRoomDisconnect(object sender, string msg){

	}
}
