/*
 * One player's data as the screens read it: the server id and the BigDB records of the profile and
 * the assets, plus the avatar lookup. Built-in avatars ("X", "M1", "M2", or none) are bundled
 * textures; any other icon url is downloaded.
 */
using System;
using System.Collections;
using UnityEngine;

public class RoleData
{
	public string serverID = string.Empty;
	public UserBase userbase = new UserBase();
	public PlayerCoinsAssets playerCoinsAssets = new PlayerCoinsAssets();
	public PlayerCuesAssets playerCuesAssets = new PlayerCuesAssets();
	public PlayerTechAssets playerTechAssets = new PlayerTechAssets();
	public PlayerContestAssets playerContestAssets = new PlayerContestAssets();
	public PlayerCupsAssets PlayerCupsAssets = new PlayerCupsAssets();
	public PlayerFirstBuyAssets playerFirstBuyAsset = new PlayerFirstBuyAssets();

	/// <summary>
	/// The bundled head texture (under Resources/Texture/) for an icon code; a downloaded icon
	/// falls back to the default head.
	/// </summary>
	public string GetPlayerHead(string iconUrl)
	{
		switch (iconUrl)
		{
		case "M1":
			return "Head/头像1";
		case "M2":
			return "Head/头像3";
		default:
			return "default";
		}
	}

	/// <summary>
	/// Passes the avatar to callback: a bundled head at once, a downloaded one when the download
	/// ends, or the default head when it fails or takes longer than timeOut seconds.
	/// </summary>
	public void LoadIcon(string iconUrl, Action<Texture2D> callback, float timeOut = 10f)
	{
		if (string.IsNullOrEmpty(iconUrl) || iconUrl == "X" || iconUrl == "M1" || iconUrl == "M2")
		{
			callback(Resources.Load<Texture2D>("Texture/" + GetPlayerHead(iconUrl)));
			return;
		}
		UIManager.Instance.StartCoroutine(DownloadIcon(iconUrl, callback, timeOut));
	}

	private IEnumerator DownloadIcon(string url, Action<Texture2D> callback, float timeOut)
	{
		WWW www = new WWW(url);
		float start = Time.realtimeSinceStartup;
		while (!www.isDone && Time.realtimeSinceStartup - start < timeOut)
		{
			yield return null;
		}
		if (www.isDone && string.IsNullOrEmpty(www.error))
		{
			callback(www.texture);
		}
		else
		{
			callback(Resources.Load<Texture2D>("Texture/" + GetPlayerHead(url)));
		}
	}
}
