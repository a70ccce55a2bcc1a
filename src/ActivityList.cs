/*
 * Reads the ActivityList record from the database, adds each integer of its arr field to list and
 * then calls callback.
 */
using PlayerIOClient;
using System.Collections.Generic;

public class ActivityList : TableBase
{
    public List<int> list;

    public void Load(Callback callback, Callback<PlayerIOError> errorCallBack = null)
    {
        if (list == null)
        {
            list = new List<int>();
        }

        DataManager.Instance.Client.BigDB.Load("ActivityList", "ActivityList", delegate (DatabaseObject dataObj)
        {
            DatabaseArray arr = dataObj.GetArray("arr");
            for (int i = 0; i < arr.Count; i++)
            {
                list.Add(arr.GetInt(i));
            }
            callback();
        }, delegate (PlayerIOError error) {
            LogHelper.Instance.LogError(error.ToString());
            if (errorCallBack != null)
            {
                errorCallBack(error);
            }
        });
    }
}
