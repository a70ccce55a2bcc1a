/*
 * Loads the current player's strings from the PlayerFirstBuyAssets table, keyed by their server
 * id, and replaces the contents of list on every successful load.
 */
using PlayerIOClient;
using System.Collections.Generic;
public class PlayerFirstBuyAssets : TableBase
{
    public List<string> list;

    public void Load(Callback callback, PlayerIOClient.Callback<PlayerIOClient.PlayerIOError> errorCallBack = null)
    {
        DataManager.Instance.Client.BigDB.Load("PlayerFirstBuyAssets", PlayerDataManager.Instance.currRoledata.serverID, delegate (DatabaseObject obj)
        {
            DatabaseArray arr = null;
            // A player with no record gets an empty array, so list ends up empty and callback
            // still runs.
            if (obj != null)
            { arr = obj.GetArray("arr"); }
            else { arr = new DatabaseArray(); }

            if (list == null)
            {
                list = new List<string>();
            }
            else
            {
                list.Clear();
            }

            for (int i = 0; i < arr.Count; i++)
            {
                list.Add(arr.GetString(i));
            }
            callback();
        }, delegate (PlayerIOError error) {
            // Errors are forwarded only when a handler was given; otherwise they are dropped.
            if (errorCallBack != null)
            {
                errorCallBack(error);
            }
        });
    }
}
