using PlayerIOClient;
using System.Collections.Generic;

/// <summary>
/// Holds the list of strings from the "array" field of the "Lucky Spin" entry in "MixConfigure".
/// </summary>
public class TurntableList : TableBase
{
	public List<string> list;

	public void Load(Callback callback, Callback<PlayerIOError> errorCallBack = null)
	{
		// Gives callers an empty list to read while the load is still pending.
		if (list == null)
		{
			list = new List<string>();
		}
        
        DataManager.Instance.Client.BigDB.Load("MixConfigure","Lucky Spin",delegate (DatabaseObject obj)
		{
			DatabaseArray array = obj.GetArray("array");
			list = new List<string>();
			for (int i = 0; i < array.Count; i++)
			{
				list.Add(array.GetString(i));
			}
		}, delegate (PlayerIOError value) {
            // Any error retries at once with no limit or delay, and callback is never invoked,
            // even on success.
            Load(callback, errorCallBack);
		});
	}
}
