// The prologue into the Room, and the Room's parts.
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using static Play;

public class PrologueRoomTests
{
	/// <summary>Touches the prologue on until PATH shows; step 3's noise texts run on the wall clock.</summary>
	static void PlayUntil(GameHost host, string path)
	{
		// Until repeats a touch plus a 1 s wait until PATH shows, and gives up after 30 s of real
		// time. The assert then reports the path that never appeared.
		Assert.True(Until(() =>
		{
			// While step 3 shows, the 50 ms sleep lets its wall-clock noise texts move on between
			// touches.
			if (Shown("Prologue/ObjectStep3"))
				Thread.Sleep(50);
			host.Do("tap Prologue OnTouchUI", "wait 1");
			return Shown(path);
		}), path);
	}

	/// <summary>
	/// GameHost.Find gives null for a missing path, so this helper and the next one throw instead
	/// of returning an empty value.
	/// </summary>
	static string Label(string path) { return GameHost.Find(path).GetComponent<UILabel>().text; }

	static string SpriteName(string path) { return GameHost.Find(path).GetComponent<UI2DSprite>().sprite2D.name; }

	[Fact]
	public void PrologueEndsInTheRoomWithTheNameUsedInLaterTalk()
	{
		GameHost host = Launch();
		// On a new save the prologue has not been seen, so starting the game opens it.
		host.Do("tap Main OnGameStart", "wait 1");
		Assert.Contains("label Prologue/ObjectStep1/LabelStep1Text: ", host.Show());
		PlayUntil(host, "Prologue/ObjectNameInput");
		// The typed name is used in the very next prologue line.
		Assert.Contains("My name is Robi.", host.Do("type Prologue/InputName Robi", "tap Prologue/ObjectNameInput OnNameInput", "wait 1", "show"));
		PlayUntil(host, "Prologue/ObjectConfirm");
		string screen = host.Do("tap Prologue/ObjectConfirm OnNext", "wait 3", "show");
		Assert.Contains("scene: Room", screen);
		Assert.Contains("label Room/Infomation/LabelName: Robi", screen);
		Assert.True(User.GetPrologue());
		// The Room's first talk shows the same name in its name label.
		Assert.Contains("LabelName: Robi", host.Do("tap Room OnStory", "wait 6", "tap Talk OnTouchUI", "wait 2", "show"));
	}

	[Fact]
	public void BackAsksToLeaveAndAfterAnEndingSkipGoesToTheNameBoxThatRefusesABlankName()
	{
		GameHost host = Launch();
		host.Do("tap Main OnGameStart", "wait 2");
		// With no ending counted yet, the prologue's skip is refused.
		Assert.StartsWith("refused", host.Run("tap Prologue/BtnSkip OnSkip"));
		Assert.Contains("label Base/MessageBox/LabelText: Leave the prologue and go back to the title?", host.Do("back", "show"));
		Assert.Contains("scene: Prologue", host.Do("tap Base/MessageBox OnNo", "wait 1", "show"));
		Assert.Contains("scene: Main", host.Do("back", "tap Base/MessageBox OnYes", "wait 2", "show"));
		// The edit panel's skip counts an ending. After that, the prologue's skip jumps straight
		// to the name box and hides step 1.
		host.Do("tap Main OnEdit", "tap Main/Edit OnSkip", "back", "tap Main OnGameStart", "wait 1", "tap Prologue/BtnSkip OnSkip");
		Assert.True(Shown("Prologue/ObjectNameInput") && !Shown("Prologue/ObjectStep1"));
		Assert.Contains("label Base/MessageBox/LabelText: Please enter a name.", host.Do("tap Prologue/ObjectNameInput OnNameInput", "show"));
		host.Run("tap Base/MessageBox OnClose");
		// Setting the value directly puts in a name of spaces only, which is refused the same way
		// as an empty one.
		GameHost.Find("Prologue/InputName").GetComponent<UIInput>().value = "   ";
		Assert.Contains("layers: MessageBox", host.Do("tap Prologue/ObjectNameInput OnNameInput", "show"));
		host.Run("tap Base/MessageBox OnClose");
		Assert.Contains("label Room/Infomation/LabelName: Mina", host.Do("type Prologue/InputName Mina", "tap Prologue/ObjectNameInput OnNameInput", "wait 3", "show"));
	}

