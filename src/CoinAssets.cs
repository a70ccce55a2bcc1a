/*
 * Two serializable data records: one holds a friend's ids, nickname, icon URL, level and total
 * winnings, with strings defaulting to empty; the other pairs a name with an id.
 */
using PlayerIOClient;
using System;

[Serializable]
public class FriendMessage
{
    public string sid = string.Empty;
    public string FBid = string.Empty;
    public string nickName = string.Empty;
    public string iconUrl = string.Empty;
    public int level;
    public long Totalwinnings=0;
}

[Serializable]
public class GameFriends
{
    public string name;
    public string id;
}
