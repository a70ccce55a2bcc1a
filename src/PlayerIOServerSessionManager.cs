/*
 * Keeps one scene object that holds the server address and game IDs set in the Inspector, and
 * passes them to a PlayerIOConnector for every login path. Awake claims the static Instance, runs
 * MsgType.Init and creates the connector, so Awake must have run before State, any login method or
 * Reconnect is used. The email and account logins save the credentials they were given. Reconnect
 * replays the same login with those credentials, choosing the path by
 * DataManager.Instance.LoginChannel.
 */
using UnityEngine;

public class PlayerIOServerSessionManager : MonoBehaviour {
	/// <summary>
	/// 游戏管理平台上为这个游戏分配的ID，运行时只读
	/// </summary>
	public string GameID;
	
	
	/// <summary>
	/// 游戏管理平台上为这个游戏的连接分配的ID，运行时只读
	/// </summary>
	public string ConnectionID;
	
	
	/// <summary>
	/// 连接目标服务器的IP，运行时只读
	/// </summary>
	public string IP;
	
	
	/// <summary>
	/// 连接目标服务器的端口，运行时只读
	/// </summary>
	public int Port;
	
	/// <summary>
	/// 玩家Id
	/// </summary>
	string uid;
	
	/// <summary>
	/// 玩家密码
	/// </summary>
	string psw;
	
	/// <summary>
	/// 连接服务器使用的连接对象
	/// </summary>
	private PlayerIOConnector connector;

	public static PlayerIOServerSessionManager Instance = null;

	/// <summary>
	/// 获取连接状态
	/// </summary>
	/// <value>连接状态</value>
	public ConnectState State
	{
		get { return connector.State; }
	}

	/// <summary>
	/// 初始化，只执行一次
	/// </summary>
	private void Awake()
	{
		// A duplicate instance returns here without creating a connector, so only the object held
		// in Instance can read State or connect.
		if (Instance != null)
			return;
		Instance = this;

		MsgType.Init();
        
		connector = new PlayerIOConnector();
	}
	
	/// <summary>
	/// 连接目标服务器
	/// </summary>
	/// <param name="uid">玩家Id</param>
	/// <param name="psw">玩家密码</param>
	public void Connect( string uid , string psw)
	{
		
		// Unlike the other login methods, this one does not save uid and psw, so Reconnect keeps
		// whatever credentials the last email or account login stored.
		connector.Connect( uid, psw, GameID, ConnectionID, IP, Port );
	}
	
	/// <summary>
	/// 邮箱登录
	/// </summary>
	/// <param name="email"></param>
	/// <param name="psw"></param>
	public void ConnectWithEmail(string email, string psw)
	{
		uid = email;
		this.psw = psw;
		
		connector.ConnectWithEmail(email, psw, GameID, ConnectionID, IP, Port);
	}
	
	/// <summary>
	/// 邮箱注册
	/// </summary>
	/// <param name="uid"></param>
	/// <param name="psw"></param>
	/// <param name="email"></param>
	public void Register(string uid, string psw, string email)
	{
		this.uid = email;
		this.psw = psw;
		
		connector.Register(uid, psw, email, GameID, ConnectionID, IP, Port);
	}
	
	/// <summary>
	/// 账号直接登录(loginType=1)
	/// </summary>
	/// <param name="uid"></param>
	/// <param name="psw"></param>
	public void RegisterAndLogin(string uid, string psw)
	{
		this.uid = uid;
		this.psw = psw;
		
		// The fixed connection ID "newfb" is used here instead of the Inspector's ConnectionID,
		// and Reconnect uses the same literal.
		connector.RegisterAndLogin(uid, psw, GameID, "newfb", IP, Port);
	}
	
	/// <summary>
	/// 断开连接
	/// </summary>
	public void Disconnect()
	{
		if ( connector != null )
		{
			connector.Disconnect();
		}
		// The login state becomes OUT even when there is no connector to disconnect.
		DataManager.Instance.LoginState = LoginType.OUT;
	}
	
	/// <summary>
	/// 重连，使用保存的玩家Id和密码重新连接到同一个服务器。
	/// </summary>
	public void Reconnect()
	{
		DataManager.Instance.Client = null;
		connector.State = ConnectState.DisConnected;
		// LoginChannel 0 repeats the email login; any other value repeats the account login. Both
		// run after Client is cleared and the state is forced to DisConnected.
		if(DataManager.Instance.LoginChannel==0)
		{
			connector.ConnectWithEmail(uid, psw, GameID, ConnectionID, IP, Port);
		}
		else
		{
			connector.RegisterAndLogin(uid, psw, GameID, "newfb", IP, Port);
		}
	}
	
}
