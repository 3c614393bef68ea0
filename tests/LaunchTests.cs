// JOBS.md 1: the launch through the intro gates and the bundle download into Main.
using Xunit;

public class LaunchTests
{
	[Fact]
	public void FirstLaunchDownloadsTheBundlesAndOpensMain()
	{
		GameHost host = Play.Start();
		host.Run("wait 10");
		host.Run("tap Base/IntroPolicy ShowPermission");
		host.Run("tap Base/IntroPolicy GameStart");
		host.Run("wait 10");
		string screen = host.Show();
		Assert.Contains("scene: Main", screen);
		Assert.Contains("music: bgm_IntroMain", screen);
	}
}
