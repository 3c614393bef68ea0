// Issues 2, 3 and 5: a scene's layer stack and wait queue, the talk reader's tag rule, the story data
// round trip, the engine flows the game rests on (fade, SendMessage, copied popup, clip event), the
// data (every table and script) and day one played from the Room to its end.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FoundationTests
{
	/// <summary>Launches into Main and goes on to the Room on day one (prologue done).</summary>
	static GameHost Room()
	{
		GameHost host = Play.Launch();
		Singleton<UserInfoManager>.Instance.SetPrologue(true);
		host.Do("tap Main OnGameStart", "wait 3");
		return host;
	}

	static string Top()
	{
		return GameHost.OpenLayers().FirstOrDefault();
	}

	[Fact]
	public void LayersStackQueueAndCloseOnBack()
	{
		GameHost host = Room();
		SceneRoom room = GameHost.Find("Room").GetComponent<SceneRoom>();
		LayerMessageBox box = GameHost.Find("Base/MessageBox").GetComponent<LayerMessageBox>();
		Assert.Equal(new[] { "Premium" }, GameHost.OpenLayers());	// the room opens the offer itself
		box.SetMessage("queued");
		box.ShowOneButton("OK");
		room.AddWaitLayer(box);
		Assert.False(box.gameObject.activeSelf);
		host.Do("tap Room/Premium OnClose", "wait 0.3");
		Assert.Empty(GameHost.OpenLayers());	// the room waits waitLayerTime (0.5 s)
		host.Run("wait 0.3");
		Assert.Equal(new[] { "MessageBox" }, GameHost.OpenLayers());
		Assert.Contains("label Base/MessageBox/LabelText: queued", host.Show());
		room.AddLayer(room.Premium);
		Assert.Equal(new[] { "Premium", "MessageBox" }, GameHost.OpenLayers());
		host.Run("back");
		Assert.Equal(new[] { "MessageBox" }, GameHost.OpenLayers());
		box.backKeyEnable = false;
		host.Run("back");
		Assert.Equal(new[] { "MessageBox" }, GameHost.OpenLayers());
		box.backKeyEnable = true;
		host.Run("back");
		Assert.Empty(GameHost.OpenLayers());
		Assert.Equal("Base > Room", string.Join(" > ", GameHost.SceneStack()));
	}

	[Fact]
	public void TalkReaderSkipsLinesTaggedForOtherAnswers()
	{
		Play.Start();
		TalkManager talk = new GameObject("Talk").AddComponent<TalkManager>();
		for (IEnumerator load = talk.LoadData("robot_day1"); load.MoveNext();) { }
		int select = talk.Datas.FindIndex(d => d.type == (int)TalkManager.TYPE.SELECT);
		talk.Seek(select + 1);
		Assert.Equal((int)TalkManager.TYPE.MINICUT, talk.NextTalkData().type);	// no answer: every branch skipped
		foreach (string tag in talk.Datas[select].s_tags.Split('\n'))
		{
			talk.Tag = int.Parse(tag);
			talk.Seek(select + 1);
			Assert.Equal(talk.Tag, talk.NextTalkData().tag);
			Assert.Equal((int)TalkManager.TYPE.MINICUT, talk.NextTalkData().type);
		}
		talk.Seek(talk.Datas.Count - 1);
		Assert.NotNull(talk.NextTalkData());
		Assert.True(talk.IsEnd());
		Assert.Null(talk.NextTalkData());
	}

	[Fact]
	public void StoryDataSurvivesARelaunchAndGameResetClearsIt()
	{
		string dir = Play.NewDataDir();
		Play.Start(dir);
		UserInfoManager user = Singleton<UserInfoManager>.Instance;
		user.SetStoryData(3, 2, 17);
		user.SetStoryDataForCh(1, 6);
		user.SetStoryDataForBgm("bgm_Daily");
		user.SetStoryDataForTag(2);
		user.SetStoryDataForTagOn(true);
		user.SetStoryBackgroundFile("bg_workshop");
		Play.Start(dir);
		user = Singleton<UserInfoManager>.Instance;
		Assert.Equal((3, 2, 17), (user.GetStoryDay(), user.GetStoryStep(), user.GetStoryLine()));
		Assert.Equal((6, -1), (user.GetStoryDataForCh(1), user.GetStoryDataForCh(0)));
		Assert.Equal(("bgm_Daily", 2, true), (user.GetStoryDataForBgm(), user.GetStoryDataForTag(), user.GetStoryDataForTagOn()));
		Assert.Equal("bg_workshop", user.GetStoryBackgroundFile());
		user.GameReset();
		Assert.Equal((0, 0, 0), (user.GetStoryDay(), user.GetStoryStep(), user.GetStoryLine()));
		Assert.Equal("", user.GetStoryBackgroundFile());
	}

	[Fact]
	public void SceneChangeFadesInAndLeavesTheFadeHidden()
	{
		GameHost host = Play.Launch();
		GameObject fade = GameHost.Find("Base/FadeInOut");
		Assert.False(fade.activeSelf);
		host.Do("tap Main OnAlbum", "wait 0.1");
		Assert.True(fade.activeSelf);
		host.Run("wait 2");
		Assert.False(fade.activeSelf);
		Assert.Equal("Album", GameHost.SceneStack().Last());
	}

	[Fact]
	public void ItemLayerClosesOnItsClipEventAndTheTalkMovesOn()
	{
		GameHost host = Room();
		Singleton<UserInfoManager>.Instance.SetStoryData(0, 0, 14);	// day one's item line
		host.Do("tap Room OnStory", "wait 6");
		Assert.Equal("Layer_Item", Top());
		host.Do("tap Talk/Layer_Item OnClose", "wait 0.1");
		Assert.Equal("Layer_Item", Top());	// "ItemScaleDown" still plays
		host.Run("wait 0.5");
		Assert.Null(Top());
		Assert.Contains("label Talk/TalkBox/ObjectNormalText/LabelNormalText: Leo leaves a small toolbox as a gift.", host.Show());
	}

	[Fact]
	public void CouponRewardPopupIsACopyDestroyedOnClose()
	{
		GameHost host = Play.Start();
		host.Run("wait 1");	// the intro: Base is the current scene
		SceneBase.Instance.openPopup_CouponReward("You got 100 hearts");
		host.Run("wait 0.5");
		string copy = "Base/Layers/MessageBoxCouponReward(Clone)";
		Assert.Equal("MessageBoxCouponReward(Clone)", Top());
		Assert.Contains("label " + copy + "/LabelText: You got 100 hearts", host.Show());
		host.Do("tap " + copy + " OnClose", "wait 0.1");
		Assert.Null(GameHost.Find(copy));
		Assert.Null(Top());
		Assert.NotNull(GameHost.Find("Base/MessageBoxCouponReward"));
	}

	[Fact]
	public void DayOnePlaysToItsEndBackInTheRoom()
	{
		GameHost host = Room();
		host.Do("tap Room/Premium OnClose", "tap Room OnStory", "wait 5");
		for (int i = 0; i < 80 && GameHost.SceneStack().Last() == "Talk"; i++)
		{
			string top = Top();
			if (top == "ManLoveUp")
				System.Threading.Thread.Sleep(1000);	// it refuses to close for a second of real time
			string[] taps = top == "Layer_Answer" ? new[] { "tap Talk/Layer_Answer/Items/0 OnTouch" }
				: top == "Layer_BetaReport" ? new[] { "tap Talk/Layer_BetaReport OnNext" }
				: top != null ? new[] { "tap Talk/" + top + " OnClose", "tap Base/" + top + " OnClose" }
				: new[] { "Talk/TalkBox", "Talk/LayoutCharacter/0/ObjectMessageBox", "Talk/LayoutCharacter/1/ObjectMessageBox",
					"Talk/LayoutCharacter/2/ObjectMessageBox" }.Select(p => "tap " + p + " OnTouchBox").ToArray();
			taps.FirstOrDefault(tap => host.Run(tap) == "");
			host.Run("wait 1");
		}
		Assert.Equal("Base > Room", string.Join(" > ", GameHost.SceneStack()));
		Assert.Equal((1, 0), (Singleton<UserInfoManager>.Instance.GetStoryDay(), Singleton<UserInfoManager>.Instance.GetStoryStep()));
		Assert.DoesNotContain("error:", host.Show());
	}

	[Fact]
	public void EveryTableAndScriptLoads()
	{
		Play.Start();
		JsonDataManager data = Singleton<JsonDataManager>.Instance;
		Assert.Equal(6, data.GetManDatas().Count);
		Assert.Equal(5, data.GetSocialEventDatas().Count);
		Assert.Equal(6, data.GetItemManDatas().Count);
		Assert.True(data.GetItemHeroinDatas().Count >= 8);
		for (int i = 0; i < data.GetItemChipDatas().Count; i++)
			Assert.Equal(10, data.GetEmotion(i).Length);
		foreach (string code in new[] { "g1", "b1", "b2", "b3", "b4", "b5", "b6", "n1" })
			Assert.NotNull(data.GetChItemPos(code));
		Assert.NotEmpty(data.GetPowerOffDatas1());
		Assert.NotEmpty(data.GetPowerOffDatas2());

		var scripts = Directory.GetFiles(Path.Combine(EngineHost.ResourcesDir, "Xml", "EN"), "*.xml")
			.Select(Path.GetFileNameWithoutExtension).Where(n => n != "coupon_reward").ToList();
		foreach (string script in scripts)
		{
			var lines = XmlParser.Read<TalkData>("Xml/EN/" + script);
			Assert.NotEmpty(lines);
			if (!script.StartsWith("robot_prologue"))	// the prologue's own types are ScenePrologue's
				Assert.All(lines, l => Assert.True(Enum.IsDefined(typeof(TalkManager.TYPE), l.type), script));
			Assert.All(lines.Where(l => l.type == (int)TalkManager.TYPE.SELECT), l => Assert.True(
				new[] { l.s_points, l.s_tags, l.s_golds }.All(c => c.Split('\n').Length == l.s_messages.Split('\n').Length), script));
		}
		Assert.All(XmlParser.Read<xmlCouponData>("Xml/EN/coupon_reward"), c => int.Parse(c.coupon_idx));

		for (int day = 0; day <= 15; day++)
			foreach (DataStoryFlow step in data.GetStoryFlow(day))
				foreach (string file in (step.files ?? new string[0]).Append(step.file).Where(f => f != ""))
					Assert.Contains(file, scripts);
		foreach (DataQuest quest in data.GetQuestDatas())
			Assert.Contains(quest.filename, scripts);
	}
}
