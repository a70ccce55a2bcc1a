/*
 * Tracks how many of the four fragments of each treasure cue the player has collected, and which
 * of the four slots those fragments fill. The counts come from the player's BigDB object that Init
 * loads asynchronously, while the slot choice is a 4-bit mask kept in PlayerPrefs under a key
 * built from the player's serverID and the cue ID. GetFragsMask makes the local mask agree with
 * the counts by adding random free slots.
 */
using PlayerIOClient;
using System.Collections.Generic;
using UnityEngine;

public class CueFragsManager
{
    private static CueFragsManager instance = null;

    private string Tag = "CueFrags";

    private Dictionary<int, int> map;
    public bool InitFinished;

    private CueFragsManager()
    {

    }

    public static CueFragsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CueFragsManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Counts set bits by subtracting the lowest one, which mask &amp; -mask isolates; for example
    /// 10 becomes 8, then 0, which gives a count of 2.
    /// </summary>
    private int CalMaskCount(int mask)
    {
        int cnt = 0;
        while (mask > 0)
        {
            mask -= (mask & (-mask));
            ++cnt;
        }
        return cnt;
    }

    /// <summary>
    /// Picks a random unset slot among bits 0..3, stores it and returns its index; returns 15 when
    /// all four bits are already set.
    /// </summary>
    private int AddFragsInClientData(int cueID)
    {
        int mask = PlayerPrefs.GetInt(Tag + cueID);
        if (CalMaskCount(mask) >= 4) return 15;
        int index = UnityEngine.Random.Range(0, 4);
        while ((1 << index & mask) != 0)
        {
            index = UnityEngine.Random.Range(0, 4);
        }
        mask = mask + (1 << index);
        PlayerPrefs.SetInt(Tag + cueID, mask);

        return index;
    }

    public void Init()
    {
        map = new Dictionary<int, int>();
        this.Tag = this.Tag + PlayerDataManager.Instance.currRoledata.serverID;
        // The map fills only in this callback, so until InitFinished is set, counts read as 0;
        // cues missing from the object start at 0.
        DataManager.Instance.Client.BigDB.Load("PlayerCueFragsAssets", PlayerDataManager.Instance.currRoledata.serverID, delegate (DatabaseObject obj)
        {
            for (int i = 0; i < JsonManager.Instance.cuesShopConfigure.TreasureTabID.Count; ++i)
            {
                if (obj == null || !obj.Contains(JsonManager.Instance.cuesShopConfigure.TreasureTabID[i].ToString()))
                {
                    this.map.Add(JsonManager.Instance.cuesShopConfigure.TreasureTabID[i], 0);
                }
                else
                {
                    this.map.Add(JsonManager.Instance.cuesShopConfigure.TreasureTabID[i], obj.GetInt(JsonManager.Instance.cuesShopConfigure.TreasureTabID[i].ToString()));
                }

            }
            InitFinished = true;
        });
    }

    public int GetFragsNumber(int cueId)
    {
        if (!map.ContainsKey(cueId)) return 0;
        return map[cueId];
    }

    public int AddFragsNumber(int cueId)
    {
        // Requires cueId to have been loaded by Init, because the Dictionary indexer throws for an
        // unknown key.
        if (map[cueId] >= 4) return -1;
        map[cueId]++;
        return AddFragsInClientData(cueId);
    }
    public int GetFragsMask(int cueId)
    {
        // A count of 4 or more maps to all four bits, which is 15.
        if (!map.ContainsKey(cueId) || map[cueId] == 0) return 0;
        if (map[cueId] >= 4) return 15;

        int mask = PlayerPrefs.GetInt(Tag + cueId);
        // Tops up the local mask to match the count; for example, a count of 3 with a mask holding
        // one bit adds two random slots.
        for (int i = CalMaskCount(mask); i < map[cueId]; ++i)
        {
            mask = mask + (1 << AddFragsInClientData(cueId));
        }
        return mask;
    }
}
