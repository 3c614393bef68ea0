// Shared by the tests: a fresh game on a fresh data folder, started the host's way, with the stub
// server running in this process.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static StubServer _server;
	static int _port;

	/// <summary>Starts the game on DATADIR (a new folder when null); no server reachable unless withServer.</summary>
	public static GameHost Start(string dataDir = null, bool withServer = true)
	{
		if (_server == null)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			_port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			_server = StubServer.Start(_port);
		}
		// port 1 on this machine: nothing listens, so every request fails at once
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + (withServer ? _port : 1));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir ?? NewDataDir());
		Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
		Environment.SetEnvironmentVariable("GAME_OFFERWALL_POINTS", null);
		ClearStaticEvents();
		var host = new GameHost();
		host.Start();
		return host;
	}

	public static string NewDataDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>A new process would start with the static events (the game's, the SDKs') empty; the tests share one process.</summary>
	static void ClearStaticEvents()
	{
		foreach (Type type in typeof(SceneBase).Assembly.GetTypes().Concat(typeof(EngineHost).Assembly.GetTypes()))
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsLiteral && !field.IsInitOnly)
					field.SetValue(null, null);
	}

	/// <summary>Starts the game and plays the launch (intro, both gates, download) into Main.</summary>
	public static GameHost Launch(string dataDir = null)
	{
		GameHost host = Start(dataDir);
		host.Do("wait 10", "tap Base/IntroPolicy ShowPermission", "tap Base/IntroPolicy GameStart", "wait 10", "show");
		return host;
	}

	/// <summary>A later launch on DIR's data: no gate and no download, so Main opens by itself.</summary>
	public static GameHost Relaunch(string dir, bool withServer = true)
	{
		GameHost host = Start(dir, withServer);
		host.Run("wait 10");
		return host;
	}

	/// <summary>A new game whose edit panel set DAY (and so marked the prologue seen; skip: an ending counted, so the
	/// skip buttons show), entered into the Room; its own popups (premium offer ...) open after 1.5 s.</summary>
	public static GameHost Room(int day = 0, bool skip = false, int wait = 3)
	{
		GameHost host = Launch();
		host.Do("tap Main OnEdit", "set Main/Edit/SliderDay " + ((day + 0.5f) / 15f).ToString(CultureInfo.InvariantCulture),
			"tap Main/Edit OnDayValueChange", skip ? "tap Main/Edit OnSkip" : "wait 0", "back", "tap Main OnGameStart", "wait " + wait);
		return host;
	}

	/// <summary>Room(DAY, SKIP) left before its popups open, moved on to STEP and LINE of the story with SETUP's
	/// state, then on to the step's scene (Talk, Contest, PowerOff, Ending, Epilogue).</summary>
	public static GameHost Story(int day, int step = 0, int line = 0, bool skip = false, Action setup = null)
	{
		GameHost host = Room(day, skip, 1);
		User.SetStoryData(day, step, line);
		setup?.Invoke();
		host.Do("tap Room OnStory", "wait 4");
		return host;
	}

	/// <summary>Calls ATTEMPT until it returns true, for at most SECONDS of real time: the wait for what runs on the
	/// wall clock (popups that refuse to close at first, the prologue's noise texts).</summary>
	public static bool Until(Func<bool> attempt, double seconds = 30)
	{
		for (Stopwatch clock = Stopwatch.StartNew(); !attempt(); )
			if (clock.Elapsed.TotalSeconds > seconds)
				return false;
		return true;
	}

	public static UserInfoManager User => Singleton<UserInfoManager>.Instance;

	public static bool Shown(string path)
	{
		GameObject go = GameHost.Find(path);
		return go != null && go.activeInHierarchy;
	}

	/// <summary>The top open layer (of the top scene, else of Base), null when none.</summary>
	public static string Top() => GameHost.OpenLayers().FirstOrDefault();

	public static string Show(this GameHost host)
	{
		return host.Run("show");
	}

	/// <summary>Runs each command in turn and returns what the last one printed.</summary>
	public static string Do(this GameHost host, params string[] commands)
	{
		string output = null;
		foreach (string command in commands)
			output = host.Run(command);
		return output;
	}

	public static int Gold()
	{
		return Singleton<UserInfoManager>.Instance.GetGold();
	}
}
