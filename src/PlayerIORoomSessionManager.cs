/*
 * Finds, creates and rejoins the room in which a single match is played. MatchSingleEnemy and
 * MatchAgain list rooms, and SingleRoomListCheck joins the room with the closest level or creates
 * one. The room type and id are saved in PlayerPrefs, keyed by the server id, so that ReConnect
 * can rejoin after a drop. Messages are queued and decoded in Update in the same way as in the
 * match-room manager. Disconnect recovery shares handleRoomDisconnectRunning with the database
 * manager, so only one recovery runs at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using PlayerIOClient;


public class PlayerIORoomSessionManager : MonoBehaviour
{
	/// <summary>
	/// When ListRooms fails with this code, the room types without an entry fee report a failed
	/// match result.
	/// </summary>
	private const int TooManyRequestsErrorCode = 130;

	private PlayerIOClient.Message tmpMsg;
	private uint tmpI;
	private object tmpObj;
	private System.Type tmpType;
	private PropertyInfo[] tmpPropertys;
	/// <summary>
	/// The last type given to MatchSingleEnemy, CreateRoom or JoinRoom. MatchAgain and
	/// SingleRoomListCheck reuse it.
	/// </summary>
	private string tmpRoomType;
	private int tmpMsgType;

	private Connection connection;
	private Queue<PlayerIOClient.Message> msgQueue = new Queue<PlayerIOClient.Message> ();
	public static PlayerIORoomSessionManager Instance = null;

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
			tmpMsgType = int.Parse (tmpMsg.Type);
			// These types receive the whole message in their constructor instead of having
			// properties filled in one by one.
			if (tmpMsgType == MsgType.RltBallPos || tmpMsgType == MsgType.RltShotTimeData || tmpMsgType == MsgType.RltOthersAchievements) {
				tmpObj = Activator.CreateInstance (MsgType.map [tmpMsgType], tmpMsg);
				(tmpObj as RltProtocolBase).handler ();
				continue;
			} 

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
	/// Repeats the search that MatchSingleEnemy started, using the stored room type.
	/// </summary>
	public void MatchAgain ()
	{
		Dictionary<string, string> searchProperties = new Dictionary<string, string> ();
		searchProperties ["count"] = "1";
		if (tmpRoomType == "ESingle0" || tmpRoomType == "SSingle0") {
			// Only "ESingle0" and "SSingle0" filter rooms by a fee value computed from
			// MathHelper.log10 of the player's coins.
			searchProperties ["fee"] = MathHelper.Instance.log10(PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins).ToString ();
			DataManager.Instance.Client.Multiplayer.ListRooms (tmpRoomType, searchProperties, 0, 0, SingleRoomListCheck, (val) => {
				Debug.Log ("ListRoomsError:" + val.ErrorCode);
			});
		} else {
			DataManager.Instance.Client.Multiplayer.ListRooms (tmpRoomType, searchProperties, 0, 0, SingleRoomListCheck, (val) => {
				Debug.Log ("ListRoomsError:" + val.ErrorCode);
				// Builds a result with EntryFee 0 and Rlt "Faild" and runs its handler, just as a
				// failed match would.
				if((int)val.ErrorCode == TooManyRequestsErrorCode){
					Protocol.RltSingleRoomMatchResult singleRoomMatchResult = new Protocol.RltSingleRoomMatchResult ();
					singleRoomMatchResult.EntryFee = 0;
					singleRoomMatchResult.Rlt = "Faild";
					singleRoomMatchResult.handler ();
				}
			});
		}
	}

	/// <summary>
	/// The type is stored first because SingleRoomListCheck runs later, in the callback, and reads
	/// it.
	/// </summary>
	public void MatchSingleEnemy (string RoomType)
	{
		tmpRoomType = RoomType;
		Dictionary<string, string> searchProperties = new Dictionary<string, string> ();
		searchProperties ["count"] = "1";
		if (tmpRoomType == "ESingle0" || tmpRoomType == "SSingle0") {
			searchProperties ["fee"] = MathHelper.Instance.log10(PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins).ToString ();
			DataManager.Instance.Client.Multiplayer.ListRooms (RoomType, searchProperties, 0, 0, SingleRoomListCheck, (val) => {
				Debug.Log ("ListRoomsError:" + val.ErrorCode);
			});
		} else {
			DataManager.Instance.Client.Multiplayer.ListRooms (RoomType, searchProperties, 0, 0, SingleRoomListCheck, (val) => {
				Debug.Log ("ListRoomsError:" + val.ErrorCode);
				if((int)val.ErrorCode == TooManyRequestsErrorCode){
					Protocol.RltSingleRoomMatchResult singleRoomMatchResult = new Protocol.RltSingleRoomMatchResult ();
					singleRoomMatchResult.EntryFee = 0;
					singleRoomMatchResult.Rlt = "Faild";
					singleRoomMatchResult.handler ();
				}
			});
		}
	}

	/// <summary>
	/// In tutorial mode nothing is sent.
	/// </summary>
	public void SendMsg(ReqProtocolBase req){
		if (DataManager.Instance.GameType != GameType.TutorialMode)
			req.SendMsg (connection);
	}

	/// <summary>
	/// With a live connection this only unpauses games against a player, because for AI games
	/// WaitForReconnect does that. Otherwise it rejoins the saved room id.
	/// </summary>
	public void ReConnect ()
	{
		if (connection != null && connection.Connected) {
			if (!NewGameManager.Instance.PlayWithAI) {
				NewGameManager.Instance.GamePause = false;
				PlayerIODataBaseServerSessionManager.Instance.handleRoomDisconnectRunning = false;
			}
			return;
		}
		if(DataManager.Instance.GameType != GameType.Offline8Ball && DataManager.Instance.GameType != GameType.OfflineSnooker && DataManager.Instance.GameType != GameType.OffLineSidePocket && DataManager.Instance.GameType != GameType.TutorialMode){
			// The first letter of the saved type restores the mode, for example "ESingle0" gives
			// 'E' and so SingleOnline8Ball. The offline and tutorial modes are left unchanged.
			if(PlayerPrefs.GetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomType")[0] == 'E'){
				DataManager.Instance.GameType = GameType.SingleOnline8Ball;
			} else if(PlayerPrefs.GetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomType")[0] == 'S'){
				DataManager.Instance.GameType = GameType.SingleOnlineSnooker;
			} else if(PlayerPrefs.GetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomType")[0] == 'N'){
				DataManager.Instance.GameType = GameType.SingleOnLineSidePocket;
			}
		}

		DataManager.Instance.Client.Multiplayer.JoinRoom (PlayerPrefs.GetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomId"), null, SingleRoomConnectSuccess, RoomConnectError);
	}

	/// <summary>
	/// With no rooms listed, it creates a visible room carrying score, level and, for fee types,
	/// fee data, then joins it.
	/// </summary>
	void SingleRoomListCheck (RoomInfo[] rooms)
	{
		if (rooms.Length == 0) {
			Dictionary<string, string> searchProperties = new Dictionary<string, string> ();
			searchProperties ["count"] = "1";
			searchProperties ["score"] = PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Score.ToString ();
			searchProperties ["level"] = PlayerDataManager.Instance.currRoledata.userbase.Level.ToString ();
			if (tmpRoomType == "ESingle0" || tmpRoomType == "SSingle0") {
				searchProperties ["fee"] = MathHelper.Instance.log10(PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins).ToString ();
			}
			// The type and id are saved once JoinRoom has started, before its result is known.
			DataManager.Instance.Client.Multiplayer.CreateRoom (null, tmpRoomType, true, searchProperties, (string roomID) => {
				DataManager.Instance.Client.Multiplayer.JoinRoom (roomID, null, SingleRoomConnectSuccess, RoomConnectError);

				PlayerPrefs.SetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomType", tmpRoomType);
				PlayerPrefs.SetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomId", roomID);
			}, RoomConnectError);
			return;
		}

		// tmpIndex starts as a large sentinel. Rooms without a "level" entry are skipped, so if
		// none have one, room 0 is joined.
		int listIndex = 0;
		int tmpIndex = 10000;
		// Example: at player level 10, rooms at levels 14 and 7 give differences of 4 and 3, so
		// room 1 is chosen.
		for (int i = 0; i < rooms.Length; i++) {
			if (rooms [i].RoomData.ContainsKey ("level")) {
				int tmp = Mathf.Abs (int.Parse (rooms [i].RoomData ["level"]) - PlayerDataManager.Instance.currRoledata.userbase.Level);
				if (tmp < tmpIndex) {
					tmpIndex = tmp;
					listIndex = i;
				}
			}
		}

		PlayerPrefs.SetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomType", tmpRoomType);
		PlayerPrefs.SetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomId", rooms [listIndex].Id);
		DataManager.Instance.Client.Multiplayer.JoinRoom (rooms [listIndex].Id, null, SingleRoomConnectSuccess, RoomConnectError);
	}

	/// <summary>
	/// Closes any earlier connection, then clears the pause and the shared guard, which ends a
	/// recovery.
	/// </summary>
	void SingleRoomConnectSuccess(Connection connection){
		if (this.connection != null) {
			this.connection.Disconnect ();
		}
		this.connection = connection;
			NewGameManager.Instance.GamePause = false;
			PlayerIODataBaseServerSessionManager.Instance.handleRoomDisconnectRunning = false;
		connection.OnMessage += HandleRoomMessage;
		connection.OnDisconnect += HandleRoomDisconnect;
	}

	/// <summary>
	/// In a started, paused match against a player, both warning buttons end the game and request a
	/// deliberate disconnect from the database manager.
	/// </summary>
	void RoomConnectError(PlayerIOError error)
	{
		if (!NewGameManager.Instance.PlayWithAI && NewGameManager.Instance.GameStarted && NewGameManager.Instance.GamePause) {
			WarnningStruct disconnectWarnningUI = new WarnningStruct (string.Empty, JsonManager.Instance.languageConfigure [679], delegate {
				NewGameManager.Instance.GamePause = false;
				NewGameManager.Instance.GameStarted = false;
				PlayerIODataBaseServerSessionManager.Instance.handleRoomDisconnectRunning = false;
				PlayerIODataBaseServerSessionManager.Instance.Disconnect ();
				UIManager.Instance.Hide ("WarnningUI");
			}, delegate {
				NewGameManager.Instance.GamePause = false;
				NewGameManager.Instance.GameStarted = false;
				PlayerIODataBaseServerSessionManager.Instance.handleRoomDisconnectRunning = false;
				PlayerIODataBaseServerSessionManager.Instance.Disconnect ();
			}, 1, 0);
				
			WarnningUI.AddWarnning (disconnectWarnningUI);
		} else {
			// Otherwise only the saved room id is cleared.
			PlayerPrefs.SetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomId", string.Empty);
		}
	}

	void HandleRoomMessage(object sender, PlayerIOClient.Message m){
		lock (msgQueue) {
			msgQueue.Enqueue (m);
		}
	}

	/// <summary>
	/// The database manager's guard is shared, so a drop that is already being handled there is
	/// ignored here.
	/// </summary>
	void HandleRoomDisconnect(object sender, string msg){
		if (PlayerIODataBaseServerSessionManager.Instance.handleRoomDisconnectRunning) {
			return;
		}
		PlayerIODataBaseServerSessionManager.Instance.handleRoomDisconnectRunning = true;
		// Only an active, unfinished match against a player is paused and rejoined. The guard
		// stays set until SingleRoomConnectSuccess or a warning button clears it.
		if (NewGameManager.Instance.GameStarted && !NewGameManager.Instance.GameOver && !NewGameManager.Instance.PlayWithAI) {
			NewGameManager.Instance.IsDisconnect = true;
			NewGameManager.Instance.GamePause = true;
			ReConnect ();
		} else {
			NewGameManager.Instance.IsDisconnect = false;
			PlayerIODataBaseServerSessionManager.Instance.handleRoomDisconnectRunning = false;
		}
		
	}

	/// <summary>
	/// Creates a room that is not listed, joins it and reports the new id over the match-room
	/// connection. A failure closes the match room and clears the saved id.
	/// </summary>
	public void CreateRoom(string RoomType){
		tmpRoomType = RoomType;
		DataManager.Instance.Client.Multiplayer.CreateRoom (null, tmpRoomType, false, null, (string roomID) => {
			DataManager.Instance.Client.Multiplayer.JoinRoom (roomID, null, SingleRoomConnectSuccess, (value) => {
				Debug.Log ("Match faild");
				PlayerIOMatchRoomSessionManager.Instance.Disconnect ();
				PlayerPrefs.SetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomId", string.Empty);
			});
			// Sent as soon as the join has started, not after it completes.
			PlayerIOMatchRoomSessionManager.Instance.SendMsg (new Protocol.SyncCreateRoomSuccess (roomID));

			PlayerPrefs.SetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomType", tmpRoomType);
			PlayerPrefs.SetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomId", roomID);
		}, (value) => {
			Debug.Log ("Match faild");
			PlayerIOMatchRoomSessionManager.Instance.Disconnect ();
			PlayerPrefs.SetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomId", string.Empty);
		});
	}

	/// <summary>
	/// The type and id are saved before joining, and a failed join clears only the id.
	/// </summary>
	public void JoinRoom(string RoomType, string RoomId){
		tmpRoomType = RoomType;
		PlayerPrefs.SetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomType", tmpRoomType);
		PlayerPrefs.SetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomId", RoomId);
		DataManager.Instance.Client.Multiplayer.JoinRoom (RoomId, null, SingleRoomConnectSuccess, (value) => {
			Debug.Log ("Match faild");
			PlayerPrefs.SetString (PlayerDataManager.Instance.currRoledata.serverID+"RoomId", string.Empty);
		});
	}
}