	[Fact]
	public void ShopBuyTakesGoldRaisesTheStatWearsAndSharesOrRefusesWithTooLittleGold()
	{
		GameHost host = Room();
		string hair = "Room/RepairContent/CostumeItems/0/hair";
		host.Do("tap Room/Premium OnClose", "tap Room OnMoveRepairShop", "wait 2");
		int gold = Gold();
		// Buying the first hair costs 50 and gives a stat param of 30. It wears the item at once
		// (sprite _2) and opens the share popup naming it.
		string screen = host.Do("tap " + hair + "/Buy OnBuy", "tap Base/ItemBuy OnBuy", "wait 2", "show");
		Assert.Equal(gold - 50, Gold());
		Assert.Contains("label Room/RepairItems/0/LabelParam: 30", screen);
		Assert.Contains("label Base/TwitterShare/LabelDesc: -Bob Cut", screen);
		Assert.True(Shown(hair + "/UnEquip"));
		Assert.EndsWith("/g1_hair_2", SpriteName("Room/Heroin/SpriteHair"));
		// Unequipping brings back the default hair sprite _1 and shows the Equip button again.
		host.Do("tap Base/TwitterShare OnClose", "tap " + hair + "/UnEquip OnUnEquip", "wait 2");
		Assert.True(Shown(hair + "/Equip"));
		Assert.EndsWith("/g1_hair_1", SpriteName("Room/Heroin/SpriteHair"));
		host.Do("tap " + hair + "/Equip OnEquip");
		Assert.True(Shown(hair + "/UnEquip"));
		// Costume 5's body costs more than the gold left, so it is refused and gold stays 50 below
		// the start.
		screen = host.Do("tap Room/RepairContent/CostumeItems/5/body/Buy OnBuy", "tap Base/ItemBuy OnBuy", "show");
		Assert.Contains("label Base/MessageBox/LabelText: " + Strings.STRING_ROW_GOLD, screen);
		Assert.Equal(gold - 50, Gold());
	}

	[Fact]
	public void CoupleLookBuyEquipsAndChangesHisDress()
	{
		GameHost host = Room();
		// AddGold(100) makes sure the 100 price of the couple look can be paid.
		User.AddGold(100);
		string item = "Room/RepairContent/ManItems/0";
		host.Do("tap Room/Premium OnClose", "tap Room OnMoveRepairShop", "wait 2");
		int gold = Gold();
		Assert.Contains("TwitterShare", host.Do("tap " + item + "/Buy OnBuy", "tap Base/ItemBuy OnBuy", "show"));
		Assert.Equal(gold - 100, Gold());
		Assert.Equal("couple_1", User.GetManEquipItem(0));
		host.Do("tap Base/TwitterShare OnClose", "tap " + item + "/UnEquip OnUnEquip");
		// Unequipping clears his saved item to "" and shows the dress-change view with the base
		// set _1. That view hides again within 3 s.
		Assert.Equal("", User.GetManEquipItem(0));
		Assert.True(Shown("Room/ManChangeDress"));
		Assert.EndsWith("/b1_set_1", SpriteName("Room/ManChangeDress/Character/SpriteSet"));
		host.Run("wait 3");
		Assert.False(Shown("Room/ManChangeDress"));
		// Equipping reopens the view with set _2.
		host.Run("tap " + item + "/Equip OnEquip");
		Assert.EndsWith("/b1_set_2", SpriteName("Room/ManChangeDress/Character/SpriteSet"));
		Assert.True(Shown(item + "/UnEquip"));
	}

