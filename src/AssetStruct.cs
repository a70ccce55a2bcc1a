/*
 * Converts between reward strings and per-type totals. Each entry is a type code from AssetType
 * followed by its values, joined by '|', and every entry ends with '#'. The string constructor
 * parses such a string into the numeric fields and lists. The add methods update the same fields
 * and append a matching entry to ret, so ToString returns the parsed input followed by everything
 * added since. A struct filled only through add calls therefore round-trips through the string
 * constructor.
 */
using System.Collections.Generic;
using System.Text;
/// <summary>
/// 玩家资产类型
/// </summary>
 public class AssetType
{
    /// <summary>
    /// 金币
    /// </summary>
     public const  int COINS = 1;

    /// <summary>
    /// 钻石
    /// </summary>
     public const  int CASH = 2;
    
    /// <summary>
    /// VIP
    /// </summary>
     public const  int VIP = 3;

    /// <summary>
    /// 宝箱
    /// </summary>
     public const  int BOX = 4;
    
    /// <summary>
    /// 小游戏经验加成
    /// </summary>
     public const  int MINIGAMEEXPBUFF = 5;
    
    /// <summary>
    /// 活动经验加成
    /// </summary>
     public const  int ACTIVITYEXPBUFF = 6;

    /// <summary>
    /// 科技点
    /// </summary>
     public const  int TECH =7;
    
    /// <summary>
    /// 球杆碎片
    /// </summary>
     public const  int CUEFRAGMENT = 8;
    
    /// <summary>
    /// 球杆
    /// </summary>
     public const  int CUE = 9;
    
     public const  int EXP = 10;
}

public class ItemID
{
     public const  int BOX1 = 0;
     public const  int BOX2 = 1;
     public const  int COINS100 = 2;
     public const  int COINS888 = 3;
     public const  int COINS8888 = 4;
     public const  int COINS88888 = 5;
};


public class AssetStruct
{
     /// <summary>
     /// Cue and fragment ids are stored one per entry, so a repeated id appears twice rather than
     /// being counted.
     /// </summary>
     public List<int>          cueID = new List<int>();
     public List<int>          fragsCueID = new List<int>();
     /// <summary>
     /// The level and minutes lists of each buff kind are always filled together, so index i in one
     /// matches index i in the other.
     /// </summary>
     public List<int>          miniExpBuffLevel = new List<int>();
     public List<int>          miniExpBuffMinutes = new List<int>();
     public List<int>          activityExpBuffLevel = new List<int>();
     public List<int>          activityExpBuffMinutes = new List<int>();
     
    /// <summary>
    /// 资源汇总
    /// </summary>
    private StringBuilder ret;

    /// <summary>
    /// Coins and exp are long and are summed across repeated entries; the other counts are int.
    /// </summary>
    public long coins;
    public int cash;
    public int box;
    public int vip;
    public int tech;
    public long exp;

    public AssetStruct()
    {
        // Starting from an empty builder, ToString returns an empty string until an add method is
        // called.
        ret = new StringBuilder(string.Empty);
    }

    public AssetStruct(string str)
    {
        ret = new StringBuilder(str);
        // Example: "1|100#1|50#5|2|30#" splits into "1|100", "1|50", "5|2|30" and a trailing empty
        // segment.
        string[] stringArray = str.Split('#');
        // The loop stops before the last segment, which is empty when the string ends with '#'. An
        // entry without a trailing '#' is ignored, an empty string parses to nothing, and a null
        // string throws on Split.
        for (int i = 0; i < stringArray.Length - 1; ++i)
        {
            string[] subStrArray = stringArray[i].Split('|');
            
            // A non-numeric code or value throws FormatException; an unknown code matches no case
            // and is skipped.
            switch (int.Parse(subStrArray[0]))
            {
            case 1:
                // Tracing the example, coins ends at 150 from the two type-1 entries.
                coins += long.Parse(subStrArray[1]);
                break;
            case 2:
                cash += int.Parse(subStrArray[1]);
                break;
            case 3:
                vip += int.Parse(subStrArray[1]);
                break;
            case 4:
                box += int.Parse(subStrArray[1]);
                break;
            case 5:
                // Buff entries need three fields; one with fewer throws IndexOutOfRangeException.
                // The example yields level 2 and 30 minutes.
                miniExpBuffLevel.Add(int.Parse(subStrArray[1]));
                miniExpBuffMinutes.Add(int.Parse(subStrArray[2]));
                break;
            case 6:
                activityExpBuffLevel.Add(int.Parse(subStrArray[1]));
                activityExpBuffMinutes.Add(int.Parse(subStrArray[2]));
                break;
            case 7:
                tech += int.Parse(subStrArray[1]);
                break;
            case 8:
                fragsCueID.Add(int.Parse(subStrArray[1]));
                break;
            case 9:
                cueID.Add(int.Parse(subStrArray[1]));
                break;
            case 10:
                exp += long.Parse(subStrArray[1]);
                break;
            }
        }
    }

    public void addCoins(long value)
    {
        coins += value;
        // Each add appends code|value# in the layout the string constructor reads, for example
        // addCoins(500) appends "1|500#".
        ret.Append(AssetType.COINS);
        ret.Append('|');
        ret.Append(value);
        ret.Append('#');
    }

    public void addCash(int value)
    {
        cash += value;
        ret.Append(AssetType.CASH);
        ret.Append('|');
        ret.Append(value);
        ret.Append('#');
    }

    public void addVip(int value)
    {
        vip += value;
        ret.Append(AssetType.VIP);
        ret.Append('|');
        ret.Append(value);
        ret.Append('#');
    }

    public void addBox(int value)
    {
        box+=value;
        ret.Append(AssetType.BOX);
        ret.Append('|');
        ret.Append(value);
        ret.Append('#');
    }
    public void addMiniGameExpBuff(int level,int minutes)
    {
        miniExpBuffLevel.Add(level);
        miniExpBuffMinutes.Add(minutes);
        // Buff entries carry two values and are appended as "5|level|minutes#".
        ret.Append(AssetType.MINIGAMEEXPBUFF);
        ret.Append('|');
        ret.Append(level);
        ret.Append('|');
        ret.Append(minutes);
        ret.Append('#');
    }

    public void addActivityExpBuff(int level,int minutes)
    {
        activityExpBuffLevel.Add(level);
        activityExpBuffMinutes.Add(minutes);
        ret.Append(AssetType.ACTIVITYEXPBUFF);
        ret.Append('|');
        ret.Append(level);
        ret.Append('|');
        ret.Append(minutes);
        ret.Append('#');
    }

    public void addTechPoint(int value)
    {
        tech+=value;
        ret.Append(AssetType.TECH);
        ret.Append('|');
        ret.Append(value);
        ret.Append('#');
    }

    /// <summary>
    /// 添加球杆碎片
    /// </summary>
    /// <param name="cueID"></param>
    public void addCueFrag(int cueID)
    {
        this.fragsCueID.Add(cueID);
        ret.Append(AssetType.CUEFRAGMENT);
        ret.Append('|');
        ret.Append(cueID);
        ret.Append('#');
    }

    /// <summary>
    /// 添加球杆
    /// </summary>
    /// <param name="cueID"></param>
    public void addCue(int cueID)
    {
        this.cueID.Add(cueID);
        ret.Append(AssetType.CUE);
        ret.Append('|');
        ret.Append(cueID);
        ret.Append('#');
    }

    public void addExp(long value)
    {
        exp += value;
        ret.Append(AssetType.EXP);
        ret.Append('|');
        ret.Append(value);
        ret.Append('#');
    }

    public override string ToString()
    {
        return ret.ToString();
    }
}
