/*
 * Lazily created singleton that wraps one Java plugin object and forwards notification, ad,
 * installed-app and phone-login calls to its static methods. Every public call except Init and
 * OnResume first runs InitNotificator, which tries again to create the Java object while it is
 * missing. If the plugin cannot be loaded, those calls do nothing or return a default value rather
 * than throwing.
 */
using UnityEngine;

public class NotificationPushHelper
{
private static NotificationPushHelper _instance = null;
    public static NotificationPushHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NotificationPushHelper();
            }
            return _instance;
        }
    }

public enum NotificationExecuteMode
	{
	  Inexact                 = 0, /** 模式1：非精准模式。对系统资源消耗最低的延时通知模式，实际触发时间受系统电量管理等影响。 */
	  Exact                   = 1, /** 模式2：精准模式。会消耗更多系统资源（如电量、CPU等），手机连上电源线充电时推荐使用。 */
	  ExactAndAllowWhileIdle  = 2  /** 模式3：精准模式（同模式2），并且允许在手机进入休眠状态Doze时执行。
	                                               对系统资源消耗更大，仅推荐在较重要的场景使用。
		                                                     注意：调用本模式需要手机系统版本支持Android 6.0。 */
	}

private AndroidJavaObject m_ANObj;


	private string APPID;
	private string APPKEY;

/// <summary>
/// Construction already attempts the plugin load, and Init and OnResume depend on that first
/// attempt because they do not retry the load.
/// </summary>
NotificationPushHelper()
{
InitNotificator();
}

bool InitNotificator()
{
	if(m_ANObj == null)
	{
		try
		{
		// Any exception from the Java lookup is caught and reported as failure, and m_ANObj stays
		// null so the next call tries again.
		m_ANObj = new AndroidJavaObject("com.zendato.androidpush.unityplugin.AndroidNotificator");
		}catch{
			Debug.Log("Init AndroidNotificator Fail");
			return false;
		}
	
	}
	if(m_ANObj == null)
	{
		Debug.Log("AndroidNotificator Not Found.");
		return false;
	}
	Debug.Log("InitNotificator");
        return true;
}



	public  void Init()
	{
		APPID = "YOUR_APP_ID";
		APPKEY = "YOUR_APP_KEY";
		if (m_ANObj != null)
			m_ANObj.CallStatic("Init", new object[]{APPID, APPKEY});

	}

	public void OnResume()
	{
		if (m_ANObj != null)
			m_ANObj.CallStatic("OnResume");

	}

    /// <summary>
    /// 取消推送notify
    /// </summary>
    /// <param name="mId"></param>
     void CancelNotification(int mId)
    {
       
    }


public void ClearNotifications()
{
	Debug.Log("ClearNotifications");
	if(InitNotificator())
	{
		m_ANObj.CallStatic("ClearNotification");
	}
}


	/// <summary>
/// 显示推送notify
/// </summary>
/// <param name="title"></param>
/// <param name="content"></param>
/// <param name="delaySecond"></param>	
	
public void ShowNotification(string title, string content,int delaySecond, bool isDailyLoop=false)
{
	Debug.Log("ShowNotification:" + delaySecond);
		if(InitNotificator())
		{
				// The app's product name goes ahead of the caller's values, and delaySecond and
				// isDailyLoop are passed through unchanged for the plugin to schedule.
				m_ANObj.CallStatic("ShowNotification"
					               , new object[]{Application.productName, title, content, delaySecond,isDailyLoop});
				
		}
}


	public void AltamobLoadAds()
	{
		if(InitNotificator())
		{
			m_ANObj.CallStatic("AltamobNativeAdLoad");		
			
		}
	}


		/// <summary>
		/// 获取当前已经安装的软件的列表
		/// </summary>
		///<returns>列表数组</returns>
		public string[] GetPackageNameList()
		{
			if(InitNotificator())
			{
				// Returns null when the plugin cannot be loaded, so callers must handle a null
				// array.
				return m_ANObj.CallStatic<string[]>("GetPackageNameList");		
			}
		return null;
		}


//若应用已经安装则返回true
	public bool PackageInstalled(string packageName)
	{
		if (InitNotificator()) 
		{
			return m_ANObj.CallStatic<bool>("PackageInstalled", new object[]{packageName});
		}
		return false;
	}

		
	public void AccountKitLogin()
	{
		if(InitNotificator())
		{
			m_ANObj.CallStatic("PhoneLogin");		
			
		}
	}	
	
	public void AccountKitLogout()
	{
		if(InitNotificator())
		{
			m_ANObj.CallStatic("PhoneLogOut");		
			
		}
	}		
}
