// The start of CrazyRace: plays Unity's part (scene, frames, input) and reads typed commands from standard input or a file.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		string dataPath = Environment.GetEnvironmentVariable("CRAZYRACE_DATA");
		if (string.IsNullOrEmpty(dataPath))
		{
			dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CrazyRace");
		}
		Host host = new Host(dataPath, Console.Out);
		host.Start();
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		host.Run(input);
		host.Stop();
		return 0;
	}
}
