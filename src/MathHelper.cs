/*
 * Shared number helpers: the seeded random stream both clients replay each turn, FixFloat for
 * deterministic physics, table geometry, and the level, exp, VIP, tech and text formulas.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class MathHelper
{
    private static MathHelper _instance;

    public static MathHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MathHelper();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Threshold for "zero" in the physics and AI, used both on lengths and on squared lengths.
    /// </summary>
    public float Eps = 0.00001f;

    /// <summary>
    /// Set for the first match after the tutorial: the AI then plays at level 10.
    /// </summary>
    public bool ForceAIlevelMax;

    private long seed = DateTime.Now.Ticks & SeedMask;
    private const long SeedMask = (1L << 48) - 1;

    #region Random stream
    /// <summary>
    /// Reseeds the stream; both clients get the same seed with each turn, so their draws match.
    /// </summary>
    public void setSeed(long value)
    {
        seed = value & SeedMask;
    }

    /// <summary>
    /// The stream's current state, handed to the next turn through setSeed.
    /// </summary>
    public long getSeed()
    {
        return seed;
    }

    /// <summary>
    /// Next draw in [min, max); getRand(a, a) is a.
    /// </summary>
    public float getRand(float min, float max)
    {
        // 48-bit linear congruential step; the top 24 bits make the fraction.
        seed = (seed * 0x5DEECE66DL + 0xBL) & SeedMask;
        float f = (seed >> 24) / (float)(1 << 24);
        return min + (max - min) * f;
    }
    #endregion

    #region Physics and geometry
    /// <summary>
    /// Cuts a value to three decimals, rounding when the server's FIX_FLOAT_USE_ROUND switch is on
    /// and truncating otherwise. A value already on the grid comes back unchanged.
    /// </summary>
    public float FixFloat(float value)
    {
        double t = (double)value * 1000.0;
        double q = Math.Round(t);
        if ((float)(q / 1000.0) == value || UseRound())
        {
            return (float)(q / 1000.0);
        }
        return (float)(Math.Truncate(t) / 1000.0);
    }

    private bool UseRound()
    {
        return DataManager.Instance.VersionConf.GetOnSwitch(ServerSwitchMask.FIX_FLOAT_USE_ROUND_SWITCH);
    }

    /// <summary>
    /// -1, 0 or 1; unlike Mathf.Sign, zero gives 0.
    /// </summary>
    public int GetSign(float value)
    {
        if (value > 0f) return 1;
        if (value < 0f) return -1;
        return 0;
    }

    /// <summary>
    /// Turns v about the y axis by rad; a positive angle turns +z toward -x.
    /// </summary>
    public Vector3 RotateV3WithY(Vector3 v, float rad)
    {
        float c = Mathf.Cos(rad);
        float s = Mathf.Sin(rad);
        return new Vector3(v.x * c - v.z * s, v.y, v.x * s + v.z * c);
    }
    #endregion

    #region Match
    /// <summary>
    /// AI strength 0..10: one level per single-room step (room 0 gives 1, room 9 gives 10).
    /// </summary>
    public int GetAILevel()
    {
        if (ForceAIlevelMax)
        {
            return 10;
        }
        return Math.Max(0, Math.Min(10, NewGameManager.Instance.SingleRoomIndex + 1));
    }

    /// <summary>
    /// Matchmaking bucket for a coin amount: its number of digits minus one.
    /// </summary>
    public int log10(long value)
    {
        int n = 0;
        while (value >= 10)
        {
            value /= 10;
            n++;
        }
        return n;
    }

    /// <summary>
    /// Maps attribute points to a physics value: min at 0 points, mid at 10, never above max.
    /// </summary>
    public float CalculateAttributeAddition(float value, float min, float mid, float max)
    {
        return Math.Min(min + (mid - min) * value / 10f, max);
    }

    /// <summary>
    /// The force multiplier for force points: 1 plus 0.066 a point, with no cap.
    /// </summary>
    public float Force(float points)
    {
        return 1f + 0.066f * points;
    }

    /// <summary>
    /// Tech level for spent points: the last cumulative NeedPoints threshold reached, so 0 points
    /// give level 0 and a full track the last Effect entry.
    /// </summary>
    public int CalculateTechLevel(TechnologyConfigure configure, int points)
    {
        int level = -1;
        foreach (int need in configure.NeedPoints)
        {
            if (need <= points)
            {
                level++;
            }
        }
        return Math.Max(0, level);
    }

    /// <summary>
    /// The talent bonuses shown on the profile: the flat cue points of the five cue tracks, and
    /// the exp (40% of the effect) and coin (30% of the effect) rates as fractions.
    /// </summary>
    public void CalculateTechAddition(PlayerTechAssets techAssets, ref float force, ref float aim, ref float trace, ref float spin, ref float times, ref float exp, ref float chip)
    {
        List<TechnologyConfigure> techs = JsonManager.Instance.technologyConfigure;
        force = techs[0].MinEffect[CalculateTechLevel(techs[0], techAssets.Force)];
        aim = techs[1].MinEffect[CalculateTechLevel(techs[1], techAssets.Aim)];
        spin = techs[2].MinEffect[CalculateTechLevel(techs[2], techAssets.Spin)];
        trace = techs[3].MinEffect[CalculateTechLevel(techs[3], techAssets.Trace)];
        times = techs[4].MinEffect[CalculateTechLevel(techs[4], techAssets.Time)];
        exp = techs[5].Effect[CalculateTechLevel(techs[5], techAssets.Exp)] * 0.4f;
        chip = techs[6].Effect[CalculateTechLevel(techs[6], techAssets.Coins)] * 0.3f;
    }
    #endregion

    #region Levels, VIP and unlocks
    /// <summary>
    /// Total exp that completes a level: 50·L·(L+1), so level L is 100·L wide and level 0 ends at 0.
    /// </summary>
    public long GetExpByLevel(int level)
    {
        if (level <= 0)
        {
            return 0L;
        }
        return 50L * level * (level + 1);
    }

    /// <summary>
    /// VIP level from 1 to the table size: one more than the count of NeedPoint steps reached
    /// after the first entry. Sprites are "vip1".."vipN" and the table is indexed [level - 1].
    /// </summary>
    public int GetVipLevel(uint vipPoint)
    {
        List<VIPConfigure> vip = JsonManager.Instance.vipConfigure;
        for (int i = 1; i < vip.Count; i++)
        {
            if (vip[i].NeedPoint > vipPoint)
            {
                return i;
            }
        }
        return vip.Count;
    }

    public List<CueConfigure> findCuesWithLevel(int level)
    {
        List<CueConfigure> list = new List<CueConfigure>();
        foreach (CueConfigure cue in JsonManager.Instance.cueConfigureList)
        {
            if (cue.OpenLevel == level)
            {
                list.Add(cue);
            }
        }
        return list;
    }

    /// <summary>
    /// Rooms of the 8-ball, snooker and 9-ball lists that open at this player level.
    /// </summary>
    public List<SingleRoomUIInfoConfigure> FindStageWithLevel(int level)
    {
        List<SingleRoomUIInfoConfigure> list = new List<SingleRoomUIInfoConfigure>();
        List<SingleRoomUIInfoConfigure>[] rooms = { JsonManager.Instance.singleRoomConfigure8Ball, JsonManager.Instance.singleRoomConfigureSnooker, JsonManager.Instance.singleRoomConfigure9Ball };
        foreach (List<SingleRoomUIInfoConfigure> room in rooms)
        {
            if (room == null)
            {
                continue;
            }
            foreach (SingleRoomUIInfoConfigure stage in room)
            {
                if (stage.Level == level)
                {
                    list.Add(stage);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Sprite for a cue's rarity: its Color as text, as the shop's rare background uses.
    /// </summary>
    public string GetCuesLevel(int cueId)
    {
        return JsonManager.Instance.findCueByID(cueId).Color.ToString();
    }
    #endregion

    #region Text
    /// <summary>
    /// Thousands separators, e.g. 1234567 gives "1,234,567".
    /// </summary>
    public string Get888Comma888FormatString(long value)
    {
        return value.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Short amount: below 1000 as is, then K, M and B with one decimal, e.g. 12345 gives "12.3K".
    /// </summary>
    public string SetCoinsShow(long value)
    {
        long abs = Math.Abs(value);
        if (abs < 1000L) return value.ToString(CultureInfo.InvariantCulture);
        if (abs < 1000000L) return Short(value / 1000.0) + "K";
        if (abs < 1000000000L) return Short(value / 1000000.0) + "M";
        return Short(value / 1000000000.0) + "B";
    }

    private static string Short(double value)
    {
        return (Math.Truncate(value * 10) / 10).ToString("0.#", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "1h 5m 3s" or "5m 3s"; empty once the time is over.
    /// </summary>
    public string Countdown(TimeSpan time)
    {
        if (time.Ticks <= 0)
        {
            return string.Empty;
        }
        int hours = (int)time.TotalHours;
        if (hours > 0)
        {
            return hours + "h " + time.Minutes + "m " + time.Seconds + "s";
        }
        return time.Minutes + "m " + time.Seconds + "s";
    }

    /// <summary>
    /// "hh:mm:ss" in total hours; empty once the time is over.
    /// </summary>
    public string CountdownTwo(TimeSpan time)
    {
        if (time.Ticks <= 0)
        {
            return string.Empty;
        }
        return Clock((int)time.TotalHours, time);
    }

    /// <summary>
    /// "hh:mm:ss", with a day count in front when a day or more is left; "00:00:00" when over.
    /// </summary>
    public string GetTimeString(TimeSpan time)
    {
        if (time.Ticks <= 0)
        {
            time = TimeSpan.Zero;
        }
        string clock = Clock(time.Hours, time);
        return time.Days > 0 ? time.Days + "d " + clock : clock;
    }

    private static string Clock(int hours, TimeSpan time)
    {
        return hours.ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
    }
    #endregion
}
