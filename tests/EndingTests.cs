// The contest, the power-off day, the ending choice, the epilogue and the game reset.
using System.Linq;
using Xunit;
using static Play;

public class EndingTests
{
	/// <summary>The power-off step, reached from the last line of that day's script.</summary>
	static GameHost PowerOff()
	{
		GameHost host = Story(6, 0, 9, skip: true);
		host.Do("tap Talk/TopBar/BtnSkip OnSkip", "wait 3");
		return host;
	}

	[Fact]
	public void ContestWonPlaysTheWinStoryAndPaysContestGoldToAllSixMen()
	{
		// AddHeroinStat(0, 100) lifts her contest total to 100, above the rival's 85 (35 of it on
		// the stat row checked below). So Go plays the win talk rather than opening the warning.
		GameHost host = Story(4, 1, skip: true, setup: () => User.AddHeroinStat(0, 100));
		string screen = host.Show();
		Assert.Contains("label Contest/N1Stat/3/LabelParam: 35", screen);
		Assert.Contains("label Contest/LabelHeroinTotalStatName: Total 100", screen);
		Assert.Contains("label Contest/LabelN1TotalStatName: Total 85", screen);
		// Go starts the contest talk, the skip runs it out, and the 10 s wait lets the win story
		// and the gold layer play before the screen is read.
		screen = host.Do("tap Contest OnGo", "wait 2", "tap Talk/TopBar/BtnSkip OnSkip", "wait 10", "show");
		Assert.Contains("won! Everyone cheers for her.", screen);
		Assert.Contains("layers: Layer_ContestGold", screen);
		Assert.Contains("label Talk/Layer_ContestGold/LabelText: +10", screen);
		// The win pays the contest gold, 10 here, to each of the six men. Afterwards the contest
		// gold is 0 and the rival's level is still 1.
		Assert.All(Enumerable.Range(0, 6), i => Assert.Equal(10, User.GetManPoint(i)));
		Assert.Equal(0, User.GetContestGold());
		Assert.Equal(1, User.GetN1Level());
	}

	[Fact]
	public void ContestLostWarnsThenBackReturnsAndNextPlaysTheLoss()
	{
		// With no stat setup, her total stays under the rival's, so Go opens the warning layer
		// instead of starting the talk.
		GameHost host = Story(4, 1, skip: true);
		Assert.Contains("layers: Layer_Warning", host.Do("tap Contest OnGo", "wait 1", "show"));
		Assert.Contains("scene: Room", host.Do("tap Contest/Layer_Warning OnBack", "wait 2", "show"));
		// Backing out of the warning leaves the story on step 1, so Story in the Room opens the
		// same contest again.
		Assert.Equal(1, User.GetStoryStep());
		host.Do("tap Room OnStory", "wait 2", "tap Contest OnGo", "wait 1", "tap Contest/Layer_Warning OnNext", "wait 2");
		// Next on the warning resets the contest value to 0 before the loss talk plays, and the
		// rival's level does not change.
		Assert.Equal(0, User.GetContestValue());
		Assert.Equal(1, User.GetN1Level());
		Assert.Contains("lost to Nova.", host.Do("tap Talk/TopBar/BtnSkip OnSkip", "wait 1.5", "show"));
		// After the loss talk, the Room reopens on day 5. Unlike the win, man 0 got no gold.
		Assert.Contains("scene: Room", host.Do("wait 8", "show"));
		Assert.Equal(5, User.GetStoryDay());
		Assert.Equal(0, User.GetManPoint(0));
	}

	[Fact]
	public void PowerOffCountsDownAndGoldChargeLeadsToPowerOnBackInTheTalk()
	{
		GameHost host = PowerOff();
		string screen = host.Show();
		Assert.Contains("label PowerOff/LabelTime: 09:", screen);
		Assert.Matches("label PowerOff/(LabelHeroinText|Minicuts/./LabelText): ", screen);
		// The first power tap opens the charge layer, and the fast charge there costs 30 gold.
		Assert.Contains("label PowerOff/Layer_PowerCharge/LabelPrice: 30", host.Do("tap PowerOff OnPower", "wait 1", "show"));
		int gold = Gold();
		// Paying the 30 gold takes the countdown to 00:00 and the power to 100% at once.
		screen = host.Do("tap PowerOff/Layer_PowerCharge OnFastCharge", "wait 2", "show");
		Assert.Equal(gold - 30, Gold());
		Assert.Contains("label PowerOff/LabelTime: 00:00", screen);
		Assert.Contains("label PowerOff/SpinPower/LabelText: 100%", screen);
		// Once charged, a second power tap opens the power-on layer. Four seconds later the talk
		// resumes and the story step moves to 2.
		Assert.Contains("layers: Layer_PowerOn", host.Do("tap PowerOff OnPower", "wait 1", "show"));
		screen = host.Do("wait 4", "show");
		Assert.Contains("scene: Talk", screen);
		Assert.Contains("wakes up fully charged", screen);
		Assert.Equal(2, User.GetStoryStep());
	}

