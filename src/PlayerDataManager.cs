/*
 * Holds the players the screens show: the logged-in player (currRoledata) and the current
 * opponent (netWorkRoledata), which a match start replaces.
 */
public class PlayerDataManager
{
	private static PlayerDataManager _instance;

	public RoleData currRoledata = new RoleData();
	public RoleData netWorkRoledata = new RoleData();

	public static PlayerDataManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PlayerDataManager();
			}
			return _instance;
		}
	}
}
