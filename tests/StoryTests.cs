// A story day in Talk (every kind of line, answers, quest, skip, resume, day end) and the dates.
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using static Play;

public class StoryTests
{
	/// <summary>
	/// Path prefixes for the answer layer, the special-date layer and its confirm panel; C is built
	/// from S, so a rename of the special-date path moves both.
	/// </summary>
	const string A = "Talk/Layer_Answer/", S = "Talk/Layer_SpecialDate/", C = S + "SpecialDateConfirm/";

	/// <summary>One move: the top layer's button (answer ANSWER), else a touch on the talking box.</summary>
	static string Next(GameHost host, int answer = 0)
	{
		// The name of the top layer picks the move; null means no layer is open and the talking
		// box gets the touch.
		string top = Top();
		if (top == "ManLoveUp" || top == "BodyTempUp")	// they refuse to close for 1-1.5 s of real time
			Assert.True(Until(() =>
			{
				// Each try taps close again; Until keeps trying until the lambda returns true,
				// that is, once another layer is on top.
				host.Run("tap Base/" + top + " OnClose");
				// Pause always returns false, so it only adds a 50 ms sleep between tries without
				// changing the result.
				return Top() != top || Pause();
			}), top);
		else if (top != null)
			host.Run(top == "Layer_Answer" ? "tap " + A + "Items/" + answer + " OnTouch" : top == "ItemBuy" ? "tap Base/ItemBuy OnBuy"
				: top == "Layer_BetaReport" ? "tap Talk/Layer_BetaReport OnNext" : "tap " + (top == "Illust" ? "Base/" : "Talk/") + top + " OnClose");
		else
			host.Run(new[] { "TalkBox", "LayoutCharacter/0", "LayoutCharacter/1", "LayoutCharacter/2" }.Select(p => "Talk/" + p + "/BtnTouch")
				.Where(p => GameHost.Find(p) is GameObject g && g.activeInHierarchy && g.GetComponent<UIButton>().enabled)
				.Select(p => "tap " + p + " OnTouchBox").FirstOrDefault() ?? "wait 0.5");
		// Every move ends with a two-second wait and a screen dump, so callers can search the
		// returned text for what the move brought up.
		return host.Do("wait 2", "show");
	}

	/// <summary>
	/// Used as the right side of an OR so that a polling condition sleeps without changing its
	/// truth value.
	/// </summary>
	static bool Pause()
	{
		Thread.Sleep(50);
		return false;
	}

	/// <summary>Plays on (answer ANSWER) until the screen shows TEXT; returns every screen seen.</summary>
	static string PlayUntil(GameHost host, string text, int answer = 0)
	{
		string seen = "";
		// Stops as soon as the text has appeared, or after 40 moves; if the text never shows, the
		// assertion below fails and lists what was seen.
		for (int i = 0; i < 40 && !seen.Contains(text); i++)
			seen += Next(host, answer) + "\n";
		Assert.Contains(text, seen);
		return seen;
	}

	[Fact]
	public void DayOnePlaysEveryKindOfLineAndEndsInTheRoomOnTheNextDay()
	{
		GameHost host = Story(0);
		// The starting screen is included so that lines shown before the first move also count.
		string seen = host.Show() + PlayUntil(host, "scene: Room", 2);	// the joy chip's answer, 20 of the 50 gold
		foreach (string text in new[] { "Morning light", "LabelText: Good morning!", "LabelIconText: Today I will meet", "Layer_BetaReport",
			"LabelDesc: A kind mechanic", "Layer_Answer", "ManLoveUp/LabelNumber: +8", "Ha! That one was good.", "Layer_Minicut",
			"Layer_Item", "A memory flickers", "Oops, my screen", "layers: Illust", "And so the first day ends.", "StoryButton/LabelText: DAY2" })
			Assert.Contains(text, seen);
		Assert.False(seen.Contains("Tea? Thank you") || seen.Contains("Wow, you can") || seen.Contains("error:"));	// other answers' lines
		// Eight love points come from the answer's love-up; the chip answer was paid for, so the
		// chip counts as bought.
		Assert.Equal((8, 30, true), (User.GetManPoint(0), Gold(), User.IsBuyItem("chip_1")));
		// Day 1 and step 0 mean the next day begins at its first step.
		Assert.Equal((1, 0, 90), (User.GetStoryDay(), User.GetStoryStep(), User.GetHeroinPower()));
	}

