using UnityEngine;

/// <summary>
/// 行为状态点
/// </summary>
public class EventState
{
	///第一次进入
	public const long FIRST_IN = 1L;
	
	///第一小局赢
	public const long WIN_FIRST = 2L;
	
	///第一小局输
	public const long LOSE_FIRST = 4L;
	
	///开始第二局
	public const long ENTER_SECONDGAME = 8L;
	
	///android授权进入
	public const long FROM_FACEBOOK = 16L;
	
	///Android游客模式进入
	public const long FROM_GUEST = 32L;
	
	///播放广告 参数：广告位置
	public const long PLAY_ADS = 64L;
	
	///进入登录后奖励
	public const long REWARD_FROMSIGNIN = 128L;
	
	///捕捉方向线
	public const long FINE_DIRECTION = 256L;
	
	///进入8球后击球
	public const long EIGHTBALL_HALFSHOT = 512L;
	
	///出力按钮下拉
	public const long PRESS_BOTTOM = 1024L;
	
	///出力按钮上拉
	public const long PRESS_TOP = 2048L;
	
	///完成一局对战
	public const long FINISH_GAME = 4096L;
	
	///调整球杆角度
	public const long ANGLE_SLOP = 8192L;	
	
	///球杆击球了相关次数
	public const long SHOTBUTTON = 16384L;
	
	///主动结束游戏回到主界面
	public const long END_BACK = 32768L;
	
	///认输退出
	public const long GIVEUP = 65536L;
	
	///赢了
	public const long JUSTWIN = 131072L;
	
	///输了
	public const long JUSTLOSE = 262144L;

	///Facebook登录的标记, PopupOfflineUI 与 PopupFriendUI 读取
	public const long FIRST_LOGIN_FACEBOOK = 524288L;
	public const long FIRST_LOGIN_FACEBOOK_NEW = 1048576L;
	public const long FACEBOOK_ALREADY_LOGIN_NEW = 2097152L;
}
