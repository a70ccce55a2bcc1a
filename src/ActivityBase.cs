/*
 * The activities the server lists in ActivityList. Each one is a record of the Activity table keyed
 * by its id: type, name and des (language keys), and the fields of its kind. Times may be stored
 * as dates or as date strings. The player's progress on them (Count, Mark, LastSignTime) is filled
 * in later by RltActivityProgressInfo.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PlayerIOClient;

/// <summary>
/// Activity type codes, as stored in an activity's type field.
/// </summary>
public enum LTACTIVITY_TYPE
{
	Sign = 0,
	Gift = 1,
	Button = 2,
	NoButton = 3,
	Condition1 = 4,
	Condition2 = 5,
}

public static class ActivityType
{
	public const int Type_SignActivity = (int)LTACTIVITY_TYPE.Sign;
	public const int Type_AchieveCondition1 = (int)LTACTIVITY_TYPE.Condition1;
	public const int Type_AchieveCondition2 = (int)LTACTIVITY_TYPE.Condition2;
}

/// <summary>
/// Reward item types shown in sign-in and milestone cells (AssetType codes).
/// </summary>
public enum SignType
{
	Cue_8 = AssetType.CUEFRAGMENT,
	ACue_9 = AssetType.CUE,
}

public class ActivityBase
{
	public int id;
	public int type;
	public int name;
	public int des;

	public virtual void Read(DatabaseObject obj)
	{
		type = obj.GetInt("type");
		name = obj.GetInt("name", 0);
		des = obj.GetInt("des", 0);
	}

	protected static List<string> Strings(DatabaseObject obj, string key)
	{
		List<string> list = new List<string>();
		DatabaseArray arr = obj.GetArray(key);
		for (int i = 0; arr != null && i < arr.Count; i++)
			list.Add(arr.GetString(i));
		return list;
	}

	protected static List<int> Ints(DatabaseObject obj, string key)
	{
		List<int> list = new List<int>();
		DatabaseArray arr = obj.GetArray(key);
		for (int i = 0; arr != null && i < arr.Count; i++)
			list.Add(arr.GetInt(i));
		return list;
	}

	protected static DateTime Time(DatabaseObject obj, string key)
	{
		object v = obj[key];
		if (v is DateTime)
			return (DateTime)v;
		return v == null ? DateTime.MinValue : DateTime.Parse((string)v, CultureInfo.InvariantCulture);
	}
}

/// <summary>
/// Daily sign-in: the reward of each day in order. Count is -1 until the progress arrives.
/// </summary>
public class ActivitySign : ActivityBase
{
	public List<string> AssetsList;
	public int Count = -1;
	public DateTime LastSignTime;

	public override void Read(DatabaseObject obj)
	{
		base.Read(obj);
		AssetsList = Strings(obj, "AssetsList");
	}
}

/// <summary>
/// An activity open only between startTime and closeTime.
/// </summary>
public class LTActivityBase : ActivityBase
{
	public DateTime startTime;
	public DateTime closeTime;

	public override void Read(DatabaseObject obj)
	{
		base.Read(obj);
		startTime = Time(obj, "startTime");
		closeTime = Time(obj, "closeTime");
	}
}

/// <summary>
/// A picture without a button.
/// </summary>
public class LTNoButton : LTActivityBase
{
	public string Texture;

	public override void Read(DatabaseObject obj)
	{
		base.Read(obj);
		Texture = obj.GetString("Texture");
	}
}

/// <summary>
/// A picture with a button that opens the UI named ButtonOpenUIName.
/// </summary>
public class LTButton : LTNoButton
{
	public string ButtonOpenUIName;

	public override void Read(DatabaseObject obj)
	{
		base.Read(obj);
		ButtonOpenUIName = obj.GetString("ButtonOpenUIName");
	}
}

/// <summary>
/// Gift packs sold in the store: product id, reward and card icon of each pack. Bit i of Mark is
/// set once pack i is bought.
/// </summary>
public class LTGift : LTActivityBase
{
	public List<string> GitftID;
	public List<string> Assets;
	public List<string> Icons;
	public int Mark;

	public override void Read(DatabaseObject obj)
	{
		base.Read(obj);
		GitftID = Strings(obj, "GitftID");
		Assets = Strings(obj, "Assets");
		Icons = Strings(obj, "Icons");
	}
}

/// <summary>
/// Milestones: reward i is due once the player's Count reaches ConditionValue[i]; bit i of Mark
/// is set once it is claimed.
/// </summary>
public abstract class LTAchieveCondition : LTActivityBase
{
	public int ConditionType;
	public List<int> ConditionValue;
	public List<string> assets;
	public int des2;
	public int Mark;

	public override void Read(DatabaseObject obj)
	{
		base.Read(obj);
		ConditionType = obj.GetInt("ConditionType");
		ConditionValue = Ints(obj, "ConditionValue");
		assets = Strings(obj, "assets");
		des2 = obj.GetInt("des2", 0);
	}
}

/// <summary>
/// Milestones on a value that is reached (ConditionType 2 level, 3 VIP level).
/// </summary>
public class LTAchieveCondition1 : LTAchieveCondition
{
	public int Count;
}

/// <summary>
/// Milestones on a value that is accumulated (ConditionType 0 coins, 1 cash gained).
/// </summary>
public class LTAchieveCondition2 : LTAchieveCondition
{
	public long Count;
}