	[Fact]
	public void AnswersKeepOnBackAndTakeTheTipAndAGoldAnswersPriceOrRefuseTooLittleGold()
	{
		GameHost host = Story(0, line: 9, setup: () => User.AddManAddPoint(0, 5));	// day one's answers: free, 20 gold, the joy chip
		// Back must not leave while answers are shown: the answer layer stays on top and Talk
		// stays the top scene.
		string screen = host.Do("back", "wait 1", "show");
		Assert.Contains("label " + A + "Items/1/ObjectGold/LabelGold: 20", screen);
		Assert.Contains("label " + A + "Items/2/ObjectChip/LabelChip: Needs the Joy Chip", screen);
		Assert.Equal(("Layer_Answer", "Talk"), (Top(), GameHost.SceneStack().Last()));
		// Tip then buy leaves 10 gold, which is below the 20-gold answer's price.
		host.Do("tap " + A + "ObjectTip OnBuyTip", "tap " + A + "ObjectBuy OnBuy");
		Assert.Equal(10, Gold());
		// The sprite check shows the gold answer's button has taken the bought look.
		Assert.Equal("btn_p4_1", GameHost.Find(A + "Items/1").GetComponent<UIButton>().normalSprite);
		screen = host.Do("tap " + A + "Items/1 OnTouch", "tap Base/ItemBuy OnBuy", "show");
		// With 10 gold the 20-gold answer is refused with the gold message instead of being
		// bought.
		Assert.Contains("label Base/MessageBox/LabelText: " + Strings.STRING_ROW_GOLD, screen);
		User.AddGold(100);
		// Now 110 gold, so the purchase goes through: 110 - 20 = 90, which the last assertion
		// checks.
		host.Do("tap Base/MessageBox OnClose", "tap " + A + "Items/1 OnTouch", "tap Base/ItemBuy OnBuy", "wait 1");
		Assert.Contains("label Base/BodyTempUp/LabelNumber: +1.8℃", host.Show());
		Assert.Contains("ManLoveUp/LabelNumber: +15", Next(host));	// a gold answer's 10 and his outfits' bonus 5
		Assert.Contains("Wow, you can do all that?", Next(host));
		// Love 15 comes from the 10 of the answer plus the 5 added in setup.
		Assert.Equal((90, 15, true), (Gold(), User.GetManPoint(0), User.GetBodyTempCheckList(5)));
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]
	public void QuestSucceedsOnItsTagAndFailsOnAnother(int answer, bool success)
	{
		GameHost host = Story(2, line: 3);	// Noah's quest wants tag 31, the first answer
		Assert.Contains("label Talk/QuestItem/LabelText: Noah is tired.", host.Show());
		host.Do("tap Talk/QuestItem/BtnOK OnQuestOK", "wait 1");
		PlayUntil(host, "Noah smiles a little.", answer);
		string button = "Talk/QuestItem/Btn" + (success ? "Success" : "Fail");
		Assert.True(Shown(button));
		// The fail mark for tag 31 is set only when the other answer was chosen.
		Assert.Equal(!success, User.GetQuestFailCheck(31));
		host.Do("tap " + button + (success ? " OnQuestSuccess" : " OnQuestFail"), "wait 1");
		// The body-temperature reward and its check-list entry appear only on success.
		Assert.Equal(success, host.Show().Contains("label Base/BodyTempUp/LabelNumber: +1.3℃"));
		Assert.Equal(success, User.GetBodyTempCheckList(2));
	}

	[Fact]
	public void LeavingMidScriptResumesAtTheSameLineAndKeepsTheChosenTag()
	{
		GameHost host = Story(2);
		host.Do("wait 2", "tap Talk/QuestItem/BtnOK OnQuestOK");
		PlayUntil(host, "Long day. I'm so tired.");
		host.Do("back", "wait 2");
		// Leaving stores the line being shown, so Room's story button resumes there.
		Assert.Equal(2, User.GetStoryLine());
		Assert.Contains("Long day. I'm so tired.", host.Do("tap Room OnStory", "wait 6", "show"));
		Assert.True(GameHost.Find("Talk/LayoutCharacter/2").activeSelf);	// the heroine is back in her place
		// After resuming, the heroine's touch button is refused, so the next move has to come from
		// the talking box.
		Assert.StartsWith("refused", host.Run("tap Talk/LayoutCharacter/2/BtnTouch OnTouchBox"));	// she has no line shown to touch
		PlayUntil(host, "...Thank you. I needed that.");
		Next(host);	// the love-up closes: leave on the chosen branch's line, the quest still to settle
		host.Do("back", "wait 2", "tap Room OnStory", "wait 6");
		// The quest stays open across leaving, so its success button is back after resuming.
		Assert.True(Shown("Talk/QuestItem/BtnSuccess"));
		Assert.Contains("...Thank you. I needed that.", host.Show());
	}