	[Fact]
	public void PowerChargeRefusesTooLittleGoldAndAVideoTakesFiveMinutes()
	{
		GameHost host = PowerOff();
		// MinusGold(Gold() - 29) leaves exactly 29, one short of the 30 price. So the fast charge
		// is refused with the low-gold message, and gold stays at 29.
		User.MinusGold(Gold() - 29);
		host.Do("tap PowerOff OnPower", "wait 1", "tap PowerOff/Layer_PowerCharge OnFastCharge", "tap PowerOff/Layer_PowerCharge OnClose", "wait 1");
		Assert.Contains("label Base/MessageBox/LabelText: " + Strings.STRING_ROW_GOLD, host.Show());
		Assert.Equal(29, Gold());
		// The video path needs no gold. It brings the countdown from 09: down to 04:, five minutes
		// less, and its message box is still open afterwards.
		string screen = host.Do("tap Base/MessageBox OnClose", "tap PowerOff OnPower", "wait 1", "tap PowerOff/Layer_PowerCharge OnShowVideo", "wait 2", "show");
		Assert.Contains("layers: MessageBox", screen);
		Assert.Contains("label PowerOff/LabelTime: 04:", screen);
		Assert.Contains("label PowerOff/SpinPower/LabelText: 5", screen);
	}

	[Fact]
	public void EndingRefusesLockedAndUnhappyMenAndPlaysTheChosenMansEnding()
	{
		// The 150 points make man 0 the one man who can be chosen. Man 1 has no points and man 5
		// is locked, so both of their folders refuse the tap.
		GameHost host = Story(15, 1, skip: true, setup: () => User.AddManPoint(0, 150));
		// Saving before any man is picked leaves the scene on Ending.
		Assert.Contains("scene: Ending", host.Do("tap Ending OnManSave", "wait 1", "show"));
		Assert.Contains("is disabled", host.Run("tap Ending/Items/5/BtnFolder OnTouch"));
		Assert.Contains("is disabled", host.Run("tap Ending/Items/1/BtnFolder OnTouch"));
		Assert.Contains("label Ending/LabelName: Leo", host.Do("tap Ending/Items/0/BtnFolder OnTouch", "show"));
		// Saving after man 0's folder was picked stores choice 0 and plays his ending talk.
		string screen = host.Do("tap Ending OnManSave", "wait 2", "show");
		Assert.Contains("scene: Talk", screen);
		Assert.Contains("Leo waits for", screen);
		Assert.Equal(0, User.GetChoiceMan());
	}

	[Fact]
	public void FreeEndingPlaysTheSoloEnding()
	{
		GameHost host = Story(15, 1, skip: true);
		// The free ending stores no man (-1) and sets the solo-ending flag.
		Assert.Contains("walk her own way", host.Do("tap Ending OnFreeEnding", "wait 2", "show"));
		Assert.Equal(-1, User.GetChoiceMan());
		Assert.True(User.GetSoloEnding());
	}

	[Fact]
	public void EpilogueThreeStoriesThenResetClearsTheGameAndCountsTheEnding()
	{
		// Step 3 of day 15 is the epilogue. SetChoiceMan(0) decides whose epilogue stories are
		// shown.
		GameHost host = Story(15, 3, setup: () => User.SetChoiceMan(0));
		string[] first = { "The first morning together.", "A quiet day at home.", "Years later" };
		// Each of the three images opens a story whose first line is checked. Three touches, 3 s
		// apart, run that story out before the next image is tapped.
		for (int i = 0; i < 3; i++)
		{
			Assert.Contains(first[i], host.Do("tap Epilogue/ButtonImages/" + i + " OnTouchItem", "wait 3", "show"));
			for (int line = 0; line < 3; line++)
				host.Do("tap Epilogue/ObjectStory/ButtonBackground OnTouchStory", "wait 3");
		}
		// After the third story, the reset layer opens by itself within 2 s, starting with the
		// chosen man's closing line.
		Assert.Contains("GameReset(Clone)/LabelHTEText: Julian: You found your happiness", host.Do("wait 2", "show"));
		// Three touches, 4 s apart, run the reset layer's talk to its closing question.
		for (int line = 0; line < 3; line++)
			host.Do("tap Base/Layers/GameReset(Clone)/BtnTouch OnTouchStory", "wait 4");
		Assert.Contains("start a new story?", host.Show());
		// Yes wipes the run but counts one cleared ending. The prologue flag goes back to false,
		// so Start plays the prologue again, and its skip button shows because an ending now
		// counts.
		string screen = host.Do("tap Base/Layers/GameReset(Clone)/BtnYes OnInit", "wait 3", "show");
		Assert.Contains("scene: Main", screen);
		Assert.DoesNotContain("GameReset", screen);
		Assert.Equal(1, User.GetClearEnding());
		Assert.Equal(0, User.GetStoryDay());
		Assert.Equal(-1, User.GetChoiceMan());
		Assert.False(User.GetPrologue());
		host.Do("tap Main OnGameStart", "wait 1");
		Assert.True(Shown("Prologue/BtnSkip"));
	}
}
