/*
 * Loads video IDs from the Videos configuration record into videoIDList, replacing the list on
 * success; on any error Load calls itself again, so it retries until a load succeeds.
 */
using PlayerIOClient;
using System.Collections.Generic;

public class VideoConfigure
{
    public List<string> videoIDList;

    public VideoConfigure()
    {
    }

    public void Load()
    {
        DataManager.Instance.Client.BigDB.Load("MixConfigure", "Videos", delegate (DatabaseObject obj)
        {
            DatabaseArray array = obj.GetArray("arr");
            videoIDList = new List<string>();
            for (int i = 0; i < array.Count; i++)
            {
                videoIDList.Add(array.GetString(i));
            }
        }, delegate (PlayerIOError value) {
            this.Load();
        });
    }
}
