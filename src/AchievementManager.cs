/*
 * Tracks, during one game, the conditions of the in-game achievements (no foul shot above a
 * quarter power, every shot at full power, the black off a cushion), reports progress through
 * MyRoom, and reads the backend achievement texts: a Description is "<vip points>#<text>".
 */
public class AchievementManager
{
	static AchievementManager _instance;

	public static AchievementManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new AchievementManager();
			return _instance;
		}
	}

	/// <summary>
	/// Stays true while every shot of this game was played softly.
	/// </summary>
	public bool CarefulGame;
	/// <summary>
	/// Stays true while every shot of this game was played at full power.
	/// </summary>
	public bool PowerGame;
	/// <summary>
	/// Set when the black (or the cue ball before its first hit) touched a cushion this shot.
	/// </summary>
	public bool CushionBlack;
	public bool SpinShot;

	/// <summary>
	/// A game joined again after a drop cannot prove its earlier shots, so it earns neither.
	/// </summary>
	public void InitPerGame(bool reconnect)
	{
		CarefulGame = PowerGame = !reconnect;
		InitPerShot();
	}

	public void InitPerShot()
	{
		CushionBlack = false;
		SpinShot = false;
	}

	public void AddAchievementsProgress(string id, int value)
	{
		if (DataManager.Instance.LoginState == LoginType.Offline)
		{
			return;
		}
		PlayerIODataBaseServerSessionManager.Instance.MyRoom.AddAchievementsProgress(id, value);
	}

	public string GetVIPpoints(string description)
	{
		int mark = description.IndexOf('#');
		return mark < 0 ? "0" : description.Substring(0, mark);
	}

	/// <summary>
	/// The text after the VIP prefix; a text that is a number is a key into the language table.
	/// </summary>
	public string FormatLanguage(string text)
	{
		string s = text.Substring(text.IndexOf('#') + 1);
		int key;
		if (int.TryParse(s, out key))
		{
			return JsonManager.Instance.languageConfigure[key];
		}
		return s;
	}
}
