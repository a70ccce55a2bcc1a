/*
 * Asset housekeeping at the login screen: the textures and sounds the previous session loaded
 * (cue and head pictures, downloaded icons) are released before the next account starts.
 */
using UnityEngine;

public class ResourcesManager
{
	static ResourcesManager _instance;

	public static ResourcesManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new ResourcesManager();
			return _instance;
		}
	}

	public void Init()
	{
		Resources.UnloadUnusedAssets();
	}
}