	[Fact]
	public void ChipBuyThenTheHeroinSpeaksThatEmotion()
	{
		GameHost host = Room();
		string chip = "Room/StatusContent/ChipItems/0";
		// Chip 0's possible lines come from the JSON emotion 0.
		var lines = Singleton<JsonDataManager>.Instance.GetEmotion(0);
		host.Do("tap Room/Premium OnClose", "tap Room OnMoveStatus", "wait 3");
		int gold = Gold();
		// The chip costs 20. Afterwards the Room's emotion label reads EMOTION_NAME[1], and her
		// bubble shows one of emotion 0's lines.
		host.Do("tap " + chip + "/ObjectBuy OnBuy", "tap Base/ItemBuy OnBuy");
		Assert.Equal(gold - 20, Gold());
		Assert.Equal(Strings.EMOTION_NAME[1], Label("Room/Emotion/LabelText"));
		string first = Label("Room/Heroin/ObjectMessageBox/LabelText");
		Assert.Contains(first, lines);
		// Touching the Room hides the bubble. OnTalk then shows another line from the same list,
		// different from the first one.
		host.Do("tap Room OnTouchUI", "tap " + chip + "/ObjectTalk OnTalk");
		Assert.True(Shown("Room/Heroin/ObjectMessageBox"));
		Assert.Contains(Label("Room/Heroin/ObjectMessageBox/LabelText"), lines);
		Assert.NotEqual(first, Label("Room/Heroin/ObjectMessageBox/LabelText"));
	}

	[Fact]
	public void StatusShowsMemoryAndBodyTemperatureAndLikeabilityPerMan()
	{
		// Day 2, body-temperature check 0, +30 stat and +9 points for man 1 give the memory 13%
		// and body temperature 1.3℃ checked below.
		GameHost host = Room(day: 2);
		User.SetBodyTempCheckList(0, true);
		User.AddHeroinStat(0, 30);
		User.AddManPoint(1, 9);
		string screen = host.Do("tap Room/Premium OnClose", "tap Room OnMoveStatus", "wait 3", "show");
		Assert.Contains("label Room/SpinMemory/LabelText: 13%", screen);
		Assert.Contains("label Room/SpinBodyTemp/LabelText: 1.3℃", screen);
		// Likeability is shown per man: 9 points give man 1 10%, and man 5 still shows ???.
		screen = host.Do("tap Room OnLoveProcess", "wait 3", "show");
		Assert.Contains("label Room/Likeability/Items/0/LabelPercent: 20%", screen);
		Assert.Contains("label Room/Likeability/Items/1/LabelPercent: 10%", screen);
		Assert.Contains("label Room/Likeability/Items/5/LabelPercent: ???", screen);
	}

	[Fact]
	public void PremiumOpensByItselfUntilDontShowIsChecked()
	{
		GameHost host = Room();
		Assert.True(Shown("Room/Premium"));
		// Closing without the check and entering the Room again opens the offer again.
		host.Do("tap Room/Premium OnClose", "back", "wait 2", "tap Main OnGameStart", "wait 3");
		Assert.True(Shown("Room/Premium"));
		// OnCheck before closing saves the auto-popup flag as false, so the next entry opens no
		// offer.
		host.Do("tap Room/Premium OnCheck", "tap Room/Premium OnClose", "back", "wait 2", "tap Main OnGameStart", "wait 3");
		Assert.False(Shown("Room/Premium"));
		Assert.False(User.GetPremiumAutoPopup());
	}

	[Fact]
	public void ReviewIsAskedOnTheThirdStoryDay()
	{
		// The static flag lasts across tests in one process, so it is cleared here to let day 3
		// ask again.
		typeof(SceneRoom).GetField("_isReview", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		GameHost host = Room(day: 3);
		Assert.Contains("label Base/MessageBox/LabelText: Do you enjoy the story?", host.Show());
		// Yes opens the store link and saves that the question was answered.
		Assert.Contains("url: https://goo.gl/iFsU8y", host.Do("tap Base/MessageBox OnYes", "show"));
		Assert.True(User.IsReview());
	}
}
