/*
 * Holds one player's profile and weekly ranking data, persisted through TableBase's reflective
 * property mapping. Profile setters push changes to whichever UI panels are open: several call
 * Refresh, which updates the top-left panel only for the current player's object, while Country
 * starts a flag download and refreshes country displays once it arrives. Loading goes through
 * these same setters, so a load triggers those UI updates. The current player's record is fetched
 * via the game room rather than directly from BigDB.
 */
using System;
using System.Collections;
using PlayerIOClient;
using System.Reflection;
using UnityEngine;

public class UserBase : TableBase
{
    private string nickName = string.Empty;
    private string iconUrl = string.Empty;
    private string country = string.Empty;
    /// <summary>
    /// A public field, not a property, so TableBase's reflection neither saves nor loads it; it is
    /// filled only by the flag download.
    /// </summary>
    public Texture2D countryIcon = null;
    private long exp = 0;
    private int level = 0;
    /// <summary>
    /// ClearUserBase resets this to the same 400.
    /// </summary>
    private int usingCue = 400;
    private uint vip = 0;
    private bool fb = false;
    private bool purchasedUser = false;
    private int week1;
    private int week2;
    private long winnings1;
    private long winnings2;
    private int gotWeek = 0;
    private int gotCountryWeek = 0;
    private int levelGiftMask = 0;

    public string NickName
    {
        get { return nickName; }
        set
        {
            // Refresh runs only on an actual change, so reassigning the same value during a load
            // causes no UI work.
            if (nickName != value)
            {
                nickName = value;
                Refresh();
            }
        }
    }

    public string IconUrl
    {
        get { return iconUrl; }
        set {
            if (iconUrl != value)
            {
                iconUrl = value;
                Refresh();
            }
        }
    }

    public string Country
    {
        get { return country; }
        set
        {
            // A new country triggers a flag download; the country UI is refreshed only after it
            // succeeds.
            if (country != value)
            {
                country = value;
                RefreshCountry();
            }
        }
    }

    public uint Vip
    {
        get { return vip; }
        set
        {
            if (vip != value)
            {
                vip = value;
                Refresh();
            }
        }
    }

    public long Exp
    {
        get { return exp; }
        set
        {
            if (exp != value)
            {
                exp = value;
                Refresh();
            }
        }
    }

    public int Level
    {
        get { return level; }
        set
        {
            if (level != value)
            {
                level = value;
                Refresh();
            }
        }
    }

    public int UsingCue
    {
        get { return usingCue; }
        set
        {
            if (usingCue != value)
            {
                usingCue = value;
                Refresh();
            }
        }
    }

    public bool Fb
    {
        get { return fb; }
        set
        {
            // No change check: every assignment of true, including one from loading, removes the
            // Facebook UI if the main center panel is open.
            fb = value;
			if (fb && UIManager.Instance.ContainsUI("MainCenter2DUI"))
			{
				MainCenter2DUI mainCenterUI = (MainCenter2DUI)UIManager.Instance.GetUI("MainCenter2DUI"); 
				mainCenterUI.RemoveFaceBookUI();
			}
        }
    }

    public bool PurchasedUser
    {
        get { return purchasedUser; }
        set { purchasedUser = value; }
    }

    public int Week1
    {
        get { return week1; }
        set { week1 = value; }
    }

    public int Week2
    {
        get { return week2; }
        set { week2 = value; }
    }

    public long Winnings1
    {
        get { return winnings1; }
        set { winnings1 = value; }
    }

    public long Winnings2
    {
        get { return winnings2; }
        set { winnings2 = value; }
    }

    public int GotWeek
    {
        get
        {
            return gotWeek;
        }

        set
        {
            // Both claim-week setters refresh the ranking popup's claim button whenever it is
            // open, even if the value is unchanged.
            gotWeek = value;
            if (UIManager.Instance.ContainsUI("PopUpRankingListUI"))
            {
                ((PopUpRankingListUI)UIManager.Instance.GetUI("PopUpRankingListUI")).RefresCliamBtn();
            }
        }
    }

    public int GotCountryWeek
    {
        get
        {
            return gotCountryWeek;
        }

        set
        {
            gotCountryWeek = value;
            if (UIManager.Instance.ContainsUI("PopUpRankingListUI"))
            {
                ((PopUpRankingListUI)UIManager.Instance.GetUI("PopUpRankingListUI")).RefresCliamBtn();
            }
        }
    }

    public int LevelGiftMask
    {
        get
        {
            return levelGiftMask;
        }

        set
        {
            levelGiftMask = value;
        }
    }

