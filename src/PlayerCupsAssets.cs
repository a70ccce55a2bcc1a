/*
 * Fills CupsList with trophy entries from the current room's cups object. Each element of its arr
 * array becomes a CupAsset whose Id, Progress and Count default to 0. The list is created on the
 * first call and kept afterwards.
 */
using PlayerIOClient;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCupsAssets : TableBase
{
    public List<CupAsset> CupsList;

    public void Load(string id, Callback callback, Callback<PlayerIOError> errorCallBack = null)
    {
        if (CupsList == null)
        {
            CupsList = new List<CupAsset>();
        }

        // If the prepare step fails, errorCallBack runs and CupsList is left as it was; an object
        // with no arr field holds no cups.
        PlayerIODataBaseServerSessionManager.Instance.MyRoom.PreparePlayerCupsAssets(delegate (bool success) {
            if (!success)
            {
                if (errorCallBack != null)
                {
                    errorCallBack(null);
                }
                return;
            }

            DatabaseArray arr = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCupsAssets.GetArray("arr");
            CupsList.Clear();
            for (int i = 0; arr != null && i < arr.Count; i++)
            {
                DatabaseObject obj = arr.GetObject(i);
                var cup = new CupAsset();
                cup.Count = obj.GetInt("Count",0);
                cup.Id = obj.GetInt("Id",0);
                cup.Progress = obj.GetInt("Progress",0);
                CupsList.Add(cup);
            }

            if (callback != null)
            {
                callback();
            }
        });
    }
}
