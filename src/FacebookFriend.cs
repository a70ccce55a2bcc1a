/*
 * Serializable plain data records for social friends and friend messages. FacebookFriend2 nests
 * the picture URL under picture.data, which matches the shape of friend JSON returned by Facebook,
 * so the fields can be filled directly by deserialization.
 */
using System;
using UnityEngine;

[Serializable]
public class FacebookFriend
{
    public long uid;
    public string photo;
    public string text;
}

[Serializable]
public class FacebookFriend2
{
    public string id;
    public string name;
    /// <summary>
    /// The picture has two levels, so the URL is reached as picture.data.url.
    /// </summary>
    public FacebookPictureData picture;
}

[Serializable]
public class FacebookPictureData
{
	public FacebookPicture data;
}

[Serializable]
public class FacebookPicture
{
    public bool is_silhouette;
    public string url;
}

////////////////////////////////////////////////////
///facebook好友的消息
////////////////////////////////////////////////////
[Serializable]
public class FacebookFriendMsg
{
	public Facebookapplication application;
	/// <summary>
	/// Kept as a DateTime instead of a string.
	/// </summary>
	public DateTime created_time;
	public FacebookfromTo from;
	public string message;
	public string data;
	public FacebookfromTo to;
	public string id;
}

[Serializable]
public class Facebookapplication
{
	public string category;
	public string link;
	public string name;
	public string id;
}

[Serializable]
public class FacebookfromTo
{
	public string name;
	public string id;
}
