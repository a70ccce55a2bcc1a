/*
 * These tests drive the login flows through the game's own screens with Play: they tap handlers
 * and fill inputs by name, wait, then read the rendered screen text and the data managers. Menu is
 * the shared check that a login ended in the menu, and Register fills the registration popup.
 * Play.Restart starts the game again over the same stored data, so tests that restart can check
 * which player the automatic login brings back. Every test that must reach the menu sets
 * TutorialState to 6 before its first login.
 */
using UnityEngine;
using Xunit;

public class LoginTests
{
	/// <summary>
	/// Waits three seconds, then requires both top menu panels, no login panel, the IN login state
	/// and a server id. Callers use it right after the step that logs in, including a Restart.
	/// </summary>
	static void Menu()
	{
		Play.Do("wait 3");
		var s = Play.Screen();
		Assert.Contains("[MainLeftTopUI]", s);
		Assert.Contains("[MainRightTopUI]", s);
		Assert.DoesNotContain("[LoginUI]", s);
		Assert.Equal(LoginType.IN, DataManager.Instance.LoginState);
		Assert.False(string.IsNullOrEmpty(PlayerDataManager.Instance.currRoledata.serverID));
	}

	static void Register(string user, string email, string password, bool savePassword = false)
	{
		Play.Do("tap LoginUI OnPressValdazoHandler");
		Play.Do("tap PopUpLoginUI OnPressGoRegisterHandler");
		// The checkbox is set to savePassword before its handler is tapped, so the handler runs
		// with the chosen state.
		Play.Do("set PopUpRegisterUI toggle " + savePassword);
		Play.Do("tap PopUpRegisterUI OnPressSavePwd");
		// Every registration uses the nickname Ann, which ASavedLoginStartsAgainAsTheSamePlayer
		// looks for in the menu.
		Play.Do("set PopUpRegisterUI NickNameInput Ann");
		Play.Do("set PopUpRegisterUI UserNameInput " + user);
		Play.Do("set PopUpRegisterUI PasswordInput " + password);
		Play.Do("set PopUpRegisterUI EmailInput " + email);
		Play.Do("tap PopUpRegisterUI OnPressRegisterHandler");
	}

	[Fact]
	public void GuestLoginEndsInMenuWithTheStoredPlayer()
	{
		Play.Start();
		PlayerPrefs.SetInt("TutorialState", 6);
		Play.Do("tap LoginUI OnPressGuestHandler");
		Menu();
		var coins = PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins;
		Assert.Contains("coinsLabel: " + coins, Play.Screen());

		// the next start logs in by itself as the same player
		var id = PlayerDataManager.Instance.currRoledata.serverID;
		Play.Restart();
		Menu();
		Assert.Equal(id, PlayerDataManager.Instance.currRoledata.serverID);
	}

	[Fact]
	public void RegisterThenLogBackInByEmail()
	{
		Play.Start();
		PlayerPrefs.SetInt("TutorialState", 6);
		Register("annabel", "ann@example.com", "secret1");
		Menu();
		var id = PlayerDataManager.Instance.currRoledata.serverID;

		Play.Do("tap MainLeftBottomUI OnPressSettingPanel");
		Play.Do("tap PopUpSettingUI OnPressLogOutHandler");
		// Logging out brings the login panel back, and after the restart the email login is
		// entered there by hand.
		Play.Do("wait 3");
		Assert.Contains("[LoginUI]", Play.Screen());
		Play.Restart();
		Play.Do("tap LoginUI OnPressValdazoHandler");
		Play.Do("set PopUpLoginUI EmailInput ann@example.com");
		Play.Do("set PopUpLoginUI PasswordInput secret1");
		Play.Do("tap PopUpLoginUI OnPressLoginHandler");
		Menu();
		Assert.Equal(id, PlayerDataManager.Instance.currRoledata.serverID);
	}

	// The server's data outlives the game: the next start logs the saved player in with its nickname and the coins it has now.
	[Fact]
	public void ASavedLoginStartsAgainAsTheSamePlayer()
	{
		Play.Start();
		PlayerPrefs.SetInt("TutorialState", 6);
		// savePassword is true here, so the restart logs in by itself without a tap.
		Register("annabel", "ann@example.com", "secret1", true);
		Menu();
		Assert.Contains("nickName: Ann", Play.Screen());
		Play.Do("tap MainLeftBottomUI OnPressActivityPanel");
		Play.Do("wait 3");
		Play.Do("tap ActivitySignComponentUI#0 OnPressHandler");
		Play.Do("wait 3"); // the reward counts up into the balance
		var id = PlayerDataManager.Instance.currRoledata.serverID;
		var coins = PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins;
		// The balance must not be 200, and it is the value the restarted menu has to show.
		Assert.NotEqual(200, coins);

		Play.Restart();
		Menu();
		Assert.Equal(id, PlayerDataManager.Instance.currRoledata.serverID);
		Assert.Contains("coinsLabel: " + coins, Play.Screen());
		Assert.Contains("nickName: Ann", Play.Screen());
	}

