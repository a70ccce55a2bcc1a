/*
 * Handles the server naming the matched opponent. It stores the opponent's server ID, then loads
 * that user's profile asynchronously and copies the shown fields into the opponent's role data.
 * Once the profile arrives, it either hands the opponent to an open matching screen or loads the
 * scene for the current online game type.
 */
using PlayerIOClient;

namespace Protocol
{
    public class RltEnemyUserID : RltProtocolBase
    {
        public string userID;

        public RltEnemyUserID()
        {
        }

        public string UserID
        {
            set
            {
                userID = value;
            }
            get
            {
                return userID;
            }
        }

        public override void handler()
        {
            UserBase userbase = new UserBase();
            // The server ID is set at once, before the asynchronous load, so turn checks compare
            // against the right opponent even before the profile arrives.
            PlayerDataManager.Instance.netWorkRoledata.serverID = userID;

            // Only these fields are copied from the loaded profile into the opponent's user base.
            // Everything after this line runs in the callback, after the log call at the end of
            // the method.
            userbase.Load(userID, delegate {
                PlayerDataManager.Instance.netWorkRoledata.userbase.NickName = userbase.NickName;
                PlayerDataManager.Instance.netWorkRoledata.userbase.Level = userbase.Level;
                PlayerDataManager.Instance.netWorkRoledata.userbase.IconUrl = userbase.IconUrl;
                PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue = userbase.UsingCue;
                PlayerDataManager.Instance.netWorkRoledata.userbase.Country = userbase.Country;

				// Weekly leaderboard week numbers and winnings are copied as well, so they can be
				// shown for the opponent.
				PlayerDataManager.Instance.netWorkRoledata.userbase.Week1 = userbase.Week1;
				PlayerDataManager.Instance.netWorkRoledata.userbase.Week2 = userbase.Week2;
				PlayerDataManager.Instance.netWorkRoledata.userbase.Winnings1 = userbase.Winnings1;
				PlayerDataManager.Instance.netWorkRoledata.userbase.Winnings2 = userbase.Winnings2;

                LogHelper.Instance.Log("NickName:" + userbase.NickName);
                // While the matching screen is open, the opponent's info is shown there and the pot
                // starts filling; the screen loads the table when it is full.
                // Otherwise the scene for the current game type is loaded. In both cases the
                // opponent is treated as the first shooter until the server says otherwise.
                if (UIManager.Instance.ContainsUI("RoleMatchingUI"))
                {
                    (UIManager.Instance.GetUI("RoleMatchingUI") as RoleMatchingUI).InitRole2Info(userbase.NickName, userbase.Level.ToString());
                    (UIManager.Instance.GetUI("RoleMatchingUI") as RoleMatchingUI).Timing();
                    DataManager.Instance.IsMyTurn = false;
                }
                else
                {
					// Each online type maps to its own scene, and per-game achievements are set up
					// after loading. Any other game type loads no scene, but still sets IsMyTurn
					// to false.
					if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
					{
                        GameScenesManager.Instance.LoadScene("Snooker", delegate {
                            AchievementManager.Instance.InitPerGame(false);
                        });
                    }
					else if (DataManager.Instance.GameType == GameType.SingleOnline8Ball)
					{
                        GameScenesManager.Instance.LoadScene("PhysicsTest", delegate {
                            AchievementManager.Instance.InitPerGame(false);
                        });
                    }
					else if (DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
					{
                        GameScenesManager.Instance.LoadScene("SideScene", delegate {
                            AchievementManager.Instance.InitPerGame(false);
                        });
                    }
                    DataManager.Instance.IsMyTurn = false;
                }
            },null, true);

            LogHelper.Instance.Log("EnemyUserID:" + userID);
        }
}
}
