/*
 * Starts the game, then checks the screen text contains "[LoginUI]" and no errors were reported.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void NewInstallOpensLogin()
	{
		Play.Start();
		Assert.Contains("[LoginUI]", Play.Screen());
		Play.NoErrors();
	}
}
