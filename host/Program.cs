// The start: reads the commands that README.md lists from standard input, one a line, and prints what they show.
using System;

public static class Program
{
	public static void Main()
	{
		var host = new GameHost();
		host.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string output = host.Run(line);
			if (output.Length > 0)
				Console.WriteLine(output);
			if (UnityEngine.EngineHost.HasQuit)
			{
				// what happened on the way out (the end ad) is still told
				foreach (string report in UnityEngine.EngineHost.TakeReports())
					Console.WriteLine(report);
				break;
			}
		}
	}
}
