/*
 * Loads the activity list and each listed activity's record after login, then asks MyRoom for the
 * player's progress on them. Also turns reward strings into the icon entries the activity screens
 * show.
 */
using System.Collections.Generic;
using PlayerIOClient;

public class ActivityManager
{
	public enum ActicityType
	{
		giftpack = (int)LTACTIVITY_TYPE.Gift,
	}

	static ActivityManager _instance;

	public static ActivityManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new ActivityManager();
			return _instance;
		}
	}

	public ActivityList ActivitiesList;
	public Dictionary<int, ActivityBase> map = new Dictionary<int, ActivityBase>();
	/// <summary>
	/// True once every listed activity has been loaded (or found missing).
	/// </summary>
	public bool ActivitiesPrepared;

	/// <summary>
	/// Sprite of each asset type code (AssetType).
	/// </summary>
	static readonly string[] TypeIcons = { string.Empty, "gold", "cash", "vip", "chest", "IconExp", "IconExp", "tech", "fragment", "cue", "IconExp" };

	public void Init()
	{
		ActivitiesPrepared = false;
		map.Clear();
		ActivitiesList = new ActivityList();
		ActivitiesList.Load(delegate
		{
			List<int> ids = ActivitiesList.list;
			int left = ids.Count;
			if (left == 0)
			{
				Prepared();
				return;
			}
			foreach (int id in ids)
			{
				int activityId = id;
				DataManager.Instance.Client.BigDB.Load("Activity", activityId.ToString(), delegate (DatabaseObject obj)
				{
					if (obj != null)
					{
						ActivityBase activity = Create(obj.GetInt("type"));
						if (activity != null)
						{
							activity.id = activityId;
							activity.Read(obj);
							map[activityId] = activity;
						}
					}
					if (--left == 0)
						Prepared();
				}, delegate (PlayerIOError error)
				{
					LogHelper.Instance.LogError(error.ToString());
					if (--left == 0)
						Prepared();
				});
			}
		});
	}

	void Prepared()
	{
		ActivitiesPrepared = true;
		PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqActivityProgressInfo();
	}

	static ActivityBase Create(int type)
	{
		switch ((LTACTIVITY_TYPE)type)
		{
			case LTACTIVITY_TYPE.Sign: return new ActivitySign();
			case LTACTIVITY_TYPE.Gift: return new LTGift();
			case LTACTIVITY_TYPE.Button: return new LTButton();
			case LTACTIVITY_TYPE.NoButton: return new LTNoButton();
			case LTACTIVITY_TYPE.Condition1: return new LTAchieveCondition1();
			case LTACTIVITY_TYPE.Condition2: return new LTAchieveCondition2();
		}
		return null;
	}

	/// <summary>
	/// Bit index of mark is set once reward index has been taken.
	/// </summary>
	public bool IsGotReward(int index, int mark)
	{
		return (mark & (1 << index)) != 0;
	}

	/// <summary>
	/// One entry per reward of an asset string ("type|value#..."): key "icon,n,type" (n is the
	/// entry's position), value the amount, or the cue id for cues and fragments.
	/// </summary>
	public Dictionary<string, string> GetSingleIcon(string assets)
	{
		Dictionary<string, string> icons = new Dictionary<string, string>();
		string[] entries = assets.Split('#');
		for (int i = 0; i < entries.Length - 1; i++)
		{
			string[] fields = entries[i].Split('|');
			int type = int.Parse(fields[0]);
			string icon = type > 0 && type < TypeIcons.Length ? TypeIcons[type] : type.ToString();
			icons[icon + "," + i + "," + type] = fields[1];
		}
		return icons;
	}

	/// <summary>
	/// As GetSingleIcon with key and value swapped: the amount is the key.
	/// </summary>
	public Dictionary<string, string> GetIcon(string assets)
	{
		Dictionary<string, string> icons = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> k in GetSingleIcon(assets))
			icons[k.Value] = k.Key;
		return icons;
	}
}
