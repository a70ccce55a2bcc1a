/*
 * Drives the menu with host commands after a guest login. Each menu button must open its screen,
 * and that screen's own close button, or the menu's back button, must remove it again. Settings
 * changed in one run must still show after the same install restarts.
 */
using UnityEngine;
using Xunit;

public class ScreenTests
{
	static void Menu()
	{
		Play.Start();
		// A TutorialState of 6 lets the login go to the menu rather than the tutorial table.
		PlayerPrefs.SetInt("TutorialState", 6);
		Play.Do("tap LoginUI OnPressGuestHandler");
		Play.Do("wait 3");
	}

	[Fact]
	public void EveryMenuScreenOpensAndCloses()
	{
		Menu();
		// menu button, the screen it opens, that screen's close button
		string[][] screens =
		{
			new[] { "MainLeftBottomUI OnPressShopPanel", "ShopUI", "OnPressBackHandler" },
			new[] { "MainLeftBottomUI OnPressCuesHandler", "ShopCuesUI", "OnPressBackHandler" },
			new[] { "MainLeftBottomUI OnPressSettingPanel", "PopUpSettingUI", "OnPressCloseHandler" },
			new[] { "MainLeftBottomUI OnPressRankPanel", "PopUpRankingListUI", "OnPressBackHandler" },
			new[] { "MainLeftBottomUI OnPressActivityPanel", "PopUpActivityUI", "OnPressBackHandler" },
			new[] { "MainLeftBottomUI OnPressFriendHandler", "PopupFriendUI", "OnPressBackHandler" },
			new[] { "MainLeftTopUI OnPressRoleInfoHandler", "PlayerProfileUI", "OnPressBackHandler" },
			new[] { "MainLeftTopUI OnPressTalentHandler", "TechnologyUI", "OnPressBackHandler" },
			new[] { "MainLeftTopUI OnPressTreasurehandler", "OpenBoxUI", "OnPressBackHandler" },
			new[] { "MainLeftTopUI OnPressVIPHandler", "PopUpVIPUI", "OnPressBackHandler" },
			new[] { "MainLeftTopUI OnPressFreeCoinsHandler", "PopUpFreeCoinsUI", "OnPressCloseHandler" },
			new[] { "MainLeftTopUI OnPressVideoHandler", "PopUpVideoUI", "OnPressBackHandler" },
			new[] { "MainRightTopUI OnPressCashPanel", "ShopUI", "OnPressBackHandler" },
			new[] { "Main2DComponentUI#0 OnPressOpenUIHandler", "MainSingleMatch3DUI", "" },
			new[] { "Main2DComponentUI#3 OnPressOpenUIHandler", "PopupOfflineUI", "" },
		};
		// Play.Screen lists each open UI as "[Name]", so the screen is checked once after opening
		// and once after closing.
		foreach (var s in screens)
		{
			Play.Do("tap " + s[0]);
			Play.Do("wait 1");
			Assert.Contains("[" + s[1] + "]", Play.Screen());
			// the mode pages close by the menu's back button
			Play.Do(s[2] == "" ? "tap MainLeftBottomUI OnpressBackHandler" : "tap " + s[1] + " " + s[2]);
			Play.Do("wait 1");
			Assert.DoesNotContain("[" + s[1] + "]", Play.Screen());
		}
		// Once every screen is closed, the menu must still show the 8-ball card.
		Assert.Contains("MenuName: 8 Ball", Play.Screen());
		Play.NoErrors();
	}

	[Fact]
	public void SettingsAreKeptAfterRestart()
	{
		Menu();
		Play.Do("tap MainLeftBottomUI OnPressSettingPanel");
		Play.Do("tap PopUpSettingUI OnPressSoundHandler");
		Play.Do("tap PopUpSettingUI OnPressVibrateHandler");
		// Level 2 is expected to show as "Hard" after the restart.
		Play.Do("tap PopUpSettingUI OnAILevelChange 2");
		// a new language reloads the menu
		Play.Do("tap PopUpSettingUI OnLanguageChange 1");
		Play.Do("wait 3");

		// Restart keeps the same prefs file, so the changes made above must still be there.
		Play.Restart();
		Play.Do("wait 3");
		Play.Do("tap MainLeftBottomUI OnPressSettingPanel");
		var s = Play.Screen();
		Assert.Contains("CurrentLanguageLabel: Français", s);
		Assert.Contains("CurrentAILevelLabel: Hard", s);
		var ui = (PopUpSettingUI)UIManager.Instance.GetUI("PopUpSettingUI");
		// One tap turns sound off and vibration on, while music, never tapped, stays on.
		Assert.True(ui.SoundOffNode.activeSelf && ui.MusicOnNode.activeSelf && ui.VibrateOnNode.activeSelf);
		Play.NoErrors();
	}
}
