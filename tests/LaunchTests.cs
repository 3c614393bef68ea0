// The launch through the intro gates and the bundle download into Main; the second launch; no server.
using System.Linq;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void FirstLaunchPassesTheGatesAndDownloadsTheBundlesIntoMain()
	{
		GameHost host = Play.Start();
		string gate = host.Do("wait 10", "tree Base/IntroPolicy");
		Assert.Contains("PermissionUI", gate);
		Assert.DoesNotContain("PolicyUI", gate);
		gate = host.Do("tap Base/IntroPolicy ShowPermission", "tree Base/IntroPolicy");
		Assert.Contains("PolicyUI", gate);
		Assert.DoesNotContain("PermissionUI", gate);	// the policy screen takes the permission screen's place
		host.Run("tap Base/IntroPolicy GameStart");
		string[] screens = Enumerable.Range(0, 6).Select(i => host.Do("wait 0.016", "show")).ToArray();
		Assert.Contains(screens, s => s.Contains("layers: AssetDownload") && s.Contains("label Base/AssetDownload/LabelText: 1/4"));
		Assert.Contains("label Base/AssetDownload/LabelText: 4/4", screens.Last());
		string screen = host.Do("wait 10", "show");
		Assert.Contains("scene: Main", screen);
		Assert.Contains("music: bgm_IntroMain", screen);
	}

	[Fact]
	public void SecondLaunchSkipsTheGatesAndTheDownload()
	{
		string dir = Play.NewDataDir();
		Play.Launch(dir);
		// no server now: a download would fail and keep the layer, a gate would wait for its tap
		string screen = Play.Relaunch(dir, withServer: false).Show();
		Assert.Contains("scene: Main", screen);
		Assert.DoesNotContain("AssetDownload", screen);
	}

	[Fact]
	public void WithNoServerTheDownloadLayerStaysAndShowsTheFailure()
	{
		GameHost host = Play.Start(withServer: false);
		string screen = host.Do("wait 10", "tap Base/IntroPolicy ShowPermission", "tap Base/IntroPolicy GameStart", "wait 10", "show");
		Assert.Contains("scene: Base", screen);
		Assert.Contains("layers: AssetDownload", screen);
		Assert.Contains("label Base/AssetDownload/LabelDesc: " + Strings.STRING_DOWNLOAD_FAIL, screen);
	}
}