	[Fact]
	public void SocialLoginEndsInMenu()
	{
		Play.Start();
		PlayerPrefs.SetInt("TutorialState", 6);
		Facebook.Unity.FB.StandInUserId = "10001";
		Play.Do("tap LoginUI OnPressFaceBookHandler");
		Menu();
	}

	// A guest binds a social account; the next start logs in through it as the same player.
	[Fact]
	public void BindingASocialAccountKeepsTheGuestProfile()
	{
		Play.Start();
		PlayerPrefs.SetInt("TutorialState", 6);
		Play.Do("tap LoginUI OnPressGuestHandler");
		Menu();
		var id = PlayerDataManager.Instance.currRoledata.serverID;
		var cash = PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash;
		Facebook.Unity.FB.StandInUserId = "777";
		Play.Do("tap MainLeftTopUI OnOPressFaceBookHanlder");
		Play.Do("wait 2");
		// Binding sets userbase.Fb and adds 5 to Cash.
		Assert.True(PlayerDataManager.Instance.currRoledata.userbase.Fb);
		Assert.Equal(cash + 5, PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash);
		// the menu's social tile goes, the others stay; the profile read from the social account names the player
		Assert.DoesNotContain("[Main2DComponentUI4]", Play.Screen());
		Assert.Contains("MenuName: Minigames", Play.Screen());
		Assert.Contains("nickName: User777", Play.Screen());
		Play.NoErrors();

		Play.Restart();
		// The id is set again after Restart, before the wait in which the automatic login runs.
		Facebook.Unity.FB.StandInUserId = "777";
		Play.Do("wait 3");
		Menu();
		Assert.Equal(id, PlayerDataManager.Instance.currRoledata.serverID);
	}

	// The server drops the account room: the game joins a new one and the player stays in the menu.
	[Fact]
	public void LostAccountRoomReconnects()
	{
		Play.Start();
		PlayerPrefs.SetInt("TutorialState", 6);
		Play.Do("tap LoginUI OnPressGuestHandler");
		Menu();
		// connection is private, so it is read by reflection before and after the drop to compare
		// the two objects.
		var field = typeof(PlayerIODataBaseServerSessionManager).GetField("connection", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		var dropped = (PlayerIOClient.Connection)field.GetValue(PlayerIODataBaseServerSessionManager.Instance);
		// After the drop, two seconds later the field must hold a different, connected object, and
		// the game must not be marked as disconnected.
		dropped.Disconnect();
		Play.Do("wait 2");
		var now = (PlayerIOClient.Connection)field.GetValue(PlayerIODataBaseServerSessionManager.Instance);
		Assert.NotSame(dropped, now);
		Assert.True(now.Connected);
		Assert.False(NewGameManager.Instance.IsDisconnect);
		Menu();
	}

	[Fact]
	public void RegisterChecksItsInputs()
	{
		Play.Start();
		// The user name ann is rejected, with language entry 496 shown under Error_User, and the
		// login state stays OUT.
		Register("ann", "ann@example.com", "secret1");
		Assert.Contains("Error_User: " + JsonManager.Instance.languageConfigure[496], Play.Screen());
		Assert.Equal(LoginType.OUT, DataManager.Instance.LoginState);
		// typing a longer name clears the warning
		Play.Do("set PopUpRegisterUI UserNameInput annabel");
		Assert.DoesNotContain("Error_User:", Play.Screen());
	}

	[Fact]
	public void WrongPasswordShowsLoginFailedAndPracticeOpensOfflineMenu()
	{
		Play.Start();
		Play.Do("tap LoginUI OnPressValdazoHandler");
		// This email was never registered in this run, so the login fails.
		Play.Do("set PopUpLoginUI EmailInput nobody@example.com");
		Play.Do("set PopUpLoginUI PasswordInput x");
		Play.Do("tap PopUpLoginUI OnPressLoginHandler");
		Play.Do("wait 2");
		Assert.Contains("[LoginFailedUI]", Play.Screen());
		// retry goes back to the login screen
		Play.Do("tap LoginFailedUI OnPressRetryHandler");
		Assert.DoesNotContain("[LoginFailedUI]", Play.Screen());
		// Retry leaves the session manager DisConnected before the second attempt.
		Assert.Equal(ConnectState.DisConnected, PlayerIOServerSessionManager.Instance.State);
		Play.Do("tap PopUpLoginUI OnPressLoginHandler");
		Play.Do("wait 2");
		// After the second failure, Practice opens the offline popup and sets the Offline login
		// state.
		Play.Do("tap LoginFailedUI OnPressPracticeHandler");
		Assert.Contains("[PopupOfflineUI]", Play.Screen());
		Assert.Equal(LoginType.Offline, DataManager.Instance.LoginState);
	}
}
