/*
 * Plain record for one owned cue, filled by PlayerCuesAssets from a room or database entry. There
 * Id defaults to 400, UsedTimes and LifeTime default to 0, and GotTime defaults to the current UTC
 * time.
 */
using System;
using UnityEngine;

public class CueAsset
{
    private int id;
    private int usedTimes;
    private DateTime gotTime;
    private int lifeTime;
    public int Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public int UsedTimes
    {
        get
        {
            return usedTimes;
        }

        set
        {
            usedTimes = value;
        }
    }

    public DateTime GotTime
    {
        get
        {
            return gotTime;
        }

        set
        {
            gotTime = value;
        }
    }

    public int LifeTime
    {
        get
        {
            return lifeTime;
        }

        set
        {
            lifeTime = value;
        }
    }
}
