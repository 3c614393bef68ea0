// JOBS.md 2, 3, 4, 21, 22: the main screen's daily check-in, settings, edit panel, back key and music.
using System;
using System.Linq;
using Xunit;

public class MainScreenTests
{
	static UserInfoManager User { get { return Singleton<UserInfoManager>.Instance; } }

	/// <summary>What follows "KEY: " on the screen's line of that key (scene, layers).</summary>
	static string Line(string screen, string key)
	{
		return screen.Split('\n').First(l => l.StartsWith(key + ":")).Substring(key.Length + 1).Trim();
	}

	/// <summary>Runs each command in turn; returns what the last printed. (Play.Do runs only the last one:
	/// Select(...).LastOrDefault() over an array calls the selector for the last element alone.)</summary>
	internal static string Run(GameHost host, params string[] commands)
	{
		string output = "";
		foreach (string command in commands)
			output = host.Run(command);
		return output;
	}

	/// <summary>A later launch on the same data: no gate and no download, so Main opens by itself.</summary>
	static GameHost Relaunch(string dir)
	{
		GameHost host = Play.Start(dir);
		host.Run("wait 10");
		return host;
	}

	[Fact]
	public void DailyCheckInPaysTenGoldOnceADay()
	{
		string dir = Play.NewDataDir();
		string screen = Play.Launch(dir).Show();
		Assert.Contains("TodayCheck", screen);
		Assert.Contains("label Main/TodayCheck/LabelText: Daily check-in! +10 hearts", screen);
		int gold = Play.Gold();
		Assert.DoesNotContain("TodayCheck", Relaunch(dir).Show());
		Assert.Equal(gold, Play.Gold());
		User.SetTodayCheck(DateTime.Today.AddDays(-1).ToString());
		Assert.Contains("TodayCheck", Relaunch(dir).Show());
		Assert.Equal(gold + 10, Play.Gold());
	}

	[Fact]
	public void SettingsShowChangeSnapAndKeepTheVolumes()
	{
		string dir = Play.NewDataDir();
		GameHost host = Play.Launch(dir);
		string screen = Run(host, "tap Main OnSettings", "show");
		Assert.Contains("label Main/Setting/LabelBgm: 100%", screen);
		Assert.Contains("label Main/Setting/LabelSound: 100%", screen);
		screen = Run(host, "set Main/Setting/SliderBgm 0.5", "tap Main/Setting OnBgmValueChange",
			"set Main/Setting/SliderSound 0.04", "tap Main/Setting OnSoundValueChange", "show");
		Assert.Contains("label Main/Setting/LabelBgm: 50%", screen);
		Assert.Contains("label Main/Setting/LabelSound: 0%", screen);
		Assert.Equal(0.5f, AudioController.GetCurrentMusic().volume);
		Assert.DoesNotContain("Setting", Line(Run(host, "tap Main/Setting OnClose", "show"), "layers"));
		screen = Run(Relaunch(dir), "tap Main OnSettings", "show");
		Assert.Contains("label Main/Setting/LabelBgm: 50%", screen);
		Assert.Contains("label Main/Setting/LabelSound: 0%", screen);
	}

	[Fact]
	public void EditPanelSetsDayGoldSkipPrologueAndWipesAll()
	{
		GameHost host = Play.Launch();
		int gold = Play.Gold();
		string screen = Run(host, "tap Main OnEdit", "set Main/Edit/SliderDay 0.2", "tap Main/Edit OnDayValueChange",
			"tap Main/Edit OnAddGold", "show");
		Assert.Contains("label Main/Edit/LabelDay: 4", screen);
		Assert.Equal(3, User.GetStoryDay());
		Assert.Contains("label Main/Edit/LabelGold: " + (gold + 10000), screen);
		Assert.Equal(gold + 10000, Play.Gold());
		host.Run("tap Main/Edit OnSkip");
		Assert.Equal(1, User.GetClearEnding());
		host.Run("tap Main/Edit OnSkip");
		Assert.Equal(0, User.GetClearEnding());
		Assert.True(User.GetPrologue());
		Assert.Contains("label Base/MessageBox/LabelText: The prologue will play again.", Run(host, "tap Main/Edit OnPrologue", "show"));
		Assert.False(User.GetPrologue());
		screen = Run(host, "back", "tap Main/Edit OnInit", "show");
		Assert.Contains("label Base/MessageBox/LabelText: All saved data was deleted.", screen);
		Assert.Equal(0, Play.Gold());
	}

	[Fact]
	public void BackKeyClosesTheTopLayerElseLeavesTheSceneAndAtMainAsksTheEndAd()
	{
		GameHost host = Play.Launch();
		Assert.Equal("TodayCheck", Line(Run(host, "back", "show"), "layers"));
		Assert.Equal("", Line(Run(host, "back", "show"), "layers"));
		Assert.Contains("scene: Album", Run(host, "tap Main OnAlbum", "wait 2", "show"));
		Assert.Contains("scene: Main", Run(host, "back", "wait 2", "show"));
		string screen = Run(host, "back", "show");
		Assert.Contains("popup: end ad", screen);
		Assert.Equal("", Line(screen, "scene"));
	}

	[Fact]
	public void EachSceneStartsItsMusicAndNoneAtVolumeZero()
	{
		GameHost host = Play.Launch();
		Run(host, "tap Main OnEdit", "set Main/Edit/SliderDay 0", "tap Main/Edit OnDayValueChange", "back");
		Assert.Contains("music: bgm_Room", Run(host, "tap Main OnGameStart", "wait 3", "show"));
		Assert.Contains("music: bgm_IntroMain", Run(host, "back", "back", "wait 2", "show"));
		Run(host, "tap Main OnSettings", "set Main/Setting/SliderBgm 0", "tap Main/Setting OnBgmValueChange", "tap Main/Setting OnClose");
		string screen = Run(host, "tap Main OnAlbum", "wait 3", "show");
		Assert.Contains("scene: Album", screen);
		Assert.DoesNotContain("music:", screen);
	}
}
