/*
 * Records of the bundled tables under Resources/Json/ that JsonManager reads with JsonUtility, so
 * every value is a public field. Fields named Name, Title, Des, Info ... hold indexes into the
 * language table.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One cue (CuesList). Force..Trace are stats 0-10; Color 0 is plain, 1-3 see BaseUI.eCueColor.
/// </summary>
[Serializable]
public class CueConfigure
{
	public int ID;
	public int Name;
	public int Color;
	public int Force;
	public int Aim;
	public int Spin;
	public int Time;
	public int Trace;
	public int CostCoins;
	public int CostCash;
	public int ChargeCost;
	public int OpenLevel;
}

/// <summary>
/// Cue ids on each tab of the cue shop.
/// </summary>
[Serializable]
public class CuesShopConfigure
{
	public List<int> CoinsTabID;
	public List<int> JewelsTabID;
	public List<int> TreasureTabID;
}

/// <summary>
/// A jewel pack: store product id, jewels, extra percent shown, VIP points and the price.
/// </summary>
[Serializable]
public class CashShopConfigure
{
	public string ProductID;
	public int DefaultCash;
	public int Extra;
	public int VIP_Exp;
	public float Price;
}

/// <summary>
/// A coin pack bought with jewels.
/// </summary>
[Serializable]
public class CoinsShopConfigure
{
	public int DefaultCoins;
	public float Price;
}

/// <summary>
/// One VIP level: the points that reach it and its multipliers.
/// </summary>
[Serializable]
public class VIPConfigure
{
	public int NeedPoint;
	public float VIPBonus;
	public float GoldCoinsPurchase;
	public float JewelsPurchase;
	public float FreeGoldCoins;
	public float ExpBonus;
}

/// <summary>
/// One room of a single-match list. RoomType is a letter for the game (E 8-ball, S snooker,
/// N side pocket), "Single" and the room id.
/// </summary>
[Serializable]
public class SingleRoomUIInfoConfigure
{
	public string RoomType;
	public int Entryfee;
	public int Level;
	public int CupId;
	public int WillcupID;
	public int Des;
	public int RulesType;
	public int CityName;
	public string UIBg;
	public string Table;
	public bool Chest;
}

[Serializable]
public class RankConfigure
{
}

/// <summary>
/// A cup; RingID equals its place in the list.
/// </summary>
[Serializable]
public class RingConfigure
{
	public int RingID;
	public int RingName;
	public int RingMaxProgress;
}

/// <summary>
/// One talent track, in ClientMyRoom.TechName order. NeedPoints are the cumulative points of each
/// level; Effect and MinEffect are the bonus at each level.
/// </summary>
[Serializable]
public class TechnologyConfigure
{
	public int Name;
	public int Info;
	public int SkillType;
	public int SkillInfo;
	public int CueInfo;
	public string Icon;
	public string Box1Icon;
	public string Box2Icon;
	public string Cue2Icon;
	public string SkillIcon;
	public int Cue2;
	public float[] Effect;
	public float[] MinEffect;
	public int[] NeedPoints;
}

/// <summary>
/// An achievement page: its type and the achievement ids on it.
/// </summary>
[Serializable]
public class AchievementConfigure
{
	public int Type;
	public string[] Array;
}

/// <summary>
/// A box pack: how many boxes, for how many jewels.
/// </summary>
[Serializable]
public class ShopTreasureConfigure
{
	public int Num;
	public int Price;
}

/// <summary>
/// A tile of the 2D main menu. Channel 1 tiles are hidden once the player is signed in socially.
/// </summary>
[Serializable]
public class Main2DMenuConfigure
{
	public string UIName;
	public string IconName;
	public int Title;
	public bool Unlock;
	public int Channel;
}

/// <summary>
/// Payout odds of the slot machine's symbols.
/// </summary>
[Serializable]
public class SlotsConfigure
{
	public List<float> odds;
}

[Serializable]
public class DemoJson
{
}

/// <summary>
/// A social request as read back from the SDK; to is a comma-separated list of user ids.
/// </summary>
[Serializable]
public class RequestTo
{
	public string to;
}
