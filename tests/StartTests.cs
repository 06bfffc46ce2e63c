using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchShowsTitleWithNewGamePrompt()
	{
		Play.Start();
		Play.Do("wait 1");
		string screen = Play.Screen;
		Assert.Contains("panel: TitlePanel", screen);
		Assert.Contains("music: menu", screen);
		Assert.Contains("button YesButton", screen);
	}
}