    /// <summary>
    /// Hides TableBase.Load, so a call through a TableBase reference runs the base version instead.
    /// The current player's id is served from the room's PlayerUserBase; other ids fall through to
    /// the base Load.
    /// </summary>
    new public void Load(string id, Callback callback, Callback<PlayerIOError> errorCallBack = null, bool forceLoaded = true)
    {
        if (id.Equals(PlayerDataManager.Instance.currRoledata.serverID))
        {
            if (forceLoaded)
            {
                // forceLoaded discards the room's cached object before PreparePlayerUserBase runs.
                PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerUserBase = null;
            }
            
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.PreparePlayerUserBase((bool b) =>
            {
                DatabaseObject dataObj;
                // On failure only errorCallBack runs, with null as the error.
                if (!b)
                {
                    if (errorCallBack != null)
                    {
                        errorCallBack(null);
                    }

                    return;
                }
                dataObj = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerUserBase;

                if (dataObj != null)
                {
					Type type = this.GetType();
					PropertyInfo[] infos = type.GetProperties();
					// Unlike the base Load, every public property is assigned with no CanWrite or
					// Contains check, and each setter's UI side effects fire.
					foreach (PropertyInfo info in infos)
					{
						type.InvokeMember(info.Name, BindingFlags.SetProperty, Type.DefaultBinder, this,
							new object[] { dataObj[info.Name] });
					}
                }
                

                // callback also runs when the room reported success but holds no object.
                callback();
            });
        }
        else
        {
            base.Load(id, callback, errorCallBack);
        }
    }

    private void Refresh()
    {
        // Only the current player's object updates the top-left panel, and only while the active
        // scene is GameStart.
        if (PlayerDataManager.Instance.currRoledata.userbase == this)
        {
            if (UIManager.Instance.ContainsUI("MainLeftTopUI"))
            {
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("GameStart"))
                {
                    ((MainLeftTopUI)UIManager.Instance.GetUI("MainLeftTopUI")).RefreshRoleInfo();
                }                
            }
        }

    }

    private void RefreshCountry()
    {
        // UserBase is not a MonoBehaviour and cannot start coroutines itself, so UIManager runs
        // the download.
        UIManager.Instance.StartCoroutine(DowloadCountryIcon(() =>
        {
            // The current player's flag goes to four panels; for any other player's object only
            // RefreshEneCountry on the game-scene top bar is called.
            if (PlayerDataManager.Instance.currRoledata.userbase == this)
            {
                if (UIManager.Instance.ContainsUI("MainLeftTopUI"))
                {
                    ((MainLeftTopUI)UIManager.Instance.GetUI("MainLeftTopUI")).RefreshCountry();
                }
                if (UIManager.Instance.ContainsUI("GameSceneTopPlayerInfoUI"))
                {
                    ((GameSceneTopPlayerInfoUI)UIManager.Instance.GetUI("GameSceneTopPlayerInfoUI")).RefreshMyCountry();
                }
                if (UIManager.Instance.ContainsUI("PlayerProfileUI"))
                {
                    ((PlayerProfileUI)UIManager.Instance.GetUI("PlayerProfileUI")).RefreshCountry();
                }
                if (UIManager.Instance.ContainsUI("PopupRankRewardUI"))
                {
                    ((PopupRankRewardUI)UIManager.Instance.GetUI("PopupRankRewardUI")).RefreshCountry();
                }

            }
            else
            {
                if (UIManager.Instance.ContainsUI("GameSceneTopPlayerInfoUI"))
                {
                        ((GameSceneTopPlayerInfoUI)UIManager.Instance.GetUI("GameSceneTopPlayerInfoUI")).RefreshEneCountry();
                }
            }
        }));
    }

    private IEnumerator DowloadCountryIcon(Action callBack)
    {
        // An empty country ends the coroutine without calling callBack, so countryIcon keeps its
        // previous texture and no panel refreshes.
        if (string.IsNullOrEmpty(country))
        {
            yield break;
        }

        // The file name uses the lowercased country code, so "US" requests flag_us.png.
        using (WWW www = new WWW("https://images.example/PoolImageSrc/country_flag/flag_" + country.ToLower() + ".png?raw=true"))
        {
            yield return www;
            // A failed download likewise skips callBack and leaves countryIcon unchanged.
            if (!string.IsNullOrEmpty(www.error))
            {
                yield break;
            }
            countryIcon = www.texture;
        }

        callBack();
    }

    /// <summary>
    /// 清理当前玩家数据
    /// </summary>
    public void ClearUserBase()
    {
        // Only the current player's object is reset. Backing fields are written directly, so no
        // setter's UI refresh runs; countryIcon, fb, purchasedUser, winnings, claimed weeks and
        // levelGiftMask keep their values.
        if (PlayerDataManager.Instance.currRoledata.userbase == this)
        {
            PlayerDataManager.Instance.currRoledata.userbase.week1 = 0;
            PlayerDataManager.Instance.currRoledata.userbase.week2 = 0;
            PlayerDataManager.Instance.currRoledata.userbase.nickName = string.Empty;
            PlayerDataManager.Instance.currRoledata.userbase.iconUrl = string.Empty;
            PlayerDataManager.Instance.currRoledata.userbase.country = string.Empty;
            PlayerDataManager.Instance.currRoledata.userbase.exp = 0;
            PlayerDataManager.Instance.currRoledata.userbase.level = 0;
            PlayerDataManager.Instance.currRoledata.userbase.usingCue = 400;
            PlayerDataManager.Instance.currRoledata.userbase.vip = 0;
        }
    }
}
