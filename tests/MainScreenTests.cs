// The main screen's daily check-in and time event, settings, edit panel, back key and music.
using System;
using System.Linq;
using Xunit;
using static Play;

public class MainScreenTests
{
	/// <summary>What follows "KEY: " on the screen's line of that key (scene, layers).</summary>
	static string Line(string screen, string key)
	{
		// Takes the first line that starts with "KEY:" and returns the rest trimmed, so an empty
		// layer list gives "". First throws if the screen has no such line.
		return screen.Split('\n').First(l => l.StartsWith(key + ":")).Substring(key.Length + 1).Trim();
	}

	[Fact]
	public void DailyCheckInAndTimeEventPayOnceADay()
	{
		string dir = NewDataDir();
		// A new data folder has no check-in date, so this first launch fires both the check-in and
		// the time event.
		string screen = Launch(dir).Show();
		Assert.Contains("label Main/TodayCheck/LabelText: Daily check-in! +10 hearts", screen);
		Assert.Contains("label Main/TimeEvent_/LabelText: + 30", screen);
		Assert.Equal(10 + 30 + 10, Gold());	// the check-in, the event, and the event layer's own 10
		// A relaunch on the same folder on the same day pays neither, so gold stays at 50.
		screen = Relaunch(dir).Show();
		Assert.DoesNotContain("TodayCheck", screen);
		Assert.DoesNotContain("TimeEvent_", screen);
		Assert.Equal(50, Gold());
		// Moving the saved check-in date back one day makes the next launch pay the 10 again (50
		// to 60). The time event does not come back.
		User.SetTodayCheck(DateTime.Today.AddDays(-1).ToString());
		Assert.Contains("TodayCheck", Relaunch(dir).Show());
		Assert.Equal(60, Gold());
	}

	[Fact]
	public void SettingsShowChangeSnapAndKeepTheVolumes()
	{
		string dir = NewDataDir();
		GameHost host = Launch(dir);
		string screen = host.Do("tap Main OnSettings", "show");
		Assert.Contains("label Main/Setting/LabelBgm: 100%", screen);
		Assert.Contains("label Main/Setting/LabelSound: 100%", screen);
		// Slider 0.5 shows 50% and sets the music volume to 0.5. Slider 0.04 shows 0%, so a value
		// that low reads as silent.
		screen = host.Do("set Main/Setting/SliderBgm 0.5", "tap Main/Setting OnBgmValueChange",
			"set Main/Setting/SliderSound 0.04", "tap Main/Setting OnSoundValueChange", "show");
		Assert.Contains("label Main/Setting/LabelBgm: 50%", screen);
		Assert.Contains("label Main/Setting/LabelSound: 0%", screen);
		Assert.Equal(0.5f, AudioController.GetCurrentMusic().volume);
		// Closing the panel takes Setting off the layers line.
		Assert.DoesNotContain("Setting", Line(host.Do("tap Main/Setting OnClose", "show"), "layers"));
		// A relaunch on the same folder shows the changed volumes, so they are saved with the data
		// rather than held in memory.
		screen = Relaunch(dir).Do("tap Main OnSettings", "show");
		Assert.Contains("label Main/Setting/LabelBgm: 50%", screen);
		Assert.Contains("label Main/Setting/LabelSound: 0%", screen);
	}

	[Fact]
	public void EditPanelSetsDayGoldSkipPrologueAndWipesAll()
	{
		GameHost host = Launch();
		int gold = Gold();
		// Slider 0.2 × 15 = 3, so day 3 is stored and the label shows one more, 4. This is the
		// same mapping Play.Room relies on with (day + 0.5) / 15. OnAddGold adds 10000.
		string screen = host.Do("tap Main OnEdit", "set Main/Edit/SliderDay 0.2", "tap Main/Edit OnDayValueChange",
			"tap Main/Edit OnAddGold", "show");
		Assert.Contains("label Main/Edit/LabelDay: 4", screen);
		Assert.Equal(3, User.GetStoryDay());
		Assert.Contains("label Main/Edit/LabelGold: " + (gold + 10000), screen);
		Assert.Equal(gold + 10000, Gold());
		// OnSkip toggles the cleared-ending count, first to 1 and then back to 0. The prologue
		// stays marked seen because the day edit set it.
		host.Run("tap Main/Edit OnSkip");
		Assert.Equal(1, User.GetClearEnding());
		host.Run("tap Main/Edit OnSkip");
		Assert.Equal(0, User.GetClearEnding());
		Assert.True(User.GetPrologue());
		Assert.Contains("label Base/MessageBox/LabelText: The prologue will play again.", host.Do("tap Main/Edit OnPrologue", "show"));
		Assert.False(User.GetPrologue());
		// Back closes the message box, so OnInit is tapped on the edit panel. The wipe leaves 0
		// gold.
		screen = host.Do("back", "tap Main/Edit OnInit", "show");
		Assert.Contains("label Base/MessageBox/LabelText: All saved data was deleted.", screen);
		Assert.Equal(0, Gold());
	}

	[Fact]
	public void BackKeyClosesTheTopLayerElseLeavesTheSceneAndAtMainAsksTheEndAd()
	{
		GameHost host = Launch();
		// Launch leaves two layers open. The first back closes the top one and leaves TodayCheck,
		// and the second back leaves none.
		Assert.Equal("TodayCheck", Line(host.Do("back", "show"), "layers"));
		Assert.Equal("", Line(host.Do("back", "show"), "layers"));
		Assert.Contains("scene: Album", host.Do("tap Main OnAlbum", "wait 2", "show"));
		Assert.Contains("scene: Main", host.Do("back", "wait 2", "show"));
		// With no layer open and Main as the only scene, back opens the end-ad popup, and the
		// scene line is then empty.
		string screen = host.Do("back", "show");
		Assert.Contains("popup: end ad", screen);
		Assert.Equal("", Line(screen, "scene"));
	}

	[Fact]
	public void EachSceneStartsItsMusicAndNoneAtVolumeZero()
	{
		GameHost host = Room();
		Assert.Contains("music: bgm_Room", host.Show());
		// The first back closes the premium offer and the second leaves the Room, which brings
		// Main and its music back.
		Assert.Contains("music: bgm_IntroMain", host.Do("back", "back", "wait 2", "show"));
		// With the music volume set to 0, the next scene starts no music at all.
		host.Do("tap Main OnSettings", "set Main/Setting/SliderBgm 0", "tap Main/Setting OnBgmValueChange", "tap Main/Setting OnClose");
		string screen = host.Do("tap Main OnAlbum", "wait 3", "show");
		Assert.Contains("scene: Album", screen);
		Assert.DoesNotContain("music:", screen);
	}
}
