/*
 * Holds process-wide session and match values: the PlayerIO client, the game type, the login
 * channel, configuration, and cue and ball inputs. The cue and white-ball setters send a room sync
 * message only when IsMyTurn is true, while the SetXFromServer methods write the backing field
 * alone so that values received from the other side are not sent back.
 */
using PlayerIOClient;
using Protocol;
using UnityEngine;

public class DataManager
{
    public UIPanelType uiPanelType;
    // An online type until a mode is picked, so a match saved before a restart is rejoined as its room's type.
    public GameType GameType = GameType.SingleOnline8Ball;
	private static DataManager _instance;
    /// <summary>
    /// ClientServer skips the PlayerIO match-start request while this is null.
    /// </summary>
    public Client Client;             //PlayerIO连接对象
	
    /// <summary>
    /// The cue and ball setters send their sync messages only while this is true.
    /// </summary>
    private bool isMyTurn;
    public bool IsOldPlayer;
	public LevelGiftConfigure LevelGiftConfigure = new LevelGiftConfigure();	//等级礼包配置
    public float LeftTime = 10.0f;
    public float SyncTime = 0.2f;
    /// <summary>
    /// 球杆刻度系数
    /// </summary>
    public float CueSlopeScale = 80.0f;
    /// <summary>
    /// 球杆角度值
    /// </summary>
	private float cueSlopeValue;
    /// <summary>
    /// 球杆力度值
    /// </summary>
	private float cueForceValue;
	public VersionConf VersionConf = new VersionConf();
    /// <summary>
    /// 球杆旋转角度
    /// </summary>
    private Vector3 cuePivotAngles;
    /// <summary>
    /// 白球位置
    /// </summary>
	private Vector3 whiteBallPosition;
    /// <summary>
    /// 白球贴标位置
    /// </summary>
    private Vector3 ballPivotTrans;
    /// <summary>
    /// 球的位置
    /// </summary>
    public Vector3[] BallsPositions;
    /// <summary>
    /// Sent together with every BallPivotTrans change, so it should be set before the pivot.
    /// </summary>
    public float BallPivotRadius = 1.0f;

	//登陆渠道
    public int LoginChannel;
	/// <summary>
	/// These constants are the values compared against LoginChannel.
	/// </summary>
	public const int LoginChannel_Normal = 0;
	public const int LoginChannel_FB = 1;
	public const int LoginChannel_GG = 2;
	public const int LoginChannel_YK = 3;

    /// <summary>
    /// Defaults to true.
    /// </summary>
    public bool NetWorkAllsSleeping = true;

    public MultiplayerMatchAssets MatchAssets = new MultiplayerMatchAssets();

    /// <summary>
    /// 是否从比赛名次页面回来不显示广告
    /// </summary>
    public bool BackFromBattleAndNotShowAds;

	public string winnerID = "0";

	public SpecialActivityConf SpecialActivityConf = new SpecialActivityConf();	//限时活动配置

    public DataManager()
    {
    }

    public static DataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DataManager();
            }
            return _instance;
        }
    }

    public LoginType LoginState = LoginType.OUT;

    public bool IsMyTurn
    {
        get
        {
            return isMyTurn;
        }
        set
        {
            isMyTurn = value;
        }
    }

    public float CueSlopeValue
    {
        get
        {
            return cueSlopeValue;
        }
        set
        {
            cueSlopeValue = value;
            // Only the shooting side sends its slope, so the two sides do not overwrite each
            // other.
            if (isMyTurn)
            {
                PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.SyncCueSlopeValue(value));
            }
        }
    }
    /// <summary>
    /// AI球杆角度值
    /// </summary>
    /// <param name="slopeValue"></param>
    public void SetSlopeValueFromServer(float slopeValue)
    {
        // Writes the field directly, which skips the sync message the property setter would send.
        this.cueSlopeValue = slopeValue;
    }
    
	public float CueForceValue
    {
        get
        {
            return cueForceValue;
        }
        set
        {
            cueForceValue = value;
            if (isMyTurn)
            {
                PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.SyncCueForceValue(value));
            }
        }
    }
	public void SetForceValueFromServer(float forceValue)
	{
		// Writes the field directly, so a value received from the server is not sent back.
		cueForceValue = forceValue;			
	}
    /// <summary>
    /// Unlike the slope and force values, the pivot angles have no setter that writes the field
    /// alone.
    /// </summary>
    public Vector3 CuePivotAngles
    {
        get
        {
            return cuePivotAngles;
        }
        set
        {
            cuePivotAngles = value;
            if (isMyTurn)
            {
                PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.SyncCuePivotAngles(value));
            }
        }
    }

	//白球位置
	public Vector3 WhiteBallPosition
	{
		get
		{
			return whiteBallPosition;
		}
		set
		{
			whiteBallPosition = value;
		    if (IsMyTurn)
		    {
		        // The message carries the position together with a false flag.
		        PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.SyncWhiteBallPosition(value, false));
		    }
		}
	}

    /// <summary>
    /// 球贴标位置
    /// </summary>
    public Vector3 BallPivotTrans
    {
        get{
            return ballPivotTrans;
        }
        set
        {
            ballPivotTrans = value;
            if(IsMyTurn)
            {
                // The current BallPivotRadius is sent with each pivot change.
                PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.SyncBallPivotTransAndRadius(value, BallPivotRadius));
            }
        }
    }

    public void SetBallPivotTransFromServer(Vector3 position)
    {
        // Writes the field directly, so a received pivot is not sent back.
        ballPivotTrans = position;
    }

    private void Init()
    {

    }
}
