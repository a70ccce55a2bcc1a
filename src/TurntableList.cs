/*
 * Loads the lucky-spin entries, as strings, from a shared configuration record into list and then
 * calls callback.
 */
using PlayerIOClient;
using System.Collections.Generic;

public class TurntableList : TableBase
{
	public List<string> list;

	public void Load(Callback callback, Callback<PlayerIOError> errorCallBack = null)
	{
		if (list == null)
		{
			list = new List<string>();
		}
        
        DataManager.Instance.Client.BigDB.Load("MixConfigure","Lucky Spin",delegate (DatabaseObject obj)
		{
			// A missing record or array leaves list empty rather than failing; callback still
			// runs.
			DatabaseArray array = obj == null ? null : obj.GetArray("array");
			list = new List<string>();
			for (int i = 0; array != null && i < array.Count; i++)
			{
				list.Add(array.GetString(i));
			}
			if (callback != null)
			{
				callback();
			}
		}, delegate (PlayerIOError value) {
            // Any error is passed on to errorCallBack.
            if (errorCallBack != null)
            {
                errorCallBack(value);
            }
		});
	}
}
