using Xunit;

public class TableTests
{
	// The launcher starts JsonManager.Init; every table and the interface text load.
	[Fact]
	public void StartLoadsEveryTable()
	{
		Play.Start();
		var j = JsonManager.Instance;
		Assert.NotEmpty(j.cueConfigureList);
		Assert.NotEmpty(j.singleRoomConfigure8Ball);
		Assert.NotEmpty(j.singleRoomConfigureSnooker);
		Assert.NotEmpty(j.singleRoomConfigure9Ball);
		Assert.NotEmpty(j.vipConfigure);
		Assert.NotEmpty(j.technologyConfigure);
		Assert.NotEmpty(j.main2DMenuConfigure);
		Assert.True(j.languageConfigure.Count > 797);
		Assert.Equal(400, j.findCueByID(400).ID);
		// no exact id: the next larger one
		Assert.Equal(j.findCueByID(14).ID, j.cueConfigureList.Find(c => c.ID > 13).ID);
		Assert.Equal(new[] { 1, 2 }, j.getJsonArray<int>("[1,2]"));
		Play.NoErrors();
	}

	// With the server's cue price switch on, the listed cues take their switched prices.
	[Fact]
	public void CuePriceSwitchReplacesPrices()
	{
		Play.Start(false);
		DataManager.Instance.VersionConf.SwitchMask = (long)ServerSwitchMask.CUE_PRICE_SWITCH;
		UnityEngine.SceneManagement.SceneManager.LoadScene("GameStart");
		Play.Do("wait 2");
		Assert.Equal(3000, JsonManager.Instance.findCueByID(13).CostCoins);
		Assert.Equal(300, JsonManager.Instance.findCueByID(13).ChargeCost);
	}
}
