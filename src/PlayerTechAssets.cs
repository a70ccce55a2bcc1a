/*
 * Holds a player's skill levels (Last, Force, Aim, Spin, Trace, Time, Exp, Coins) and their caps
 * (the Max properties), read from the current room's tech object. Every setter ignores a value
 * equal to the stored one. A real change to a level calls OnRefresh and a change to a cap calls
 * OnRefresh2. Both redraw TechnologyUI only when this instance is the current player's and that
 * screen is open. Load assigns all fifteen properties through these setters, so one load can
 * trigger many redraws.
 */
using PlayerIOClient;
using UnityEngine;

public class PlayerTechAssets : TableBase {
    
    private int last;
    /// <summary>
    /// 最后高度
    /// </summary>
    public int Last
    {
        get
        {
            return last;
        }
        set
        {
            // The equality guard stops loads that change nothing from redrawing TechnologyUI;
            // every setter below follows the same pattern.
            if (last == value)
            {
                return;
            }
            last = value;
            OnRefresh();
        }
    }

    private int force;
    public int Force
    {
        get
        {
            return force;
        }
        set
        {
            if (force == value)
            {
                return;
            }
            force = value;
            OnRefresh();
        }
    }

    private int aim;
    public int Aim
    {
        get
        {
            return aim;
        }
        set
        {
            if (aim == value)
            {
                return;
            }
            aim = value;
            OnRefresh();
        }
    }

    private int spin;
    public int Spin
    {
        get
        {
            return spin;
        }
        set
        {
            if (spin == value)
            {
                return;
            }
            spin = value;
            OnRefresh();
        }
    }

    private int trace;
    public int Trace
    {
        get
        {
            return trace;
        }
        set
        {
            if (trace == value)
            {
                return;
            }
            trace = value;
            OnRefresh();
        }
    }

    /// <summary>
    /// Inside this class the simple name Time refers to this property, not to UnityEngine.Time.
    /// </summary>
    private int time;
    public int Time
    {
        get
        {
            return time;
        }
        set
        {
            if (time == value)
            {
                return;
            }
            time = value;
            OnRefresh();
        }
    }

    private int exp;
    public int Exp
    {
        get
        {
            return exp;
        }
        set
        {
            if (exp == value)
            {
                return;
            }
            exp = value;
            OnRefresh();
        }
    }

    /// <summary>
    /// This Coins belongs to the tech data and is separate from PlayerCoinsAssets.Coins.
    /// </summary>
    private int coins;
    public int Coins
    {
        get
        {
            return coins;
        }
        set
        {
            if (coins == value)
            {
                return;
            }
            coins = value;
            OnRefresh();
        }
    }

    /// <summary>
    /// Cap setters call OnRefresh2 instead of OnRefresh, so TechnologyUI receives Refresh2 for cap
    /// changes and Refresh for level changes.
    /// </summary>
    private int maxForce;
    public int MaxForce
    {
        get
        {
            return maxForce;
        }
        set
        {
            if (maxForce == value)
            {
                return;
            }
            maxForce = value;
            OnRefresh2();
        }
    }

    private int maxAim;
    public int MaxAim
    {
        get
        {
            return maxAim;
        }
        set
        {
            if (maxAim == value)
            {
                return;
            }
            maxAim = value;
            OnRefresh2();
        }
    }

    private int maxSpin;
    public int MaxSpin
    {
        get
        {
            return maxSpin;
        }
        set
        {
            if (maxSpin == value)
            {
                return;
            }
            maxSpin = value;
            OnRefresh2();
        }
    }

    private int maxTrace;
    public int MaxTrace
    {
        get
        {
            return maxTrace;
        }
        set
        {
            if (maxTrace == value)
            {
                return;
            }
            maxTrace = value;
            OnRefresh2();
        }
    }

    private int maxTime;
    public int MaxTime
    {
        get
        {
            return maxTime;
        }
        set
        {
            if (maxTime == value)
            {
                return;
            }
            maxTime = value;
            OnRefresh2();
        }
    }

    private int maxExp;
    public int MaxExp
    {
        get
        {
            return maxExp;
        }
        set
        {
            if (maxExp == value)
            {
                return;
            }
            maxExp = value;
            OnRefresh2();
        }
    }

    private int maxCoins;
    public int MaxCoins
    {
        get
        {
            return maxCoins;
        }
        set
        {
            if (maxCoins == value)
            {
                return;
            }
            maxCoins = value;
            OnRefresh2();
        }
    }

    /// <summary>
    /// Shared by all level setters and reached only after their equality guard passes.
    /// </summary>
    void OnRefresh()
    {
        // This is a reference comparison: instances built for other players never touch the UI,
        // nor does any object other than the one stored in currRoledata.
        if (this == PlayerDataManager.Instance.currRoledata.playerTechAssets)
        {
            // When TechnologyUI is closed nothing is redrawn; the new value is only stored.
            if (UIManager.Instance.ContainsUI("TechnologyUI"))
            {
                (UIManager.Instance.GetUI("TechnologyUI") as TechnologyUI).Refresh();
            }
        }
    }

    /// <summary>
    /// Same gate as OnRefresh, used only by the cap setters.
    /// </summary>
    void OnRefresh2()
    {
        if (this == PlayerDataManager.Instance.currRoledata.playerTechAssets)
        {
            if (UIManager.Instance.ContainsUI("TechnologyUI"))
            {
                (UIManager.Instance.GetUI("TechnologyUI") as TechnologyUI).Refresh2();
            }
        }
    }
    public void Load(string id, Callback callback, Callback<PlayerIOError> errorCallBack = null)
    {
        PlayerIODataBaseServerSessionManager.Instance.MyRoom.PreparePlayerTechAssets(delegate (bool success) {
            // On failure no property changes and the handler receives null, because this path has
            // no PlayerIOError.
            if (!success)
            {
                if (errorCallBack != null)
                {
                    errorCallBack(null);
                }
                return;
            }
            // Missing fields become 0. Example: if Force is 3 and the room holds 5, assigning it
            // triggers one OnRefresh; if the room also holds 3, nothing is redrawn.
            Last = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets.GetInt("Last", 0);
            Force = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets.GetInt("Force", 0);
            Aim = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets.GetInt("Aim", 0);
            Spin = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets.GetInt("Spin", 0);
            Trace = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets.GetInt("Trace", 0);
            Time = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets.GetInt("Time", 0);
            Exp = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets.GetInt("Exp", 0);
            Coins = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets.GetInt("Coins", 0);
            // Caps are assigned after all levels, so by the time the first OnRefresh2 runs every
            // level already holds its loaded value.
            MaxForce = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets.GetInt("MaxForce", 0);
            MaxAim = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets.GetInt("MaxAim", 0);
            MaxSpin = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets.GetInt("MaxSpin", 0);
            MaxTrace = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets.GetInt("MaxTrace", 0);
            MaxTime = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets.GetInt("MaxTime", 0);
            MaxExp = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets.GetInt("MaxExp", 0);
            MaxCoins = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerTechAssets.GetInt("MaxCoins", 0);
            // callback runs only after all fifteen assignments, and any redraws they triggered,
            // have finished.
            callback();
        });
    }
}
