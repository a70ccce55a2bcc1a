/*
 * Refreshes the red "something new" badges of the menu after data that drives them changes
 * (tech points, activity progress, login): each open menu bar recomputes its own badges.
 */
public class RedIconManager
{
	static RedIconManager _instance;

	public static RedIconManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new RedIconManager();
			return _instance;
		}
	}

	public void RefreshReadIconChange()
	{
		if (UIManager.Instance.ContainsUI("MainLeftTopUI"))
			(UIManager.Instance.GetUI("MainLeftTopUI") as MainLeftTopUI).RefreshReadIcon();
		if (UIManager.Instance.ContainsUI("MainLeftBottomUI"))
			(UIManager.Instance.GetUI("MainLeftBottomUI") as MainLeftBottomUI).RefreshReadIcon();
	}
}
