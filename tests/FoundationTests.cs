// What every screen rests on: a scene's wait queue and back-locked layer, the talk reader's tag rule, the scene change's
// fade, and the data (every script the story flows and quests name is there, parses and keeps its answer columns in step).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FoundationTests
{
	[Fact]
	public void WaitingLayerOpensAfterTheLastClosesAndBackLeavesALockedLayerOpen()
	{
		GameHost host = Play.Room();
		SceneRoom room = GameHost.Find("Room").GetComponent<SceneRoom>();
		LayerMessageBox box = GameHost.Find("Base/MessageBox").GetComponent<LayerMessageBox>();
		Assert.Equal(new[] { "Premium" }, GameHost.OpenLayers());	// the room opens the offer itself
		box.SetMessage("queued");
		room.AddWaitLayer(box);
		Assert.False(box.gameObject.activeSelf);
		host.Do("tap Room/Premium OnClose", "wait 0.3");
		Assert.Empty(GameHost.OpenLayers());	// the room waits waitLayerTime (0.5 s)
		Assert.Contains("label Base/MessageBox/LabelText: queued", host.Do("wait 0.3", "show"));
		box.backKeyEnable = false;
		host.Run("back");
		Assert.Equal(new[] { "MessageBox" }, GameHost.OpenLayers());
		Assert.Equal("Room", GameHost.SceneStack().Last());
	}

	/// <summary>An answer's own branch shows and the others are skipped in StoryTests' day one.</summary>
	[Fact]
	public void TalkReaderWithNoAnswerSkipsEveryTaggedBranchAndEndsAfterTheLastLine()
	{
		Play.Start();
		TalkManager talk = new GameObject("Talk").AddComponent<TalkManager>();
		for (IEnumerator load = talk.LoadData("robot_day1"); load.MoveNext();) { }
		int select = talk.Datas.FindIndex(d => d.type == (int)TalkManager.TYPE.SELECT);
		talk.Seek(select + 1);
		Assert.Equal(0, talk.NextTalkData().tag);
		talk.Seek(talk.Datas.Count);
		Assert.True(talk.IsEnd());
		Assert.Null(talk.NextTalkData());
	}

	[Fact]
	public void SceneChangeFadesInAndLeavesTheFadeHidden()
	{
		GameHost host = Play.Launch();
		Assert.False(Play.Shown("Base/FadeInOut"));
		host.Do("tap Main OnAlbum", "wait 0.1");
		Assert.True(Play.Shown("Base/FadeInOut"));
		host.Run("wait 2");
		Assert.False(Play.Shown("Base/FadeInOut"));
		Assert.Equal("Album", GameHost.SceneStack().Last());
	}

	[Fact]
	public void EveryScriptTheStoryNamesLoads()
	{
		Play.Start();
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
		JsonDataManager data = Singleton<JsonDataManager>.Instance;
		for (int day = 0; day <= 15; day++)
			foreach (DataStoryFlow step in data.GetStoryFlow(day))
				foreach (string file in (step.files ?? new string[0]).Append(step.file).Where(f => f != ""))
					Assert.Contains(file, scripts);
		foreach (DataQuest quest in data.GetQuestDatas())
			Assert.Contains(quest.filename, scripts);
	}
}