	[Fact]
	public void SkipModeRunsTheLinesUntilALayerAndEndsWithTheScene()
	{
		GameHost host = Story(0, skip: true);
		host.Do("tap Talk/TopBar/BtnSkip OnSkip", "wait 8");
		// Skip runs at triple time scale and stops at the first layer that needs a tap.
		Assert.Equal(("Layer_BetaReport", 3f), (Top(), Time.timeScale));
		host.Do("tap Talk/Layer_BetaReport OnNext", "wait 2");
		Assert.Equal("Layer_Answer", Top());
		host.Do("tap Talk/TopBar OnBack", "wait 2");
		Assert.Equal((1f, 9), (Time.timeScale, User.GetStoryLine()));
	}

	[Fact]
	public void NormalDateRefusesALockedManAndPlaysHisDate()
	{
		GameHost host = Story(1, step: 1);
		Assert.Equal("Layer_NormalDate", Top());
		// Man 5 is locked, so his button refuses the tap.
		Assert.Contains("disabled", host.Run("tap Talk/Layer_NormalDate/5 OnTouch"));
		Assert.Contains("A date with Noah.", host.Do("tap Talk/Layer_NormalDate/2 OnTouch", "wait 3", "show"));
		// Picking a man moves to step 2 and stores him as the chosen man.
		Assert.Equal((2, 2), (User.GetStoryStep(), User.GetChoiceMan()));
	}

	[Fact]
	public void SpecialDateNeedsHisCoupleLookAndPaysOnce()
	{
		GameHost host = Story(3, step: 1, setup: () => User.AddGold(100));
		host.Do("tap " + S + "5 OnTouch", "wait 0.5");	// Julian is locked
		Assert.Equal("Layer_SpecialDate", Top());
		host.Do("tap " + S + "0 OnTouch", "wait 0.5");
		// Next stays disabled until his couple look is bought.
		Assert.Contains("disabled", host.Run("tap " + C + "BtnNext OnNext"));
		host.Do("tap " + C + "ManItem/Buy OnBuy", "tap Base/ItemBuy OnBuy", "tap Base/TwitterShare OnClose", "wait 0.5");
		Assert.Contains("A special evening with Leo.", host.Do("tap " + C + "BtnNext OnNext", "wait 3", "show"));
		string seen = PlayUntil(host, "scene: Room");
		Assert.Contains("label Base/BodyTempUp/LabelNumber: +1.8℃", seen);
		Assert.Contains("ManLoveUp/LabelNumber: +30", seen);
		// After the date the day moves on to 4 and the chosen man is cleared to -1.
		Assert.Equal((30, 4, -1, true), (User.GetManPoint(0), User.GetStoryDay(), User.GetChoiceMan(), User.GetBodyTempCheckList(10)));
	}

	[Fact]
	public void SkippingTheSpecialDateAsksFirst()
	{
		GameHost host = Story(3, line: 8);	// the day's script ends: on to the special date step
		Next(host);
		Assert.Equal(("Layer_SpecialDate", 1), (Top(), User.GetStoryStep()));
		string screen = host.Do("tap Talk/Layer_SpecialDate OnNext", "show");
		Assert.Contains("label Base/MessageBox/LabelText: " + Strings.STRING_SPECIAL_DATE_SKIP, screen);
		// The No-side button carries the yes string, so OnYes is the refusal.
		Assert.Contains("label Base/MessageBox/ObjectTwoButton/LabelTwoButtonNo: " + Strings.STRING_YES, screen);
		host.Do("tap Base/MessageBox OnYes", "wait 1");	// the button that reads "No"
		Assert.Equal(("Layer_SpecialDate", 3), (Top(), User.GetStoryDay()));
		// This time OnNo confirms the skip and goes straight to the Room scene.
		Assert.Contains("scene: Room", host.Do("tap Talk/Layer_SpecialDate OnNext", "tap Base/MessageBox OnNo", "wait 2", "show"));
		// The skip ends the day like playing it would: day 4, step 0, power 90.
		Assert.Equal((4, 0, 90), (User.GetStoryDay(), User.GetStoryStep(), User.GetHeroinPower()));
	}
}
