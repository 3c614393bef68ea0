// Shared by the tests: a fresh game on a fresh data folder, started the host's way, with the stub
// server running in this process.
using System;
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

	/// <summary>A new process would start with the game's static events empty; the tests share one process.</summary>
	static void ClearStaticEvents()
	{
		foreach (Type type in typeof(SceneBase).Assembly.GetTypes())
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsLiteral && !field.IsInitOnly)
					field.SetValue(null, null);
	}

	/// <summary>Starts the game and plays the launch (intro, both gates, download) into Main.</summary>
	public static GameHost Launch(string dataDir = null)
	{
		GameHost host = Start(dataDir);
		host.Run("wait 10");
		host.Run("tap Base/IntroPolicy ShowPermission");
		host.Run("tap Base/IntroPolicy GameStart");
		host.Run("wait 10");
		host.Show();
		return host;
	}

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
