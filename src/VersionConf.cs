/*
 * Holds the channel's version list, download Url and server feature mask, loaded from the
 * VersionConf record keyed by the channel name.
 */
using PlayerIOClient;
using System;
using System.Collections.Generic;

public class VersionConf : TableBase
{
    public List<VersionStruct> VersionsList;
    public ChannelType ChannelID;
    public long SwitchMask;
    public string Url = string.Empty;

    public VersionConf()
    {
        ChannelID = ChannelType.IOSNormal;
        ChannelID = ChannelType.Android8ball;
        SwitchMask = 0;
    }

    /// <summary>
    /// A flag is on when it shares any bit with SwitchMask: flag 4 against mask 6 gives 4, which is
    /// above zero.
    /// </summary>
    public bool GetOnSwitch(ServerSwitchMask mask)
    {
        return ((long)mask & SwitchMask) > 0;
    }

    public void Load(Callback callback, Callback<PlayerIOError> errorCallBack = null)
    {
        if (VersionsList == null)
        {
            VersionsList = new List<VersionStruct>();
        }
        // Two loads run in sequence on the same record: the base Load fills VersionsList from its
        // arr array, then a second load reads Url and SwitchMask before callback runs.
        base.Load<VersionStruct>(VersionsList, "arr", typeof(VersionStruct), ChannelID.ToString(), delegate ()
        {
            DataManager.Instance.Client.BigDB.Load("VersionConf", ChannelID.ToString(), delegate (DatabaseObject obj)
            {
                this.Url = obj.GetString("Url");
                if (obj.Contains("SwitchMask"))
                {
                    this.SwitchMask = obj.GetLong("SwitchMask");
                    AnalyticsManager.Instance.CustomEvent("Log", "LoadFromDB", "Mask" + this.SwitchMask.ToString(), 1);
                }
                else
                {
                    // Without a stored SwitchMask, the previous value, 0 from the constructor on a
                    // first load, stays.
                    AnalyticsManager.Instance.CustomEvent("Log", "LoadFromDB", "NoSwitchMask:" + ChannelID.ToString(), 1);
                }
                callback();
            }, errorCallBack);
        }, errorCallBack);
    }
}
