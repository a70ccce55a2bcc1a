/*
 * Keeps the player's "MyRoom" connection to the game server open and recovers when it drops.
 * CreateDataBaseConnection creates a room and then joins it, and both steps report failure to
 * RoomConnectError. Every drop goes through HandleRoomDisconnect, which is guarded by
 * handleRoomDisconnectRunning so that only one recovery runs at a time. IWantToDisconnect chooses
 * the outcome: when it is false the game is paused and WaitForReconnect reopens the room, and when
 * it is true the server session is closed and the GameStart scene loads. The room managers clear
 * the same guard once their own reconnect succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using PlayerIOClient;
using UnityEngine.SceneManagement;
using Facebook.Unity;


public class PlayerIODataBaseServerSessionManager : MonoBehaviour
{
	private PlayerIOClient.Message tmpMsg;
	private uint tmpI;
	private object tmpObj;
	private System.Type tmpType;
	private PropertyInfo[] tmpPropertys;
	private string tmpRoomType;
	private int tmpMsgType;
	/// <summary>
	/// Set by the first Awake only, so later copies of this component never replace it.
	/// </summary>
	public static PlayerIODataBaseServerSessionManager Instance = null;
	public ClientMyRoom MyRoom = new ClientMyRoom ();
	private Queue<PlayerIOClient.Message> msgQueue = new Queue<PlayerIOClient.Message> ();
	/// <summary>
	/// Marks the next drop as deliberate, which sends HandleRoomDisconnect down its teardown path
	/// instead of reconnecting. It is cleared in Awake and after every successful join.
	/// </summary>
	private bool IWantToDisconnect;

	private Connection connection;
	private WaitForSeconds waitP2 = new WaitForSeconds (2f);
	/// <summary>
	/// Reports false until a join has stored a connection.
	/// </summary>
	public bool Connected{
		get {
			if (connection == null)
				return false;
			return connection.Connected;
		}
	}
	float lastConnectedTime;
	/// <summary>
	/// Public so the match-room and game-room managers can clear it when their reconnect succeeds.
	/// While it is true, further disconnect events are ignored.
	/// </summary>
	public bool handleRoomDisconnectRunning;

	void Awake(){
		if (Instance != null)
			return;
		IWantToDisconnect = false;
		Instance = this;
		handleRoomDisconnectRunning = false;
	}

	void OnDestroy ()
	{
		if (connection != null)
			connection.Disconnect ();
	}

	public void SendMsg (ReqProtocolBase req)
	{
		req.SendMsg (connection);
	}

	/// <summary>
	/// Stores OnSuccess in callEvent, creates a room of type "MyRoom" with a null room id, then
	/// joins the id the server returns. After the join it keeps the connection, hooks message and
	/// disconnect handlers and runs OnSuccess. A failure in either step goes to RoomConnectError.
	/// </summary>
	public void CreateDataBaseConnection (PlayerIOClient.Callback OnSuccess)
	{
		callEvent = OnSuccess;
		tmpRoomType = "MyRoom";
		DataManager.Instance.Client.Multiplayer.CreateRoom (null, tmpRoomType, true, null, (string roomID) => {
			DataManager.Instance.Client.Multiplayer.JoinRoom (roomID, null, (Connection connection) => {
				this.connection = connection;
				connection.OnMessage += HandleRoomMessage;
				connection.OnDisconnect += HandleRoomDisconnect;
				OnSuccess ();
				// This flag is cleared only after OnSuccess has run, so a deliberate-disconnect
				// mark stays set until a join actually succeeds.
				IWantToDisconnect = false;
			}, RoomConnectError);
		}, RoomConnectError);
	}

	/// <summary>
	/// Retries the room after a connect error. Without a client it falls back to
	/// CompleteDisconnected.
	/// </summary>
	void WaitForLogin(){
		if (DataManager.Instance.Client == null) {
			CompleteDisconnected ();
			return;
		}
		// The old callback is copied before CreateDataBaseConnection overwrites callEvent with the
		// lambda below. Without the copy, the lambda would call itself.
		PlayerIOClient.Callback  tempCallBack = callEvent;

		CreateDataBaseConnection (()=>{
			tempCallBack();
			if (UIManager.Instance.ContainsUI ("Loading")) {
				UIManager.Instance.DestroyUI ("Loading");
			}
			NewGameManager.Instance.IsDisconnect = false;
		});
	}

	/// <summary>
	/// Records the error in analytics and removes the Loading UI. A player who is not logged in
	/// gets the login-failed screen. A logged-in player gets a warning whose first button retries
	/// through WaitForLogin and whose second button logs out.
	/// </summary>
	void RoomConnectError(PlayerIOError error)
	{
		AnalyticsManager.Instance.CustomEvent("error", "connect", "myroom", 1);
		if (UIManager.Instance.ContainsUI ("Loading")) {
			UIManager.Instance.DestroyUI ("Loading");
		}
		NewGameManager.Instance.IsDisconnect = false;
			if (DataManager.Instance.LoginState != LoginType.IN) {
				if (UIManager.Instance.ContainsUI ("LoginUI")) {
					(UIManager.Instance.GetUI ("LoginUI") as LoginUI).HideBtn ();
				}
				UIManager.Instance.CreateUI ("LoginFailedUI");
				(UIManager.Instance.GetUI ("LoginFailedUI") as LoginFailedUI).Init (JsonManager.Instance.languageConfigure [490], JsonManager.Instance.languageConfigure [503]);
			} else {
				WarnningStruct disconnectWarnningUI = new WarnningStruct (string.Empty, JsonManager.Instance.languageConfigure [503], delegate {
					WaitForLogin ();
					UIManager.Instance.Hide ("WarnningUI");
					NewGameManager.Instance.IsDisconnect = true;
					if(!SceneManager.GetActiveScene ().name.Equals ("PhysicsTest")){
						if(!SceneManager.GetActiveScene ().name.Equals ("Snooker")){
							UIManager.Instance.CreateUI ("Loading");
							(UIManager.Instance.GetUI ("Loading") as DataLoading).SetLoadingString (JsonManager.Instance.languageConfigure [513]);
						}
					}
					AnalyticsManager.Instance.CustomEvent("number", "disconnect_ok", "all", 1);
				}, delegate {
					UIManager.Instance.Hide ("WarnningUI");
					// Each login channel is reset to None, and a Google login is also signed out
					// of its SDK first.
					if (PlayerPrefs.GetInt ("loginChannel") == (int)Channel.Custom) {
					PlayerPrefs.SetInt ("loginChannel", (int)Channel.None);
					} else if (PlayerPrefs.GetInt ("loginChannel") == (int)Channel.Facebook) {
					PlayerPrefs.SetInt ("loginChannel", (int)Channel.None);
					} else if (PlayerPrefs.GetInt ("loginChannel") == (int)Channel.Google) {
						GoogleAndAppStroeSDKBinding.LogOut ();
						PlayerPrefs.SetInt ("loginChannel", (int)Channel.None);
					} else if (PlayerPrefs.GetInt ("loginChannel") == (int)Channel.Apple) {
					PlayerPrefs.SetInt ("loginChannel", (int)Channel.None);
					}

					// The intent flag is set and the guard cleared before the call, so
					// HandleRoomDisconnect is not skipped and takes the return-to-GameStart path.
					IWantToDisconnect = true;
					handleRoomDisconnectRunning = false;
					NewGameManager.Instance.GamePause = false;
					HandleRoomDisconnect (null, null);
					AnalyticsManager.Instance.CustomEvent("number", "disconnect_X", "all", 1);
				}, 1, 0);

				WarnningUI.AddWarnning (disconnectWarnningUI);
			}

		LogHelper.Instance.Log ("Error Joining Room: " + error);
	}

	void HandleRoomMessage(object sender, PlayerIOClient.Message m){
		msgQueue.Enqueue (m);
	}

	/// <summary>
	/// Used when there is no client to reconnect with. Both buttons tear the session down the same
	/// way, and only the first one also hides the warning.
	/// </summary>
	public void CompleteDisconnected(){
		if (UIManager.Instance.ContainsUI ("Loading")) {
			UIManager.Instance.DestroyUI ("Loading");
		}
		NewGameManager.Instance.IsDisconnect = false;

		WarnningStruct disconnectWarnningUI = new WarnningStruct (string.Empty, JsonManager.Instance.languageConfigure [679], delegate {
			handleRoomDisconnectRunning = false;
			NewGameManager.Instance.GamePause = false;
			IWantToDisconnect = true;
			HandleRoomDisconnect (null, null);
			UIManager.Instance.Hide ("WarnningUI");
			AnalyticsManager.Instance.CustomEvent("number", "disconnect_ok", "all", 1);
		}, delegate {
			handleRoomDisconnectRunning = false;
			NewGameManager.Instance.GamePause = false;
			IWantToDisconnect = true;
			HandleRoomDisconnect (null, null);
			AnalyticsManager.Instance.CustomEvent("number", "disconnect_X", "all", 1);
		}, 1, 0);
			
		WarnningUI.AddWarnning (disconnectWarnningUI);
	}

	/// <summary>
	/// Reopens MyRoom, then restores the match according to the active scene and game type.
	/// </summary>
	void WaitForReconnect(){
		if (DataManager.Instance.Client == null) {
			CompleteDisconnected ();
			return;
		}
		CreateDataBaseConnection (()=>{
			if(SceneManager.GetActiveScene ().name.Equals("PhysicsTest") || SceneManager.GetActiveScene ().name.Equals("Snooker") || SceneManager.GetActiveScene ().name.Equals("SideScene")){
				
				if (DataManager.Instance.GameType != GameType.TutorialMode) {
					if (NewGameManager.Instance.PlayWithAI) {
						// pauseLastTime is set when the drop is handled. For example, a drop at
						// t=100 and a reconnect at t=170 gives 70 > 60, so the AI match is
						// abandoned to GameStart.
						if (Time.time - pauseLastTime > 60) {
							GameScenesManager.Instance.LoadScene ("GameStart", (System.Action)(() => {
							}));
						} else {
							// Restarts only an unfinished online match of the current type. The AI
							// flag is true only for 8-ball or snooker when that server reports an
							// AI opponent.
							if ((DataManager.Instance.GameType == GameType.SingleOnline8Ball && !ClientServer.Instance.Finished) || (DataManager.Instance.GameType == GameType.SingleOnlineSnooker && !SnookerClientServer.Instance.Finished) || (DataManager.Instance.GameType == GameType.SingleOnLineSidePocket && !SideClientServer.Instance.Finished)) {
								SendMsg (new Protocol.ReqPlayWithAIStart (ClientServer.Instance.RoomID, DataManager.Instance.GameType == GameType.SingleOnlineSnooker));
								SendMsg (new Protocol.ReqReconnectPlayWithAI ((DataManager.Instance.GameType == GameType.SingleOnline8Ball && ClientServer.Instance.IsAI ()) || (DataManager.Instance.GameType == GameType.SingleOnlineSnooker && SnookerClientServer.Instance.IsAI ())));
							}
						}
						NewGameManager.Instance.GamePause = false;
						handleRoomDisconnectRunning = false;
					} else {
						// In a match against a player, the game-room manager rejoins, and on
						// success it clears the pause and the guard.
						PlayerIORoomSessionManager.Instance.ReConnect ();
					}
				}else {
					NewGameManager.Instance.GamePause = false;
					handleRoomDisconnectRunning = false;
				}
			}else {
					NewGameManager.Instance.GamePause = false;
					handleRoomDisconnectRunning = false;
			}
			if (UIManager.Instance.ContainsUI ("Loading")) {
				UIManager.Instance.DestroyUI ("Loading");
			}
			NewGameManager.Instance.IsDisconnect = false;
		});
	}

	/// <summary>
	/// Reached both from the connection's OnDisconnect event and from direct calls with null
	/// arguments.
	/// </summary>
	void HandleRoomDisconnect(object sender, string msg){
		if (handleRoomDisconnectRunning) {
			return;
		}
		// Stays true throughout a reconnect until a success or a warning button clears it.
		handleRoomDisconnectRunning = true;
		if (!IWantToDisconnect) {
			if (!string.IsNullOrEmpty (msg)) {
				AnalyticsManager.Instance.CustomEvent ("error", "disconnect", msg, 1);
			}

			pauseLastTime = Time.time;
			NewGameManager.Instance.GamePause = true;
			NewGameManager.Instance.IsDisconnect = true;
			// The Loading overlay is not shown in the PhysicsTest or Snooker scenes.
			if(!SceneManager.GetActiveScene ().name.Equals ("PhysicsTest")){
				if(!SceneManager.GetActiveScene ().name.Equals ("Snooker")){
					UIManager.Instance.CreateUI ("Loading");
					(UIManager.Instance.GetUI ("Loading") as DataLoading).SetLoadingString (JsonManager.Instance.languageConfigure [513]);
				}
			}
			WaitForReconnect ();
		} else {
			PlayerIOServerSessionManager.Instance.Disconnect ();
			handleRoomDisconnectRunning = false;
			GameScenesManager.Instance.LoadScene ("GameStart", (System.Action)(() => {
				if(UIManager.Instance.ContainsUI ("MainBG")){
					(UIManager.Instance.GetUI ("MainBG") as MainBG).ShowDefalutBG ();
				}
			}));
		}
	}

	/// <summary>
	/// With a live connection, the drop event will call HandleRoomDisconnect. Otherwise it is
	/// called directly so that the teardown still happens.
	/// </summary>
	public void Disconnect(){
		if (connection != null && connection.Connected) {
			IWantToDisconnect = true;
			connection.Disconnect ();
		} else {
			IWantToDisconnect = true;
			HandleRoomDisconnect (null, null);
		}
	}



	/// <summary>
	/// The last success callback passed to CreateDataBaseConnection, which WaitForLogin reruns.
	/// </summary>
	private Callback callEvent;

	/// <summary>
	/// Time.time at the last handled drop, compared against the 60-second limit in
	/// WaitForReconnect.
	/// </summary>
	private float pauseLastTime;
}
