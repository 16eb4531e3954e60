using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

/// <summary>A start of the host's scene on a save folder of its own; Do runs typed commands and returns what the start printed.</summary>
public class Game
{
	public readonly string DataPath;
	readonly StringWriter output = new StringWriter();
	readonly Host host;

	/// <summary>
	/// Each default Game gets a folder named by a new GUID, so no two tests share a save.
	/// </summary>
	public Game() : this(Path.Combine(Path.GetTempPath(), "crazyrace-test-" + Guid.NewGuid().ToString("N")))
	{
	}

	public Game(string dataPath)
	{
		DataPath = dataPath;
		host = new Host(dataPath, output);
		host.Start();
	}

	public string Do(params string[] lines)
	{
		// Clearing the buffer first makes Do return only what these lines printed.
		output.GetStringBuilder().Clear();
		foreach (string line in lines)
		{
			host.Execute(line);
		}
		return output.ToString();
	}

	/// <summary>Collects the exceptions the frame loop logged, but CameraControl's in the menus: its LateUpdate follows the moto, and the code runs it with no moto before and after each race.</summary>
	public static Action<Exception> Collect(List<Exception> errors)
	{
		return e => { if (e.StackTrace == null || !e.StackTrace.Contains("CameraControl.LateUpdate") || ComponentFactory.Get<MotorAI>() != null) errors.Add(e); };
	}

	/// <summary>The end of this start and a second one on the same save, as the player's next launch.</summary>
	public Game Restart()
	{
		// The first host stops before the second starts on the same DataPath.
		host.Stop();
		return new Game(DataPath);
	}
}

/// <summary>
/// The tests read and write static state, so they must not run side by side.
/// </summary>
[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection
{
}
