/*
 * The login transport behind PlayerIOServerSessionManager. Each login path signs in to PlayerIO;
 * once signed in, the account handshake runs: DataManager.Client is set, ClientMyRoom.Init loads
 * the account's server id, the "MyRoom" connection is made, VersionConf is loaded, a new
 * registration saves the nickname and avatar the register screen set, and ReqMyServerID loads
 * the profile, which moves DataManager.LoginState to IN. State becomes
 * CONNECTED only then. A failed sign-in or handshake shows LoginFailedUI.
 * Account and email users are PlayerIO simple users, so their connect user id is "simple" + uid
 * (the key ClientMyRoom.ReqBindProfile binds a social id under).
 */
using PlayerIOClient;

public class PlayerIOConnector
{
	public ConnectState State = ConnectState.DisConnected;
	private bool register;

	public void Connect(string uid, string psw, string gameID, string connectionID, string ip, int port)
	{
		State = ConnectState.CONNECTING;
		PlayerIOClient.PlayerIO.Connect(gameID, connectionID, uid, psw, null, OnConnected, OnConnectError);
	}

	public void ConnectWithEmail(string email, string psw, string gameID, string connectionID, string ip, int port)
	{
		State = ConnectState.CONNECTING;
		PlayerIOClient.PlayerIO.QuickConnect.SimpleConnect(gameID, email, psw, OnConnected, OnConnectError);
	}

	public void Register(string uid, string psw, string email, string gameID, string connectionID, string ip, int port)
	{
		State = ConnectState.CONNECTING;
		register = true;
		PlayerIOClient.PlayerIO.QuickConnect.SimpleRegister(gameID, uid, psw, email, OnConnected, OnConnectError);
	}

	/// <summary>
	/// Registers the account on first use and logs in to it on later ones.
	/// </summary>
	public void RegisterAndLogin(string uid, string psw, string gameID, string connectionID, string ip, int port)
	{
		State = ConnectState.CONNECTING;
		PlayerIOClient.PlayerIO.QuickConnect.SimpleRegister(gameID, uid, psw, null, OnConnected, delegate (PlayerIOError error)
		{
			if (error.ErrorCode == ErrorCode.UserExists)
			{
				PlayerIOClient.PlayerIO.QuickConnect.SimpleConnect(gameID, uid, psw, OnConnected, OnConnectError);
			}
			else
			{
				OnConnectError(error);
			}
		});
	}

	public void Disconnect()
	{
		State = ConnectState.DisConnected;
		register = false;
		DataManager.Instance.Client = null;
	}

	private void OnConnected(Client client)
	{
		DataManager.Instance.Client = client;
		PlayerIODataBaseServerSessionManager session = PlayerIODataBaseServerSessionManager.Instance;
		session.MyRoom.Init(client, delegate (bool success)
		{
			if (!success)
			{
				OnConnectError(null);
				return;
			}
			// A failed join is shown by the session manager's RoomConnectError.
			session.CreateDataBaseConnection(delegate
			{
				// The login goes on without a version record: VersionConf keeps its defaults.
				DataManager.Instance.VersionConf.Load(EndHandshake, delegate (PlayerIOError error) { EndHandshake(); });
			});
		});
	}

	private void EndHandshake()
	{
		if (register)
		{
			register = false;
			UserBase userbase = PlayerDataManager.Instance.currRoledata.userbase;
			PlayerIODataBaseServerSessionManager.Instance.MyRoom.SavePlayerNickName(userbase.NickName, userbase.IconUrl);
		}
		PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqMyServerID();
		State = ConnectState.CONNECTED;
	}

	private void OnConnectError(PlayerIOError error)
	{
		LogHelper.Instance.Log("Login failed: " + error);
		Disconnect();
		if (UIManager.Instance.ContainsUI("Loading"))
		{
			UIManager.Instance.DestroyUI("Loading");
		}
		if (UIManager.Instance.ContainsUI("LoginUI"))
		{
			(UIManager.Instance.GetUI("LoginUI") as LoginUI).HideBtn();
		}
		UIManager.Instance.CreateUI("LoginFailedUI");
		(UIManager.Instance.GetUI("LoginFailedUI") as LoginFailedUI).Init(JsonManager.Instance.languageConfigure[490], JsonManager.Instance.languageConfigure[503]);
	}
}
