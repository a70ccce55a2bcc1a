/*
 * The game's shared enums and constants: game modes, login and connection states, login channels,
 * store channels, the server feature switches, tip placement and the menu layout.
 */

/// <summary>
/// The mode being played; DataManager.GameType holds the current one.
/// </summary>
public enum GameType
{
	Offline8Ball,
	OfflineSnooker,
	OffLineSidePocket,
	SingleOnline8Ball,
	SingleOnlineSnooker,
	SingleOnLineSidePocket,
	TutorialMode,
	Offline,
	OfflineChinesePool,
}

/// <summary>
/// DataManager.LoginState: OUT until the server id arrives (IN), Offline when the player chose to
/// play without an account.
/// </summary>
public enum LoginType
{
	OUT,
	IN,
	Offline,
	OfflineTest,
}

/// <summary>
/// State of the PlayerIO connection kept by PlayerIOConnector.
/// </summary>
public enum ConnectState
{
	DisConnected,
	CONNECTING,
	CONNECTED,
}

/// <summary>
/// Values stored under the PlayerPrefs key "loginChannel" (the same numbers as
/// DataManager.LoginChannel_*); None is outside them, so the next start logs in by no channel.
/// </summary>
public enum Channel
{
	None = -1,
	Custom = 0,
	Facebook = 1,
	Google = 2,
	Apple = 3,
}

/// <summary>
/// Store build; its name is the VersionConf record key.
/// </summary>
public enum ChannelType
{
	IOSNormal,
	Android8ball,
	Test,
}

/// <summary>
/// Bits of VersionConf.SwitchMask.
/// </summary>
public enum ServerSwitchMask : long
{
	CUE_PRICE_SWITCH = 1,
	FIX_PHYSICS_BUG_SWITCH = 2,
	SNOOKER_DEFAULT_SWITCH = 4,
	FIX_FLOAT_USE_ROUND_SWITCH = 8,
	FIX_PHYSICS_BUG_SWITCH2 = 16,
	INTERSTITIAL_ADS_FACEBOOK_FIRST = 32,
}

/// <summary>
/// Where ItemTipsUI puts its bubble relative to the pressed item; VIP is the VIP table tip.
/// </summary>
public enum ItemTipsMode
{
	UP,
	DOWN,
	VIP,
}

/// <summary>
/// Which main menu the menu scene shows: the 2D tiles, the 3D room carousel, or the offline menu.
/// </summary>
public enum UIPanelType
{
	UIType_2D,
	UIType_3D,
	Offline,
}

/// <summary>
/// Indexes into JsonManager.technologyConfigure, in ClientMyRoom.TechName order.
/// </summary>
public static class ConstTech
{
	/// <summary>
	/// The Coins track, which lowers the game fee.
	/// </summary>
	public const int AGENT = 6;
}
