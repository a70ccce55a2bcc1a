/*
 * Picks a computer opponent whose record lies near the player's level and keeps its profile in one
 * shared instance. Init loads the upper bound from the Number record once. doit then draws a
 * random record key around the player's level and copies that record's name, icon, cue, skill,
 * coin and match figures into the public fields. Only then does it call success. Callers should
 * read the fields only after success fires, and each later Init overwrites them with a new
 * opponent.
 */
using DataPersistence;
using PlayerIOClient;
using UnityEngine;

public class AIDataHelper
{
    /// <summary>
    /// Lazily created on first access; every caller shares this one object and therefore the same
    /// opponent fields.
    /// </summary>
    private static AIDataHelper instance;
    private AIDataHelper() { }
    public static AIDataHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AIDataHelper();
            }
            return instance;
        }
    }
    /// <summary>
    /// Upper bound for opponent record keys, read from the max field of the Number record; -1 means
    /// it has not been loaded yet, so only the first Init pays for that extra read.
    /// </summary>
    private int max = -1;

    public string NickName;
    public string IconUrl;
    public int Level;

    public int UsingCue;

    public int Force;
    public int Aim;
    public int Trace;
    public int Spin;
    public int Time;
    public int Exp;
    public int Coins;

    public int WinNumber;
    public int TotalNumber;
    public int StreakNumber;
    public int PottedBallNumber;

    public long TotalWinnings;
    
    public void Init(Callback success, Callback<PlayerIOError> error)
    {
        if(max==-1)
        DataManager.Instance.Client.BigDB.Load("AIBaseData", "Number", delegate(DatabaseObject obj) { max = obj.GetInt("max"); doit(success,error); }, error);
        else
        {
            doit(success,error);
        }
    }

    private void doit(Callback success, Callback<PlayerIOError> error)
    {
        int playerLevel = PlayerDataManager.Instance.currRoledata.userbase.Level;
        // The window is 40 keys per level, from two levels below to one above, both ends capped at
        // max (a level beyond the records gets the last one);
        // integer Random.Range excludes its upper end. Example: level 5 with max 1000 gives keys
        // 120 to 239, and level 1 gives 0 to 79.
        int level = Random.Range(Mathf.Min(Mathf.Max(0,(playerLevel - 2) * 40), max - 1), Mathf.Min((playerLevel + 1) * 40, max));
        // Records are keyed by the number as a string; if the load fails only error runs, and the
        // previous opponent's fields stay as they were.
        DataManager.Instance.Client.BigDB.Load("AIBaseData", level+"", delegate (DatabaseObject obj2) {
            NickName = obj2.GetString("name");
            IconUrl = obj2.GetString("url");
            TotalWinnings = obj2.GetLong("totalWinnings");
            UsingCue = obj2.GetInt("cue");
            Level = obj2.GetInt("level");
            Force = obj2.GetInt("force");
            Aim = obj2.GetInt("aim");
            Spin = obj2.GetInt("spin");
            Trace = obj2.GetInt("trace");
            Time = obj2.GetInt("time");
            Exp = obj2.GetInt("exp");
            Coins = obj2.GetInt("coins");
            WinNumber = obj2.GetInt("winNumber");
            TotalNumber = obj2.GetInt("totalNumber");
            StreakNumber = obj2.GetInt("streak");
            PottedBallNumber = obj2.GetInt("potted");
            success();
        }, error);
    }
}
